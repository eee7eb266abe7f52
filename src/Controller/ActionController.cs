/*
 * Runs the game's action queue and its undo stack. CheckAndExecuteAction tests an action's
 * preconditions and dispatches it by ActionType to an Execute method. That method changes Game and
 * Player state, pushes itself onto the front of game.UndoActions and usually calls
 * DoFollowupAction to take the next entry from game.RoundDescription.EnqueuedActions, so one call
 * can run a long chain of phases and scoring steps. The chain pauses where players must act
 * (pricing, purchasing, construction, tile placement), and purchases are finished later through
 * CompleteAction. UndoAction pops the same list, and each Undo method restores saved Old* values
 * and keeps unwinding through DoFollowupUndo until a method that does not continue, such as the
 * marker, or an empty list. The GetScore methods compute scoring values on a board 37 columns
 * wide, where a cell's position is Y * 37 + X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseController;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model.Preconditions;
using garvoVo.Logic.IXS.Tools;

namespace garvoVo.Logic.IXS.Controller
{
    /// <summary>
    /// Holds no state of its own; everything lives in the Game and Player objects passed in. The
    /// game.Copy flag only suppresses construction prompts and round statistics.
    /// </summary>
    public static class ActionController
    {
        /// <summary>
        /// Switches the local active player back to the one focused before the change, so the rest
        /// of the undo chain run through DoFollowupUndo applies to that player; nothing in Game
        /// itself is modified here.
        /// </summary>
        private static void UndoChangePlayerFocusAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            ChangePlayerFocusAction changeFocusAction = (ChangePlayerFocusAction)action;
            activeplayer = game.Players[changeFocusAction.OldPlayerId];
            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Reverses ExecuteConstructionPhaseResolveAction from the snapshot it took. Tiles laid
        /// this round are stripped of their regions and links, tiles that already had regions are
        /// replaced by their saved copies, and each player's board, regions, scoring actions,
        /// whisky data and landscape counts are restored. The phase then returns to construction.
        /// </summary>
        private static void UndoConstructionPhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var resolveAction = (ConstructionPhaseResolveAction)action;
            //Undo changes
            game.NextRegionId = resolveAction.OldNextRegionId;
            // TilesToReset holds the tile ids from the players' placement orders at resolve time.
            // Each gets all five region ids set to -1, then per-side starting regions -2 to -5
            // through TileController.
            foreach (int tilePosition in resolveAction.TilesToReset)
            {
                var tile = game.LandscapeTiles[tilePosition];
                tile.RegionIds = new[] { -1, -1, -1, -1, -1 };
                TileController.DoStartingRegions(tile, Position.Top, -2);
                TileController.DoStartingRegions(tile, Position.Left, -3);
                TileController.DoStartingRegions(tile, Position.Bottom, -4);
                TileController.DoStartingRegions(tile, Position.Right, -5);
                // The castle flag and every neighbour id are cleared as well, so the reset tile
                // keeps no links into the board.
                tile.ConnectedToCastle = false;
                for (int i = 0; i < tile.NeighborIds.Length; i++)
                {
                    tile.NeighborIds[i] = -1;
                }
            }

            // These are tiles whose RegionIds[0] was above -1 before the resolve. Each is swapped
            // for a new LandscapeTile built from its saved copy, which drops whatever the
            // placement changed on it.
            foreach (var tile in resolveAction.OldTilesToRevert)
            {
                game.LandscapeTiles[tile.Id] = new LandscapeTile(tile);
            }

            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                // Each collection is rebuilt from the snapshot, so the live player and the stored
                // snapshot do not share list or dictionary instances.
                player.TilesToPlace = new List<int>(resolveAction.OldTilesToPlace[playerId]);
                player.Regions = new Dictionary<int, Region>(resolveAction.OldRegions[playerId]);
                player.RoundScoringActions = new List<IXSActionBase>(resolveAction.OldScoringActions[playerId]);
                player.TileList = new List<int>(resolveAction.OldTileLists[playerId]);
                // The board cells were saved as a List<byte> and become a new array here.
                player.Tiles = resolveAction.OldTiles[playerId].ToArray();
                player.WhiskyIncome = resolveAction.OldWhiskyIncome[playerId];
                player.WhiskyTiles = new List<int>(resolveAction.OldWhiskyTiles[playerId]);
                player.TilePlacementOrders = new List<KeyValuePair<int, byte>>(resolveAction.OldPlacementOrders[playerId]);
                // Counts are copied element by element into the player's existing array, COUNT
                // entries long, the same length used when the snapshot was made.
                for (int i = 0; i < (int)LandscapeObjectType.COUNT; i++)
                {
                    player.LandscapeObjects[i] = resolveAction.OldLandscapeObjects[playerId][i];
                }
            }
            game.GamePhase = GamePhase.ConstructionPhase;

            //DoFollowup
            DoFollowupUndo(game, activeplayer, messageManager);
        }
        /// <summary>
        /// Restores the awaiting-input list from before the construction phase began. This method
        /// does not call DoFollowupUndo, so the undo chain stops here. The UndoMarkerAction that
        /// ExecuteConstructionPhaseAction pushed beneath it stays at the front of the list.
        /// </summary>
        private static void UndoConstructionPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var constructionAction = (ConstructionPhaseAction)action;
            game.AwaitingInputFromPlayers = new List<Guid>(constructionAction.OldAwaigingInputFromPlayers);
        }
        /// <summary>
        /// Reverses a phase change made by ExecuteContinueAction. The current phase is tested
        /// before it is overwritten: being in IncomePhase means the continue rotated the player
        /// order for a new round, so GetPriorPlayerOrder turns it back.
        /// </summary>
        private static void UndoContinueAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var undo = (ContinueAction)action;

            if (game.GamePhase == GamePhase.IncomePhase)
            {
                game.PlayerOrder = game.GetPriorPlayerOrder(game.PlayerOrder[0]);
            }
            game.GamePhase = undo.OldGamePhase;
            // After the old phase is restored, ScoringPhase means the continue had advanced
            // CurrentRoundIndex, so it is stepped back. For example, leaving scoring at index 1
            // moved it to 2, and this returns it to 1. The same holds when the continue led into
            // end scoring.
            if (game.GamePhase == GamePhase.ScoringPhase)
            {
                game.CurrentRoundIndex--;
            }

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Drives the action chain. The finished action's follow-ups are appended to the round
        /// queue, then the first queued action is removed and run through CheckAndExecuteAction,
        /// which usually calls back here. The queue therefore drains recursively until an action
        /// stops calling this method, the queue empties or StopContinuing is set.
        /// </summary>
        public static void DoFollowupAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            // With StopContinuing set, this action's follow-ups are not queued either.
            if (game.StopContinuing)
                return;

            if (action.FollowUpActions != null && action.FollowUpActions.Count > 0)
            {
                foreach (IXSActionBase followUpAction in action.FollowUpActions)
                {
                    // Follow-ups go to the back, behind everything already queued.
                    // ExecuteEvaluateScoringCardAction instead inserts at the front so a card's
                    // action runs at once.
                    game.RoundDescription.EnqueuedActions.Add(followUpAction);
                }
            }

            // With no active player nothing is taken from the queue, and the queued actions wait
            // for a later call.
            if (activeplayer != null)
            {
                if (game.RoundDescription.EnqueuedActions.Count > 0)
                {
                    // The queue is first in, first out. The entry is removed before it runs, so an
                    // action that re-enters this method is not run a second time.
                    IXSActionBase nextAction = game.RoundDescription.EnqueuedActions.First();
                    game.RoundDescription.EnqueuedActions.RemoveAt(0);
                    CheckAndExecuteAction(nextAction, game, activeplayer, messageManager);
                }
            }
        }
        /// <summary>
        /// Pops the front of game.UndoActions, which is the most recently pushed entry, and undoes
        /// it. Each Undo method that calls back here keeps unwinding, so one call can roll back
        /// many actions.
        /// </summary>
        private static void DoFollowupUndo(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            // An empty undo list ends the chain without error.
            if (game.UndoActions.Count == 0)
                return;

            IXSActionBase undoAction = game.UndoActions[0];
            game.UndoActions.RemoveAt(0);
            UndoAction(undoAction, game, activeplayer, messageManager);
        }
        /// <summary>
        /// The score undo methods restore the OldScore saved by their Execute counterpart instead
        /// of subtracting the gain, so they restore the right value even when nothing was earned.
        /// </summary>
        private static void UndoEarnScoreForAnimalsNextToFarmsAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            EarnScoreForAnimalsNextToFarmsAction scoringAction = (EarnScoreForAnimalsNextToFarmsAction)action;
            activeplayer.Score = scoringAction.OldScore;

            DoFollowupUndo(game, activeplayer, messageManager);
        }
        /// <summary>
        /// Returns true when the cell at centerTilePosition or any of its eight surrounding cells
        /// on the player's board holds a tile with at least one farm. A row is 37 positions, so the
        /// offsets are -37 and +37 for the cells above and below, -1 and +1 for the sides, and -38,
        /// -36, +36 and +38 for the diagonals. Cells holding 255 are passed over, and offsets
        /// outside 0 to Tiles.Length - 1 are skipped.
        /// </summary>
        public static bool AnyFarmsNearby(Game game, Player activePlayer, int centerTilePosition)
        {
            //Center
            int otherTileId = activePlayer.Tiles[centerTilePosition];
            // The centre counts too, so a farm on the animal's own tile qualifies.
            if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                return true;

            //Top row
            //Left
            int otherTilePosition = centerTilePosition - 38;
            // Example: a centre at position 80 (X 6, Y 2) gives a top-left neighbour at 42, which
            // is X 5, Y 1.
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            //Middle
            otherTilePosition = centerTilePosition - 37;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            //Right
            otherTilePosition = centerTilePosition - 36;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }

            //Side
            //Left
            otherTilePosition = centerTilePosition - 1;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            //Right
            otherTilePosition = centerTilePosition + 1;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }

            //Bottom row
            //Left
            otherTilePosition = centerTilePosition + 36;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            //Middle
            otherTilePosition = centerTilePosition + 37;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            //Right
            otherTilePosition = centerTilePosition + 38;
            if (otherTilePosition >= 0 && otherTilePosition < activePlayer.Tiles.Length)
            {
                otherTileId = activePlayer.Tiles[otherTilePosition];
                if (otherTileId != 255 && game.LandscapeTiles[otherTileId].GetAllLandscapeObjects(LandscapeObjectType.Farm) > 0)
                    return true;
            }
            // Reached only when none of the nine cells has a farm.
            return false;
        }
        /// <summary>
        /// Adds the animals-next-to-farms score to the active player. OldScore is saved before any
        /// change so the undo can restore it. touchingTiles collects the scoring tile ids for the
        /// display call, which is made only when something was earned.
        /// </summary>
        public static void ExecuteEarnScoreForAnimalsNextToFarmsAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForAnimalsNextToFarmsAction)action;
            var touchingTiles = new List<int>();
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForAnimalsNextToFarms(activeplayer, game, touchingTiles);
            if (earnScore > 0)
            {
                activeplayer.Score += earnScore;
                messageManager.DisplayFarmAnimalScoring(activeplayer.Id, earnScore, touchingTiles);
            }
            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            // The undo entry is pushed even when the gain was zero, so undo always finds this
            // action.
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// For each tile the player owns, adds its cattle plus sheep when a farm sits on that tile
        /// or on one of its eight neighbours. The board position comes from the tile's coordinate
        /// as Y * 37 + X. Example: a tile with 2 cattle and 1 sheep beside a farm adds 3, while a
        /// tile with 4 sheep and no farm nearby adds 0. touchingTiles may be null when only the
        /// number is needed.
        /// </summary>
        public static int GetScoreForAnimalsNextToFarms(Player activeplayer, Game game, List<int> touchingTiles)
        {
            int earnScore = 0;
            foreach (int tileId in activeplayer.TileList)
            {
                int amount = game.LandscapeTiles[tileId].GetAllLandscapeObjects(LandscapeObjectType.Cattle) +
                             game.LandscapeTiles[tileId].GetAllLandscapeObjects(LandscapeObjectType.Sheep);
                // The animal count is tested first, so the neighbourhood scan runs only for tiles
                // that carry animals.
                if (amount != 0 && AnyFarmsNearby(game, activeplayer, (game.LandscapeTiles[tileId].Coordinate.Y * 37 + game.LandscapeTiles[tileId].Coordinate.X)))
                {
                    earnScore += amount;
                    if (touchingTiles != null)
                        touchingTiles.Add(tileId);
                }
            }
            return earnScore;
        }

        private static void UndoEarnScoreForBrochFarmLighthouseSetAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForBrochFarmLighthouseSetAction)action;
            activeplayer.Score = scoringAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Follows the usual pattern: save OldScore, add the gain, show it only when positive, push
        /// the undo entry and continue the chain.
        /// </summary>
        private static void ExecuteEarnScoreForBrochFarmLighthouseSetAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForBrochFarmLighthouseSetAction)action;
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForBrochFarmLighthouseSet(activeplayer);

            if (earnScore > 0)
            {
                activeplayer.Score += earnScore;
                messageManager.DisplayBroochFarmLighthouseSetScore(activeplayer.Id, earnScore);
            }

            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Counts complete broch, farm and lighthouse sets as the smallest of the player's three
        /// totals, at 5 points each. Example: 3 brochs, 2 farms and 4 lighthouses make 2 sets,
        /// worth 10 points. No lighthouses gives 0.
        /// </summary>
        public static int GetScoreForBrochFarmLighthouseSet(Player player)
        {
            return Math.Min(Math.Min(player.LandscapeObjects[(int)LandscapeObjectType.Broch], player.LandscapeObjects[(int)LandscapeObjectType.Farm]), player.LandscapeObjects[(int)LandscapeObjectType.Lighthouse]) * 5;
        }

        /// <summary>
        /// Gold was not reduced by the conversion, so only the score needs restoring before the
        /// chain continues.
        /// </summary>
        private static void UndoGoldToScoreEndgameAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var goldToScoreAction = (GoldToScoreEndgameAction)action;
            activeplayer.Score = goldToScoreAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScorePerSquaresOnMapAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var earnAction = (EarnScorePerSquaresOnMapAction)action;
            activeplayer.Score = earnAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScorePerRessourcesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var earnScorePerRessourcesAction = (EarnScorePerRessourcesAction)action;
            activeplayer.Score = earnScorePerRessourcesAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScorePerBrochsOnMountainsAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScorePerBrochsOnMountainsAction)action;
            activeplayer.Score = scoringAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForVerticalLinesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForVerticalLinesAction)action;
            activeplayer.Score = scoringAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForShipLighthouseWaterAreaAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoreForShipLighthouseWaterAreaAction = (EarnScoreForShipLighthouseWaterAreaAction)action;
            activeplayer.Score = scoreForShipLighthouseWaterAreaAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForMostRessourcesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForMostRessourcesAction)action;
            activeplayer.Score = scoringAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }
        private static void UndoEarnScoreForMostIncomeAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForMostIncomeAction)action;
            activeplayer.Score = scoringAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForLargestWaterAreaTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var earnScoreForLargestWaterAreaTileAction = (EarnScoreForLargestWaterAreaTileAction)action;
            activeplayer.Score = earnScoreForLargestWaterAreaTileAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForCompletedRegionAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var earnScoreForCompletedRegionAction = (EarnScoreForCompletedRegionAction)action;
            activeplayer.Score = earnScoreForCompletedRegionAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForCattleOnCastleRoadAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var castleAction = (EarnScoreForCattleOnCastleRoadAction)action;
            activeplayer.Score = castleAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoEarnScoreForCastleRoadTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var castleAction = (EarnScoreForCastleRoadTileAction)action;
            activeplayer.Score = castleAction.OldScore;

            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// The score is added even when it is zero. The per-tile display calls are made inside
        /// GetScoreForCastleRoadTile.
        /// </summary>
        private static void ExecuteEarnScoreForCastleRoadTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var castleAction = (EarnScoreForCastleRoadTileAction)action;
            castleAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForCastleRoadTile(game, activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, castleAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Scores 1 for each owned tile whose ConnectedToCastle flag is set, except tile ids 74 to
        /// 78, which score nothing here even when connected. A null messageManager lets callers
        /// compute the value without any display calls.
        /// </summary>
        public static int GetScoreForCastleRoadTile(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            foreach (int tileId in activeplayer.TileList)
            {
                if (game.LandscapeTiles[tileId].ConnectedToCastle)
                {
                    if (tileId <= 73 || tileId >= 79)
                    {
                        earnScore++;
                        if (messageManager != null)
                        {
                            messageManager.DisplayCastleRoadScore(activeplayer.Id, tileId, 1);
                        }
                    }
                }
            }
            return earnScore;
        }

        /// <summary>
        /// Uses the same pattern as the castle-road tile scoring: save OldScore, add the gain, push
        /// the undo entry and continue.
        /// </summary>
        private static void ExecuteEarnScoreForCattleOnCastleRoadAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var castleAction = (EarnScoreForCattleOnCastleRoadAction)action;
            castleAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForCattleOnCastleRoad(game, activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, castleAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Scores 2 per cattle on each owned tile that is connected to the castle. Tiles without
        /// cattle are skipped before the count is read again. Example: connected tiles with 1 and 3
        /// cattle give 2 + 6 = 8, with each tile shown separately.
        /// </summary>
        public static int GetScoreForCattleOnCastleRoad(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            foreach (int tileId in activeplayer.TileList)
            {
                if (game.LandscapeTiles[tileId].ConnectedToCastle && game.LandscapeTiles[tileId].GetAllLandscapeObjects(LandscapeObjectType.Cattle) != 0)
                {
                    int amount = game.LandscapeTiles[tileId].GetAllLandscapeObjects(LandscapeObjectType.Cattle) * 2;
                    earnScore += amount;
                    if (messageManager != null)
                    {
                        messageManager.DisplayCattleOnCastleRoadScore(activeplayer.Id, tileId, amount);
                    }
                }
            }
            return earnScore;
        }

        /// <summary>
        /// Filters a copy of the player's regions in three passes. Regions with any open edge go
        /// first. Then, unless regiontype is LandscapeType.None, regions of another type go. Then,
        /// when regionminsize is above 1, regions with fewer tiles than that go. A minimum of 0 or
        /// 1 skips the size pass.
        /// </summary>
        public static List<Region> GetCompletedRegions(Player activeplayer, int regionminsize, LandscapeType regiontype)
        {
            // Working on a new list leaves player.Regions itself untouched.
            List<Region> completedregions = new List<Region>(activeplayer.Regions.Values);

            // Each pass walks backwards, so RemoveAt never shifts an unchecked element into an
            // index that was already passed.
            for (int index = completedregions.Count - 1; index >= 0; index--)
            {
                if (completedregions[index].OpenEdges > 0)
                    completedregions.RemoveAt(index);
            }

            if (regiontype != LandscapeType.None)
            {
                for (int index = completedregions.Count - 1; index >= 0; index--)
                {
                    if (completedregions[index].LandscapeType != regiontype)
                        completedregions.RemoveAt(index);
                }
            }

            if (regionminsize > 1)
            {
                for (int index = completedregions.Count - 1; index >= 0; index--)
                {
                    if (completedregions[index].TileIds.Count < regionminsize)
                        completedregions.RemoveAt(index);
                }
            }

            return completedregions;
        }

        /// <summary>
        /// Example: three closed regions of the requested type and size at 4 points each score 12.
        /// </summary>
        public static int GetScoreForCompleteRegion(Player player, int regionminsize, LandscapeType regiontype, int scoreperregion)
        {
            //Count completed regions
            return GetCompletedRegions(player, regionminsize, regiontype).Count * scoreperregion;
        }

        /// <summary>
        /// Shows one message per completed region and adds Count * Score. With no completed region
        /// the chain continues at once and no undo entry is pushed, so a later undo chain passes
        /// over this action.
        /// </summary>
        private static void ExecuteEarnScoreForCompletedRegionAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scorePerRegionAction = (EarnScoreForCompletedRegionAction)action;

            scorePerRegionAction.OldScore = activeplayer.Score;

            int scoretogain = scorePerRegionAction.Score;
            List<Region> completedregions = GetCompletedRegions(activeplayer, scorePerRegionAction.MinSize, scorePerRegionAction.LandscapeType);
            if (completedregions.Count == 0)
            {
                DoFollowupAction(action, game, activeplayer, messageManager);
                return;
            }

            foreach (Region region in completedregions)
            {
                // messageManager is called directly here, so this path needs a non-null manager,
                // unlike the Get methods, which check for null.
                messageManager.DisplayRegionScore(activeplayer.Id, region.Id, scoretogain);
            }
            activeplayer.Score += completedregions.Count * scoretogain;

            //Add undo
            game.UndoActions.Insert(0, scorePerRegionAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Saves OldScore, adds the largest-water score even when zero, pushes the undo entry and
        /// continues the chain.
        /// </summary>
        private static void ExecuteEarnScoreForLargestWaterAreaTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var largestWaterScorePerTileAction = (EarnScoreForLargestWaterAreaTileAction)action;

            largestWaterScorePerTileAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForLargestWaterAreaTile(activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, largestWaterScorePerTileAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Finds the closed water region with the most tiles and scores 2 per tile in it; open
        /// water regions are ignored. The size test is strictly greater, so on a tie the region met
        /// first in dictionary order wins. Example: closed water regions of 3 and 5 tiles give 10.
        /// With no closed water, largestRegionId stays -1 and 0 is returned.
        /// </summary>
        public static int GetScoreForLargestWaterAreaTile(Player activeplayer, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            //Find largest water area
            int largestRegionId = -1;
            int largestSize = 0;
            foreach (var region in activeplayer.Regions.Values)
            {
                if (region.LandscapeType == LandscapeType.Water && region.OpenEdges == 0 && region.TileIds.Count > largestSize)
                {
                    largestRegionId = region.Id;
                    largestSize = region.TileIds.Count;
                }
            }

            if (largestRegionId != -1)
            {
                int amount = largestSize * 2;
                earnScore += amount;
                if (messageManager != null)
                {
                    messageManager.DisplayLargestSeaScore(activeplayer.Id, largestRegionId, amount);
                }
            }
            return earnScore;
        }

        /// <summary>
        /// Adds the most-gold score to the active player even when it is zero, then records the
        /// undo entry and continues.
        /// </summary>
        private static void ExecuteEarnScoreForMostIncomeAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForMostIncomeAction)action;
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForMostIncome(game, activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Ranks all players by Gold, highest first. The active player gets 5 for matching the top
        /// amount, or 2 for matching the second amount when one player alone holds the top; a
        /// player with 0 gold gets nothing. Index 1 is read, so at least two players are needed.
        /// Example: golds 10, 10, 6 give 5 to both tens and nothing to the 6; golds 10, 6, 6 give
        /// 5, then 2 to each 6.
        /// </summary>
        public static int GetScoreForMostIncome(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            var playerArray = game.Players.Values.OrderByDescending(player => player.Gold).ToList();
            int highestIncome = playerArray[0].Gold;
            int secondIncome = playerArray[1].Gold;
            // This flag is false when first and second place hold the same amount, which cancels
            // the second prize for everyone.
            bool sortOutEarlyWinner = playerArray[0].Gold != playerArray[1].Gold;

            // The loop only locates the active player in the ranking; every other entry is
            // skipped.
            for (int i = 0; i < game.Players.Count; i++)
            {
                if (playerArray[i].Id == activeplayer.Id)
                {
                    if (playerArray[i].Gold != 0)
                    {
                        if (playerArray[i].Gold == highestIncome)
                        {
                            if (messageManager != null)
                            {
                                messageManager.DisplayEarnScoreForMostRessources(activeplayer.Id, 1, 5);
                            }
                            earnScore += 5;
                        }
                        else if (sortOutEarlyWinner && playerArray[i].Gold == secondIncome)
                        {
                            if (messageManager != null)
                            {
                                messageManager.DisplayEarnScoreForMostRessources(activeplayer.Id, 2, 2);
                            }
                            earnScore += 2;
                        }
                    }
                }
            }

            return earnScore;
        }

        private static void ExecuteEarnScoreForMostRessourcesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForMostRessourcesAction)action;
            scoringAction.OldScore = activeplayer.Score;

            //Score is always placed on the player with the most, if that gets clicked you get into a loop.
            if (activeplayer.LandscapeObjects[(int)scoringAction.RessourceType] == 0)
            {
                // OldScore was already set, but the early exit pushes no undo entry, so a later
                // undo chain passes over this action.
                DoFollowupAction(action, game, activeplayer, messageManager);
                return;
            }

            int earnScore = GetScoreForMostRessources(activeplayer, scoringAction.RessourceType, game, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, scoringAction);

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Applies the same ranking rule as GetScoreForMostIncome to each player's count of
        /// resourceType: 5 for matching the highest count, 2 for matching the second count when the
        /// lead is not shared, and nothing for a count of 0. Example: counts 4, 2, 2 give 5 to the
        /// 4 and 2 to each 2; counts 4, 4, 1 give 5, 5 and 0.
        /// </summary>
        public static int GetScoreForMostRessources(Player activeplayer, LandscapeObjectType resourceType, Game game, IIXSMessageManager messageManager)
        {
            var playerArray = game.Players.Values.OrderByDescending(player => player.LandscapeObjects[(int)resourceType]).ToList();
            int highestAmount = playerArray[0].LandscapeObjects[(int)resourceType];
            int secondAmount = playerArray[1].LandscapeObjects[(int)resourceType];
            bool sortOutEarlyWinner = playerArray[0].LandscapeObjects[(int)resourceType] != playerArray[1].LandscapeObjects[(int)resourceType];

            int earnScore = 0;
            for (int i = 0; i < game.Players.Count; i++)
            {
                if (playerArray[i].Id == activeplayer.Id)
                {
                    if (playerArray[i].LandscapeObjects[(int)resourceType] != 0)
                    {
                        if (playerArray[i].LandscapeObjects[(int)resourceType] == highestAmount)
                        {
                            if (messageManager != null)
                            {
                                messageManager.DisplayEarnScoreForMostRessources(activeplayer.Id, 1, 5);
                            }
                            earnScore += 5;
                        }
                        else if (sortOutEarlyWinner && playerArray[i].LandscapeObjects[(int)resourceType] == secondAmount)
                        {
                            if (messageManager != null)
                            {
                                messageManager.DisplayEarnScoreForMostRessources(activeplayer.Id, 2, 2);
                            }
                            earnScore += 2;
                        }
                    }
                }
            }
            return earnScore;
        }

        /// <summary>
        /// Saves OldScore, adds the ship-and-lighthouse score, pushes the undo entry and continues
        /// the chain.
        /// </summary>
        private static void ExecuteEarnScoreForShipLighthouseWaterAreaAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForShipLighthouseWaterAreaAction)action;
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForShipLighthouseWaterArea(activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Scores 3 for each of the player's water regions that holds at least one ship and at
        /// least one lighthouse; whether the region is closed is not checked. Example: two such
        /// regions give 6.
        /// </summary>
        public static int GetScoreForShipLighthouseWaterArea(Player activeplayer, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            foreach (var region in activeplayer.Regions.Values)
            {
                if (region.LandscapeType == LandscapeType.Water && region.LandscapeObjects[(int)LandscapeObjectType.Ship] != 0 && region.LandscapeObjects[(int)LandscapeObjectType.Lighthouse] != 0)
                {
                    earnScore += 3;
                    if (messageManager != null)
                    {
                        messageManager.DisplayEarnScoreForShipLighthouseRegion(activeplayer.Id, region.Id, 3);
                    }
                }
            }

            return earnScore;
        }
        /// <summary>
        /// Scores vertical runs with the default valueForTwo of 0, so only runs of three or more
        /// tiles count here.
        /// </summary>
        private static void ExecuteEarnScoreForVerticalLinesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScoreForVerticalLinesAction)action;
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScoreForVerticalLines(game, activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Scores each board column at most once, with 3 points for a vertical run of at least
        /// three adjacent tiles. Tiles are popped from a work list, and each pop walks up and down
        /// from its cell. Every tile met is removed from the work list, so a run is measured only
        /// once. After a column scores, later tiles in that column are skipped. Runs of exactly two
        /// add valueForTwo.
        /// </summary>
        public static int GetScoreForVerticalLines(Game game, Player activeplayer, IIXSMessageManager messageManager, double valueForTwo = 0)
        {
            double earnScore = 0;
            var tilestovisit = new List<int>(activeplayer.TileList);
            var scoredColumns = new List<int>();
            while (tilestovisit.Count > 0)
            {
                // Taking from the end keeps removal cheap. The order only decides which run in a
                // column is measured first.
                int currentTileId = tilestovisit[tilestovisit.Count - 1];
                tilestovisit.RemoveAt(tilestovisit.Count - 1);
                if (scoredColumns.Contains(game.LandscapeTiles[currentTileId].Coordinate.X))
                    continue;

                //Check up and down.
                int tileAmount = 1;
                List<int> connectedtiles = new List<int> { currentTileId };

                //Check up
                VisitUpTile(currentTileId, ref tileAmount, tilestovisit, connectedtiles, activeplayer, game);

                //Check down
                VisitDownTile(currentTileId, ref tileAmount, tilestovisit, connectedtiles, activeplayer, game);

                // Example: tiles at Y 3, 4 and 5 in column 7 give tileAmount 3, so column 7 scores
                // 3 and is marked as scored.
                if (tileAmount > 2)
                {
                    scoredColumns.Add(game.LandscapeTiles[currentTileId].Coordinate.X);
                    earnScore += 3;
                    if (messageManager != null)
                    {
                        messageManager.DisplayScoreForVerticalLine(activeplayer.Id, connectedtiles, 3);
                    }
                }
                else if (tileAmount == 2)
                {
                    earnScore += valueForTwo;
                }
            }
            // Example: valueForTwo 0.5 with three two-tile runs totals 1.5, and adding 0.5 before
            // the cast yields 2.
            return (int)(earnScore + 0.5); //Don't round but cast, ignore end values and +0.5 so .5 becomes 1, ready for exile.
        }

        /// <summary>
        /// Follows the column upward from tileid's coordinate, one row (37 positions) per step,
        /// until the position is negative or the cell holds 255. Each tile id found is counted into
        /// tileamount and moved from tilestovisit to tilesconnected once. The recursion reads the
        /// next coordinate from the tile id stored in that cell.
        /// </summary>
        public static void VisitUpTile(int tileid, ref int tileamount, List<int> tilestovisit, List<int> tilesconnected, Player player, Game game)
        {
            var tile = game.LandscapeTiles[tileid];
            int abovetileposition = ((tile.Coordinate.Y - 1) * 37) + tile.Coordinate.X;
            if (abovetileposition < 0 || player.Tiles[abovetileposition] == 255)
                return;

            // A tile already in tilesconnected is not counted again, but the walk still moves on
            // past it.
            if (!tilesconnected.Contains(player.Tiles[abovetileposition]))
            {
                tileamount++;
                tilestovisit.Remove(player.Tiles[abovetileposition]);
                tilesconnected.Add(player.Tiles[abovetileposition]);
            }

            VisitUpTile(player.Tiles[abovetileposition], ref tileamount, tilestovisit, tilesconnected, player, game);
        }

        /// <summary>
        /// Mirror of VisitUpTile going downward; it stops once the position reaches Tiles.Length or
        /// the cell holds 255.
        /// </summary>
        public static void VisitDownTile(int tileid, ref int tileamount, List<int> tilestovisit, List<int> tilesconnected, Player player, Game game)
        {
            var tile = game.LandscapeTiles[tileid];
            int belowtileposition = ((tile.Coordinate.Y + 1) * 37) + tile.Coordinate.X;
            if (belowtileposition >= player.Tiles.Length || player.Tiles[belowtileposition] == 255)
                return;

            if (!tilesconnected.Contains(player.Tiles[belowtileposition]))
            {
                tileamount++;
                tilestovisit.Remove(player.Tiles[belowtileposition]);
                tilesconnected.Add(player.Tiles[belowtileposition]);
            }

            VisitDownTile(player.Tiles[belowtileposition], ref tileamount, tilestovisit, tilesconnected, player, game);
        }

        /// <summary>
        /// Saves OldScore, adds the broch-on-mountain score, pushes the undo entry and continues
        /// the chain.
        /// </summary>
        private static void ExecuteEarnScorePerBrochsOnMountainsAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScorePerBrochsOnMountainsAction)action;
            scoringAction.OldScore = activeplayer.Score;
            int earnScore = GetScorePerBrochsOnMountains(activeplayer, messageManager);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Scores each mountain region by its broch count: 1 broch gives 1, 2 give 3, and 3 or more
        /// give 6. Non-mountain regions and regions without brochs give nothing. Example: mountain
        /// regions with 1 and 4 brochs give 1 + 6 = 7.
        /// </summary>
        public static int GetScorePerBrochsOnMountains(Player player, IIXSMessageManager messageManager)
        {
            int earnScore = 0;
            foreach (Region region in player.Regions.Values)
            {
                if (region.LandscapeType == LandscapeType.Mountain && region.LandscapeObjects[(int)LandscapeObjectType.Broch] != 0)
                {
                    int amount = 1;
                    if (region.LandscapeObjects[(int)LandscapeObjectType.Broch] == 2)
                        amount = 3;
                    if (region.LandscapeObjects[(int)LandscapeObjectType.Broch] > 2)
                        amount = 6;

                    if (messageManager != null)
                    {
                        messageManager.DisplayBrochsOnMountainsScore(player.Id, region.Id, amount);
                    }
                    earnScore += amount;
                }
            }
            return earnScore;
        }

        private static void ExecuteEarnScorePerRessourcesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EarnScorePerRessourcesAction)action;
            scoringAction.OldScore = activeplayer.Score;
            LandscapeObjectType ressourceType = scoringAction.RessourceType;
            // The count is read before scoring so it can be shown. The display call is made even
            // when nothing is earned.
            int ressourcecount = activeplayer.LandscapeObjects[(int)ressourceType];
            int earnScore = GetScorePerRessources(ressourceType, scoringAction.RequiredRessourceAmount, scoringAction.GainedScore, scoringAction.Region, activeplayer, game, scoringAction.FieldId, messageManager);

            activeplayer.Score += earnScore;
            messageManager.DisplayEarnScorePerRessources(activeplayer.Id, ressourceType, ressourcecount, earnScore, scoringAction.Region);
            //Add undo
            game.UndoActions.Insert(0, scoringAction);

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Gives scoregain for every full requiredAmount of the player's resource, using integer
        /// division. When region is true, the region holding the centre of tile fieldid is looked
        /// up in player.Regions; if it is complete the gain doubles, and the display reports either
        /// outcome. Example: 7 of a resource with 3 required at 2 points each gives 2 * 2 = 4, or 8
        /// with a complete region. A requiredAmount of 0 makes the division throw.
        /// </summary>
        public static int GetScorePerRessources(LandscapeObjectType ressourcetype, int requiredAmount, int scoregain, bool region, Player player, Game game, int fieldid, IIXSMessageManager messageManager)
        {
            //Double for complete region if scroll
            if (region)
            {
                //Check if region is complete
                if (player.Regions[game.LandscapeTiles[fieldid].RegionIds[(int)Position.Center]].IsComplete())
                {
                    scoregain *= 2;
                    if (messageManager != null)
                    {
                        messageManager.DisplayScrollScoring(player.Id, game.LandscapeTiles[fieldid].RegionIds[(int)Position.Center], fieldid, true);
                    }
                }
                else
                {
                    if (messageManager != null)
                    {
                        messageManager.DisplayScrollScoring(player.Id, game.LandscapeTiles[fieldid].RegionIds[(int)Position.Center], fieldid, false);
                    }
                }
            }

            return (player.LandscapeObjects[(int)ressourcetype] / requiredAmount) * scoregain;
        }

        /// <summary>
        /// Counts 2x2 blocks of occupied cells by treating each occupied cell as a top-left corner
        /// and checking its right, lower and lower-right neighbours (+1, +37, +38). Overlapping
        /// blocks each count, so a patch two rows high and three columns wide yields 2 squares.
        /// Each square found is shown with a value of 2.
        /// </summary>
        public static int NumSquaresOnMap(Player activeplayer, IIXSMessageManager messageManager)
        {
            int squarecount = 0;
            for (int index = 0; index < activeplayer.Tiles.Length; index++)
            {
                if (activeplayer.Tiles[index] == 255)
                    continue;
                int right = index + 1;
                int bottom = index + 37;
                int bottomright = index + 38;
                // The bounds checks come before the 255 tests so no neighbour is read past the end
                // of the array.
                if (right >= activeplayer.Tiles.Length)
                    continue;
                if (bottom >= activeplayer.Tiles.Length)
                    continue;
                if (bottomright >= activeplayer.Tiles.Length)
                    continue;
                if (activeplayer.Tiles[right] == 255)
                    continue;
                if (activeplayer.Tiles[bottom] == 255)
                    continue;
                if (activeplayer.Tiles[bottomright] == 255)
                    continue;

                if (messageManager != null)
                {
                    messageManager.DisplayTileSquareScore(activeplayer.Id, index, right, bottom, bottomright, 2);
                }
                squarecount++;
            }
            return squarecount;
        }

        /// <summary>
        /// The multiplicator scales the count. The scoring action below passes 2, so a two-by-three
        /// patch scores 4.
        /// </summary>
        public static int GetScorePerSquaresOnMap(Player activeplayer, IIXSMessageManager messageManager, int multiplicator)
        {
            return NumSquaresOnMap(activeplayer, messageManager) * multiplicator;
        }

        private static void ExecuteEarnScorePerSquaresOnMapAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var earnAction = (EarnScorePerSquaresOnMapAction)action;
            earnAction.OldScore = activeplayer.Score;
            int earnScore = GetScorePerSquaresOnMap(activeplayer, messageManager, 2);

            activeplayer.Score += earnScore;

            //Add undo
            game.UndoActions.Insert(0, earnAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Opens the construction phase. The previous awaiting list is saved on the action, then a
        /// marker and the action are pushed so that undo stops here. Every player with tiles to
        /// place is added to the awaiting list with a due time and prompted. The chain is not
        /// continued here; it waits for player input.
        /// </summary>
        private static void ExecuteConstructionPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var constructionAction = (ConstructionPhaseAction)action;
            constructionAction.OldAwaigingInputFromPlayers = new List<Guid>(game.AwaitingInputFromPlayers);
            game.AwaitingInputFromPlayers.Clear();
            game.UndoActions.Insert(0, new UndoMarkerAction());
            game.UndoActions.Insert(0, constructionAction);

            //First see who needs to play
            foreach (Guid playerId in game.PlayerOrder)
            {
                if (game.Players[playerId].TilesToPlace.Count > 0)
                {
                    game.AwaitingInputFromPlayers.Add(playerId);
                    TurnTimeHelper.SetPlayerDueTime(game, playerId);
                }
            }

            // In AI games with AsyncAIConstruction, the first AI on the awaiting list is prompted
            // first. GetNextAwaitingId then supplies one more player to prompt, and its argument
            // is the negation of the async flag.
            if (game.MetaGameInfos.GameType == BaseLogic.BaseModel.GameType.AI)
            {
                if (game.AsyncAIConstruction)
                {
                    //Make AI's ready first
                    foreach (Guid playerId in game.AwaitingInputFromPlayers)
                    {
                        if (game.Players[playerId].IsAI)
                        {
                            messageManager.InteractionPlayerTurn(playerId);
                            messageManager.InteractionConstructionPhase(playerId, new List<int>(game.Players[playerId].TilesToPlace), false);
                            break;
                        }
                    }
                }
                Guid nextplayer = game.GetNextAwaitingId(!game.AsyncAIConstruction);
                if (nextplayer != Guid.Empty)
                {
                    messageManager.InteractionPlayerTurn(nextplayer);
                    messageManager.InteractionConstructionPhase(nextplayer, new List<int>(game.Players[nextplayer].TilesToPlace), false);
                }
            }
            else
            {

                //Request all awaiting human players to resume action, prevent multiple displays if multiple local players in your game group
                for (int i = game.AwaitingInputFromPlayers.Count - 1; i >= 0 && !game.Copy; i--)
                {
                    // Walking from the end of the awaiting list, each player gets a turn prompt
                    // and a construction prompt with a copy of their TilesToPlace. In a game copy
                    // the loop condition stops before any prompt.
                    Guid playerId = game.AwaitingInputFromPlayers[i];
                    messageManager.InteractionPlayerTurn(playerId);
                    messageManager.InteractionConstructionPhase(playerId, new List<int>(game.Players[playerId].TilesToPlace), false);
                }
            }
        }
        /// <summary>
        /// Applies every player's queued tile placements at once, after first recording what the
        /// undo needs. That is the next region id, copies of every tile that already has a region,
        /// and, per player, the tiles to place, regions, scoring actions, tile list, board cells,
        /// whisky data, landscape counts and placement orders. Each player's snapshot is taken
        /// before DoAllPlacementOrders runs for them. The game then moves to scoring, queues
        /// ScoringPhaseAction and continues the chain.
        /// </summary>
        public static void ExecuteConstructionPhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            //First set the back end, players can remove tiles in construction phase when they have more tiles than they should.
            var resolveAction = (ConstructionPhaseResolveAction)action;
            resolveAction.OldNextRegionId = game.NextRegionId;
            resolveAction.OldTilesToPlace = new Dictionary<Guid, List<int>>();
            resolveAction.OldRegions = new Dictionary<Guid, Dictionary<int, Region>>();
            resolveAction.OldScoringActions = new Dictionary<Guid, List<IXSActionBase>>();
            resolveAction.OldTileLists = new Dictionary<Guid, List<int>>();
            resolveAction.OldTiles = new Dictionary<Guid, List<byte>>();
            resolveAction.OldWhiskyIncome = new Dictionary<Guid, int>();
            resolveAction.OldWhiskyTiles = new Dictionary<Guid, List<int>>();
            resolveAction.TilesToReset = new List<int>();
            resolveAction.OldPlacementOrders = new Dictionary<Guid, List<KeyValuePair<int, byte>>>();
            resolveAction.OldLandscapeObjects = new Dictionary<Guid, int[]>();
            resolveAction.OldTilesToRevert = new List<LandscapeTile>();
            foreach (var tile in game.LandscapeTiles)
            {
                // Only tiles whose first region id is set are copied. Tiles placed this round are
                // listed separately in TilesToReset from the placement orders.
                if (tile.RegionIds[0] > -1)
                {
                    resolveAction.OldTilesToRevert.Add(new LandscapeTile(tile));
                }
            }
            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                //Track tile placement
                player.Stats.TilesPlaced += player.TilePlacementOrders.Count;

                resolveAction.OldTilesToPlace[playerId] = new List<int>(player.TilesToPlace);
                //Need deep copy of each region
                resolveAction.OldRegions[playerId] = CopyRegionDictionary(player.Regions);
                resolveAction.OldScoringActions[playerId] = new List<IXSActionBase>(player.RoundScoringActions);
                resolveAction.OldTileLists[playerId] = new List<int>(player.TileList);
                resolveAction.OldTiles[playerId] = new List<byte>(player.Tiles);
                resolveAction.OldWhiskyIncome[playerId] = player.WhiskyIncome;
                resolveAction.OldWhiskyTiles[playerId] = new List<int>(player.WhiskyTiles);
                resolveAction.OldPlacementOrders[playerId] = new List<KeyValuePair<int, byte>>();
                resolveAction.OldLandscapeObjects[playerId] = new int[(int)LandscapeObjectType.COUNT];
                for (int i = 0; i < (int)LandscapeObjectType.COUNT; i++)
                {
                    resolveAction.OldLandscapeObjects[playerId][i] = player.LandscapeObjects[i];
                }
                // Each placement order's Value is a tile id. It is recorded for reset on undo, and
                // the order itself is kept so the undo can rebuild TilePlacementOrders.
                foreach (var placementOrder in player.TilePlacementOrders)
                {
                    resolveAction.TilesToReset.Add(placementOrder.Value);
                    resolveAction.OldPlacementOrders[playerId].Add(placementOrder);
                }
                //Do placement
                TileController.DoAllPlacementOrders(player, game, messageManager);
            }
            // Scoring is queued at the back, so anything already queued runs first.
            game.GamePhase = GamePhase.ScoringPhase;
            game.RoundDescription.EnqueuedActions.Add(new ScoringPhaseAction());
            game.UndoActions.Insert(0, resolveAction);
            DoFollowupAction(resolveAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Builds a new dictionary with the same capacity and comparer and passes each Region
        /// through its copy constructor, so the snapshot holds Region instances separate from the
        /// live ones.
        /// </summary>
        public static Dictionary<int, Region> CopyRegionDictionary(Dictionary<int, Region> original)
        {
            Dictionary<int, Region> ret = new Dictionary<int, Region>(original.Count, original.Comparer);
            foreach (var entry in original)
            {
                ret.Add(entry.Key, new Region(entry.Value));
            }
            return ret;
        }

        /// <summary>
        /// Records the current player on the action, announces the new focus and swaps the local
        /// activeplayer. Every action the chain runs next through DoFollowupAction then applies to
        /// the focused player. activeplayer must not be null here.
        /// </summary>
        private static void ExecuteChangePlayerFocusAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var focusAction = (ChangePlayerFocusAction)action;
            focusAction.OldPlayerId = activeplayer.Id;
            messageManager.DisplayFocusPlayer(focusAction.PlayerId, game.CurrentRoundIndex, game.GamePhase);
            activeplayer = game.Players[focusAction.PlayerId];

            //Add undo
            game.UndoActions.Insert(0, focusAction);
            DoFollowupAction(focusAction, game, activeplayer, messageManager);
        }
        /// <summary>
        /// Clears the game-ended flag and keeps unwinding.
        /// </summary>
        private static void UndoEndScoringPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            game.MetaGameInfos.GameEnded = false;
            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Restores nothing itself. The card action it queued is undone through that action's own
        /// entry, if that action pushed one.
        /// </summary>
        private static void UndoEvaluateScoringCardAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Converts gold into score at one point per 5 gold, rounded down, and leaves the gold
        /// unchanged. Example: 14 gold gives 2 points, while 4 gold gives none and shows no
        /// message.
        /// </summary>
        private static void ExecuteGoldToScoreEndgameAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var goldToScoreAction = (GoldToScoreEndgameAction)action;
            goldToScoreAction.OldScore = activeplayer.Score;

            int earnScore = activeplayer.Gold / 5;

            if (earnScore > 0)
            {
                activeplayer.Score += earnScore;
                messageManager.DisplayGoldToScoreEndgame(activeplayer.Id, earnScore);
            }

            //Add undo
            game.UndoActions.Insert(0, goldToScoreAction);
            DoFollowupAction(goldToScoreAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Writes round statistics only in a real game, not in a copy, and pushes no undo entry.
        /// With a card index it stores that card's score from GameComponentCreator.GetScore. With
        /// -1 it stores the gain since OldScore, which was captured when the action was queued.
        /// Example: a player queued at 20 points who has 27 when this runs records 7.
        /// </summary>
        private static void ExecuteAddScoreToStatsAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            if (game.Copy == false)
            {
                var addAction = (AddScoreToStatsAction)action;
                if (addAction.ScoringCardIndex > -1)
                {
                    game.RoundStats[game.RoundStats.Count - 1].ScoreStats[addAction.ScoringCardIndex].PlayerScores[activeplayer.Id] = GameComponentCreator.GetScore(game.RoundScorings[addAction.ScoringCardIndex].Id, activeplayer, game);
                }
                else
                {
                    game.RoundStats[game.RoundStats.Count - 1].TotalScrollScores[activeplayer.Id] = activeplayer.Score - addAction.OldScore;
                }
            }
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Ends an undo chain. It does not call DoFollowupUndo, so one undo request rolls back only
        /// as far as the most recent marker.
        /// </summary>
        private static void UndoMarkerAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            //No Undo occurs for this action.
        }

        /// <summary>
        /// Restores each player's gold from the snapshot and reopens the income phase. The
        /// round-stat entry stays in place; ExecuteIncomePhaseAction drops a leftover entry when it
        /// runs again.
        /// </summary>
        private static void UndoIncomePhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var incomeAction = (IncomePhaseAction)action;
            foreach (var gold in incomeAction.OldGolds)
            {
                game.Players[gold.Key].Gold = gold.Value;
            }
            game.GamePhase = GamePhase.IncomePhase;
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        private static void UndoOptionalAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes back one tile placement. The matching placement order is removed, the tile returns
        /// to TilesToPlace, the tile's orientation is reset to 0, and the player is put at the
        /// front of the awaiting-input list. A player who had finished is moved there from the
        /// end-turn list; a player still placing is added only if missing. Throws when no order
        /// matches the tile id.
        /// </summary>
        private static void UndoPlaceTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {

            var tileAction = (PlaceTileAction)action;

            //Find placement order
            int position = -1;
            // Only the first order holding this tile id is removed.
            for (int i = 0; i < activeplayer.TilePlacementOrders.Count; i++)
            {
                if (activeplayer.TilePlacementOrders[i].Value == tileAction.TileId)
                {
                    position = i;
                    break;
                }
            }
            if (position == -1)
                throw new Exception("Couldn't find the placement order");

            activeplayer.TilePlacementOrders.RemoveAt(position);

            activeplayer.TilesToPlace.Add(tileAction.TileId);
            if (game.AwaitingEndTurnFromPlayers.Contains(activeplayer.Id))
            {
                game.AwaitingEndTurnFromPlayers.Remove(activeplayer.Id);
                game.AwaitingInputFromPlayers.Insert(0, activeplayer.Id);
            }
            else if (!game.AwaitingInputFromPlayers.Contains(activeplayer.Id))
            {
                game.AwaitingInputFromPlayers.Insert(0, activeplayer.Id);
            }
            game.LandscapeTiles[tileAction.TileId].Orientation = 0;
            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Returns each player's gold to its value before the resolve, takes the discarded tiles
        /// back out of the unplaced pool and clears the awaiting list.
        /// </summary>
        private static void UndoPricePhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var resolveAction = (PricePhaseResolveAction)action;
            foreach (var gold in resolveAction.OldGolds)
            {
                game.Players[gold.Key].Gold = gold.Value;
            }
            foreach (int tileToRemove in resolveAction.RemovedTiles)
            {
                game.UnplacedTiles.Remove(tileToRemove);
            }
            game.AwaitingInputFromPlayers.Clear();
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Restores every player's offered tiles, prices and tiles to place from the snapshot and
        /// reopens the purchasing phase.
        /// </summary>
        private static void UndoPurchasingPhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var purchasingAction = (PurchasingPhaseResolveAction)action;
            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                player.AvailableTiles = new List<int>(purchasingAction.OldAvailableTiles[playerId]);
                player.TilePrices = new List<int>(purchasingAction.OldTilePrices[playerId]);
                player.TilesToPlace = new List<int>(purchasingAction.OldTilesToPlace[playerId]);
            }
            game.GamePhase = GamePhase.PurchasingPhase;
            DoFollowupUndo(game, activeplayer, messageManager);
        }
        /// <summary>
        /// Reverses one purchase. The buyer loses the tile and gets the price back, the seller's
        /// price slot is restored, and the seller gives back twice the price. A pass, with an empty
        /// FromPlayer, changes no gold. Either way the buyer returns to the front of the input
        /// list. Example: a price of 3 gives the buyer +3 and the seller -6.
        /// </summary>
        private static void UndoPurchasingPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var purchasingAction = (PurchasingPhaseAction)action;
            if (purchasingAction.FromPlayer != Guid.Empty)
            {
                var otherPlayer = game.Players[purchasingAction.FromPlayer];
                // TileIndex is looked up among the seller's offered tile ids to find the matching
                // price slot.
                int tilePriceIndex = otherPlayer.AvailableTiles.IndexOf(purchasingAction.TileIndex);
                int tileId = otherPlayer.AvailableTiles[tilePriceIndex];
                activeplayer.TilesToPlace.Remove(tileId);
                activeplayer.Gold += purchasingAction.OldPrice;
                otherPlayer.TilePrices[tilePriceIndex] = purchasingAction.OldPrice;
                otherPlayer.Gold -= purchasingAction.OldPrice * 2;
            }
            game.AwaitingInputFromPlayers.Insert(0, activeplayer.Id);
            game.AwaitingEndTurnFromPlayers.Remove(activeplayer.Id);
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Finishes the purchase held in RoundDescription.ActionToComplete for the active player;
        /// buying from oneself throws. The price slot must not be -1 and must not exceed the
        /// buyer's gold. The buyer pays the price, the seller receives twice that, and the slot is
        /// set to -1 so the tile cannot be bought again. Example: a price of 4 takes the buyer from
        /// 10 to 6 gold and the seller from 3 to 11.
        /// </summary>
        private static void CompletePurchasingPhaseAction(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var purchasingAction = (PurchasingPhaseAction)game.RoundDescription.ActionToComplete;
            if (activeplayer.Id == purchasingAction.FromPlayer)
            {
                throw new Exception("Can't buy from yourself");
            }
            // An empty FromPlayer is a pass: no tile changes hands, but the turn ends the same
            // way.
            if (purchasingAction.FromPlayer != Guid.Empty)
            {
                var otherPlayer = game.Players[purchasingAction.FromPlayer];
                int tilePriceIndex = otherPlayer.AvailableTiles.IndexOf(purchasingAction.TileIndex);
                if (otherPlayer.TilePrices[tilePriceIndex] == -1)
                {
                    throw new Exception("Can't buy an unavailable piece");
                }
                if (otherPlayer.TilePrices[tilePriceIndex] > activeplayer.Gold)
                {
                    throw new Exception("Can't afford piece");
                }
                int price = otherPlayer.TilePrices[tilePriceIndex];
                int tileId = otherPlayer.AvailableTiles[tilePriceIndex];
                activeplayer.Stats.BoughtTiles++;
                activeplayer.TilesToPlace.Add(tileId);
                activeplayer.Gold -= price;
                otherPlayer.TilePrices[tilePriceIndex] = -1;
                otherPlayer.Gold += price * 2;
                // The price is saved on the action because the slot is now -1 and the undo needs
                // the old value.
                purchasingAction.OldPrice = price;
                messageManager.DisplayTilePurchased(activeplayer.Id, otherPlayer.Id, tileId, price);
                game.AwaitingInputFromPlayers.Remove(activeplayer.Id);
                game.AwaitingEndTurnFromPlayers.Add(activeplayer.Id);
                TurnTimeHelper.SetPlayerTimeQuota(game, activeplayer.Id);
                //Mark undo spot
                game.UndoActions.Insert(0, new UndoMarkerAction());
                // The marker is pushed first and the action on top of it, so an undo reverses this
                // purchase and then stops at the marker.
                game.UndoActions.Insert(0, purchasingAction);
                messageManager.InteractionEndTurn(activeplayer.Id);
            }
            else
            {
                messageManager.DisplayTilePurchased(activeplayer.Id, Guid.Empty, 0, 0);
                game.AwaitingInputFromPlayers.Remove(activeplayer.Id);
                game.AwaitingEndTurnFromPlayers.Add(activeplayer.Id);
                TurnTimeHelper.SetPlayerTimeQuota(game, activeplayer.Id);
                //Mark undo spot
                game.UndoActions.Insert(0, new UndoMarkerAction());
                game.UndoActions.Insert(0, purchasingAction);
                messageManager.InteractionEndTurn(activeplayer.Id);
            }
        }

        /// <summary>
        /// Announces the card and inserts its action at the front of the queue. It therefore runs
        /// next, ahead of the AddScoreToStatsAction that ExecuteScoringPhaseAction queued after
        /// this evaluation.
        /// </summary>
        private static void ExecuteEvaluateScoringCardAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var evalAction = (EvaluateScoringCardAction)action;
            var card = evalAction.ScoringCard;
            messageManager.DisplayEvaluatingScoringCard(card.Index);
            game.RoundDescription.EnqueuedActions.Insert(0, card.Action);
            //Add undo
            game.UndoActions.Insert(0, evalAction);
            DoFollowupAction(evalAction, game, activeplayer, messageManager);
        }
        /// <summary>
        /// Ends purchasing. Each player keeps every one of their own offered tiles whose price is
        /// not -1 by adding it to TilesToPlace. Tiles at -1, whether bought or axed, are not added.
        /// Offers and prices are saved first and then cleared, and the construction phase is
        /// queued.
        /// </summary>
        private static void ExecutePurchasingPhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var purchasingAction = (PurchasingPhaseResolveAction)action;
            purchasingAction.OldAvailableTiles = new Dictionary<Guid, List<int>>();
            purchasingAction.OldTilePrices = new Dictionary<Guid, List<int>>();
            purchasingAction.OldTilesToPlace = new Dictionary<Guid, List<int>>();
            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                purchasingAction.OldAvailableTiles[playerId] = new List<int>(player.AvailableTiles);
                purchasingAction.OldTilePrices[playerId] = new List<int>(player.TilePrices);
                purchasingAction.OldTilesToPlace[playerId] = new List<int>(player.TilesToPlace);
                messageManager.DisplayFocusPlayer(playerId, game.CurrentRoundIndex, game.GamePhase);
                for (int i = 0; i < player.TilePrices.Count; i++)
                {
                    if (player.TilePrices[i] != -1)
                    {
                        player.TilesToPlace.Add(player.AvailableTiles[i]);
                        messageManager.DisplayTileSaved(player.Id, player.AvailableTiles[i]);
                    }
                }
                player.AvailableTiles.Clear();
                player.TilePrices.Clear();
            }
            game.GamePhase = GamePhase.ConstructionPhase;
            game.RoundDescription.EnqueuedActions.Add(new ConstructionPhaseAction());
            game.UndoActions.Insert(0, purchasingAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }
        /// <summary>
        /// Starts one player's purchasing turn: the action is stored as the one to complete, and
        /// the player is timed, added to the awaiting list and prompted. The chain waits here until
        /// CompleteAction finishes the purchase.
        /// </summary>
        private static void ExecutePurchasingPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var purchasingAction = (PurchasingPhaseAction)action;
            game.RoundDescription.ActionToComplete = purchasingAction;
            TurnTimeHelper.SetPlayerDueTime(game, activeplayer.Id);
            game.AwaitingInputFromPlayers.Add(activeplayer.Id);
            messageManager.InteractionPlayerTurn(activeplayer.Id);
            messageManager.InteractionPurchasingPhase(activeplayer.Id, false);
        }

        private static void CompleteOptionalAction(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            throw new NotImplementedException();
        }

        private static void ExecuteOptionalAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Places one tile through TileController.PlacePiece, then pushes a marker and the action
        /// so an undo takes back exactly this tile. While tiles remain, the player is prompted
        /// again. Otherwise the player moves from the input list to the end-turn list. The chain is
        /// not continued here.
        /// </summary>
        private static void ExecutePlaceTileAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var placeAction = (PlaceTileAction)action;
            TileController.PlacePiece(game, activeplayer, placeAction.TileId, placeAction.XPos, placeAction.YPos, placeAction.Orientation, false);
            //Add the undo after the tile has been placed to prevent stalling of undone regions
            //Add undo each action has two parts. Place tile and mark undo spot
            game.UndoActions.Insert(0, new UndoMarkerAction());
            game.UndoActions.Insert(0, placeAction);
            //Check if this player still needs to do more or if he/she is done
            if (activeplayer.TilesToPlace.Count > 0)
            {
                messageManager.InteractionPlayerTurn(activeplayer.Id);
                messageManager.InteractionConstructionPhase(activeplayer.Id, new List<int>(activeplayer.TilesToPlace), false);

            }
            else
            {
                //Not needed in undo as it checks if player has tiles to play
                game.AwaitingInputFromPlayers.Remove(activeplayer.Id);
                game.AwaitingEndTurnFromPlayers.Add(activeplayer.Id);
                TurnTimeHelper.SetPlayerTimeQuota(game, activeplayer.Id);

                messageManager.InteractionEndTurn(activeplayer.Id);
            }
        }

        /// <summary>
        /// Opens a round: it prepares this round's statistics, pays each player's income, records
        /// the old gold for undo and queues the price phase.
        /// </summary>
        private static void ExecuteIncomePhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var incomeAction = (IncomePhaseAction)action;
            incomeAction.OldGolds = new Dictionary<Guid, int>();
            //Register a roundstat. Could already be in the list if we undid the end scoring phase
            if (game.RoundStats.Count > game.CurrentRoundIndex)
            {
                // Example: at CurrentRoundIndex 2, a list that already holds 3 entries means this
                // round's entry survived an undo, so the last entry is dropped before a fresh one
                // is added.
                game.RoundStats.RemoveAt(game.RoundStats.Count - 1);
            }
            game.RoundStats.Add(new RoundStat()
            {
                PlayerGolds = new Dictionary<Guid, int>(),
                PlayerScores = new Dictionary<Guid, float>(),
                TotalScrollScores = new Dictionary<Guid, float>(),
                ScoreStats = new Dictionary<int, ScoreStat>()
            });

            // One ScoreStat is created for each scoring card index of the current round and keyed
            // by that index, ready for AddScoreToStatsAction.
            foreach (int scoringCardId in game.Rounds[game.CurrentRoundIndex])
            {
                game.RoundStats[game.RoundStats.Count - 1].ScoreStats[scoringCardId] = new ScoreStat()
                {
                    PlayerScores = new Dictionary<Guid, float>()
                };
            }
            for (int i = 0; i < game.PlayerOrder.Count; i++)
            {
                Player player = game.Players[game.PlayerOrder[i]];
                incomeAction.OldGolds[player.Id] = player.Gold;
                int income = player.WhiskyIncome;
                //Bonus for behind players in scores. (Only scoring on pieces, not on scrolls)
                if (game.CurrentRoundIndex >= 2)
                {
                    // From round index 2 on, each other player with a strictly higher score adds
                    // (round index - 1) gold. Example: at round index 3 with two players ahead,
                    // income rises by 4. Tied players do not count.
                    int countPlayersinFront = 0;
                    foreach (KeyValuePair<Guid, Player> others in game.Players)
                    {
                        if (others.Key == player.Id)
                            continue;
                        if (others.Value.Score > player.Score)
                        {
                            countPlayersinFront++;
                        }
                    }
                    income += countPlayersinFront * (game.CurrentRoundIndex - 1);
                }
                if (game.Wanderer)
                {
                    throw new NotImplementedException();
                }
                // The new gold total is shown, and the income is added to the player's gold-earned
                // statistic.
                player.Gold += income;
                messageManager.DisplayIncome(player.Id, income, player.Gold);
                player.Stats.GoldEarned += income;
            }
            game.GamePhase = GamePhase.SetPricePhase;
            game.RoundDescription.EnqueuedActions.Add(new SetPricePhaseAction());

            //Add undo
            game.UndoActions.Insert(0, incomeAction);
            DoFollowupAction(incomeAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Queues the end scoring for each player in turn order: a focus change, that player's
        /// round scoring actions, a stats entry whose OldScore is captured now, and a gold
        /// conversion. A final ContinueAction moves the game out of end scoring.
        /// </summary>
        private static void ExecuteEndScoringPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (EndScoringPhaseAction)action;
            //Focus on each player and see the applicable scrolls for each
            foreach (Guid playerId in game.PlayerOrder)
            {
                game.RoundDescription.EnqueuedActions.Add(new ChangePlayerFocusAction() { PlayerId = playerId });
                foreach (var roundScoringAction in game.Players[playerId].RoundScoringActions)
                {
                    game.RoundDescription.EnqueuedActions.Add(roundScoringAction);
                }
                //Also add the total scroll score per player.
                game.RoundDescription.EnqueuedActions.Add(new AddScoreToStatsAction() { OldScore = game.Players[playerId].Score, ScoringCardIndex = -1 });
                // The gold conversion is queued after the stats entry, so gold points are left out
                // of the recorded total.
                game.RoundDescription.EnqueuedActions.Add(new GoldToScoreEndgameAction());
            }
            game.RoundDescription.EnqueuedActions.Add(new ContinueAction());
            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void UndoScoringPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            //Do followups
            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Queues the round's scoring. For each player there is a focus change, then, for each
        /// scoring card of the current round, an evaluation followed by a stats entry. The stats
        /// entry's OldScore is the score at queuing time, before any card is scored. A
        /// ContinueAction at the end closes the round.
        /// </summary>
        private static void ExecuteScoringPhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var scoringAction = (ScoringPhaseAction)action;
            //Focus on each player and see the applicable scrolls for each
            foreach (Guid playerId in game.PlayerOrder)
            {
                game.RoundDescription.EnqueuedActions.Add(new ChangePlayerFocusAction() { PlayerId = playerId });
                foreach (int scoringCardIndex in game.Rounds[game.CurrentRoundIndex])
                {
                    var scoringCard = game.RoundScorings[scoringCardIndex];
                    game.RoundDescription.EnqueuedActions.Add(new EvaluateScoringCardAction() { ScoringCard = scoringCard });
                    game.RoundDescription.EnqueuedActions.Add(new AddScoreToStatsAction() { ScoringCardIndex = scoringCardIndex, OldScore = game.Players[playerId].Score });
                }
            }
            game.RoundDescription.EnqueuedActions.Add(new ContinueAction());
            //Add undo
            game.UndoActions.Insert(0, scoringAction);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Returns every drafted tile to the unplaced pool and clears offers, prices and the
        /// awaiting list, which reverses the draft.
        /// </summary>
        private static void UndoSetPricePhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                foreach (int tileId in player.AvailableTiles)
                {
                    game.UnplacedTiles.Add(tileId);
                }
                player.AvailableTiles.Clear();
                player.TilePrices.Clear();
            }
            game.AwaitingInputFromPlayers.Clear();

            DoFollowupUndo(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Deals three tiles per player at random from the unplaced pool using game.RandGenerator,
        /// removing each one from the pool. It then awaits price input from every player and sets
        /// their due times. The marker and the action are pushed before any change. The pool must
        /// hold at least three tiles per player.
        /// </summary>
        private static void ExecuteSetPricePhaseAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            //Draw three random tiles per player
            var setPriceAction = (SetPricePhaseAction)action;
            //Add undo, mark before changes made
            game.UndoActions.Insert(0, new UndoMarkerAction());
            game.UndoActions.Insert(0, setPriceAction);

            for (int i = 0; i < game.PlayerOrder.Count; i++)
            {
                Guid playerId = game.PlayerOrder[i];
                Player player = game.Players[playerId];
                player.AvailableTiles.Clear();
                player.TilePrices.Clear();
                for (int j = 0; j < 3; j++)
                {
                    int randomtile = game.UnplacedTiles[game.RandGenerator.Next(game.UnplacedTiles.Count)];
                    player.AvailableTiles.Add(randomtile);
                    game.UnplacedTiles.Remove(randomtile);
                }
                messageManager.DisplayDraftedTiles(player.Id, new List<int>(player.AvailableTiles));
            }
            game.AwaitingInputFromPlayers = new List<Guid>(game.PlayerOrder);
            foreach (Guid playerId in game.PlayerOrder)
            {
                TurnTimeHelper.SetPlayerDueTime(game, playerId);
            }

            // AI games follow the same prompting rule as construction, driven by AsyncAIPriceing.
            if (game.MetaGameInfos.GameType == BaseLogic.BaseModel.GameType.AI)
            {
                if (game.AsyncAIPriceing)
                {
                    //Make AI's ready first
                    foreach (Guid playerId in game.AwaitingInputFromPlayers)
                    {
                        if (game.Players[playerId].IsAI)
                        {
                            messageManager.InteractionPlayerTurn(playerId);
                            messageManager.InteractionSetPricePhase(playerId);
                            break;
                        }
                    }
                }
                Guid nextplayer = game.GetNextAwaitingId(!game.AsyncAIPriceing);
                if (nextplayer != Guid.Empty)
                {
                    messageManager.InteractionPlayerTurn(nextplayer);
                    messageManager.InteractionSetPricePhase(nextplayer);
                }
            }
            else
            {
                //Request all awaiting players to resume action
                for (int i = game.AwaitingInputFromPlayers.Count - 1; i >= 0 && !game.StopContinuing; i--)
                {
                    // Prompts go to the awaiting players from the end of the list, and the loop
                    // stops if StopContinuing is set.
                    Guid playerId = game.AwaitingInputFromPlayers[i];
                    messageManager.InteractionPlayerTurn(playerId);
                    messageManager.InteractionSetPricePhase(playerId);
                }
            }
        }

        /// <summary>
        /// Charges each player the sum of their own prices that are not -1 and returns the tile
        /// priced -1 to the unplaced pool, recording it for undo. Example: prices 2, -1, 4 cost 6
        /// gold and send the second tile back. ExecuteSetTileValuesAction ensures exactly one -1
        /// exists; without one the index stays -1 and the lookup throws.
        /// </summary>
        private static void ExecutePricePhaseResolveAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var resolveAction = (PricePhaseResolveAction)action;
            resolveAction.OldGolds = new Dictionary<Guid, int>();
            resolveAction.RemovedTiles = new List<int>();
            foreach (Guid playerId in game.PlayerOrder)
            {
                Player player = game.Players[playerId];
                resolveAction.OldGolds[playerId] = player.Gold;
                int removingTileIndex = -1;
                for (int i = 0; i < player.TilePrices.Count; i++)
                {
                    int price = player.TilePrices[i];
                    if (price == -1)
                    {
                        removingTileIndex = i;
                        continue;
                    }
                    player.Gold -= price;
                }
                //Remove tile
                game.UnplacedTiles.Add(player.AvailableTiles[removingTileIndex]);
                resolveAction.RemovedTiles.Add(player.AvailableTiles[removingTileIndex]);
                messageManager.DisplayFocusPlayer(player.Id, game.CurrentRoundIndex, game.GamePhase);
                messageManager.DisplaySetTilePrices(player.Id, new List<int>(player.TilePrices));
                messageManager.DisplayDiscardedTile(playerId, player.AvailableTiles[removingTileIndex]);
            }
            game.GamePhase = GamePhase.PurchasingPhase;
            game.RoundDescription.EnqueuedActions.Add(new PurchasingPhaseAction());

            // The first player in turn order becomes active, so the queued purchasing starts with
            // them.
            activeplayer = game.Players[game.PlayerOrder[0]];
            //Add undo
            game.UndoActions.Insert(0, resolveAction);
            DoFollowupAction(resolveAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Advances the game according to the current phase. The old phase is saved and the undo
        /// entry pushed first, so UndoContinueAction can restore the phase whichever branch runs.
        /// </summary>
        private static void ExecuteContinueAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var continueAction = (ContinueAction)action;
            continueAction.OldGamePhase = game.GamePhase;
            //Add undo
            game.UndoActions.Insert(0, continueAction);
            switch (game.GamePhase)
            {
                // Set price: once no one is awaited for input or for end of turn, price resolution
                // is queued. Otherwise, in AI games, the next player to prompt is chosen,
                // preferring an awaiting AI while async pricing is on.
                case GamePhase.SetPricePhase:
                    //Check if all players have set the prices
                    if (game.AwaitingInputFromPlayers.Count == 0 && game.AwaitingEndTurnFromPlayers.Count == 0)
                    {
                        game.RoundDescription.EnqueuedActions.Add(new PricePhaseResolveAction());
                        DoFollowupAction(continueAction, game, activeplayer, messageManager);
                    }
                    else
                    {//Check if any non processed players have to continue/
                        if (game.MetaGameInfos.GameType == BaseLogic.BaseModel.GameType.AI)
                        {
                            //Make sure AI interaction start after other methods
                            Guid nextplayer = Guid.Empty;
                            if (game.AsyncAIPriceing)
                            {
                                foreach (Guid playerId in game.AwaitingInputFromPlayers)
                                {
                                    if (game.Players[playerId].IsAI)
                                    {
                                        nextplayer = playerId;
                                        break;
                                    }
                                }
                            }
                            if (nextplayer == Guid.Empty)
                            {
                                // With async pricing, an AI active player does not pull in a
                                // further player here.
                                if (!activeplayer.IsAI || !game.AsyncAIPriceing)
                                {
                                    nextplayer = game.GetNextAwaitingId(!game.AsyncAIPriceing);
                                }
                            }
                            if (nextplayer != Guid.Empty)
                            {
                                messageManager.InteractionPlayerTurn(nextplayer);
                                messageManager.InteractionSetPricePhase(nextplayer);
                            }
                        }
                    }
                    break;
                // Purchasing: each ContinueAction hands the turn to the next player in order. When
                // GetNextPlayerInOrder returns empty, the purchasing resolve is queued instead.
                case GamePhase.PurchasingPhase:
                    //Check if player has another round
                    Guid nextplayer2 = game.GetNextPlayerInOrder(activeplayer.Id);
                    if (nextplayer2 == Guid.Empty)
                    {
                        //Execute resolve action
                        game.RoundDescription.EnqueuedActions.Add(new PurchasingPhaseResolveAction());
                        DoFollowupAction(continueAction, game, activeplayer, messageManager);
                    }
                    else
                    {
                        // The new active player is passed on, so the queued PurchasingPhaseAction
                        // runs for them.
                        activeplayer = game.Players[nextplayer2];
                        game.RoundDescription.EnqueuedActions.Add(new PurchasingPhaseAction());
                        DoFollowupAction(continueAction, game, activeplayer, messageManager);
                    }
                    break;
                // Construction: the same waiting rule as set price applies. In AI games an
                // awaiting AI is preferred under async construction; otherwise GetNextAwaitingId
                // picks the player. Unlike pricing, there is no test on whether the active player
                // is an AI.
                case GamePhase.ConstructionPhase:
                    {
                        //Check if all players have ended their turn
                        if (game.AwaitingInputFromPlayers.Count == 0 && game.AwaitingEndTurnFromPlayers.Count == 0)
                        {
                            //Execute resolve action
                            game.RoundDescription.EnqueuedActions.Add(new ConstructionPhaseResolveAction());
                            DoFollowupAction(continueAction, game, activeplayer, messageManager);
                        }
                        else
                        {//Check if any non processed players have to continue placing tiles. I.e. all players passes around AI's
                            if (game.MetaGameInfos.GameType == BaseLogic.BaseModel.GameType.AI)
                            {
                                //Make sure AI interaction start after other methods
                                Guid nextplayer = Guid.Empty;
                                if (game.AsyncAIConstruction)
                                {
                                    foreach (Guid playerId in game.AwaitingInputFromPlayers)
                                    {
                                        if (game.Players[playerId].IsAI)
                                        {
                                            nextplayer = playerId;
                                            break;
                                        }
                                    }
                                }
                                if (nextplayer == Guid.Empty)
                                {
                                    nextplayer = game.GetNextAwaitingId(!game.AsyncAIConstruction);
                                }

                                if (nextplayer != Guid.Empty)
                                {
                                    messageManager.InteractionPlayerTurn(nextplayer);
                                    messageManager.InteractionConstructionPhase(nextplayer, new List<int>(game.Players[nextplayer].TilesToPlace), false);
                                }
                            }
                        }
                    }
                    break;
                // Scoring: each player's gold and score are recorded in this round's stats, then
                // the round index advances. Reaching Rounds.Count ends the game through end
                // scoring; otherwise the order rotates and a new income phase starts. Example:
                // with 4 rounds, leaving index 3 makes it 4 and goes to end scoring.
                case GamePhase.ScoringPhase:
                    foreach (var player in game.Players)
                    {
                        game.RoundStats[game.RoundStats.Count - 1].PlayerGolds[player.Key] = player.Value.Gold;
                        game.RoundStats[game.RoundStats.Count - 1].PlayerScores[player.Key] = player.Value.Score;
                    }
                    game.CurrentRoundIndex++;
                    if (game.CurrentRoundIndex == game.Rounds.Count)
                    {
                        game.GamePhase = GamePhase.EndScoringPhase;
                        game.RoundDescription.EnqueuedActions.Add(new EndScoringPhaseAction());
                        DoFollowupAction(continueAction, game, activeplayer, messageManager);
                    }
                    else
                    {
                        //Next player starts the new season
                        game.PlayerOrder = game.GetNextPlayerOrder(game.PlayerOrder[0]);
                        game.GamePhase = GamePhase.IncomePhase;
                        game.RoundDescription.EnqueuedActions.Add(new IncomePhaseAction());
                        DoFollowupAction(continueAction, game, activeplayer, messageManager);
                    }
                    break;
                // End scoring moves to EndPhase and hands over to GameLogicController.EndPhase
                // without continuing the chain.
                case GamePhase.EndScoringPhase:
                    game.GamePhase = GamePhase.EndPhase;
                    GameLogicController.EndPhase(game, messageManager);
                    break;
            }
        }
        /// <summary>
        /// Clears the prices the player set and moves them from the end-turn list back to the front
        /// of the input list.
        /// </summary>
        private static void UndoSetTileValuesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            activeplayer.TilePrices.Clear();
            game.AwaitingEndTurnFromPlayers.Remove(activeplayer.Id);
            game.AwaitingInputFromPlayers.Insert(0, activeplayer.Id);
            DoFollowupUndo(game, activeplayer, messageManager);
        }
        /// <summary>
        /// Throws when the undo chain reaches the start action, since there is nothing earlier to
        /// return to.
        /// </summary>
        private static void UndoStartGameAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            throw new Exception("Shouldn't undo start game");
        }

        /// <summary>
        /// Starts at round index 0 in the income phase, with the income action queued behind
        /// anything already waiting.
        /// </summary>
        private static void ExecuteStartGameAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var startAction = (StartGameAction)action;
            game.GamePhase = GamePhase.IncomePhase;
            game.CurrentRoundIndex = 0;
            game.RoundDescription.EnqueuedActions.Add(new IncomePhaseAction());

            //Add undo
            game.UndoActions.Insert(0, startAction);
            DoFollowupAction(startAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Checks a player's three prices: exactly one must be -1 (the axe), the other two must be
        /// positive, and their sum may not exceed the player's gold. Example: 2, -1, 4 with 6 gold
        /// passes, while with 5 gold it throws. On success the prices are stored, the player moves
        /// to the end-turn list, and the chain waits.
        /// </summary>
        private static void ExecuteSetTileValuesAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            var setPriceAction = (SetTileValuesAction)action;

            if (setPriceAction.Prices.Count != 3)
                throw new Exception("There should be 3 prices");

            bool axeSet = false;
            int totalPrice = 0;
            foreach (int price in setPriceAction.Prices)
            {
                if (price == -1)
                {
                    if (axeSet)
                    {
                        throw new Exception("Cannot have 2 axes");
                    }
                    axeSet = true;
                    continue;
                }
                else if (price <= 0)
                {
                    throw new Exception("Price cannot be 0 or negative");
                }
                totalPrice += price;
            }
            if (!axeSet)
            {
                throw new Exception("No axe was set");
            }
            if (totalPrice > activeplayer.Gold)
            {
                throw new Exception("Cant afford prices set");
            }
            activeplayer.TilePrices = new List<int>(setPriceAction.Prices);

            game.AwaitingEndTurnFromPlayers.Add(activeplayer.Id);
            game.AwaitingInputFromPlayers.Remove(activeplayer.Id);
            TurnTimeHelper.SetPlayerTimeQuota(game, activeplayer.Id);

            //Mark undo spot
            game.UndoActions.Insert(0, new UndoMarkerAction());
            game.UndoActions.Insert(0, setPriceAction);

            messageManager.InteractionEndTurn(activeplayer.Id);
        }

        /// <summary>
        /// Entry point for running an action. A failed precondition skips it: nothing is recorded,
        /// and DoFollowupAction is called with a fresh OptionalAction so the queue continues.
        /// Otherwise the active player's id is set as UndoPlayer and the action is dispatched by
        /// type. An unhandled type throws.
        /// </summary>
        public static void CheckAndExecuteAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            if (action.Preconditions != null)
            {
                foreach (PreconditionBase precondition in action.Preconditions)
                {
                    if (PreconditionController.EvaluatePrecondition(precondition, game, activeplayer, false) == false)
                    {
                        DoFollowupAction(new OptionalAction(), game, activeplayer, messageManager);
                        return;
                    }
                }
            }
            // activeplayer must not be null from this point on.
            action.UndoPlayer = activeplayer.Id;
            switch (action.Type)
            {
                case ActionType.Optional:
                    ExecuteOptionalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerRessources:
                    ExecuteEarnScorePerRessourcesAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerSquaresOnMap:
                    ExecuteEarnScorePerSquaresOnMapAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerBrochsOnMountains:
                    ExecuteEarnScorePerBrochsOnMountainsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForMostRessources:
                    ExecuteEarnScoreForMostRessourcesAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForMostIncome:
                    ExecuteEarnScoreForMostIncomeAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForAnimalsNextToFarms:
                    ExecuteEarnScoreForAnimalsNextToFarmsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCattleOnCastleRoad:
                    ExecuteEarnScoreForCattleOnCastleRoadAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCastleRoadTile:
                    ExecuteEarnScoreForCastleRoadTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForLargestWaterAreaTile:
                    ExecuteEarnScoreForLargestWaterAreaTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCompletedRegion:
                    ExecuteEarnScoreForCompletedRegionAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForBrochFarmLighthouseSet:
                    ExecuteEarnScoreForBrochFarmLighthouseSetAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForShipLighthouseWaterArea:
                    ExecuteEarnScoreForShipLighthouseWaterAreaAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForVerticalLines:
                    ExecuteEarnScoreForVerticalLinesAction(action, game, activeplayer, messageManager);
                    break;
                //"Game" support
                case ActionType.PlaceTile:
                    ExecutePlaceTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.SetTileValues:
                    ExecuteSetTileValuesAction(action, game, activeplayer, messageManager);
                    break;
                //New basegame stuff:
                //Gamestart
                case ActionType.StartGame:
                    ExecuteStartGameAction(action, game, activeplayer, messageManager);
                    break;
                //Incomephase
                case ActionType.IncomePhase:
                    ExecuteIncomePhaseAction(action, game, activeplayer, messageManager);
                    break;
                //Setpricephase
                case ActionType.SetPricePhase:
                    ExecuteSetPricePhaseAction(action, game, activeplayer, messageManager);
                    break;
                //Setpricephaseresolve
                case ActionType.PricePhaseResolve:
                    ExecutePricePhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                //Purchasing phase
                case ActionType.PurchasingPhase:
                    ExecutePurchasingPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PurchasingPhaseResolve:
                    ExecutePurchasingPhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                //Continue:
                case ActionType.Continue:
                    ExecuteContinueAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ConstructionPhase:
                    ExecuteConstructionPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ConstructionPhaseResolve:
                    ExecuteConstructionPhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ScoringPhase:
                    ExecuteScoringPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EndScoringPhase:
                    ExecuteEndScoringPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EvaluateScoringCard:
                    ExecuteEvaluateScoringCardAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ChangePlayerFocus:
                    ExecuteChangePlayerFocusAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.GoldToScoreEndgame:
                    ExecuteGoldToScoreEndgameAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AddScoreToStats:
                    ExecuteAddScoreToStatsAction(action, game, activeplayer, messageManager);
                    break;
                default:
                    throw new Exception("Action of type " + action.Type + " not implemented.");
            }
        }

        /// <summary>
        /// Finishes an action that waited for player input, reading it from
        /// RoundDescription.ActionToComplete. Besides the optional case, only purchasing is
        /// handled; any other type throws.
        /// </summary>
        public static void CompleteAction(Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            switch (game.RoundDescription.ActionToComplete.Type)
            {
                case ActionType.Optional:
                    CompleteOptionalAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PurchasingPhase:
                    CompletePurchasingPhaseAction(game, activeplayer, messageManager);
                    break;
                default:
                    throw new Exception("Action of type " + game.RoundDescription.ActionToComplete + " not implemented.");
            }
        }

        /// <summary>
        /// Dispatches one undo entry by type. Most handlers call DoFollowupUndo and keep unwinding;
        /// UndoMarker does not, which ends the chain. An unhandled type throws.
        /// </summary>
        public static void UndoAction(IXSActionBase action, Game game, Player activeplayer, IIXSMessageManager messageManager)
        {
            switch (action.Type)
            {
                case ActionType.Optional:
                    UndoOptionalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerRessources:
                    UndoEarnScorePerRessourcesAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerSquaresOnMap:
                    UndoEarnScorePerSquaresOnMapAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScorePerBrochsOnMountains:
                    UndoEarnScorePerBrochsOnMountainsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForMostRessources:
                    UndoEarnScoreForMostRessourcesAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForMostIncome:
                    UndoEarnScoreForMostIncomeAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForAnimalsNextToFarms:
                    UndoEarnScoreForAnimalsNextToFarmsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCattleOnCastleRoad:
                    UndoEarnScoreForCattleOnCastleRoadAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCastleRoadTile:
                    UndoEarnScoreForCastleRoadTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForLargestWaterAreaTile:
                    UndoEarnScoreForLargestWaterAreaTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForCompletedRegion:
                    UndoEarnScoreForCompletedRegionAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForBrochFarmLighthouseSet:
                    UndoEarnScoreForBrochFarmLighthouseSetAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForShipLighthouseWaterArea:
                    UndoEarnScoreForShipLighthouseWaterAreaAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EarnScoreForVerticalLines:
                    UndoEarnScoreForVerticalLinesAction(action, game, activeplayer, messageManager);
                    break;
                //Game support
                case ActionType.PlaceTile:
                    UndoPlaceTileAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.SetTileValues:
                    UndoSetTileValuesAction(action, game, activeplayer, messageManager);
                    break;
                //New baseactions
                //Gamestart
                case ActionType.StartGame:
                    UndoStartGameAction(action, game, activeplayer, messageManager);
                    break;
                //Incomephase
                case ActionType.IncomePhase:
                    UndoIncomePhaseAction(action, game, activeplayer, messageManager);
                    break;
                //Setpricephase
                case ActionType.SetPricePhase:
                    UndoSetPricePhaseAction(action, game, activeplayer, messageManager);
                    break;
                //Setpricephaseresolve
                case ActionType.PricePhaseResolve:
                    UndoPricePhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                //Purchasing phase
                case ActionType.PurchasingPhase:
                    UndoPurchasingPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PurchasingPhaseResolve:
                    UndoPurchasingPhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                //Continue:
                case ActionType.Continue:
                    UndoContinueAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ConstructionPhase:
                    UndoConstructionPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ConstructionPhaseResolve:
                    UndoConstructionPhaseResolveAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ScoringPhase:
                    UndoScoringPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EndScoringPhase:
                    UndoEndScoringPhaseAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EvaluateScoringCard:
                    UndoEvaluateScoringCardAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ChangePlayerFocus:
                    UndoChangePlayerFocusAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.GoldToScoreEndgame:
                    UndoGoldToScoreEndgameAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.UndoMarker:
                    UndoMarkerAction(action, game, activeplayer, messageManager);
                    break;
                default:
                    throw new Exception("Action of type " + action.Type + " not implemented.");
            }
        }
    }
}
