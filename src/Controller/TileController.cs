/*
 * Plans, checks and commits tile placements on each player's grid of 37 columns, where a cell
 * index is y * 37 + x and the byte 255 marks an empty cell. GetBuildableSpaces and GetAllChoices
 * list empty cells beside committed or planned tiles and dry-run PlacePiece for each orientation.
 * PlacePiece with onlytry false appends a (cell, tile id) pair to player.TilePlacementOrders,
 * where a negative cell means a discard. Planned tiles stay out of player.Tiles until
 * DoAllPlacementOrders writes them there, links neighbors, spreads castle road connection through
 * PropagateRoad and ConnectedToCastleFrom, and keeps regions of same-type tile sections with their
 * open-edge counts, merging regions that a new tile joins. Side lookups rotate a board Position by
 * the tile's Orientation to index the tile's raw per-side arrays, whose fifth entry is the tile
 * center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.AI;

namespace garvoVo.Logic.IXS.Controller {
  /// <summary>
  /// Holds no state of its own; the methods work on the Player and Game passed in and change the
  /// shared LandscapeTile objects in game.LandscapeTiles.
  /// </summary>
  public static class TileController {
    /// <summary>
    /// Returns empty cells beside a committed tile (player.TileList) or a planned placement, each
    /// listed once and none already planned. A candidate must satisfy 0 &lt; index &lt;
    /// Tiles.Length, so cell 0 is never returned. Example: a committed tile at (5, 2) sits in cell
    /// 79 and offers cells 78, 80, 42 and 116 if they are empty and unplanned.
    /// </summary>
    public static List<int> GetBuildableSpaces( Player player, Game game ) {
      List<int> plannedpositions = new List<int>( );
      // Keys below zero are discard orders and have no cell.
      foreach ( KeyValuePair<int, byte> pair in player.TilePlacementOrders ) {
        if ( pair.Key >= 0 ) {
          plannedpositions.Add( pair.Key );
        }
      }

      List<int> buildablepositions = new List<int>( );
      // Committed tiles are located through their stored Coordinate rather than their index in
      // player.Tiles.
      foreach ( int tileid in player.TileList ) {
        LandscapeTile tile = game.LandscapeTiles[tileid];
        int left = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X - 1;
        int right = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X + 1;
        int top = ( ( tile.Coordinate.Y - 1 ) * 37 ) + tile.Coordinate.X;
        int bottom = ( ( tile.Coordinate.Y + 1 ) * 37 ) + tile.Coordinate.X;
        if ( ( left > 0 ) && ( left < player.Tiles.Length ) && ( player.Tiles[left] == 255 ) && ( !plannedpositions.Contains( left ) ) && ( !buildablepositions.Contains( left ) ) )
          buildablepositions.Add( left );
        if ( ( right > 0 ) && ( right < player.Tiles.Length ) && ( player.Tiles[right] == 255 ) && ( !plannedpositions.Contains( right ) ) && ( !buildablepositions.Contains( right ) ) )
          buildablepositions.Add( right );
        if ( ( top > 0 ) && ( top < player.Tiles.Length ) && ( player.Tiles[top] == 255 ) && ( !plannedpositions.Contains( top ) ) && ( !buildablepositions.Contains( top ) ) )
          buildablepositions.Add( top );
        if ( ( bottom > 0 ) && ( bottom < player.Tiles.Length ) && ( player.Tiles[bottom] == 255 ) && ( !plannedpositions.Contains( bottom ) ) && ( !buildablepositions.Contains( bottom ) ) )
          buildablepositions.Add( bottom );
      }

      // Planned cells are used by index directly, since planned tiles are not yet written into
      // player.Tiles; this lets a plan of several tiles grow outward from earlier planned ones.
      foreach ( int position in plannedpositions ) {
        int left = position - 1;
        int right = position + 1;
        int top = position - 37;
        int bottom = position + 37;
        if ( ( left > 0 ) && ( left < player.Tiles.Length ) && ( player.Tiles[left] == 255 ) && ( !plannedpositions.Contains( left ) ) && ( !buildablepositions.Contains( left ) ) )
          buildablepositions.Add( left );
        if ( ( right > 0 ) && ( right < player.Tiles.Length ) && ( player.Tiles[right] == 255 ) && ( !plannedpositions.Contains( right ) ) && ( !buildablepositions.Contains( right ) ) )
          buildablepositions.Add( right );
        if ( ( top > 0 ) && ( top < player.Tiles.Length ) && ( player.Tiles[top] == 255 ) && ( !plannedpositions.Contains( top ) ) && ( !buildablepositions.Contains( top ) ) )
          buildablepositions.Add( top );
        if ( ( bottom > 0 ) && ( bottom < player.Tiles.Length ) && ( player.Tiles[bottom] == 255 ) && ( !plannedpositions.Contains( bottom ) ) && ( !buildablepositions.Contains( bottom ) ) )
          buildablepositions.Add( bottom );
      }

      return buildablepositions;
    }

    /// <summary>
    /// Lists every (tile, cell, orientation) that a dry-run PlacePiece accepts for each id in
    /// tilesToPlace, over the cells from GetBuildableSpaces. The result can be empty, which
    /// PlacePiece reads as permission to discard. With restrictPermutations set, cells are also
    /// filtered by the ids of already planned tiles, as below.
    /// </summary>
    public static List<ConstructionOrder> GetAllChoices( Game game, Guid playerId, List<int> tilesToPlace, bool restrictPermutations = false ) {
      List<ConstructionOrder> options = new List<ConstructionOrder>( );
      Player player = game.Players[playerId];

      List<int> placedTiles = new List<int>( );
      // placedTiles collects tile ids (the pair values), not cells, and stays empty when
      // restrictPermutations is false, which turns off all filtering below.
      if ( restrictPermutations ) {
        foreach ( KeyValuePair<int, byte> pair in player.TilePlacementOrders ) {
          if ( pair.Key >= 0 ) {
            placedTiles.Add( pair.Value );
          }
        }
      }
      List<int> buildablePositions = GetBuildableSpaces( player, game );

      foreach ( int tileId in tilesToPlace ) {
        bool restrictPermutation = false;
        // 255 is always allowed so that empty neighbors never exclude a cell.
        List<int> allowedPredecessors = new List<int>( ) { 255 };
        // Example: planned ids {12, 40} and tileId 20 give restrictPermutation true and
        // allowedPredecessors {255, 40}; for tileId 50 neither is larger, so no cell is filtered.
        foreach ( int placed in placedTiles ) {
          if ( placed > tileId ) {
            restrictPermutation = true;
            allowedPredecessors.Add( placed );
          }
        }

        // When restricted, a cell is skipped if any of its in-range neighbors in player.Tiles
        // holds an id outside allowedPredecessors; the bounds tests keep pos - 37, pos - 1, pos +
        // 1 and pos + 37 inside the array.
        foreach ( int pos in buildablePositions ) {
          if ( restrictPermutation && pos > 36 && !allowedPredecessors.Contains( player.Tiles[pos - 37] ) )
            continue;
          if ( restrictPermutation && pos > 0 && !allowedPredecessors.Contains( player.Tiles[pos - 1] ) )
            continue;
          if ( restrictPermutation && pos < player.Tiles.Length - 1 && !allowedPredecessors.Contains( player.Tiles[pos + 1] ) )
            continue;
          if ( restrictPermutation && pos < player.Tiles.Length - 37 && !allowedPredecessors.Contains( player.Tiles[pos + 37] ) )
            continue;

          // Cell index back to coordinates, e.g. 116 gives ypos 3 and xpos 5.
          int ypos = pos / 37;
          int xpos = pos % 37;
          // Each orientation is tried separately, so one cell can yield up to four orders for the
          // same tile.
          for ( int orientation = 0; orientation < 4; orientation++ ) {
            if ( PlacePiece( game, player, tileId, xpos, ypos, orientation, true ) ) {
              options.Add( new ConstructionOrder { TileId = tileId, Orientation = orientation, XPos = xpos, YPos = ypos } );
            }
          }
        }
      }

      return options;
    }

    /// <summary>
    /// With onlytry true it reports whether the tile fits, returning false on an occupied cell or a
    /// mismatched edge; with onlytry false those cases throw and a fit is recorded as a planned
    /// order. Both modes overwrite tile.Orientation on the shared LandscapeTile. A planned neighbor
    /// is preferred over a committed one, and each present neighbor's facing edge type must equal
    /// this tile's edge type on that side.
    /// </summary>
    public static bool PlacePiece( Game game, Player player, int tileId, int xpos, int ypos, int orientation, bool onlytry ) {
      int location = ( ypos * 37 ) + xpos;
      // Only a real placement requires the tile to be in TilesToPlace; dry runs from GetAllChoices
      // may test any id.
      if ( !onlytry ) {
        if ( !player.TilesToPlace.Contains( tileId ) ) {
          throw new Exception( "Player doesn't have the tile he wants to place" );
        }
      }
      // A negative location is a discard request. It is refused while GetAllChoices still finds a
      // legal placement for any tile in TilesToPlace, unless game.Copy is set; those nested calls
      // use cells from GetBuildableSpaces, which are never negative, so they do not return here.
      if ( location < 0 ) {
        if ( GetAllChoices( game, player.Id, player.TilesToPlace ).Count > 0 ) {
          if ( onlytry ) {
            return true;
          } else {
            if ( !game.Copy )
              throw new Exception( "Place could still place something" );
          }
        }
        // Reached when no choice exists or on a copy; the discard order is appended in dry-run
        // mode too.
        player.TilesToPlace.Remove( tileId );
        player.TilePlacementOrders.Add( new KeyValuePair<int, byte>( location, (byte)tileId ) );
        return true;
      }
      // Precondition: location must be below player.Tiles.Length, as only negative values are
      // handled above.
      if ( player.Tiles[location] != 255 ) {
        if ( onlytry ) {
          return false;
        } else {
          throw new Exception( "Already something on the placement position" );
        }
      }
      // Setting Orientation here makes the GetLandscapeType calls below read the tile rotated by
      // the candidate orientation.
      LandscapeTile tile = game.LandscapeTiles[tileId];
      tile.Orientation = orientation;
      // Neighbor cells use the same y * 37 + x layout; for xpos 5, ypos 2 they are 78, 80, 42 and
      // 116.
      int leftneighborindex = ( ypos * 37 ) + xpos - 1;
      int rightneighborindex = ( ypos * 37 ) + xpos + 1;
      int topneighborindex = ( ( ypos - 1 ) * 37 ) + xpos;
      int bottomneighborindex = ( ( ypos + 1 ) * 37 ) + xpos;
      LandscapeTile topneighbor = null;
      LandscapeTile leftneighbor = null;
      LandscapeTile bottomneighbor = null;
      LandscapeTile rightneighbor = null;
      var hasneighbor = false;
      // Planned tiles are not in player.Tiles yet, so the orders list is scanned for cells
      // touching this one; the Orientation set when a neighbor was planned decides its edges.
      foreach ( KeyValuePair<int, byte> pair in player.TilePlacementOrders ) {
        if ( pair.Key >= 0 ) {
          if ( pair.Key == leftneighborindex ) {
            leftneighbor = game.LandscapeTiles[pair.Value];
            hasneighbor = true;
          } else if ( pair.Key == topneighborindex ) {
            topneighbor = game.LandscapeTiles[pair.Value];
            hasneighbor = true;
          } else if ( pair.Key == bottomneighborindex ) {
            bottomneighbor = game.LandscapeTiles[pair.Value];
            hasneighbor = true;
          } else if ( pair.Key == rightneighborindex ) {
            rightneighbor = game.LandscapeTiles[pair.Value];
            hasneighbor = true;
          }
        }
      }
      // Throws even when onlytry is set if no committed or planned tile touches the cell, so
      // callers must pass cells that border something, as GetBuildableSpaces yields.
      if ( ( leftneighborindex < 0 || leftneighborindex >= player.Tiles.Length || player.Tiles[leftneighborindex] == 255 ) &&
        ( rightneighborindex < 0 || rightneighborindex >= player.Tiles.Length || player.Tiles[rightneighborindex] == 255 ) &&
        ( topneighborindex < 0 || topneighborindex >= player.Tiles.Length || player.Tiles[topneighborindex] == 255 ) &&
        ( bottomneighborindex < 0 || bottomneighborindex >= player.Tiles.Length || player.Tiles[bottomneighborindex] == 255 ) && !hasneighbor ) {
        throw new Exception( "No neighbors to the new placement" );
      }
      // && binds tighter than ||, so a planned neighbor is checked even where the committed-cell
      // test fails. The left neighbor's right edge must match this tile's left edge.
      if ( leftneighborindex > 0 && leftneighborindex < player.Tiles.Length && player.Tiles[leftneighborindex] != 255 || leftneighbor != null ) {
        LandscapeTile neighbortile = null;
        if ( leftneighbor != null ) {
          neighbortile = leftneighbor;
        } else {
          neighbortile = game.LandscapeTiles[player.Tiles[leftneighborindex]];
        }
        if ( GetLandscapeType( neighbortile, Position.Right ) != GetLandscapeType( tile, Position.Left ) ) {
          if ( onlytry ) {
            return false;
          } else {
            throw new Exception( "Left neighbor should be " + GetLandscapeType( tile, Position.Left ) + " but is " + GetLandscapeType( neighbortile, Position.Right ) );
          }
        }
      }
      // Right neighbor: its left edge against this tile's right edge.
      if ( rightneighborindex > 0 && rightneighborindex < player.Tiles.Length && player.Tiles[rightneighborindex] != 255 || rightneighbor != null ) {
        LandscapeTile neighbortile = null;
        if ( rightneighbor != null ) {
          neighbortile = rightneighbor;
        } else {
          neighbortile = game.LandscapeTiles[player.Tiles[rightneighborindex]];
        }
        if ( GetLandscapeType( neighbortile, Position.Left ) != GetLandscapeType( tile, Position.Right ) ) {
          if ( onlytry ) {
            return false;
          } else {
            throw new Exception( "Right neighbor should be " + GetLandscapeType( tile, Position.Right ) + " but is " + GetLandscapeType( neighbortile, Position.Left ) );
          }
        }
      }
      // Top neighbor: its bottom edge against this tile's top edge.
      if ( topneighborindex > 0 && topneighborindex < player.Tiles.Length && player.Tiles[topneighborindex] != 255 || topneighbor != null ) {
        LandscapeTile neighbortile = null;
        if ( topneighbor != null ) {
          neighbortile = topneighbor;
        } else {
          neighbortile = game.LandscapeTiles[player.Tiles[topneighborindex]];
        }
        if ( GetLandscapeType( neighbortile, Position.Bottom ) != GetLandscapeType( tile, Position.Top ) ) {
          if ( onlytry ) {
            return false;
          } else {
            throw new Exception( "Top neighbor should be " + GetLandscapeType( tile, Position.Top ) + " but is " + GetLandscapeType( neighbortile, Position.Bottom ) );
          }
        }
      }
      // Bottom neighbor: its top edge against this tile's bottom edge.
      if ( bottomneighborindex > 0 && bottomneighborindex < player.Tiles.Length && player.Tiles[bottomneighborindex] != 255 || bottomneighbor != null ) {
        LandscapeTile neighbortile = null;
        if ( bottomneighbor != null ) {
          neighbortile = bottomneighbor;
        } else {
          neighbortile = game.LandscapeTiles[player.Tiles[bottomneighborindex]];
        }
        if ( GetLandscapeType( neighbortile, Position.Top ) != GetLandscapeType( tile, Position.Bottom ) ) {
          if ( onlytry ) {
            return false;
          } else {
            throw new Exception( "Bottom neighbor should be " + GetLandscapeType( tile, Position.Bottom ) + " but is " + GetLandscapeType( neighbortile, Position.Top ) );
          }
        }
      }
      // Every present edge matched; a dry run stops before any further change of state.
      if ( onlytry )
        return true;
      // DoAllPlacementOrders later recomputes neighbor cells from this Coordinate.
      tile.Coordinate = new Coordinate { X = xpos, Y = ypos };

      player.TilesToPlace.Remove( tileId );
      // check for duplicate planning of a field

      for ( int i = player.TilePlacementOrders.Count - 1; i >= 0; i-- ) {
        if ( player.TilePlacementOrders[i].Value == (byte)tileId ) {
          player.TilePlacementOrders.RemoveAt( i );
        }
      }
      player.TilePlacementOrders.Add( new KeyValuePair<int, byte>( location, (byte)tileId ) );
      return true;
    }

    /// <summary>
    /// Commits the player's orders in list order, so each tile sees the earlier ones already in
    /// player.Tiles. Per placed tile it settles castle connection first, then landscape object
    /// totals and income, then regions: neighbors' regions are joined before open edges are
    /// counted, and regions are created only for sides still without one.
    /// </summary>
    public static void DoAllPlacementOrders( Player player, Game game, IIXSMessageManager messageManager ) {
      // is there anything to do
      if ( player.TilePlacementOrders.Count == 0 )
        return;
      messageManager.DisplayFocusPlayer( player.Id, game.CurrentRoundIndex, game.GamePhase );
      // place each tile
      foreach ( KeyValuePair<int, byte> pair in player.TilePlacementOrders ) {
        LandscapeTile tile = game.LandscapeTiles[pair.Value];

        // was a discard
        if ( pair.Key < 0 ) {
          // A discarded tile goes to game.UnplacedTiles and gets no cell, neighbors or regions.
          game.UnplacedTiles.Add( tile.Id );
          messageManager.DisplayDiscardUnplacableTile( player.Id, tile.Id );
          continue;
        }

        // Writing the cell first lets the neighbor checks below, and ConnectedToCastleFrom, find
        // this tile on the board.
        player.Tiles[pair.Key] = pair.Value;
        player.TileList.Add( tile.Id );
        if ( tile.BonusScore != null )
          player.RoundScoringActions.Add( tile.BonusScore );

        messageManager.DisplayPlacedTile( player.Id, pair.Value, tile.Coordinate.X, tile.Coordinate.Y, tile.Orientation );
        // CheckCastleConnection and CompleteExistingRegions index player.Tiles with these values
        // without a bounds test, so each must lie inside the array.
        int leftneighborindex = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X - 1;
        int rightneighborindex = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X + 1;
        int topneighborindex = ( ( tile.Coordinate.Y - 1 ) * 37 ) + tile.Coordinate.X;
        int bottomneighborindex = ( ( tile.Coordinate.Y + 1 ) * 37 ) + tile.Coordinate.X;
        // Each call links NeighborIds both ways and may set tile.ConnectedToCastle; all four run
        // even once connected, so every neighbor link is recorded.
        CheckCastleConnection( player, game, topneighborindex, Position.Top, tile );
        CheckCastleConnection( player, game, leftneighborindex, Position.Left, tile );
        CheckCastleConnection( player, game, bottomneighborindex, Position.Bottom, tile );
        CheckCastleConnection( player, game, rightneighborindex, Position.Right, tile );

        // do road propagation
        if ( tile.ConnectedToCastle ) {
          // Runs only from a connected tile; it may connect neighbors that were not connected
          // before.
          PropagateRoad( player, game, tile, messageManager );
        }
        // One total per LandscapeObjectType value 0 to 7, kept in that order so index i lines up
        // with player.LandscapeObjects[i].
        List<int> addedLandscapeObjects = new List<int>( );
        for ( int i = 0; i < 8; i++ ) {
          addedLandscapeObjects.Add( tile.GetAllLandscapeObjects( (LandscapeObjectType)i ) );
        }
        for ( int i = 0; i < addedLandscapeObjects.Count; i++ ) {
          player.LandscapeObjects[i] += addedLandscapeObjects[i];
        }
        messageManager.DisplayAddedLandscapeObjects( player.Id, new List<int>( addedLandscapeObjects ) );
        if ( tile.ConnectedToCastle ) {
          messageManager.DisplayTileConnectedByRoadToCaslte( player.Id, tile.Id, tile.Coordinate.X, tile.Coordinate.Y );
          // Index 1 of the totals feeds WhiskyIncome only for a tile connected at this point, and
          // the WhiskyTiles list keeps one tile from adding income twice.
          if ( addedLandscapeObjects[1] > 0 ) {
            if ( !player.WhiskyTiles.Contains( tile.Id ) ) {
              player.WhiskyIncome += addedLandscapeObjects[1];
              player.WhiskyTiles.Add( tile.Id );
              messageManager.DisplayPlayerIncomeIncreased( player.Id, addedLandscapeObjects[1], player.WhiskyIncome );
            }
          }
        }

        // complete existing regions
        CompleteExistingRegions( player, game, topneighborindex, Position.Top, tile );
        // Top was handled above; each call closes one open edge of the neighbor's region and gives
        // this tile's side that region, merging when the side already holds another one, e.g.
        // after the top call spread its id to a same-type left side.
        CompleteExistingRegions( player, game, leftneighborindex, Position.Left, tile );
        CompleteExistingRegions( player, game, bottomneighborindex, Position.Bottom, tile );
        CompleteExistingRegions( player, game, rightneighborindex, Position.Right, tile );

        // add open edges to regions
        if ( ( topneighborindex < 0 ) || ( topneighborindex > player.Tiles.Length ) || ( player.Tiles[topneighborindex] == 255 ) ) {
          // Sides facing an empty cell count as open; a side still at -1 is skipped here and
          // counted by CheckAndAddMissingRegion instead.
          if ( GetRegionId( tile, Position.Top ) > -1 ) {
            player.Regions[GetRegionId( tile, Position.Top )].OpenEdges++;
          }
        }
        if ( ( leftneighborindex < 0 ) || ( leftneighborindex > player.Tiles.Length ) || ( player.Tiles[leftneighborindex] == 255 ) ) {
          if ( GetRegionId( tile, Position.Left ) > -1 ) {
            player.Regions[GetRegionId( tile, Position.Left )].OpenEdges++;
          }
        }
        if ( ( bottomneighborindex < 0 ) || ( bottomneighborindex > player.Tiles.Length ) || ( player.Tiles[bottomneighborindex] == 255 ) ) {
          if ( GetRegionId( tile, Position.Bottom ) > -1 ) {
            player.Regions[GetRegionId( tile, Position.Bottom )].OpenEdges++;
          }
        }
        if ( ( rightneighborindex < 0 ) || ( rightneighborindex > player.Tiles.Length ) || ( player.Tiles[rightneighborindex] == 255 ) ) {
          if ( GetRegionId( tile, Position.Right ) > -1 ) {
            player.Regions[GetRegionId( tile, Position.Right )].OpenEdges++;
          }
        }

        // add missing regions
        CheckAndAddMissingRegion( player, game, tile, Position.Top );
        // Top was handled above; each call creates a region only for a side still at -1, and a
        // region created for an earlier side may already cover this one.
        CheckAndAddMissingRegion( player, game, tile, Position.Left );
        CheckAndAddMissingRegion( player, game, tile, Position.Bottom );
        CheckAndAddMissingRegion( player, game, tile, Position.Right );

        // add streetarea
        if ( tile.RegionIds[4] == -1 ) {
          // A center without a region gets its own with no open edges, since it touches no board
          // edge, so it is reported as complete in the loop below.
          Region region = new Region {
            Id = game.NextRegionId++,
            LandscapeObjects = new int[8],
            LandscapeType = tile.LandscapeTypes[4],
            OpenEdges = 0,
            TileIds = new List<int> { tile.Id }
          };
          player.Regions.Add( region.Id, region );
          tile.RegionIds[4] = region.Id;
        }

        // add tile to regions
        List<int> doneregions = new List<int>( );
        // Sections 0 to 4 are the four sides and the center; indexing player.Regions needs each to
        // hold a live region id. Objects are added per section, but completion is reported once
        // per distinct region.
        for ( int i = 0; i < 5; i++ ) {
          int regionIndex = tile.RegionIds[i];
          Region region = player.Regions[regionIndex];
          for ( int j = 0; j < 8; j++ ) {
            region.LandscapeObjects[j] += tile.LandscapeObjects[i][j];
          }
          if ( !doneregions.Contains( regionIndex ) ) {
            doneregions.Add( regionIndex );
            // OpenEdges 0 means no side of the region faces an empty cell; LargestAreaBuilt keeps
            // the TileIds count of the biggest such region.
            if ( region.OpenEdges == 0 ) {
              messageManager.DisplayCompletedRegion( player.Id, regionIndex );
              if ( region.TileIds.Count > player.Stats.LargestAreaBuilt )
                player.Stats.LargestAreaBuilt = region.TileIds.Count;
            }
          }
        }
      }
      // Orders are cleared only after all are applied; changing the list inside the foreach would
      // throw.
      player.TilePlacementOrders.Clear( );
    }

    /// <summary>
    /// Writes newid into tile.RegionIds for the section at position and for connected same-type
    /// sections, reading sides in raw order because Orientation is 0 for the duration and restored
    /// at the end. No Region object is created and no open edges are counted, and nothing happens
    /// if that side already has a region. Adjacent sides and the center join when their type
    /// matches; the opposite side joins only if one of them did.
    /// </summary>
    public static void DoStartingRegions( LandscapeTile tile, Position position, int newid ) {
      int oldorientation = tile.Orientation;
      tile.Orientation = 0;
      if ( GetRegionId( tile, position ) == -1 ) {
        LandscapeType landscapetype = GetLandscapeType( tile, position );
        // With Orientation 0 this is simply the position value.
        int tileside = (int)position - tile.Orientation;
        if ( tileside < 0 ) {
          tileside = tileside + 4;
        }
        tile.RegionIds[tileside] = newid;
        int leftpos = tileside - 1;
        if ( leftpos < 0 )
          leftpos += 4;
        int rightpos = tileside + 1;
        if ( rightpos > 3 )
          rightpos -= 4;
        bool set = false;
        // Throws rather than merge if a matching section already belongs to a region.
        if ( tile.LandscapeTypes[leftpos] == landscapetype ) {
          if ( tile.RegionIds[leftpos] != -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[leftpos] = newid;
          set = true;
        }
        if ( tile.LandscapeTypes[rightpos] == landscapetype ) {
          if ( tile.RegionIds[rightpos] != -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[rightpos] = newid;
          set = true;
        }
        if ( tile.LandscapeTypes[4] == landscapetype ) {
          if ( tile.RegionIds[4] != -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[4] = newid;
          set = true;
        }
        // The opposite side is reached only through a matching adjacent side or the center, so two
        // same-type edges separated by other types stay apart.
        if ( set ) {
          int oppositepos = tileside + 2;
          if ( oppositepos > 3 )
            oppositepos -= 4;
          if ( tile.LandscapeTypes[oppositepos] == landscapetype ) {
            if ( tile.RegionIds[oppositepos] != -1 )
              throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
            tile.RegionIds[oppositepos] = newid;
          }
        }
      }
      tile.Orientation = oldorientation;
    }

    /// <summary>
    /// For a side without a region, creates a Region with the next game.NextRegionId and spreads it
    /// over same-type sections like DoStartingRegions, but in oriented terms and with open edges.
    /// OpenEdges starts at 1 for the side itself and gains 1 per further side joined; the center
    /// joins without adding one. Example: a side, one adjacent side and the center of one type give
    /// OpenEdges 2; an opposite side of that type makes 3.
    /// </summary>
    private static void CheckAndAddMissingRegion( Player player, Game game, LandscapeTile tile, Position position ) {
      if ( GetRegionId( tile, position ) < 0 ) {
        // region not existing

        Region region = new Region {
          Id = game.NextRegionId++,
          LandscapeObjects = new int[8],
          LandscapeType = GetLandscapeType( tile, position ),
          OpenEdges = 1,
          TileIds = new List<int> { tile.Id }
        };
        player.Regions.Add( region.Id, region );

        // Board position to raw side: e.g. position 1 with Orientation 3 gives -2, wrapped to 2.
        int tileside = (int)position - tile.Orientation;
        if ( tileside < 0 ) {
          tileside = tileside + 4;
        }
        tile.RegionIds[tileside] = region.Id;
        // leftpos and rightpos are the two raw sides next to tileside, wrapping within 0 to 3.
        int leftpos = tileside - 1;
        if ( leftpos < 0 )
          leftpos += 4;
        int rightpos = tileside + 1;
        if ( rightpos > 3 )
          rightpos -= 4;
        bool set = false;
        if ( tile.LandscapeTypes[leftpos] == region.LandscapeType ) {
          // A matching adjacent section that already has a region throws instead of merging;
          // merges happen only in CompleteExistingRegions.
          if ( tile.RegionIds[leftpos] > -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[leftpos] = region.Id;
          region.OpenEdges++;
          set = true;
        }
        if ( tile.LandscapeTypes[rightpos] == region.LandscapeType ) {
          if ( tile.RegionIds[rightpos] > -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[rightpos] = region.Id;
          region.OpenEdges++;
          set = true;
        }
        if ( tile.LandscapeTypes[4] == region.LandscapeType ) {
          if ( tile.RegionIds[4] > -1 )
            throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
          tile.RegionIds[4] = region.Id;
          set = true;
        }
        // The opposite side joins only through a matching adjacent side or the center; otherwise
        // it keeps -1 and gets its own region from a later call.
        if ( set ) {
          int oppositepos = tileside + 2;
          if ( oppositepos > 3 )
            oppositepos -= 4;
          if ( tile.LandscapeTypes[oppositepos] == region.LandscapeType ) {
            if ( tile.RegionIds[oppositepos] > -1 )
              throw new Exception( "Shouldn't get to a point where we have to merge regions here" );
            tile.RegionIds[oppositepos] = region.Id;
            region.OpenEdges++;
          }
        }
      }
    }

    /// <summary>
    /// Joins the tile's side at neighborpos to the region of the committed neighbor's facing side,
    /// if a neighbor is there; neighborindex is used unchecked. The shared edge closes one open
    /// edge of that region, and the tile joins its TileIds once. If the tile's side already belongs
    /// to another region, the neighbor's region is merged into it; the id then spreads to same-type
    /// sections of the tile.
    /// </summary>
    private static void CompleteExistingRegions( Player player, Game game, int neighborindex, Position neighborpos, LandscapeTile tile ) {
      if ( player.Tiles[neighborindex] != 255 ) {
        // The neighbor's facing side is the opposite position, read through the neighbor's own
        // orientation.
        int foundid = GetRegionId( game.LandscapeTiles[player.Tiles[neighborindex]], GetOppositePosition( neighborpos ) );
        Region neighborregion = player.Regions[foundid];
        // Decremented before any merge, so the closed edge is also reflected in the merged sum.
        neighborregion.OpenEdges--;
        if ( !neighborregion.TileIds.Contains( tile.Id ) )
          neighborregion.TileIds.Add( tile.Id );
        int tileside = (int)neighborpos - tile.Orientation;
        if ( tileside < 0 ) {
          tileside = tileside + 4;
        }
        // Merge example: the top call gives this tile's top side region 5 and spreads it to a
        // same-type left side; the left call then finds neighbor region 9 there, so 9 is folded
        // into 5.
        if ( tile.RegionIds[tileside] <= -1 ) {
          tile.RegionIds[tileside] = foundid;
        } else if ( tile.RegionIds[tileside] != neighborregion.Id ) {
          // need to merge
          Region tileregion = player.Regions[tile.RegionIds[tileside]];
          // Every tile of the absorbed region moves to tileregion and has all five section ids
          // rewritten, so no tile keeps pointing at the removed region.
          foreach ( int tileid in neighborregion.TileIds ) {
            LandscapeTile mergetile = game.LandscapeTiles[tileid];
            if ( !tileregion.TileIds.Contains( tileid ) )
              tileregion.TileIds.Add( tileid );
            // fix all region ids in tiles in old region
            for ( int j = 0; j < 5; j++ ) {
              if ( mergetile.RegionIds[j] == neighborregion.Id )
                mergetile.RegionIds[j] = tileregion.Id;
            }
          }
          for ( int j = 0; j < neighborregion.LandscapeObjects.Length; j++ ) {
            tileregion.LandscapeObjects[j] += neighborregion.LandscapeObjects[j];
          }
          // Open edges and object counts add up; the absorbed region is then removed and the code
          // continues with the surviving one.
          tileregion.OpenEdges += neighborregion.OpenEdges;
          player.Regions.Remove( neighborregion.Id );
          neighborregion = tileregion;
        }
        int leftpos = tileside - 1;
        if ( leftpos < 0 )
          leftpos += 4;
        int rightpos = tileside + 1;
        if ( rightpos > 3 )
          rightpos -= 4;
        bool set = false;
        // Unlike the creating helpers there is no test for an existing id: matching sections take
        // the neighbor's region.
        if ( tile.LandscapeTypes[leftpos] == neighborregion.LandscapeType ) {
          tile.RegionIds[leftpos] = neighborregion.Id;
          set = true;
        }
        if ( tile.LandscapeTypes[rightpos] == neighborregion.LandscapeType ) {
          tile.RegionIds[rightpos] = neighborregion.Id;
          set = true;
        }
        if ( tile.LandscapeTypes[4] == neighborregion.LandscapeType ) {
          tile.RegionIds[4] = neighborregion.Id;
          set = true;
        }
        if ( set ) {
          int oppositepos = tileside + 2;
          if ( oppositepos > 3 )
            oppositepos -= 4;
          if ( tile.LandscapeTypes[oppositepos] == neighborregion.LandscapeType ) {
            tile.RegionIds[oppositepos] = neighborregion.Id;
          }
        }
      }
    }

    /// <summary>
    /// Records the neighbor relation both ways in NeighborIds, indexed by position value, then
    /// marks tile connected when the neighbor is connected, both tiles have a road on the shared
    /// edge, and ConnectedToCastleFrom finds a road path from the neighbor's facing side. It only
    /// ever sets ConnectedToCastle to true. PropagateRoad calls it with the roles swapped.
    /// </summary>
    public static void CheckCastleConnection( Player player, Game game, int neighborindex, Position neighborpos, LandscapeTile tile ) {
      if ( player.Tiles[neighborindex] != 255 ) {
        Position opposite = GetOppositePosition( neighborpos );
        LandscapeTile neighbor = game.LandscapeTiles[player.Tiles[neighborindex]];
        neighbor.NeighborIds[(int)opposite] = tile.Id;
        tile.NeighborIds[(int)neighborpos] = neighbor.Id;
        // A fresh visited list per call bounds the search in ConnectedToCastleFrom.
        if ( ( neighbor.ConnectedToCastle && GetRoadConnection( neighbor, opposite ) && GetRoadConnection( tile, neighborpos ) && ConnectedToCastleFrom( neighbor, player, game, opposite, new List<CastleRoadConnection>( ) ) ) ) {
          tile.ConnectedToCastle = true;
        }
      }
    }

    /// <summary>
    /// Depth-first spread of castle connection: each committed, not yet connected neighbor is
    /// rechecked with this tile as its neighbor, and one that becomes connected recurses. A tile is
    /// entered only while unconnected, so the recursion ends. The closing message is for this tile.
    /// </summary>
    private static void PropagateRoad( Player player, Game game, LandscapeTile tile, IIXSMessageManager messageManager ) {
      int selfindex = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X;
      int leftneighborindex = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X - 1;
      int rightneighborindex = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X + 1;
      int topneighborindex = ( ( tile.Coordinate.Y - 1 ) * 37 ) + tile.Coordinate.X;
      int bottomneighborindex = ( ( tile.Coordinate.Y + 1 ) * 37 ) + tile.Coordinate.X;
      if ( ( leftneighborindex > 0 ) && ( leftneighborindex < player.Tiles.Length ) && ( player.Tiles[leftneighborindex] != 255 ) && ( !game.LandscapeTiles[player.Tiles[leftneighborindex]].ConnectedToCastle ) ) {
        // Roles swap: the left neighbor is the tile being tested, and selfindex, on its right
        // side, is passed as the neighbor cell.
        CheckCastleConnection( player, game, selfindex, Position.Right, game.LandscapeTiles[player.Tiles[leftneighborindex]] );
        if ( game.LandscapeTiles[player.Tiles[leftneighborindex]].ConnectedToCastle ) {
          PropagateRoad( player, game, game.LandscapeTiles[player.Tiles[leftneighborindex]], messageManager );
        }
      }
      if ( ( rightneighborindex > 0 ) && ( rightneighborindex < player.Tiles.Length ) && ( player.Tiles[rightneighborindex] != 255 ) && ( !game.LandscapeTiles[player.Tiles[rightneighborindex]].ConnectedToCastle ) ) {
        CheckCastleConnection( player, game, selfindex, Position.Left, game.LandscapeTiles[player.Tiles[rightneighborindex]] );
        if ( game.LandscapeTiles[player.Tiles[rightneighborindex]].ConnectedToCastle ) {
          PropagateRoad( player, game, game.LandscapeTiles[player.Tiles[rightneighborindex]], messageManager );
        }
      }
      if ( ( topneighborindex > 0 ) && ( topneighborindex < player.Tiles.Length ) && ( player.Tiles[topneighborindex] != 255 ) && ( !game.LandscapeTiles[player.Tiles[topneighborindex]].ConnectedToCastle ) ) {
        CheckCastleConnection( player, game, selfindex, Position.Bottom, game.LandscapeTiles[player.Tiles[topneighborindex]] );
        if ( game.LandscapeTiles[player.Tiles[topneighborindex]].ConnectedToCastle ) {
          PropagateRoad( player, game, game.LandscapeTiles[player.Tiles[topneighborindex]], messageManager );
        }
      }
      if ( ( bottomneighborindex > 0 ) && ( bottomneighborindex < player.Tiles.Length ) && ( player.Tiles[bottomneighborindex] != 255 ) && ( !game.LandscapeTiles[player.Tiles[bottomneighborindex]].ConnectedToCastle ) ) {
        CheckCastleConnection( player, game, selfindex, Position.Top, game.LandscapeTiles[player.Tiles[bottomneighborindex]] );
        if ( game.LandscapeTiles[player.Tiles[bottomneighborindex]].ConnectedToCastle ) {
          PropagateRoad( player, game, game.LandscapeTiles[player.Tiles[bottomneighborindex]], messageManager );
        }
      }

      if ( tile.ConnectedToCastle )
        messageManager.DisplayTileConnectedByRoadToCaslte( player.Id, tile.Id, tile.Coordinate.X, tile.Coordinate.Y );
    }

    /// <summary>
    /// Maps a side to the facing side across a shared edge; any other value throws.
    /// </summary>
    public static Position GetOppositePosition( Position frompos ) {
      switch ( frompos ) {
        case Position.Left:
          return Position.Right;
        case Position.Right:
          return Position.Left;
        case Position.Top:
          return Position.Bottom;
        case Position.Bottom:
          return Position.Top;
        default:
          throw new Exception( "Cant find the opposite position to " + frompos );
      }
    }

    /// <summary>
    /// Rotates a board side into the tile's raw side by subtracting Orientation modulo 4 and
    /// returns that side's type; position and Orientation must lie in 0 to 3. Example: position 0
    /// with Orientation 1 reads raw side 3.
    /// </summary>
    public static LandscapeType GetLandscapeType( LandscapeTile tile, Position position ) {
      int tileside = (int)position - tile.Orientation;
      if ( tileside < 0 ) {
        tileside = tileside + 4;
      }
      return tile.LandscapeTypes[tileside];
    }

    /// <summary>
    /// Unlike the side lookups this also checks index 4, the center section, and ignores
    /// orientation.
    /// </summary>
    public static bool HasLandscapeType( LandscapeTile tile, LandscapeType type ) {
      for ( int i = 0; i < 5; i++ ) {
        if ( tile.LandscapeTypes[i] == type ) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Same rotation as GetLandscapeType over RegionIds; -1 means no region yet.
    /// </summary>
    public static int GetRegionId( LandscapeTile tile, Position position ) {
      int tileside = (int)position - tile.Orientation;
      if ( tileside < 0 ) {
        tileside = tileside + 4;
      }
      return tile.RegionIds[tileside];
    }

    /// <summary>
    /// The diagonal entry Roads[s][s] is read, as in GetRoadConnection, as whether a road reaches
    /// raw side s.
    /// </summary>
    public static bool HasAnyRoads( LandscapeTile tile ) {
      return ( tile.Roads[0][0] || tile.Roads[1][1] || tile.Roads[2][2] || tile.Roads[3][3] );
    }

    /// <summary>
    /// Predicts, without changing state, whether a tile at location would sit beside a connected
    /// committed tile with a road on its own side facing it. The four neighbor cells are indexed
    /// without bounds tests, so location must have cells on every side inside player.Tiles.
    /// </summary>
    public static bool WillConnectToCastle( Game game, Player player, int location, LandscapeTile tile ) {
      // check top
      int neighborTileId = player.Tiles[location - 37];
      // & binds looser than -, so this is (4 - Orientation) & 3, i.e. (0 - Orientation) mod 4, the
      // raw side the other helpers compute for side value 0; left, right and bottom below use 1, 3
      // and 2.
      int orientedside = 4 - tile.Orientation & 3;
      if ( ( neighborTileId != 255 ) && ( game.LandscapeTiles[neighborTileId].ConnectedToCastle ) && ( tile.Roads[orientedside][orientedside] ) ) {
        return true;
      }
      // check left
      neighborTileId = player.Tiles[location - 1];
      orientedside = 5 - tile.Orientation & 3;
      if ( ( neighborTileId != 255 ) && ( game.LandscapeTiles[neighborTileId].ConnectedToCastle ) && ( tile.Roads[orientedside][orientedside] ) ) {
        return true;
      }
      // check right
      neighborTileId = player.Tiles[location + 1];
      orientedside = 7 - tile.Orientation & 3;
      if ( ( neighborTileId != 255 ) && ( game.LandscapeTiles[neighborTileId].ConnectedToCastle ) && ( tile.Roads[orientedside][orientedside] ) ) {
        return true;
      }
      // check bottom
      neighborTileId = player.Tiles[location + 37];
      orientedside = 6 - tile.Orientation & 3;
      if ( ( neighborTileId != 255 ) && ( game.LandscapeTiles[neighborTileId].ConnectedToCastle ) && ( tile.Roads[orientedside][orientedside] ) ) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Whether a road reaches the tile's edge at a board side, after the usual rotation.
    /// </summary>
    public static bool GetRoadConnection( LandscapeTile tile, Position position ) {
      int tileside = (int)position - tile.Orientation;
      if ( tileside < 0 ) {
        tileside = tileside + 4;
      }
      return tile.Roads[tileside][tileside];
    }

    /// <summary>
    /// Depth-first road search entering tile from board side position; tile ids 74 to 78 end it
    /// with true. For each i it checks Roads[entry][entry + i], leaving through board side position
    /// + i, both mod 4, and recurses into the committed tile there from the opposite side. visited
    /// holds (tile id, exit side) pairs; meeting one again returns false from that call at once.
    /// </summary>
    public static bool ConnectedToCastleFrom( LandscapeTile tile, Player player, Game game, Position position, List<CastleRoadConnection> visited ) {
      if ( tile.Id >= 74 && tile.Id <= 78 ) {
        return true;
      }
      int tileside = (int)position - tile.Orientation;
      if ( tileside < 0 ) {
        tileside = tileside + 4;
      }
      for ( int i = 0; i < 4; i++ ) {
        // Raw and board indexes shift by the same i so they stay aligned: entry position 1 with
        // Orientation 3 gives raw 2, and i = 1 checks Roads[2][3] and exits at board side 2.
        int baseconnection = tileside + i;
        if ( baseconnection > 3 )
          baseconnection -= 4;
        int checkposition = (int)position + i;
        if ( checkposition > 3 )
          checkposition -= 4;
        if ( tile.Roads[tileside][baseconnection] ) {
          foreach ( CastleRoadConnection connection in visited ) {
            if ( connection.TileId == tile.Id && connection.Checkposition == checkposition ) {
              return false;
            }
          }
          visited.Add( new CastleRoadConnection { Checkposition = checkposition, TileId = tile.Id } );
          // 255 means empty or off the board and ends this branch.
          int neighborTileId = GetNeighborFieldID( tile, player, (Position)( checkposition ) );
          if ( neighborTileId != 255 ) {
            if ( ConnectedToCastleFrom( game.LandscapeTiles[neighborTileId], player, game, GetOppositePosition( (Position)( checkposition ) ), visited ) ) {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the tile id in the cell beside tile at a board side, found from tile.Coordinate, or
    /// 255 when that cell is empty or its index falls outside player.Tiles.
    /// </summary>
    public static int GetNeighborFieldID( LandscapeTile tile, Player player, Position position ) {
      switch ( position ) {
        case Position.Top:
          int fieldid = ( ( tile.Coordinate.Y - 1 ) * 37 ) + tile.Coordinate.X;
          if ( ( fieldid < 0 ) || ( fieldid >= player.Tiles.Length ) ) {
            return 255;
          }
          return player.Tiles[fieldid];
        case Position.Left:
          fieldid = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X - 1;
          if ( ( fieldid < 0 ) || ( fieldid >= player.Tiles.Length ) ) {
            return 255;
          }
          return player.Tiles[fieldid];
        case Position.Bottom:
          fieldid = ( ( tile.Coordinate.Y + 1 ) * 37 ) + tile.Coordinate.X;
          if ( ( fieldid < 0 ) || ( fieldid >= player.Tiles.Length ) ) {
            return 255;
          }
          return player.Tiles[fieldid];
        case Position.Right:
          fieldid = ( tile.Coordinate.Y * 37 ) + tile.Coordinate.X + 1;
          if ( ( fieldid < 0 ) || ( fieldid >= player.Tiles.Length ) ) {
            return 255;
          }
          return player.Tiles[fieldid];
        default:
          throw new Exception( "Should not reach here" );
      }
    }
  }
}
