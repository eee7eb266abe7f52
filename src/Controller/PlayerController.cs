/*
 * Creates the state for one player and ties it into the shared game: it fills the player's tile
 * grid, places the player's starting tile, and creates three starting regions whose ids come from
 * the game's NextRegionId counter. CreateNewGame calls it once per player, in sorted order.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.IXS.Messages;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model;


namespace garvoVo.Logic.IXS.Controller
{
    public static class PlayerController
    {
        /// <summary>
        /// An empty id is replaced with a new Guid. playerindex picks the starting tile as 74 +
        /// playerindex.
        /// </summary>
        public static Player CreatePlayer(string PlayerName, Game game, Guid playerID, int playerindex)
        {
            if (playerID == Guid.Empty)
                playerID = Guid.NewGuid();
            var retplayer = new Player
                {
                    Id = playerID,
                    Name = PlayerName,
                    Score = 0,
                    LandscapeObjects = new int[8],
                    WandererAbilities = new List<WandererAbilities>(),
                    AdditionalGoldIncome = 0,
                    AdditionalScoreIncome = 0,
                    AvailableTiles = new List<int>(),
                    BonusOneOrder = new int[3], BonusTwoOrder = new int[3], BonusThreeOrder = new int[3],
                    Gold = 0,
                    HeraldPosition = 0, MerchantPosition = 0, WarriorPosition = 0, AxeIndex = -1,
                    MaxWandererActions = 2,
                    Regions = new Dictionary<int, Region>(),
                    RoundScoringActions = new List<IXSActionBase>(),
                    TileList = new List<int>(),
                    TilePrices = new List<int>(3),
                    TilesToPlace = new List<int>(),
                    WandererReach = 4,
                    Tiles = new byte[1369],
                    WhiskyIncome = 5,
                    TilePlacementOrders = new List<KeyValuePair<int, byte>>(),
                    WhiskyTiles = new List<int>(),
                    Stats = new Statistics()
                };
            // Every grid cell starts as 0xff, and then only index 684 receives a tile id.
            for (int index = 0; index < retplayer.Tiles.Length; index++)
            {
                retplayer.Tiles[index] = 0xff;
            }


            retplayer.Tiles[684] = (byte)(74+ playerindex);
            retplayer.TileList.Add(74 + playerindex);

            // NextRegionId is shared across all players, so region ids never repeat within a game:
            // the first player gets 0, 1 and 2, the second 3, 4 and 5.
            int pastureId = game.NextRegionId++;
            int mountainId = game.NextRegionId++;
            int waterId = game.NextRegionId++;

            // All three starting regions hold only the starting tile; the pasture region has two
            // open edges, while the mountain and water regions have one each.
            retplayer.Regions.Add(pastureId, new Region
                {Id = pastureId, LandscapeObjects = new int[8], LandscapeType = LandscapeType.Pasture, OpenEdges = 2, TileIds = new List<int> {74 + playerindex}});
            retplayer.Regions.Add(mountainId, new Region
                {Id = mountainId, LandscapeObjects = new int[8], LandscapeType = LandscapeType.Mountain, OpenEdges = 1, TileIds = new List<int> {74 + playerindex}});
            retplayer.Regions.Add(waterId, new Region
                {Id = waterId, LandscapeObjects = new int[8], LandscapeType = LandscapeType.Water, OpenEdges = 1, TileIds = new List<int> {74 + playerindex}});

            // Starting tiles 75 and 77 have water and mountain in swapped places around the tile;
            // the others use the order pasture, mountain, pasture, water, pasture.
            if (74 + playerindex == 75 || 74 + playerindex == 77)
                game.LandscapeTiles[74 + playerindex].RegionIds = new[] { pastureId, waterId, pastureId, mountainId, pastureId };
            else
                game.LandscapeTiles[74 + playerindex].RegionIds = new[] { pastureId, mountainId, pastureId, waterId, pastureId };

            return retplayer;
        }

    }

    /// <summary>
    /// Plain data holder that pairs a tile id with a check position.
    /// </summary>
    public class CastleRoadConnection
    {
        public int TileId { get; set; }
        public int Checkposition { get; set; }
    }
}
