/*
 * Builds the fixed pieces of a game: a catalogue of landscape tiles, the list of tile ids still
 * waiting to be placed, and the four round scorings. It can also compute a score for a scoring
 * index. Tile ids and scoring indices are plain integers shared across the methods.
 * CreateUnplacedTiles must list ids that exist in the catalogue from CreateAllTiles, and
 * CreateRoundScorings turns each chosen index into a RoundScoring through CreateRoundScoring. The
 * wanderer flag widens every range at once: tiles 79 to 86 join the catalogue and the unplaced
 * list, and scorings 16 to 19 join the draw pool. GetScore handles only indices 0 to 15, and it
 * calls ActionController directly with the same numbers that CreateRoundScoring stores in its
 * actions.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.Tools;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;

namespace garvoVo.Logic.IXS.Controller {
	/// <summary>
	/// The class has no fields, so calls never share state. The only source of chance is the
	/// generator the caller passes to CreateRoundScorings.
	/// </summary>
	public static class GameComponentCreator {
		/// <summary>
		/// Returns 79 tiles with ids 0 to 78, or 87 tiles with ids 0 to 86 when wanderer is true.
		/// Every tile gets five LandscapeObjects rows of eight ints and five LandscapeTypes
		/// entries. It also gets a 4x4 Roads matrix, four NeighborIds and five RegionIds, with both
		/// id arrays preset to -1. Only after the whole list is built does the final loop call
		/// TileController.DoStartingRegions on each tile.
		/// </summary>
		public static List<LandscapeTile> CreateAllTiles(bool wanderer) {
			// Tiles are appended in ascending Id order with no gaps, so a tile's position in this
			// list equals its Id. Inserting, removing or reordering an Add call below breaks that
			// match for every later tile.
			var tiles = new List<LandscapeTile>();

			// new int[8] and new bool[4] start as all zeros and all false, so only the rows that
			// hold a nonzero value or a true link are spelled out. Tile 0 is the first of fourteen
			// tiles with a BonusScore. In each of them Region is true, GainedScore is 1 and
			// FieldId repeats the tile's own Id, so a copied entry must have FieldId updated along
			// with Id.
			tiles.Add(new LandscapeTile {
				Id = 0,
				LandscapeObjects = new int[][]						{new int[8], new int[8],new int[8],new int[8]{0,0,0,0,0,0,1,0},new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water,LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water },
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Ship,RequiredRessourceAmount = 2, FieldId=0 },Roads = new bool[][] {new bool[4], new bool[4],new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 1 has no BonusScore initializer, which leaves that property at whatever
			// LandscapeTile defaults it to. Its Roads matrix is entirely false, as it is for tiles
			// 0, 10, 11, 12 and several others that have no road at all.
			tiles.Add(new LandscapeTile {
				Id = 1,
				LandscapeObjects = new int[][] {new int[8], new int[8],new int[]{1,0,0,0,0,0,0,0}, new int[8], new int[]{0,0,0,0,0,0,1,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water,LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water },Roads = new bool[][] {new bool[4], new bool[4],new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// In each tile of this method the Roads matrix is symmetric: when [a][b] is true,
			// [b][a] is true as well, and a linked index also has its diagonal [a][a] set. Here
			// rows 1 and 2 both read false, true, true, false, which links index 1 with index 2. A
			// new tile should keep this mirrored form.
			tiles.Add(new LandscapeTile {
				Id = 2,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8], new int[8],new int[]{0,0,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain,LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Mountain},Roads = new bool[][] {new bool[] { false, false, false, false }, new bool[] { false, true, true, false }, new bool[] { false,true,true,false }, new bool[] { false,false,false,false }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 3 sets only Roads[2][2], a diagonal entry with no partner index. Its last
			// LandscapeObjects row holds a 2, which shows that slots are not limited to 0 and 1.
			// Across this catalogue the values run from 0 to 3.
			tiles.Add(new LandscapeTile {
				Id = 3,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0}, new int[8],new int[]{0,0,2,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water,LandscapeType.Water,LandscapeType.Pasture,LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4],new bool[4], new bool[] {false,false,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 4 has three nonzero slots (1, 3 and 5) in its last LandscapeObjects row. Its
			// only road entry is the lone diagonal Roads[1][1].
			tiles.Add(new LandscapeTile {
				Id = 4,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,1,0,1,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Water, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[] {false,true,false,false},new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Row 1 of Tile 5's Roads is written out as four explicit false values. That is the
			// same as new bool[4], so the two spellings can be used interchangeably. Rows 0 and 2
			// link index 0 with index 2.
			tiles.Add(new LandscapeTile {
				Id = 5,
				LandscapeObjects = new int[][] 				{new int[8], new int[]{0,0,0,0,0,0,1,0},new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain,LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] { new bool[] { true, false, true, false }, new bool[] { false, false, false, false}, new bool[] {true,false,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 6 links Roads indices 0 and 1. This same pattern, with rows 0 and 1 reading
			// true, true, false, false, recurs in tiles 9, 14, 18, 21, 26, 44, 62 and others.
			tiles.Add(new LandscapeTile {
				Id = 6,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8], new int[8],new int[]{0,1,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain,LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Mountain,LandscapeType.Mountain},Roads = new bool[][] { new bool[] { true,true,false,false }, new bool[] { true, true, false, false}, new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 7 is the first tile whose first LandscapeObjects row is not empty. Its Roads
			// link indices 0, 1 and 2 with one another, while index 3 stays unconnected.
			tiles.Add(new LandscapeTile {
				Id = 7,
				LandscapeObjects = new int[][]						{new int[]{0,0,0,0,0,1,0,0},new int[8],new int[8], new int[]{0,0,0,0,0,0,1,0},new int[]{0,1,0,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture,LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, true, false }, new bool[] { true, true, true, false}, new bool[] {true,true,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 8 has nonzero values in two rows, row 3 and row 4. Its Roads matrix links
			// indices 1 and 2, the same pattern used by tile 2.
			tiles.Add(new LandscapeTile {
				Id = 8,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8], new int[]{0,0,1,0,0,0,0,0},new int[]{1,0,0,0,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water,LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[] { false, true, true, false}, new bool[] {false,true,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 9's bonus asks for two Whisky and shares those settings with tile 55. The
			// fourteen bonus tiles come in seven pairs with matching settings: Ship on tiles 0 and
			// 12, Whisky on 9 and 55, and Broch on 14 and 16. Farm is on 32 and 35, Lighthouse on
			// 33 and 72, Sheep on 39 and 40, and Cattle on 56 and 65.
			tiles.Add(new LandscapeTile {
				Id = 9,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain,LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] { new bool[] { true, true, false, false }, new bool[] { true, true, false, false}, new bool[4],new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Whisky,RequiredRessourceAmount = 2, FieldId=9 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 10 has a 2 in its last LandscapeObjects row and no road entries. Its
			// LandscapeTypes are one Mountain followed by four Water.
			tiles.Add(new LandscapeTile {
				Id = 10,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[]{0,0,2,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Water, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4],new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 11,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4],new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 12's bonus repeats tile 0's settings (Ship, two required, one point gained);
			// only FieldId differs, at 12. The Ship, Whisky and Sheep bonuses require an amount of
			// 2. The Broch, Farm, Lighthouse and Cattle bonuses require 1.
			tiles.Add(new LandscapeTile {
				Id = 12,
				LandscapeObjects = new int[][]						{new int[]{1,0,0,0,0,0,0,0} ,new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4],new bool[4],new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Ship,RequiredRessourceAmount = 2, FieldId=12 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 13,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{0,1,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[]{ true, false, false, false }, new bool[4],new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 14's Broch bonus needs a single Broch, so RequiredRessourceAmount is 1 rather
			// than the 2 used for Ship and Whisky.
			tiles.Add(new LandscapeTile {
				Id = 14,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, true, false, false }, new bool[] { true, true, false, false}, new bool[4],new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Broch,RequiredRessourceAmount = 1, FieldId=14 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 15,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,1,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[] { false, false, true, true }, new bool[] { false, false, true, true }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 16 carries a Broch bonus even though every LandscapeObjects row is zero. Tiles
			// 55 and 65 follow the same pattern, so a bonus does not depend on the tile holding
			// any nonzero object slot itself.
			tiles.Add(new LandscapeTile {
				Id = 16,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[] { false, false,  true, true },new bool[] {false,false,true,true} },
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Broch,RequiredRessourceAmount = 1, FieldId=16 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 17,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,true}, new bool[4], new bool[]{false,true,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// The 3 in the first slot of row 2 is one of the two largest values in the catalogue;
			// the other is in tile 41's last row.
			tiles.Add(new LandscapeTile {
				Id = 18,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{3,0,0,0,0,0,0,0},new int[8],new int[8]},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] { new bool[] { true, true, false, false}, new bool[] { true, true, false, false}, new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 19 links Roads indices 0 and 3, so rows 0 and 3 each read true, false, false,
			// true. Tiles 22, 33, 40 and 54 use the same layout.
			tiles.Add(new LandscapeTile {
				Id = 19,
				LandscapeObjects = new int[][]						{new int[8],new int[]{0,0,2,0,0,0,0,0},new int[8],new int[]{0,1,0,0,0,0,0,0},new int[8]},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[] {true, false, false, true}, new bool[4], new bool[4], new bool[] { true,false,false,true }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Row 3 of Tile 20's Roads is written as an explicit false array, which matches new
			// bool[4]. Indices 0, 1 and 2 form one connected group.
			tiles.Add(new LandscapeTile {
				Id = 20,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,1,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, true, false },   new bool[] {true, true, true, false}, new bool[] { true,true,true,false}, new bool[]{ false,false,false,false } },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 21,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{0,1,0,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[] { true, true, false, false }, new bool[] {true, true, false, false}, new bool[]{ false,false,false,false},new bool[]{ false,false,false,false}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 22 writes rows 1 and 2 of Roads as explicit false arrays, which gives the same
			// matrix as new bool[4]. Only indices 0 and 3 are linked.
			tiles.Add(new LandscapeTile {
				Id = 22,
				LandscapeObjects = new int[][]						{new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[8],new int[8]},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, false, false, true }, new bool[] { false, false, false, false}, new bool[]{false,false,false,false}, new bool[]{ true,false,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 23,
				LandscapeObjects = new int[][]						{new int[]{0,0,1,0,0,0,0,0},new int[8],new int[]{0,0,1,0,0,0,0,0},new int[8],new int[8]},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Mountain,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[]{ false, true, false, true}, new bool[]{false,false,false,false }, new bool[] { false,true,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 24 links Roads indices 1 and 2. It also has nonzero values in row 2 and row 4
			// of LandscapeObjects.
			tiles.Add(new LandscapeTile {
				Id = 24,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0},new int[8],new int[]{0,0,0,0,0,1,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[] { false, true, true, false}, new bool[]{false,true,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 25,
				LandscapeObjects = new int[][]						{ new int[8], new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{0,0,0,0,1,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 26 has values in rows 3 and 4, and its Roads link indices 0 and 1.
			tiles.Add(new LandscapeTile {
				Id = 26,
				LandscapeObjects = new int[][]						{ new int[8], new int[8],new int[8],new int[]{0,0,0,0,0,1,0,0},new int[]{0,0,1,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, true, false, false }, new bool[] {true,true,false,false}, new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 27,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,2,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 28 links indices 1, 2 and 3 in one group and leaves index 0 empty. Tile 59
			// repeats this Roads matrix exactly.
			tiles.Add(new LandscapeTile {
				Id = 28,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Mountain},Roads = new bool[][] {new bool[4],new bool[] { false, true, true, true }, new bool[] {false,true,true,true }, new bool[] {false,true,true,true }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 29,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[] { false,false,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 30,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{1,0,0,1,0,0,0,0},new int[8],new int[]{0,0,1,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 31,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[]{false,true,true,false}, new bool[]{false,true,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 32 is the first Farm bonus, requiring one Farm. Tile 35 is its pair.
			tiles.Add(new LandscapeTile {
				Id = 32,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{1,0,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Farm,RequiredRessourceAmount = 1, FieldId=32 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 33's Lighthouse bonus is paired with tile 72. Its Roads link indices 0 and 3.
			tiles.Add(new LandscapeTile {
				Id = 33,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, false, false, true }, new bool[4], new bool[4], new bool[] {true,false,false,true }},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Lighthouse,RequiredRessourceAmount = 1, FieldId=33 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 34,
				LandscapeObjects = new int[][]						{new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[8],new int[]{0,1,0,1,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, false, false, false }, new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 35's Farm bonus matches tile 32's except that FieldId is 35.
			tiles.Add(new LandscapeTile {
				Id = 35,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[] {false,false,true,true }, new bool[] { false,false,true,true}},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Farm, RequiredRessourceAmount = 1, FieldId=35 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 36,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0},new int[]{1,0,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4],new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 37,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,1,0,0},new int[]{0,1,0,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[] { true, true, true, false }, new bool[] { true, true, true, false}, new bool[] {true,true,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 38,
				LandscapeObjects = new int[][] {new int[]{1,0,0,0,0,0,0,0},new int[8],new int[8], new int[8],new int[]{0,1,0,0,0,0,0,0}},
                 LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[]{false,false,true,true }, new bool[]{false,false,true,true} },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 39's bonus asks for two Sheep. Round scoring 2 in CreateRoundScoring also
			// counts Sheep, but it needs only one and sets Region to false.
			tiles.Add(new LandscapeTile {
				Id = 39,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,true,false}, new bool[] { false, true,true,false}, new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Sheep,RequiredRessourceAmount = 2, FieldId=39 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 40 repeats tile 39's Sheep bonus, with FieldId 40.
			tiles.Add(new LandscapeTile {
				Id = 40,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, false, false, true}, new bool[4], new bool[4], new bool[] { true, false, false, true} },
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Sheep,RequiredRessourceAmount = 2, FieldId=40 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 41 has the value 3 in the first slot of its last row, the other occurrence of
			// the largest value in the catalogue besides tile 18.
			tiles.Add(new LandscapeTile {
				Id = 41,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{3,0,0,0,0,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 42,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,false}, new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 43,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0},new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, false, true, false}, new bool[4], new bool[] {true,false,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 44,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0},new int[]{1,0,0,0,0,0,0,0},new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, true, false, false}, new bool[] { true, true, false, false}, new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 45,
				LandscapeObjects = new int[][]						{new int[]{1,0,0,0,0,0,0,0},new int[8],new int[8],new int[8],new int[]{0,0,2,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[] {false,false,true,true}, new bool[] {false,false,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 46,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,1,0,0},new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Water},Roads = new bool[][] {new bool[] { true, false, true, false}, new bool[4], new bool[] {true,false,true,false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 47,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{1,0,0,1,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, false, false}, new bool[] { true, true, false, false}, new bool[] { false, false, false, false }, new bool[]{ false,false,false,false }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 48,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{2,0,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, false, false}, new bool[] { true, true, false, false}, new bool[]{ false,false,true,true}, new bool[]{ false,false,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 49,
				LandscapeObjects = new int[][]						{new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 50,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{0,0,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 51,
				LandscapeObjects = new int[][]						{new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[]{0,0,0,1,0,0,0,0},new int[]{0,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[] { false,false,true,true}, new bool[] { false,false,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 52,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain},Roads = new bool[][] { new bool[4], new bool[]{false,true,true,false}, new bool[]{false,true,true,false}, new bool[4] },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 53,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture},Roads = new bool[][] { new bool[]{ true, false, true, true }, new bool[4], new bool[]{true,false,true,true}, new bool[]{ true,false,true,true} },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 54,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0},new int[]{1,0,0,0,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain,LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,false,false,true }, new bool[4], new bool[4], new bool[]{ true,false,false,true }},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 55 is the second Whisky bonus tile. Like tile 16, all of its LandscapeObjects
			// rows are zero.
			tiles.Add(new LandscapeTile {
				Id = 55,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Water,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[]{false,true,true,false}, new bool[]{false,true,true,false}, new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Whisky, RequiredRessourceAmount = 2, FieldId = 55 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 56 is the first Cattle bonus and needs one Cattle. Its pair is tile 65.
			tiles.Add(new LandscapeTile {
				Id = 56,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,true}, new bool[4], new bool[]{false,true,false,true}},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Cattle,RequiredRessourceAmount = 1, FieldId=56 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 57,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{0,0,0,1,0,1,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[] {false,true,true,false}, new bool[]{false,true,true,false}, new bool[4] },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 58,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,true}, new bool[4], new bool[] {false,true,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 59,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[]{false,true,true,true}, new bool[]{false,true,true,true}, new bool[] { false,true,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 60,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 61's last row has nonzero values in three slots, including a 2. Its Roads link
			// indices 0, 1 and 3, with row 2 left empty.
			tiles.Add(new LandscapeTile {
				Id = 61,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{1,1,0,2,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,false,true},new bool[]{true,true,false,true}, new bool[4], new bool[]{true,true,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 62,
				LandscapeObjects = new int[][] 						{new int[8], new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Mountain},Roads = new bool[][] {new bool[]{ true, true, false, false }, new bool[]{ true,true,false,false}, new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 63,
				LandscapeObjects = new int[][]						{new int[8], new int[8],new int[8],new int[8],new int[]{1,0,0,1,0,1,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[] {true,true,false,false}, new bool[]{true,true,false,false}, new bool[] {false,false,false,false}, new bool[]{false,false,false,false}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 64,
				LandscapeObjects = new int[][]						{new int[]{1,0,0,0,0,0,0,0},new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[]{false,false,true,true}, new bool[]{false,false,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 65 holds the second Cattle bonus. Its Roads form two separate pairs: index 0
			// with 1, and index 2 with 3.
			tiles.Add(new LandscapeTile {
				Id = 65,
				LandscapeObjects = new int[][]						{ new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,false,false},new bool[]{true,true,false,false}, new bool[] {false,false,true,true}, new bool[]{false,false,true,true }},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Cattle, RequiredRessourceAmount = 1, FieldId=65 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 66,
				LandscapeObjects = new int[][] {new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0},new int[]{2,0,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water,LandscapeType.Mountain,LandscapeType.Water,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 67,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[]{0,1,0,0,1,0,0,0}},
				LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Mountain},Roads = new bool[][] {new bool[]{true,true,false,true},new bool[]{true,true,false,true}, new bool[4], new bool[]{true,true,false,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 68,
				LandscapeObjects = new int[][]                      {new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 69,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{2,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,true,false},new bool[]{true,true,true,false}, new bool[]{true,true,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 70,
				LandscapeObjects = new int[][]						{new int[]{1,0,0,1,0,0,0,0},new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Mountain},Roads = new bool[][] {new bool[] { true, false, true, true}, new bool[4], new bool[] { true, false, true, true}, new bool[] { true, false, true, true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 71,
				LandscapeObjects = new int[][]                      {new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[] {false,false,true,true}, new bool[] { false,false,true,true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			tiles.Add(new LandscapeTile {
				Id = 72,
				LandscapeObjects = new int[][] 						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,1,0,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Water,LandscapeType.Water},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
				BonusScore = new EarnScorePerRessourcesAction() { Region= true, GainedScore = 1, RessourceType = LandscapeObjectType.Lighthouse,RequiredRessourceAmount = 1, FieldId=72 },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tile 73 is the only tile whose Roads matrix is true in all sixteen entries, so every
			// index is linked with every other.
			tiles.Add(new LandscapeTile {
				Id = 73,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,2,0,1,0,0,0,0} },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, true, true}, new bool[] { true, true, true, true}, new bool[] { true, true, true, true}, new bool[] { true, true, true, true}},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
			});
			// Tiles 74 to 78 are the only tiles with ConnectedToCastle set, and all five get the
			// same Coordinate, X 18 and Y 18. Each has all-zero LandscapeObjects, and none of
			// their ids appear in CreateUnplacedTiles. Tiles 74, 76 and 78 share one set of
			// LandscapeTypes and one Roads matrix.
			tiles.Add(new LandscapeTile {
				Id = 74,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture},Roads = new bool[][] {new bool[] { true, true, true, false }, new bool[] { true, true, true, false }, new bool[] { true, true, true, false }, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 },ConnectedToCastle = true,Coordinate = new Coordinate(){X= 18, Y = 18 }
			});
			// Tiles 75 and 77 share this layout: Water at LandscapeTypes index 1 and Mountain at
			// index 3, with Roads linking indices 0, 2 and 3.
			tiles.Add(new LandscapeTile {
				Id = 75,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{ true, false, true, true}, new bool[4], new bool[]{true,false,true,true}, new bool[]{true,false,true,true} },
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 },ConnectedToCastle = true,Coordinate = new Coordinate(){X= 18, Y = 18 }
			});
			tiles.Add(new LandscapeTile {
				Id = 76,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,true,false}, new bool[]{ true,true,true,false}, new bool[]{ true,true,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 },ConnectedToCastle = true,Coordinate = new Coordinate(){X= 18, Y = 18 }
			});
			tiles.Add(new LandscapeTile {
				Id = 77,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{ true, false, true, true}, new bool[4], new bool[]{true,false,true,true}, new bool[]{true,false,true,true} },
				NeighborIds = new int[] { -1, -1, -1, -1 },
				RegionIds = new int[] { -1, -1, -1, -1, -1 },ConnectedToCastle = true,Coordinate = new Coordinate(){X= 18, Y = 18 }
			});
			// Tile 78 is the last tile added regardless of the flag, so without wanderer the list
			// holds 79 entries.
			tiles.Add(new LandscapeTile {
				Id = 78,
				LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[8] },
				LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,true,false}, new bool[]{true,true,true,false}, new bool[]{true,true,true,false}, new bool[4]},
				NeighborIds = new int[] { -1, -1, -1, -1 }
				,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				,ConnectedToCastle = true,Coordinate = new Coordinate(){X= 18, Y = 18 }
			});
			// The optional tiles keep extending the id sequence from 79 to 86, so a tile's
			// position in the list still equals its Id. CreateUnplacedTiles adds exactly the same
			// id range under the same flag.
			if (wanderer) {
				// Each of the eight optional tiles has a nonzero value in the eighth slot, index
				// 7, of one LandscapeObjects row. None of tiles 0 to 78 uses that slot.
				tiles.Add(new LandscapeTile {
					Id = 79,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,1,0,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[]{false,false,false,true}},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				tiles.Add(new LandscapeTile {
					Id = 80,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,1,0,0,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				tiles.Add(new LandscapeTile {
					Id = 81,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[]{0,0,2,0,0,0,0,0},new int[]{0,0,0,0,0,0,0,1}},
					LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Water, LandscapeType.Water, LandscapeType.Mountain},Roads = new bool[][] {new bool[]{true,false,false,false}, new bool[4], new bool[4], new bool[4]},
					NeighborIds = new int[] { -1, -1, -1, -1 },
					RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				// Tile 82 is the one optional tile whose index-7 value sits in row 2 instead of
				// row 4.
				tiles.Add(new LandscapeTile {
					Id = 82,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{0,0,0,0,0,0,0,1},new int[8],new int[]{0,2,0,0,0,0,0,0} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Mountain},Roads = new bool[][] {new bool[4], new bool[4], new bool[4], new bool[4]},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				tiles.Add(new LandscapeTile {
					Id = 83,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,1,0,0,0,0,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Water, LandscapeType.Pasture, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,true}, new bool[4], new bool[]{false,true,false,true}},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				tiles.Add(new LandscapeTile {
					Id = 84,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[]{0,0,0,0,0,0,1,0},new int[8],new int[]{0,0,0,0,0,0,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture,LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,false,true}, new bool[4], new bool[]{false,true,false,true}},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				tiles.Add(new LandscapeTile {
					Id = 85,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{0,0,0,0,0,1,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Mountain, LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Pasture},Roads = new bool[][] {new bool[]{true,true,false,true}, new bool[]{true,true,false,true}, new bool[4], new bool[]{true,true,false,true}},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
				// Tile 86 has the highest id. The exclusive bound of 87 in CreateUnplacedTiles
				// relies on this being the last tile.
				tiles.Add(new LandscapeTile {
					Id = 86,
					LandscapeObjects = new int[][]						{new int[8],new int[8],new int[8],new int[8],new int[]{2,0,0,0,0,0,0,1} },
					LandscapeTypes = new LandscapeType[] { LandscapeType.Pasture, LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water, LandscapeType.Pasture},Roads = new bool[][] {new bool[4], new bool[]{false,true,true,false}, new bool[]{false,true,true,false}, new bool[4]},
					NeighborIds = new int[] { -1, -1, -1, -1 }
					,RegionIds = new int[] { -1, -1, -1, -1, -1 }
				});
			}

			// This loop runs once the list is complete, so the optional tiles are covered too. It
			// makes four calls per tile, 316 in total or 348 with wanderer. The values -2, -3, -4
			// and -5 differ from each other and from the -1 that fills NeighborIds and RegionIds,
			// and each one is tied to a single Position.
			foreach (var tile in tiles) {
				TileController.DoStartingRegions(tile, Position.Top, -2);
				TileController.DoStartingRegions(tile, Position.Left, -3);
				TileController.DoStartingRegions(tile, Position.Bottom, -4);
				TileController.DoStartingRegions(tile, Position.Right, -5);
			}
			// Each call builds new tiles and new arrays, so changing the returned tiles does not
			// affect the list returned by a later call.
			return tiles;
		}

		/// <summary>
		/// Returns ids 0 to 73, which is 74 ids. When wanderer is true it also returns ids 79 to
		/// 86, for 82 in total. Ids 74 to 78, the tiles CreateAllTiles marks ConnectedToCastle, are
		/// never included.
		/// </summary>
		public static List<int> CreateUnplacedTiles(bool wanderer) {
			var result = new List<int>();
			// The bound 74 is exclusive, so id 73 is the last one added and tile 74 is the first
			// id left out.
			for (int i = 0; i < 74; i++)
			{
				result.Add(i);
			}
			if (wanderer) {
				// This adds the eight optional ids 79 to 86. The bound 87 is exclusive and has to
				// be changed together with the optional tiles in CreateAllTiles.
				for (int i = 79; i < 87; i++)
				{
					result.Add(i);
				}
			}
			return result;
		}


		/// <summary>
		/// Always returns four scorings, one per slot. The first four entries of scoringtiles are
		/// used as given, any further entries are ignored, and the remaining slots are filled with
		/// random draws from a pool. For example, with wanderer false and scoringtiles 3 and 7,
		/// slots 0 and 1 get indices 3 and 7. Slots 2 and 3 are then drawn from the fourteen
		/// indices left in 0 to 15. If randomize is true, the list order is shuffled at the end.
		/// </summary>
		public static List<RoundScoring> CreateRoundScorings( CoreClrRandom randGenerator, bool wanderer, List<int> scoringtiles, bool randomize = false) {
			var availableScorings = new List<int>();
			// The base pool holds scoring indices 0 to 15.
			for (int i = 0; i < 16; i++) {
				availableScorings.Add(i);
			}
			if (wanderer) {
				// Indices 16 to 19 exist only when wanderer is true. They are added here so that
				// random draws can only reach them in that mode.
				for (int i = 16; i < 20; i++) {
					availableScorings.Add(i);
				}
			}

			var result = new List<RoundScoring>();

			var takenTiles = new List<int>();

			var slot = 0;
			// When the loop exits, slot equals the smaller of scoringtiles.Count and 4, so the
			// fill loop below starts right after the preset entries. Preset indices are not
			// checked against the pool, so 16 to 19 are accepted even without wanderer. Any index
			// above 19 makes CreateRoundScoring throw.
			for (slot = 0; slot < scoringtiles.Count && slot < 4; slot++) {
				var pieceIndex = scoringtiles[slot];
				takenTiles.Add(pieceIndex);
				var scoring = CreateRoundScoring(pieceIndex);
				scoring.Index = slot;
				result.Add(scoring);
			}
			// Removing the preset indices stops the random fill from picking any of them again.
			// List.Remove returns false and changes nothing when an index is not in the pool, such
			// as 16 to 19 when wanderer is false.
			foreach (var i in takenTiles)
			{
				availableScorings.Remove(i);
			}

			// This runs only for the slots the preset list left open, and does nothing when four
			// or more indices were given. At least twelve indices remain in the pool throughout,
			// because at most four are ever removed from sixteen.
			for (int i = slot; i < 4; i++) {
				// Exactly one Next call is made for each open slot, before the scoringtiles check.
				// Its result is used as a position in the current pool, not as a scoring index
				// itself.
				var pieceIndex = availableScorings[randGenerator.Next(availableScorings.Count)];
				if (scoringtiles.Count > i) {
					pieceIndex = scoringtiles[i];
				}
				// Removing the drawn index keeps the four scorings distinct from one another. This
				// relies on scoringtiles holding no duplicates.
				availableScorings.Remove(pieceIndex);
				var scoring = CreateRoundScoring(pieceIndex);
				// Index records the slot the scoring was created for. Both loops assign it in
				// ascending order, 0 to 3.
				scoring.Index = i;
				result.Add(scoring);
			}
			// Each of the four positions is swapped with a position chosen by Next(4), so a
			// position can be swapped more than once. Index values are not rewritten, so
			// afterwards a scoring's Index can differ from its place in the list. For example,
			// with scorings A0, B1, C2 and D3 and draws 2, 0, 3, 3, the order becomes B1, C2, D3,
			// A0.
			if (randomize) {
				for (int i = 0; i < 4; i++) {
					var index = randGenerator.Next(4);
					var swapped = result[i];
					result[i] = result[index];
					result[index] = swapped;
				}
			}
			return result;
		}

		/// <summary>
		/// Each case creates a new RoundScoring whose Id equals pieceindex, for 20 cases from 0 to
		/// 19. Any other value throws.
		/// </summary>
		private static RoundScoring CreateRoundScoring(int pieceindex) {
			switch (pieceindex) {
				case 0: return new RoundScoring() { Id = 0, Action = new EarnScorePerSquaresOnMapAction() { Score = 2 } };
				// Cases 1, 3 and 15 use the same action type and differ only in their settings.
				// Case 1 has MinSize 1 and Score 1 for any landscape, case 3 has MinSize 3 and
				// Score 3, and case 15 has MinSize 1 and Score 2 for Mountain only.
				case 1: return new RoundScoring() { Id = 1, Action = new EarnScoreForCompletedRegionAction() { MinSize = 1, Score = 1, LandscapeType = LandscapeType.None } };
				case 2:
					// This is the same action type as the tile bonuses. Here Region is false and
					// FieldId is -1, and each single Sheep is worth one point.
					return new RoundScoring() {
						Id = 2,
						Action = new EarnScorePerRessourcesAction() {
							Region = false, FieldId = -1, GainedScore = 1, RequiredRessourceAmount = 1,
							RessourceType = LandscapeObjectType.Sheep
						}
					};
				case 3: return new RoundScoring() { Id = 3, Action = new EarnScoreForCompletedRegionAction() { MinSize = 3, Score = 3, LandscapeType = LandscapeType.None } };
				case 4: return new RoundScoring() { Id = 4, Action = new EarnScorePerBrochsOnMountainsAction() };
				case 5: return new RoundScoring() { Id = 5, Action = new EarnScoreForBrochFarmLighthouseSetAction() };
				// Cases 6 and 7 differ only in the resource compared, Whisky or Ship. Both award 5
				// as FirstScore and 2 as SecondScore.
				case 6: return new RoundScoring() { Id = 6, Action = new EarnScoreForMostRessourcesAction() { RessourceType = LandscapeObjectType.Whisky, FirstScore = 5, SecondScore = 2 } };
				case 7: return new RoundScoring() { Id = 7, Action = new EarnScoreForMostRessourcesAction() { RessourceType = LandscapeObjectType.Ship, FirstScore = 5, SecondScore = 2 } };
				case 8: return new RoundScoring() { Id = 8, Action = new EarnScoreForAnimalsNextToFarmsAction() };
				case 9: return new RoundScoring() { Id = 9, Action = new EarnScoreForMostIncomeAction() };
				case 10: return new RoundScoring() { Id = 10, Action = new EarnScoreForCattleOnCastleRoadAction() };
				case 11: return new RoundScoring() { Id = 11, Action = new EarnScoreForShipLighthouseWaterAreaAction() };
				case 12: return new RoundScoring() { Id = 12, Action = new EarnScoreForCastleRoadTileAction() };
				case 13: return new RoundScoring() { Id = 13, Action = new EarnScoreForVerticalLinesAction() };
				case 14: return new RoundScoring() { Id = 14, Action = new EarnScoreForLargestWaterAreaTileAction() };
				case 15: return new RoundScoring() { Id = 15, Action = new EarnScoreForCompletedRegionAction() { MinSize = 1, Score = 2, LandscapeType = LandscapeType.Mountain } };
				// Indices 16 to 19 enter the random pool only when wanderer is true. They are
				// still built here for any caller that presets them.
				case 16: return new RoundScoring() { Id = 16, Action = new EarnScorePerWandererDistanceToCastleAction() };
				case 17: return new RoundScoring() { Id = 17, Action = new EarnScorePerRowAndColumnWithBrochAction() };
				case 18: return new RoundScoring() { Id = 18, Action = new EarnScorePerRowWithDoubleSymbolsAction() };
				case 19: return new RoundScoring() { Id = 19, Action = new EarnScorePerBridgeOnAdvancementSheet() };
				// The message includes the rejected index, so a bad preset entry can be traced
				// from the exception text.
				default: throw new Exception("Dont know the scoring tile with the index " + pieceindex);
			}
		}

		/// <summary>
		/// Computes the score for indices 0 to 15 straight from ActionController, without building
		/// a RoundScoring. The arguments repeat the settings that CreateRoundScoring stores for the
		/// same index, so changing a setting in one switch means changing it in the other.
		/// </summary>
		public static float GetScore(int scoringCardIndex, Player player, Game game) {
			switch (scoringCardIndex) {
				// The 2 matches Score = 2 on scoring 0.
				case 0: return ActionController.GetScorePerSquaresOnMap(player, null, 2);
				// Cases 1, 3 and 15 pass the same MinSize, landscape type and Score values as
				// their counterparts in CreateRoundScoring: 1, None, 1; then 3, None, 3; then 1,
				// Mountain, 2.
				case 1: return ActionController.GetScoreForCompleteRegion(player, 1, LandscapeType.None, 1);
				// The values Sheep, 1, 1, false and -1 mirror scoring 2's settings: RessourceType,
				// GainedScore, RequiredRessourceAmount, Region and FieldId.
				case 2: return ActionController.GetScorePerRessources(LandscapeObjectType.Sheep, 1, 1, false, player, game, -1, null);
				case 3: return ActionController.GetScoreForCompleteRegion(player, 3, LandscapeType.None, 3);
				case 4: return ActionController.GetScorePerBrochsOnMountains(player, null);
				case 5: return ActionController.GetScoreForBrochFarmLighthouseSet(player);
				// Cases 6 and 7 pass Whisky and Ship, the same resources that scorings 6 and 7
				// compare.
				case 6: return ActionController.GetScoreForMostRessources(player, LandscapeObjectType.Whisky, game, null);
				case 7: return ActionController.GetScoreForMostRessources(player, LandscapeObjectType.Ship, game, null);
				case 8: return ActionController.GetScoreForAnimalsNextToFarms(player, game, null);
				case 9: return ActionController.GetScoreForMostIncome(game, player, null);
				case 10: return ActionController.GetScoreForCattleOnCastleRoad(game, player, null);
				case 11: return ActionController.GetScoreForShipLighthouseWaterArea(player, null);
				case 12: return ActionController.GetScoreForCastleRoadTile(game, player, null);
				case 13: return ActionController.GetScoreForVerticalLines(game, player, null);
				case 14: return ActionController.GetScoreForLargestWaterAreaTile(player, null);
				case 15: return ActionController.GetScoreForCompleteRegion(player, 1, LandscapeType.Mountain, 2);
				// Indices 16 to 19 reach this branch and throw, even though CreateRoundScoring
				// accepts them.
				default:
					throw new Exception("Cant handle case: " + scoringCardIndex);
			}
		}

	}
}
