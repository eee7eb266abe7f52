/*
 * Shared toolkit for the AIs. It lists the legal choices of each phase and turns a chosen Move
 * into the matching request. It also values tiles by changing a player's or tile's state for a
 * moment, measuring the scoring change and then restoring that state. calculateValueOfAllPieces
 * ties the valuation together: for every player and every tile on offer or waiting to be placed,
 * it adds the placement-independent value to the best placement-dependent value over all
 * placements. Because the valuation methods mutate the Player and LandscapeTile objects they
 * receive, the game must not be read elsewhere while they run. Pricing combines those values with
 * points per gold from the tuning table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Preconditions;
using garvoVo.Logic.IXS.Model.Actions;

namespace garvoVo.Logic.IXS.AI
{
    /// <summary>
    /// One decision of any phase; RequestAppropriateAction reads only the field that matches the
    /// game's current phase.
    /// </summary>
    public struct Move
    {
        /// <summary>
        /// Three prices in tile order with -1 at the unpriced position, as
        /// GetAllSetPricePhaseChoices builds them.
        /// </summary>
        public List<int> pricingChoices;
        /// <summary>
        /// Owner id and tile id; an empty Guid with -1 is the pass entry from
        /// GetAllPurchasingPhaseChoices.
        /// </summary>
        public KeyValuePair<Guid, int> buyingChoice;
        /// <summary>
        /// A negative XPos or YPos marks discarding the tile.
        /// </summary>
        public ConstructionOrder placingChoice;
        public int sortScore;
    }

    public static class IXSBaseAI
    {
        /// <summary>
        /// Number of rows in aiParameters and in IXSEasyAI's points-per-gold table; a personality
        /// index must be below this.
        /// </summary>
        public const int NUM_PERSONALITIES = 1;

        // Tuning table, one row per personality. Columns read: 0 points per gold at the end, 1 points per gold for each round still to play,
        // 28 factor on the objects a player gains per round, 35 and 36 the most to ask for the two priced tiles (base, per round),
        // 37 share of any excess taken off, 39 bonus for a region one edge from closing. The other columns are unused.
        public static readonly double[,] aiParameters = CreateParameters();

        /// <summary>
        /// Per object type, the mean count over the tiles with id below 74;
        /// incrementalFixedValueOfPiece uses it to forecast what a scroll owner will still gain.
        /// </summary>
        public static readonly double[] averageObjectsPerTile = CalculateAverageObjectsPerTile();

        /// <summary>
        /// Value that calculateValueOfAllPieces gives a discard order, so any real placement worth
        /// more than -100 is preferred to discarding.
        /// </summary>
        private const double UNPLACEABLE_VALUE = -100.0;
        /// <summary>
        /// Length of the per-id array from RemainingScorings; every RoundScoring id must be below
        /// 20 or the indexing fails.
        /// </summary>
        private const int SCORING_TILE_IDS = 20;

        /// <summary>
        /// Only row 0 is filled; every column not set here stays 0.
        /// </summary>
        private static double[,] CreateParameters()
        {
            var parameters = new double[NUM_PERSONALITIES, 40];
            parameters[0, 0] = 0.2;
            parameters[0, 1] = 0.1;
            parameters[0, 28] = 1.0;
            parameters[0, 35] = 6.0;
            parameters[0, 36] = 3.0;
            parameters[0, 37] = 0.5;
            parameters[0, 39] = 0.3;
            return parameters;
        }

        /// <summary>
        /// Sums each object type over those tiles, then divides by their count: if 24 tiles held 12
        /// cattle in all, the cattle entry would be 0.5.
        /// </summary>
        private static double[] CalculateAverageObjectsPerTile()
        {
            var average = new double[(int)LandscapeObjectType.COUNT];
            List<LandscapeTile> baseTiles = GameComponentCreator.CreateAllTiles(false).Where(tile => tile.Id < 74).ToList();
            foreach (LandscapeTile tile in baseTiles)
            {
                for (int type = 0; type < average.Length; type++)
                    average[type] += tile.GetAllLandscapeObjects((LandscapeObjectType)type);
            }
            for (int type = 0; type < average.Length; type++)
                average[type] /= baseTiles.Count;
            return average;
        }

        #region Choices
        /// <summary>
        /// Builds every pair of positive prices whose first price is below the player's gold and
        /// whose sum is at most that gold, then inserts -1 at each of the three positions. With 3
        /// gold the pairs (1,1), (1,2) and (2,1) times three positions give nine lists, e.g.
        /// [1,-1,2]. With 1 gold or less the list is empty.
        /// </summary>
        public static List<List<int>> GetAllSetPricePhaseChoices(Game game, Guid playerId)
        {
            var choices = new List<List<int>>();
            int gold = game.Players[playerId].Gold;
            for (int axe = 0; axe < 3; axe++)
            {
                for (int first = 1; first < gold; first++)
                {
                    for (int second = 1; first + second <= gold; second++)
                    {
                        var prices = new List<int> { first, second };
                        prices.Insert(axe, -1);
                        choices.Add(prices);
                    }
                }
            }
            return choices;
        }

        /// <summary>
        /// Lists, in PlayerGuidsSorted order, every tile of the other players whose price is not -1
        /// and is no higher than the buyer's gold, as (owner id, tile id).
        /// </summary>
        public static List<KeyValuePair<Guid, int>> GetAllPurchasingPhaseChoices(Game game, Guid playerId)
        {
            var choices = new List<KeyValuePair<Guid, int>>();
            int gold = game.Players[playerId].Gold;
            foreach (Guid ownerId in game.PlayerGuidsSorted)
            {
                if (ownerId == playerId)
                    continue;
                Player owner = game.Players[ownerId];
                for (int i = 0; i < owner.TilePrices.Count; i++)
                {
                    if (owner.TilePrices[i] != -1 && owner.TilePrices[i] <= gold)
                        choices.Add(new KeyValuePair<Guid, int>(ownerId, owner.AvailableTiles[i]));
                }
            }
            // The pass entry is always appended last, so the list is never empty and every real
            // tile comes before it.
            choices.Add(new KeyValuePair<Guid, int>(Guid.Empty, -1));
            return choices;
        }

        /// <summary>
        /// The restricted search runs first; when it yields nothing, the overload without the flag
        /// is tried.
        /// </summary>
        public static List<ConstructionOrder> GetAllConstructionPhaseChoices(Game game, Guid playerId, List<int> tiles, bool restrictPermutations)
        {
            List<ConstructionOrder> choices = TileController.GetAllChoices(game, playerId, tiles, restrictPermutations);
            if (choices.Count == 0 && restrictPermutations)
                choices = TileController.GetAllChoices(game, playerId, tiles);
            // Discard orders are added only when no tile has any placement, so they never appear
            // mixed with real placements.
            if (choices.Count == 0)
            {
                // nothing fits anywhere: a negative position discards the tile
                foreach (int tileId in tiles)
                    choices.Add(new ConstructionOrder { TileId = tileId, XPos = -1, YPos = -1, Orientation = 0 });
            }
            return choices;
        }

        /// <summary>
        /// SequenceEqual compares in order, so [1,-1,2] does not match [-1,1,2].
        /// </summary>
        public static bool listContainsIntList(List<List<int>> lists, List<int> list)
        {
            return lists.Any(candidate => candidate.SequenceEqual(list));
        }

        /// <summary>
        /// Matches by tile, position and orientation rather than by reference, so an order taken
        /// from bestLocation still counts as found.
        /// </summary>
        public static bool listContainsConstructionOrder(List<ConstructionOrder> orders, ConstructionOrder order)
        {
            return orders.Any(candidate => candidate.TileId == order.TileId && candidate.XPos == order.XPos && candidate.YPos == order.YPos && candidate.Orientation == order.Orientation);
        }

        /// <summary>
        /// Sends the part of the move that fits the phase; any phase other than price setting,
        /// purchasing or construction throws.
        /// </summary>
        public static void RequestAppropriateAction(Game game, Move move, Guid playerId, IIXSMessageManager messageManager)
        {
            switch (game.GamePhase)
            {
                case GamePhase.SetPricePhase:
                    messageManager.RequestSetPrice(playerId, move.pricingChoices);
                    break;
                case GamePhase.PurchasingPhase:
                    messageManager.RequestPurchase(playerId, move.buyingChoice.Key, move.buyingChoice.Value);
                    break;
                case GamePhase.ConstructionPhase:
                    ConstructionOrder order = move.placingChoice;
                    messageManager.RequestPlaceTile(playerId, order.TileId, order.XPos, order.YPos, order.Orientation);
                    break;
                default:
                    throw new Exception("No move to make in " + game.GamePhase);
            }
        }
        #endregion

        #region Values
        /// <summary>
        /// Fills row i of both arrays for the player at index i of PlayerGuidsSorted, indexed by
        /// tile id, for every tile any player has available or still has to place. Each entry is
        /// the tile's fixed value plus its best variable value over all its placements, and
        /// bestLocation keeps that placement. Entries of other tiles are left as they were.
        /// </summary>
        public static void calculateValueOfAllPieces(Game game, ref double[][] valueToEachPlayer, ref ConstructionOrder[][] bestLocation, Guid playerId, int personality, AIMessageManager aimm, bool placePriorOrders)
        {
            // Pending placement orders are applied through the manager only when asked and when
            // some player has any, and they are undone at the end only in that case.
            bool placed = placePriorOrders && game.Players.Values.Any(player => player.TilePlacementOrders.Count > 0);
            if (placed)
                aimm.PlacePriorConstructionOrders(playerId);

            var tiles = new List<int>();
            foreach (Player player in game.Players.Values)
                tiles.AddRange(player.AvailableTiles.Concat(player.TilesToPlace));

            for (int index = 0; index < game.PlayerGuidsSorted.Count; index++)
            {
                Player player = game.Players[game.PlayerGuidsSorted[index]];
                foreach (int tileId in tiles)
                {
                    // Computed once per player and tile, because it does not depend on where the
                    // tile goes.
                    double fixedValue = incrementalFixedValueOfPiece(game, player, tileId, personality);
                    // Starting at the lowest double lets the first order always win. The choice
                    // list for one tile always holds a real placement or its discard order, so
                    // every entry gets written.
                    valueToEachPlayer[index][tileId] = double.MinValue;
                    foreach (ConstructionOrder order in GetAllConstructionPhaseChoices(game, player.Id, new List<int> { tileId }, false))
                    {
                        // Discard orders (negative XPos) skip the valuation and count as
                        // UNPLACEABLE_VALUE.
                        double value = UNPLACEABLE_VALUE;
                        if (order.XPos >= 0)
                            value = fixedValue + incrementalVariableValueOfPiece(game, player, tileId, order.XPos, order.YPos, order.Orientation, personality, false);
                        // Strictly greater, so among equal values the first order listed is kept.
                        if (value > valueToEachPlayer[index][tileId])
                        {
                            valueToEachPlayer[index][tileId] = value;
                            bestLocation[index][tileId] = order;
                        }
                    }
                }
            }

            if (placed)
                aimm.UndoPriorConstructionOrders();
        }

        // What the tile's objects are worth to the player wherever it goes: the scoring tiles still to come and the scrolls.
        public static double incrementalFixedValueOfPiece(Game game, Player player, int tileId, int personality)
        {
            LandscapeTile tile = game.LandscapeTiles[tileId];
            int[] scorings = RemainingScorings(game);
            var objects = new int[(int)LandscapeObjectType.COUNT];
            for (int type = 0; type < objects.Length; type++)
                objects[type] = tile.GetAllLandscapeObjects((LandscapeObjectType)type);

            // RemainingScore is measured before and after the tile's objects are added to the
            // player's counts. The counts are taken back at the end, so the player is left
            // unchanged.
            double value = -RemainingScore(game, player, scorings);
            for (int type = 0; type < objects.Length; type++)
                player.LandscapeObjects[type] += objects[type];
            value += RemainingScore(game, player, scorings);

            // Each scroll the player already holds earns objects × GainedScore /
            // RequiredRessourceAmount; 2 sheep on the tile with 1 point per 2 sheep add 1.
            foreach (EarnScorePerRessourcesAction scroll in player.RoundScoringActions.OfType<EarnScorePerRessourcesAction>())
                value += objects[(int)scroll.RessourceType] * (double)scroll.GainedScore / scroll.RequiredRessourceAmount;
            var ownScroll = tile.BonusScore as EarnScorePerRessourcesAction;
            if (ownScroll != null)
            {
                // Counts the rounds from the current one to the end, the current one included.
                int roundsToGo = game.Rounds.Count - game.CurrentRoundIndex;
                // The forecast uses counts that still include this tile's objects, because they
                // are removed only below. Example: 3 sheep held, 0.5 per tile on average, factor
                // 1.0 and 4 rounds give 3 + 2 × 1.0 × 0.5 × 4 = 7, so a scroll paying 1 point per
                // 2 sheep adds 3.5.
                double expected = player.LandscapeObjects[(int)ownScroll.RessourceType] + 2.0 * aiParameters[personality, 28] * averageObjectsPerTile[(int)ownScroll.RessourceType] * roundsToGo;
                value += ownScroll.GainedScore * expected / ownScroll.RequiredRessourceAmount;
            }

            // Undoes exactly the additions above, leaving the player's counts as they were.
            for (int type = 0; type < objects.Length; type++)
                player.LandscapeObjects[type] -= objects[type];
            return value;
        }

        // What the placement itself is worth: regions it closes or joins, the castle road, squares, vertical lines and animals beside farms.
        public static double incrementalVariableValueOfPiece(Game game, Player player, int tileId, int x, int y, int orientation, int personality, bool display)
        {
            LandscapeTile tile = game.LandscapeTiles[tileId];
            // The board is a row-major grid 37 cells wide; x 5, y 2 gives cell 79.
            int location = y * 37 + x;
            int[] scorings = RemainingScorings(game);
            int oldOrientation = tile.Orientation;
            Coordinate oldCoordinate = tile.Coordinate;
            bool oldConnected = tile.ConnectedToCastle;
            // Orientation is set first because RegionValue and WillConnectToCastle read it; the
            // old orientation, coordinate and castle flag are restored at the end.
            tile.Orientation = orientation;

            double regions = RegionValue(game, player, tile, location, scorings, personality);
            bool connects = TileController.WillConnectToCastle(game, player, location, tile);
            double road = 0;
            int whisky = tile.GetAllLandscapeObjects(LandscapeObjectType.Whisky);
            // Road value counts only when the placement links to the castle, the tile has whisky
            // and it is not yet among the player's whisky tiles: whisky × income rounds left ×
            // points per gold, e.g. 2 × 3 × 0.5 = 3.
            if (connects && whisky > 0 && !player.WhiskyTiles.Contains(tileId))
                road = whisky * IncomeRoundsLeft(game) * PointsPerGold(game, personality);

            // The tile is written into the board, the tile list, its coordinate and its castle
            // flag just long enough for RemainingScore to see it.
            double scores = -RemainingScore(game, player, scorings);
            player.Tiles[location] = (byte)tileId;
            player.TileList.Add(tileId);
            tile.Coordinate = new Coordinate(x, y);
            tile.ConnectedToCastle = connects;
            scores += RemainingScore(game, player, scorings);

            // Undoes in reverse: the last list entry is the one just added, and 255 marks an empty
            // cell, so the cell must have been empty before the call.
            player.TileList.RemoveAt(player.TileList.Count - 1);
            player.Tiles[location] = 255;
            tile.Coordinate = oldCoordinate;
            tile.ConnectedToCastle = oldConnected;
            tile.Orientation = oldOrientation;

            // display only prints the three parts; it does not change the result.
            if (display)
                Console.WriteLine("Tile {0} at {1},{2} o{3}: regions {4}, road {5}, scoring tiles {6}", tileId, x, y, orientation, regions, road, scores);
            return regions + road + scores;
        }

        /// <summary>
        /// Adds a RegionScore for each part the tile's sides form; sides sharing a region id count
        /// as one part, joined with the neighbor regions those sides touch. A center whose region
        /// id is -1 is scored on its own as a closed one-tile region.
        /// </summary>
        private static double RegionValue(Game game, Player player, LandscapeTile tile, int location, int[] scorings, int personality)
        {
            // Cells above, left, below and right, in the order of the Position enum.
            int[] neighborIndexes = { location - 37, location - 1, location + 37, location + 1 };
            double value = 0;
            // the unplaced tile's region ids tell which of its sides belong together
            foreach (int group in tile.RegionIds.Take(4).Distinct())
            {
                var touched = new List<Region>();
                // touching counts sides that meet a placed neighbor; open counts sides that face
                // an empty cell.
                int touching = 0;
                int open = 0;
                // The center's objects belong to this part only when the center shares its region
                // id; ToArray copies them, so adding side objects leaves the tile unchanged.
                int[] objects = group == tile.RegionIds[4] ? tile.LandscapeObjects[4].ToArray() : new int[(int)LandscapeObjectType.COUNT];
                for (int side = 0; side < 4; side++)
                {
                    // Maps a board side to the tile's own side under rotation; with orientation 1
                    // the board's top (0) is tile side 3.
                    int tileSide = (side - tile.Orientation + 4) % 4;
                    if (tile.RegionIds[tileSide] != group)
                        continue;
                    for (int type = 0; type < objects.Length; type++)
                        objects[type] += tile.LandscapeObjects[tileSide][type];
                    int neighborId = player.Tiles[neighborIndexes[side]];
                    if (neighborId == 255)
                    {
                        open++;
                        continue;
                    }
                    touching++;
                    // The neighbor's region is the one on its side facing this tile.
                    Region region = player.Regions[TileController.GetRegionId(game.LandscapeTiles[neighborId], TileController.GetOppositePosition((Position)side))];
                    // A region met on several sides is listed once in touched, but each of those
                    // sides still adds to touching.
                    if (!touched.Contains(region))
                        touched.Add(region);
                }
                // The part's landscape type is read at the first side index holding its region id.
                LandscapeType landscapeType = tile.LandscapeTypes[Array.IndexOf(tile.RegionIds, group)];
                // Each touching side closes one open edge of a touched region, and each
                // empty-facing side opens a new one: one touched region with 3 open edges, met on
                // 1 side, plus 1 empty side gives 3 − 1 + 1 = 3.
                int openAfter = touched.Sum(region => region.OpenEdges) - touching + open;
                // Size is this tile plus all tiles of the regions it joins.
                value += RegionScore(game, player, landscapeType, 1 + touched.Sum(region => region.TileIds.Count), openAfter, objects, touched, scorings, personality);
            }
            if (tile.RegionIds[4] == -1)
                value += RegionScore(game, player, tile.LandscapeTypes[4], 1, 0, tile.LandscapeObjects[4], new List<Region>(), scorings, personality);
            return value;
        }

        // The change in points of the remaining scoring tiles when the tile's part joins the touched regions.
        private static double RegionScore(Game game, Player player, LandscapeType type, int size, int openAfter, int[] tileObjects, List<Region> touched, int[] scorings, int personality)
        {
            // Totals over the tile part and all touched regions; below, each touched region's own
            // share is subtracted, so only the gain from joining counts.
            int brochs = tileObjects[(int)LandscapeObjectType.Broch] + touched.Sum(region => region.LandscapeObjects[(int)LandscapeObjectType.Broch]);
            bool ships = tileObjects[(int)LandscapeObjectType.Ship] + touched.Sum(region => region.LandscapeObjects[(int)LandscapeObjectType.Ship]) > 0;
            bool lighthouses = tileObjects[(int)LandscapeObjectType.Lighthouse] + touched.Sum(region => region.LandscapeObjects[(int)LandscapeObjectType.Lighthouse]) > 0;
            double value = 0;
            if (type == LandscapeType.Mountain)
                value += scorings[4] * (BrochsScore(brochs) - touched.Sum(region => BrochsScore(region.LandscapeObjects[(int)LandscapeObjectType.Broch])));
            if (type == LandscapeType.Water)
                value += scorings[11] * 3 * ((ships && lighthouses ? 1 : 0) - touched.Count(region => region.LandscapeObjects[(int)LandscapeObjectType.Ship] > 0 && region.LandscapeObjects[(int)LandscapeObjectType.Lighthouse] > 0));
            // A region left with one open edge gets the personality's near-closing bonus but no
            // closing value; with more open edges only the broch and water parts above count.
            if (openAfter == 1)
                return value + aiParameters[personality, 39];
            if (openAfter > 0)
                return value;

            // From here on the region closes. Each remaining scoring of id 1 adds 1, id 3 adds 3
            // when size is at least 3, and id 15 adds 2 for a mountain.
            value += scorings[1];
            if (size >= 3)
                value += scorings[3] * 3;
            if (type == LandscapeType.Mountain)
                value += scorings[15] * 2;
            if (type == LandscapeType.Water)
            {
                // Only the tiles beyond the largest water region already closed count: closing
                // size 5 against a largest of 3 gives 2 × 2 = 4 per remaining scoring of id 14.
                // With no water region closed yet, the largest is 0.
                int largestClosedWater = player.Regions.Values.Where(region => region.LandscapeType == LandscapeType.Water && region.IsComplete()).Select(region => region.TileIds.Count).DefaultIfEmpty(0).Max();
                value += scorings[14] * 2 * Math.Max(0, size - largestClosedWater);
            }
            // scrolls in a closed region score double at the end
            foreach (Region region in touched)
            {
                foreach (int tileId in region.TileIds)
                {
                    var scroll = game.LandscapeTiles[tileId].BonusScore as EarnScorePerRessourcesAction;
                    // Only scrolls on a tile whose center belongs to the touched region count,
                    // valued at the player's current object count.
                    if (scroll != null && game.LandscapeTiles[tileId].RegionIds[4] == region.Id)
                        value += scroll.GainedScore * (double)player.LandscapeObjects[(int)scroll.RessourceType] / scroll.RequiredRessourceAmount;
                }
            }
            return value;
        }

        /// <summary>
        /// Points for a mountain by broch count: 0 gives 0, 1 gives 1, 2 gives 3, three or more
        /// give 6.
        /// </summary>
        private static int BrochsScore(int brochs)
        {
            if (brochs == 0)
                return 0;
            if (brochs == 1)
                return 1;
            return brochs == 2 ? 3 : 6;
        }

        // How often each scoring tile id still scores this game, this round's scoring included.
        private static int[] RemainingScorings(Game game)
        {
            var scorings = new int[SCORING_TILE_IDS];
            for (int round = game.CurrentRoundIndex; round < game.Rounds.Count; round++)
            {
                // Each round lists indexes into RoundScorings; a scoring id that appears in two
                // remaining rounds counts 2.
                foreach (int index in game.Rounds[round])
                    scorings[game.RoundScorings[index].Id]++;
            }
            return scorings;
        }

        /// <summary>
        /// Sums, over the scoring tiles, the remaining count × the player's current score on that
        /// tile. Callers use only the difference between two calls around a temporary change, so
        /// everything the change does not affect cancels out.
        /// </summary>
        private static double RemainingScore(Game game, Player player, int[] scorings)
        {
            double score = 0;
            foreach (RoundScoring scoring in game.RoundScorings)
            {
                if (scorings[scoring.Id] > 0)
                    score += scorings[scoring.Id] * GameComponentCreator.GetScore(scoring.Id, player, game);
            }
            return score;
        }

        /// <summary>
        /// Rounds after the current one: with 5 rounds and index 1 this is 3, and it is 0 in the
        /// last round.
        /// </summary>
        private static int IncomeRoundsLeft(Game game)
        {
            return game.Rounds.Count - game.CurrentRoundIndex - 1;
        }

        /// <summary>
        /// For personality 0 this is 0.1 per round still to play plus 0.2, so 0.5 with 3 rounds
        /// left; IXSEasyAI precomputes the same formula.
        /// </summary>
        private static double PointsPerGold(Game game, int personality)
        {
            return aiParameters[personality, 1] * IncomeRoundsLeft(game) + aiParameters[personality, 0];
        }

        /// <summary>
        /// For each of the player's first three available tiles, sets a price and a delta (own
        /// value minus price in points). axeIndex becomes the tile with the smallest delta, the
        /// earliest one on ties. Both arrays need at least three entries.
        /// </summary>
        public static void CalculateQuickPricesAndDeltas(Game game, Guid playerId, int playerIndex, double[][] values, ref double[] deltas, ref int[] prices, ref int axeIndex, double pointsPerGold, double averageGold, int personality)
        {
            Player player = game.Players[playerId];
            axeIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                int tileId = player.AvailableTiles[i];
                // Starting at 0 means other players' negative values never raise the price.
                double bestOther = 0;
                for (int other = 0; other < values.Length; other++)
                {
                    if (other != playerIndex)
                        bestOther = Math.Max(bestOther, values[other][tileId]);
                }
                // ask what the tile is worth to the keenest other player, but not more than the others have on average
                prices[i] = Math.Max(1, Math.Min((int)Math.Ceiling(bestOther / pointsPerGold), (int)averageGold));
                // Example: an own value of 3 against a price of 4 at 0.5 gives 3 − 2 = 1.
                deltas[i] = values[playerIndex][tileId] - prices[i] * pointsPerGold;
                if (axeIndex == -1 || deltas[i] < deltas[axeIndex])
                    axeIndex = i;
            }
        }
        #endregion

        #region Estimates
        /// <summary>
        /// A complete region counts fully; otherwise the share is rounds × factor / (rounds ×
        /// factor + 2 × open edges). With 3 rounds, factor 1 and 2 open edges this is 3/7 ≈ 0.43,
        /// and with 0 rounds it is 0.
        /// </summary>
        public static double estimateCompletionPercentage(Game game, Region region, int roundsToGo, int personality)
        {
            if (region.IsComplete())
                return 1.0;
            return roundsToGo * aiParameters[personality, 28] / (roundsToGo * aiParameters[personality, 28] + 2.0 * region.OpenEdges);
        }

        /// <summary>
        /// The player's count minus the highest count among the others, with COUNT standing for
        /// gold; a positive result means the player leads. Max throws when there is no other
        /// player.
        /// </summary>
        public static double DifferenceFromTop2OfResource(Game game, Player player, LandscapeObjectType type)
        {
            Func<Player, int> count = other => type == LandscapeObjectType.COUNT ? other.Gold : other.LandscapeObjects[(int)type];
            return count(player) - game.Players.Values.Where(other => other.Id != player.Id).Max(count);
        }

        /// <summary>
        /// Highest weighted size among the player's regions of that type, or 0 if there are none.
        /// </summary>
        public static double LargestPredictedRegionOfType(Game game, Player player, LandscapeType type, int turns, int personality)
        {
            return player.Regions.Values.Where(region => region.LandscapeType == type).Select(region => WeightedCompletedRegionSize(game, region, turns, personality)).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Tile count scaled by the completion estimate; 4 tiles at 0.43 give about 1.7.
        /// </summary>
        public static double WeightedCompletedRegionSize(Game game, Region region, int turns, int personality)
        {
            return region.TileIds.Count * estimateCompletionPercentage(game, region, turns, personality);
        }
        #endregion
    }
}
