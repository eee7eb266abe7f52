/*
 * Builds and drives one game session: it creates the game state, validates each player request
 * against who is being waited for and the current phase, and forwards valid requests to
 * ActionController as actions. The static CreateNewGame sets up players, tiles, round lists and
 * round scorings from a seed; StartGame then sets each player's time quota and runs the start
 * action for the first sorted player. Surrender, AI takeover and the end of play all reach
 * EndPhase, which ranks the players and records the winner. Server signals are applied to the
 * local game first and only then passed on to the message manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Messages.Signals;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model.Preconditions;
using garvoVo.Logic.IXS.Tools;

namespace garvoVo.Logic.IXS.Controller
{
    /// <summary>
    /// Game controller for IXS, typed to the base controller with this game's Game, Player and
    /// Statistics models.
    /// </summary>
    public class GameLogicController : GameLogicControllerBase<Game, Player, Statistics>

    {
        /// <summary>
        /// Entry point for a custom game. It needs at least two players, and gd.AdditionalGameData
        /// must be an IXSAdditionalData or the cast throws; scoring tile order is never randomized
        /// on this path.
        /// </summary>
        public override Game CreateNewGame(CustomGameDescription gd)
        {
            if(gd.SortedPlayerNamePairs.Count < 2)
                throw new Exception("you need at least 2 players for IXS");
            var additionalData = (IXSAdditionalData)gd.AdditionalGameData;
            var game = CreateNewGame(gd.GameType, gd.GameId, gd.TurnTimeInMinutes, gd.SortedPlayerNamePairs, additionalData.Wanderer, additionalData.ScoringTiles, additionalData.RandomSeed, additionalData.AsyncAIPriceing, additionalData.AsyncAIConstruction, false);
            // The additional data is kept on the game so that GetAdditionalGameData can read it
            // back later.
            game.NetworkGameInfos = new NetworkGameInfos { AdditionalGameData = additionalData };
            foreach (var playerIdNamePic in gd.SortedPlayerNamePairs)
            {
                game.Players[playerIdNamePic.Id].ImageUrl = playerIdNamePic.ImageUrl;
            }
            return game;
        }

        public override IAdditionalGameData GetAdditionalGameData(Game game)
        {
            // Builds a fresh IXSAdditionalData from the stored one; RandomSeed is not copied into
            // it.
            var additionalData = (IXSAdditionalData)game.NetworkGameInfos.AdditionalGameData;
            return new IXSAdditionalData() {Wanderer = additionalData.Wanderer, ScoringTiles = additionalData.ScoringTiles, AsyncAIConstruction = additionalData.AsyncAIConstruction, AsyncAIPriceing = additionalData.AsyncAIPriceing};
        }

        public override Dictionary<Guid, int> GetCurrentGamePosition(Game game)
        {
            return null;
        }

        /// <summary>
        /// Each id goes through AITakeOver, so the game can end partway through this loop once
        /// fewer than two human players remain; the later calls then return early because GameEnded
        /// is set.
        /// </summary>
        public override void SetCasualAIPlayers<TMessageManager>(Game game, List<Guid> Ais, TMessageManager mm)
        {
            foreach (var ai in Ais)
            {
                AITakeOver(game, ai, (IIXSMessageManager)mm);
            }
        }

        public override void StartGame(Game game, IMessageManagerBase messageManager)
        {
            // A null manager is replaced by a dummy, so the start action always has a manager to
            // report to.
            if (messageManager == null)
                messageManager = new IXSDummyMessageManager();
            foreach (var playerId in game.PlayerGuidsSorted)
            {
                // Time quotas are set before the start action runs, so each player's quota exists
                // when play begins.
                TurnTimeHelper.SetPlayerTimeQuota(game, playerId);
            }

            // The start action runs in the name of the first player in sorted order.
            ActionController.CheckAndExecuteAction(new StartGameAction(), game, game.Players[game.PlayerGuidsSorted[0]], (IIXSMessageManager)messageManager);
        }

        public static Game CreateNewGame(GameType gameType, Guid gameId, int turnTimeInMinutes, List<PlayerIdNamePic> sortedPlayerNamePairs, bool wanderer, List<int> scoringtiles, bool asyncaipricing, bool asyncaiconstruction)
        {
            // Seed is the number of milliseconds since local midnight, at most 86,400,000, so the
            // cast to int cannot overflow.
            var randSeed =
                    (int)((DateTime.Now.Ticks - DateTime.Today.Ticks) / TimeSpan.TicksPerMillisecond);
            return CreateNewGame(gameType, gameId, turnTimeInMinutes, sortedPlayerNamePairs, wanderer, scoringtiles, randSeed, asyncaipricing, asyncaiconstruction, false);
        }
        /// <summary>
        /// Builds the whole starting state. The same randSeed feeds the generator that
        /// CreateRoundScorings draws from; a null scoringtiles list is treated as empty.
        /// </summary>
        public static Game CreateNewGame(GameType gameType, Guid gameId, int turnTimeInMinutes, List<PlayerIdNamePic> sortedPlayerNamePairs, bool wanderer, List<int> scoringtiles, int randSeed, bool asyncaipricing, bool asyncaiconstruction,  bool randomizeScoringTileOrder = false)
        {
            if (scoringtiles == null) { scoringtiles = new List<int>(); }
            var retgame = new Game
            {
                Id = gameId,
                MetaGameInfos = new MetaGameInfos
                {
                    GameType = gameType,
                    TimeForTurn = TimeSpan.FromMinutes(turnTimeInMinutes),
                    GameStartDate = DateTime.UtcNow
                },
                TurnSteps = new List<TurnStep>(),
                Players = new Dictionary<Guid, Player>() { },
                PlayerGuidsSorted = new List<Guid>(),
                RoundDescription = new ActiveRoundDescription(),
                HeroldAdvanceActions = new List<AdvanceTechAction>(), MerchantAdvanceActions = new List<AdvanceTechAction>(), WarriorAdvanceActions = new List<AdvanceTechAction>(),
                CurrentRoundIndex = 0, RoundScorings = new List<RoundScoring>(), Rounds = new List<List<int>>(),
                LandscapeTiles = new List<LandscapeTile>(),
                Wanderer = wanderer,
                PlayerOrder = new List<Guid>(),
                NextRegionId = 0,
                UndoActions = new List<IXSActionBase>(),
                RandomSeed = randSeed,
                Copy = false,
                RoundStats = new List<RoundStat>(),
                AsyncAIPriceing = asyncaipricing,
                AsyncAIConstruction = asyncaiconstruction
            };
            // Every player starts due one full turn time from now; with a 10-minute turn, each due
            // time is UtcNow plus 10 minutes.
            retgame.MetaGameInfos.PlayerDueTimes = sortedPlayerNamePairs.Select(pic => pic.Id).ToDictionary(guid => guid, guid => DateTime.UtcNow + retgame.MetaGameInfos.TimeForTurn);

            // The game starts with one empty turn step.
            retgame.TurnSteps.Add(new TurnStep());
            // The landscape tiles must exist before the player loop, because CreatePlayer writes
            // region ids into game.LandscapeTiles and draws from NextRegionId.
            retgame.LandscapeTiles = GameComponentCreator.CreateAllTiles(wanderer);
            retgame.UnplacedTiles = GameComponentCreator.CreateUnplacedTiles(wanderer);
            retgame.RandGenerator = new garvoVo.BaseLogic.Tools.CoreClrRandom(randSeed);
            // The position i in the sorted list is passed to CreatePlayer as the player index,
            // which picks that player's starting tile.
            for (int i = 0; i < sortedPlayerNamePairs.Count; i++)
            {
                PlayerIdNamePic pair = sortedPlayerNamePairs[i];
                retgame.Players[pair.Id] = PlayerController.CreatePlayer(pair.Name, retgame, pair.Id, i);
                retgame.Players[pair.Id].ImageUrl = pair.ImageUrl;
                retgame.PlayerGuidsSorted.Add(pair.Id);
                retgame.PlayerOrder.Add(pair.Id);
                // Reads the starting tile id that CreatePlayer stored at index 684 of the player's
                // grid and sets that shared landscape tile's coordinate to (18, 18).
                byte tileId = retgame.Players[pair.Id].Tiles[684];
                retgame.LandscapeTiles[tileId].Coordinate = new Coordinate() {X = 18, Y = 18};
            }
            // With five players the first two round entries are merged into a single { 0, 1 },
            // giving five entries in Rounds; any other count gives six.
            if (retgame.Players.Count == 5)
            {
                retgame.Rounds.Add(new List<int>() { 0, 1 });
            }
            else
            {
                retgame.Rounds.Add(new List<int>() { 0 });
                retgame.Rounds.Add(new List<int>() { 1 });
            }
            retgame.Rounds.Add(new List<int>() { 0, 2 });
            retgame.Rounds.Add(new List<int>() { 1, 3 });
            retgame.Rounds.Add(new List<int>() { 0, 2, 3 });
            retgame.Rounds.Add(new List<int>() { 1, 2, 3 });

            // Runs after the player loop, so any draws CreateRoundScorings makes from
            // RandGenerator come after the player setup.
            retgame.RoundScorings = GameComponentCreator.CreateRoundScorings(retgame.RandGenerator, wanderer, scoringtiles, randomizeScoringTileOrder);

            foreach (var player in retgame.Players.Values)
            {
                foreach (var rounds in retgame.RoundScorings)
                {
                    // Counts, for each player, one game with each round scoring tile drawn; the
                    // tile's Id is used as the index into GamesWithTiles.
                    player.Stats.GamesWithTiles[rounds.Id]++;
                }
            }

            if (wanderer)
            {
                throw new NotImplementedException();
            }
            // The first sorted player is the one the game waits on first.
            retgame.AwaitingInputFromPlayers.Add(retgame.PlayerGuidsSorted[0]);
            return retgame;
        }

        /// <summary>
        /// Marks the player as AI and dropped out, then ends the game at once, whatever the number
        /// of remaining players.
        /// </summary>
        public static void Surrender(Game data, Guid surrenderid, IIXSMessageManager messageManager)
        {
            data.Players[surrenderid].IsAI = true;
            data.Players[surrenderid].DroppedOut = true;


            EndPhase(data, messageManager);

        }

        /// <summary>
        /// Scores every player, sorts them from best to worst, records the first as winner and
        /// stores ranks for the ranking system.
        /// </summary>
        public static void EndPhase(Game game, IIXSMessageManager messageManager)
        {
            game.GamePhase = GamePhase.EndPhase;
            game.MetaGameInfos.GameEnded = true;

            var pointsDictionary = new Dictionary<Guid, float>();

            foreach (var player in game.Players.Values)
            {
                // A dropped-out player scores -1, which places them below any player whose score
                // and tiebreak together are not negative.
                if (player.DroppedOut)
                {
                    pointsDictionary[player.Id] = -1;
                    player.Score = -1;
                }
                else
                {
                    // Gold acts only as a tiebreaker: it is rounded down to a multiple of 5 and
                    // weighted by 0.001. For example, Score 40 with 13 Gold gives 13 - 3 = 10, so
                    // 40 + 0.01 = 40.01.
                    pointsDictionary[player.Id] = player.Score + ((player.Gold - (player.Gold % 5)) * (0.001f));
                }
            }



            var list = pointsDictionary.ToList();
            // Sorts by points in descending order; pair2 is compared against pair1 to get that
            // order.
            list.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));
            var sortedpointslist = new List<Guid>();
            foreach (var item in list)
            {
                sortedpointslist.Add(item.Key);
            }

            // First() needs at least one player, which game creation already requires.
            game.MetaGameInfos.WinnerId = sortedpointslist.First();
            messageManager.DisplayVictory(sortedpointslist);

            //sortierung umdrehen für Ranking System
            List<KeyValuePair<Guid, float>> reversedlist = list.AsEnumerable().Reverse().ToList();

            // The reversed list is in ascending order, which CalculateEloPosition expects.
            game.MetaGameInfos.PlayerIdRankDictionary = CalculateEloPosition(reversedlist);
        }
        
        /// <summary>
        /// Accepted only from a player the game is waiting on during the price-setting phase;
        /// anything else throws before an action is built.
        /// </summary>
        public static void RequestSetPrice(Game game, Guid playerId, IIXSMessageManager messageManager, List<int> prices)
        {
            if (!game.AwaitingInputFromPlayers.Contains(playerId))
                throw new Exception("Not expecting input from this player");
            if (game.GamePhase != GamePhase.SetPricePhase)
                throw new Exception("Not expecting SetPricePhase reply but " + game.GamePhase);

            ActionController.CheckAndExecuteAction(new SetTileValuesAction() {Prices = prices}, game,
                                                   game.Players[playerId], messageManager);
        }

        public static void RequestPurchase(Game game, Guid playerId, IIXSMessageManager messageManager, Guid fromPlayer, int tileIndex)
        {
            if (!game.AwaitingInputFromPlayers.Contains(playerId))
                throw new Exception("Not expecting input from this player: " + playerId);
            if (game.GamePhase != GamePhase.PurchasingPhase)
                throw new Exception("Not expecting PurchasingPhase reply but " + game.GamePhase);
            // A purchase does not create a new action: it fills in the source player and tile
            // index on the action already waiting in RoundDescription, then completes that action.
            var action = game.RoundDescription.ActionToComplete as PurchasingPhaseAction;
            if(action == null)
                throw new Exception("No purchasing phase action to complete");
            action.FromPlayer = fromPlayer;
            action.TileIndex = tileIndex;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);

        }

        /// <summary>
        /// Accepted only from an awaited player during the construction phase; the tile, position
        /// and orientation are passed unchanged into a PlaceTileAction.
        /// </summary>
        public static void RequestPlaceTile(Game game, Guid playerId, IIXSMessageManager messageManager, int tileId, int xPos, int yPos, int orientation)
        {
            if (!game.AwaitingInputFromPlayers.Contains(playerId))
                throw new Exception("Not expecting input from this player");
            if (game.GamePhase != GamePhase.ConstructionPhase)
                throw new Exception("Not expecting ConstructionPhase reply but " + game.GamePhase);

            ActionController.CheckAndExecuteAction(new PlaceTileAction() {TileId = tileId, XPos = xPos, YPos = yPos, Orientation = orientation}, game, game.Players[playerId], messageManager);
        }

        public static void RequestEndTurn(Game game, Guid playerId, IIXSMessageManager messageManager)
        {
            // End-turn requests are checked against their own set, which is separate from
            // AwaitingInputFromPlayers.
            if (!game.AwaitingEndTurnFromPlayers.Contains(playerId))
                throw new Exception("Not expecting endturn from this player: " + playerId);

            // Removing the player before the continue action runs means a second end-turn from the
            // same player throws instead of continuing again.
            game.AwaitingEndTurnFromPlayers.Remove(playerId);
            messageManager.DisplayPlayerTurnEnded(playerId);

            ActionController.CheckAndExecuteAction(new ContinueAction(), game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Expects points sorted ascending and non-empty. The rank goes up by one each time the
        /// points rise, and equal points share a rank: for -1, 10.005, 10.005, 20 the ranks are 0,
        /// 1, 1, 2, so the lowest scorer gets 0.
        /// </summary>
        private static Dictionary<Guid, int> CalculateEloPosition(List<KeyValuePair<Guid, float>> points)
        {
            var ranks = new Dictionary<Guid, int>();
            var rank = 0;
            var previousPoints = points.First().Value;

            foreach (var pair in points)
            {
                if (pair.Value > previousPoints)
                {
                    rank++;
                }

                previousPoints = pair.Value;
                ranks[pair.Key] = rank;
            }

            return ranks;
        }

        /// <summary>
        /// Takes the action at the front of UndoActions. An empty UndoPlayer means no player is
        /// passed to the undo, and the dummy manager means the undo sends no messages.
        /// </summary>
        public static void RequestUndo(Game game)
        {
            if(game.UndoActions.Count == 0)
                throw new Exception("Nothing left to undo");
            var action = game.UndoActions[0];
            game.UndoActions.RemoveAt(0);
            Player pl = null;
            if (action.UndoPlayer != Guid.Empty)
            {
                pl = game.Players[action.UndoPlayer];
            }
            ActionController.UndoAction(action, game, pl, new IXSDummyMessageManager());
        }

        public override void RunServerAI<TMessageManager>(Game game, TMessageManager mm, garvoVo.BaseLogic.AI.IBaseAi ai)
        {
            var aiplayer = (IXSHardAI) ai;
            var messageManager = (IIXSMessageManager) mm;
            // Picks the first awaited player flagged as AI; an empty Guid means there is none to
            // act for.
            Guid AiGuid = game.AwaitingInputFromPlayers.FirstOrDefault(guid => (game.Players[guid].IsAI == true));
            if (AiGuid == default(Guid))
            {
                throw new Exception("No AI Player found, but RunServerAI called.");
            }
            Player p = game.Players[AiGuid];
            // Hands control to the AI routine that matches the current phase; any other phase
            // throws.
            switch (game.GamePhase)
            {
                case GamePhase.ConstructionPhase:
                    // The construction routine also receives the player's TilesToPlace list.
                    aiplayer.DoConstructionPhase(game, messageManager, p.Id, p.TilesToPlace);
                    break;

                case GamePhase.SetPricePhase:
                    aiplayer.DoSetPricePhase(game, messageManager, p.Id);
                    break;
                case GamePhase.PurchasingPhase:
                    aiplayer.DoPurchasingPhase(game, messageManager, p.Id);
                    break;
                default:
                    throw new Exception("Don't know where to start from");
            }
        }
        public override garvoVo.BaseLogic.AI.IBaseAi CreateServerAI(Game game)
        {
            return new IXSHardAI(game);
        }

        /// <summary>
        /// Does nothing once the game has ended. Otherwise the user is marked as AI and dropped
        /// out, and their image is set to "ai_0".
        /// </summary>
        public static void AITakeOver(Game game, Guid userId, IIXSMessageManager mm)
        {
            if (game.MetaGameInfos.GameEnded)
                return;

            game.Players[userId].IsAI = true;

            game.Players[userId].DroppedOut = true;
            game.Players[userId].ImageUrl = "ai_0";

            // Ends the game when fewer than two non-AI players remain. With three humans, the
            // first takeover leaves two and play goes on; the second leaves one and EndPhase runs.
            if (game.Players.Values.Count(player => !player.IsAI) < 2)
            {
                EndPhase(game, mm);
            }
        }

        public override IBaseGameBase CreateNewGame(IAdditionalGameData additionalGameData)
        {
            throw new NotImplementedException();
        }

        public override garvoVo.BaseLogic.garvoVoMessaging.ServerMessageManagerBase CreateServerMessageManager(IBaseGameBase game, List<Guid> receivers)
        {
            throw new NotImplementedException();
        }

        public override garvoVo.BaseLogic.garvoVoMessaging.IReloadMessageManager CreateReloadMessageManager(IBaseGameBase game)
        {
            throw new NotImplementedException();
        }

        public override garvoVo.BaseLogic.BaseController.IMessageManagerBase CreateDummyMessageManager()
        {
            throw new NotImplementedException();
        }


        public override KeyValuePair<IBaseGameBase, IAdditionalGameData> CreateRankedGame(List<MatchMakingQueueRequest> requests, IAdditionalGameData additionalGameData)
        {
            throw new NotImplementedException();
        }

        public override IAdditionalGameData ValidateAndPopulateAdditionalDataForCustomGame(Guid descCreator, IAdditionalGameData descAdditionalGameData, List<string> durableiaps)
        {
            throw new NotImplementedException();
        }

        public override IAdditionalGameData FinalizeAdditionalDataForCustomGame(IBaseGameBase game, IAdditionalGameData descAdditionalGameData)
        {
            throw new NotImplementedException();
        }

        public override void SurrenderExecuteOnServer(IBaseGameBase game, Guid surrenderid, garvoVo.BaseLogic.garvoVoMessaging.ServerMessageManagerBase serverMessageManager)
        {
            throw new NotImplementedException();
        }

        public override void InteractWithGameBecauseOfDueTimeExecuteOnServer(IBaseGameBase game, Guid callingPlayer, garvoVo.BaseLogic.garvoVoMessaging.ServerMessageManagerBase serverMessageManager)
        {
            throw new NotImplementedException();
        }

        public override void IAITakeOver(garvoVo.BaseLogic.BaseModel.IBaseGameBase game, Guid userId, IMessageManagerBase mm)
        {
            throw new NotImplementedException();
        }

        public override garvoVo.BaseLogic.Tools.TypeSwitch CreateServerEndTurnTypeSwitch<TMessageManager>(Game game,
                                                                        Guid garvoVoAccountId, TMessageManager msgman)
        {
            // Each case applies the signal to the local game first and only then forwards it
            // through the message manager, so a request that throws during validation is never
            // forwarded.
            var messageManager = (IIXSMessageManager)msgman;
            return new garvoVo.BaseLogic.Tools.TypeSwitch()
                .Case<RequestCompletePlacementSignal>(step =>
                {
                    RequestPlaceTile(game, garvoVoAccountId, messageManager, step.TileId, step.XPos, step.YPos,
                                     step.Orientation);

                    messageManager.RequestPlaceTile(garvoVoAccountId, step.TileId, step.XPos, step.YPos, step.Orientation);
                })
                .Case<RequestPurchaseSignal>(step =>
                {
                    // PieceId from the signal is used as the tile index of the purchase.
                    RequestPurchase(game, garvoVoAccountId, messageManager, step.FromplayerId, step.PieceId);

                    messageManager.RequestPurchase(garvoVoAccountId, step.FromplayerId, step.PieceId);
                })
                .Case<RequestSetPriceSignal>(step =>
                {
                    RequestSetPrice(game, garvoVoAccountId, messageManager, step.Prices);

                    messageManager.RequestSetPrice(garvoVoAccountId, step.Prices);
                });
        }

        public override void ServerEndTurn<TMessageManager>(Game game, Guid playerId, TMessageManager messageManager)
        {
            // The caller's message manager must implement IIXSMessageManager, or the cast throws.
            RequestEndTurn(game, playerId, (IIXSMessageManager)messageManager);
        }
    }
}
