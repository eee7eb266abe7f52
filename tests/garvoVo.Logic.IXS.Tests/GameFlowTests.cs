/*
 * Tests the game rules as GameLogicController applies them: creating and starting a game, pricing,
 * purchasing, construction and scoring, final ranking, undo, surrender, AI takeover and server
 * signal dispatch. Each test builds a seeded game with TestGames, drives players through the
 * static Request methods with the silent Quiet manager, and then inspects the game and player
 * state. Every phase ends only after each awaited player has ended its turn, and the next phase
 * then starts. VictoryRecorder stands in as the message manager when a test needs the final
 * ranking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Messages.Signals;
using garvoVo.Logic.IXS.Model;
using Xunit;

namespace garvoVo.Logic.IXS.Tests
{
    // Records the ranking the game hands to DisplayVictory.
    public class VictoryRecorder : AIMessageManager, IIXSMessageManager
    {
        /// <summary>
        /// Stays null until the game calls DisplayVictory, and the setter is private, so only that
        /// call sets it.
        /// </summary>
        public List<Guid> Victory { get; private set; }

        /// <summary>
        /// Keeps the reference to the list the game passes in rather than a copy.
        /// </summary>
        void IIXSMessageManager.DisplayVictory(List<Guid> scoreorder)
        {
            Victory = scoreorder;
        }
    }

    public class GameFlowTests
    {
        /// <summary>
        /// A short alias for the shared silent message manager, used by every request below.
        /// </summary>
        private static readonly IXSDummyMessageManager Quiet = TestGames.Quiet;

        [Fact]
        public void CreateNewGame_GivesEachPlayerACastleAndTheGameItsScoringTilesAndRounds()
        {
            Game game = TestGames.Create(3, 1, new List<int> { 0, 5, 8, 13 });

            for (int i = 0; i < 3; i++)
            {
                Player player = TestGames.Seat(game, i);
                // The board is 37 by 37, stored row by row with index y * 37 + x, so the centre
                // cell (18, 18) is 18 * 37 + 18 = 684. The castles follow the 74 ordinary tiles,
                // so the castle for seat i is tile 74 + i.
                Assert.Equal(74 + i, player.Tiles[18 * 37 + 18]);
                Assert.Equal(18, game.LandscapeTiles[74 + i].Coordinate.X);
                Assert.Equal(18, game.LandscapeTiles[74 + i].Coordinate.Y);
                // Each castle starts three regions, and this sequence assertion also fixes their
                // order: pasture, mountain, water.
                Assert.Equal(new[] { LandscapeType.Pasture, LandscapeType.Mountain, LandscapeType.Water }, player.Regions.Values.Select(region => region.LandscapeType));
                Assert.Equal("pic" + i, player.ImageUrl);
            }
            // Scoring tiles that are passed in are kept, in the order given.
            Assert.Equal(new[] { 0, 5, 8, 13 }, game.RoundScorings.Select(scoring => scoring.Id));
            Assert.Equal(6, game.Rounds.Count);
            // Before the start, all 74 ordinary tiles 0 to 73 are unplaced, in ascending order.
            Assert.Equal(Enumerable.Range(0, 74), game.UnplacedTiles);
            Assert.Equal(5, TestGames.Create(5).Rounds.Count);
            // Given only tile 3, the game still ends up with four distinct scoring tiles, so
            // missing ones are filled in from the seed.
            Assert.Equal(4, TestGames.Create(2, 7, new List<int> { 3 }).RoundScorings.Select(scoring => scoring.Id).Distinct().Count());
            // A one-player game is refused with an exception.
            Assert.Throws<Exception>(() => TestGames.Create(1));
        }

        [Fact]
        public void StartGame_PaysIncomeAndDealsThreeTilesToEachPlayer()
        {
            Game game = TestGames.Started(3, 4);

            Assert.Equal(GamePhase.SetPricePhase, game.GamePhase);
            // After the first income each player holds 5 gold.
            Assert.All(game.Players.Values, player => Assert.Equal(5, player.Gold));
            Assert.All(game.Players.Values, player => Assert.Equal(3, player.AvailableTiles.Count));
            // Three players times three tiles each takes 9 tiles off the unplaced list.
            Assert.Equal(74 - 9, game.UnplacedTiles.Count);
            Assert.Equal(game.PlayerGuidsSorted, game.AwaitingInputFromPlayers);
            Game again = TestGames.Started(3, 4);
            // The same seed deals the same tiles to the same seat.
            Assert.Equal(TestGames.Seat(game, 2).AvailableTiles, TestGames.Seat(again, 2).AvailableTiles);
        }

        /// <summary>
        /// Refused cases, in order: only two prices, two axes, no axe, a price of 0, and 3 + 3 = 6,
        /// which is more than the 5 gold held.
        /// </summary>
        [Theory]
        [InlineData(new[] { -1, 1 })]
        [InlineData(new[] { -1, -1, 1 })]
        [InlineData(new[] { 1, 2, 2 })]
        [InlineData(new[] { -1, 0, 1 })]
        [InlineData(new[] { -1, 3, 3 })]
        public void SetPrice_RefusesAnythingButThreePricesWithOneAxeThatThePlayerCanPay(int[] prices)
        {
            Game game = TestGames.Started(2);
            Guid id = game.PlayerGuidsSorted[0];

            Assert.Throws<Exception>(() => GameLogicController.RequestSetPrice(game, id, Quiet, prices.ToList()));
            // A refused request leaves the player still awaited.
            Assert.Contains(id, game.AwaitingInputFromPlayers);
        }

        [Fact]
        public void SetPrice_OnceEveryoneEndedTheTurnPricesArePaidAndAxedTilesGoBack()
        {
            Game game = TestGames.Started(2);
            Player first = TestGames.Seat(game, 0);
            Player second = TestGames.Seat(game, 1);
            int axedFirst = first.AvailableTiles[0];
            int axedSecond = second.AvailableTiles[2];

            // The first player pays 2 + 1 = 3 and keeps 2 of 5 gold; the second player pays 3 + 1
            // and keeps 1.
            GameLogicController.RequestSetPrice(game, first.Id, Quiet, new List<int> { -1, 2, 1 });
            // Once prices are set, a second request from the same player is refused.
            Assert.Throws<Exception>(() => GameLogicController.RequestSetPrice(game, first.Id, Quiet, new List<int> { -1, 1, 1 }));
            GameLogicController.RequestSetPrice(game, second.Id, Quiet, new List<int> { 3, 1, -1 });
            GameLogicController.RequestEndTurn(game, first.Id, Quiet);
            // The phase waits until every player has ended the turn.
            Assert.Equal(GamePhase.SetPricePhase, game.GamePhase);
            GameLogicController.RequestEndTurn(game, second.Id, Quiet);

            Assert.Equal(GamePhase.PurchasingPhase, game.GamePhase);
            Assert.Equal(2, first.Gold);
            Assert.Equal(1, second.Gold);
            Assert.Contains(axedFirst, game.UnplacedTiles);
            Assert.Contains(axedSecond, game.UnplacedTiles);
            // Purchasing then awaits only the first player in PlayerOrder.
            Assert.Equal(new[] { game.PlayerOrder[0] }, game.AwaitingInputFromPlayers);
        }

        [Fact]
        public void Purchase_PaysTheSellerTwiceInPlayerOrderAndRefusesBadBuys()
        {
            Game game = TestGames.Started(2);
            Player buyer = TestGames.Seat(game, 0);
            Player seller = TestGames.Seat(game, 1);
            // The buyer keeps 5 - 3 = 2 gold and the seller keeps 5 - 5 = 0.
            GameLogicController.RequestSetPrice(game, buyer.Id, Quiet, new List<int> { -1, 2, 1 });
            GameLogicController.RequestSetPrice(game, seller.Id, Quiet, new List<int> { -1, 4, 1 });
            GameLogicController.RequestEndTurn(game, buyer.Id, Quiet);
            GameLogicController.RequestEndTurn(game, seller.Id, Quiet);

            // Refused in order: the seller, who is not yet awaited (see the later check), buying;
            // the buyer buying its own tile; the buyer buying the seller's axed tile; and the
            // buyer buying the tile priced 4 with only 2 gold.
            Assert.Throws<Exception>(() => GameLogicController.RequestPurchase(game, seller.Id, Quiet, buyer.Id, buyer.AvailableTiles[1]));
            Assert.Throws<Exception>(() => GameLogicController.RequestPurchase(game, buyer.Id, Quiet, buyer.Id, buyer.AvailableTiles[1]));
            Assert.Throws<Exception>(() => GameLogicController.RequestPurchase(game, buyer.Id, Quiet, seller.Id, seller.AvailableTiles[0]));
            Assert.Throws<Exception>(() => GameLogicController.RequestPurchase(game, buyer.Id, Quiet, seller.Id, seller.AvailableTiles[1]));
            // This is the seller's tile priced 1.
            int bought = seller.AvailableTiles[2];
            GameLogicController.RequestPurchase(game, buyer.Id, Quiet, seller.Id, bought);
            GameLogicController.RequestEndTurn(game, buyer.Id, Quiet);
            Assert.Equal(new[] { seller.Id }, game.AwaitingInputFromPlayers);
            GameLogicController.RequestPurchase(game, seller.Id, Quiet, Guid.Empty, -1);
            GameLogicController.RequestEndTurn(game, seller.Id, Quiet);

            Assert.Equal(1, buyer.Gold);
            // The seller had 0 gold after pricing and ends with 2 from a sale priced 1, so it
            // received the price twice; the buyer's 2 minus 1 leaves 1.
            Assert.Equal(2, seller.Gold);
            Assert.Equal(GamePhase.ConstructionPhase, game.GamePhase);
            // The buyer places its own two unaxed tiles plus the one it bought, and the seller
            // keeps one of its two.
            Assert.Equal(3, buyer.TilesToPlace.Count);
            Assert.Single(seller.TilesToPlace);
            Assert.Contains(bought, buyer.TilesToPlace);
        }

        // Player 0 puts tile 3 (whisky, a road on its pasture edge) above the castle and tile 55 (one water edge) right of it.
        private static Game PlayFirstConstruction(out bool predictedConnection)
        {
            // Uses seed 1 with scoring tiles 1, 0, 2 and 3. The hand is then replaced so the
            // placements below are known.
            Game game = TestGames.Started(2, 1, new List<int> { 1, 0, 2, 3 });
            TestGames.SetCheapPrices(game);
            TestGames.EveryonePasses(game);
            Player player = TestGames.Seat(game, 0);
            player.TilesToPlace = new List<int> { 3, 55 };

            // Refused in order: the same cell with orientation 1, a cell at (10, 10) away from the
            // castle, and the (-1, -1) discard, which PlaceAnywhere only uses when no placement
            // exists.
            Assert.Throws<Exception>(() => GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 3, 18, 17, 1));
            Assert.Throws<Exception>(() => GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 3, 10, 10, 0));
            Assert.Throws<Exception>(() => GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 3, -1, -1, 0));
            GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 3, 18, 17, 0);
            // Index 17 * 37 + 18 is the cell (18, 17), where tile 3 has just been placed.
            predictedConnection = TileController.WillConnectToCastle(game, player, 17 * 37 + 18, game.LandscapeTiles[3]);
            GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 55, 19, 18, 2);
            // After the last tile in the hand is placed, the player waits to end its turn.
            Assert.Contains(player.Id, game.AwaitingEndTurnFromPlayers);
            TestGames.PlaceAnywhere(game, game.PlayerGuidsSorted[1]);
            foreach (Guid id in game.PlayerGuidsSorted)
                GameLogicController.RequestEndTurn(game, id, Quiet);
            return game;
        }

        [Fact]
        public void Construction_OnResolutionRegionsCloseAndARoadToTheCastleRaisesWhiskyIncome()
        {
            bool predictedConnection;
            Game game = PlayFirstConstruction(out predictedConnection);
            Player player = TestGames.Seat(game, 0);

            // Resolving the construction moved the game on to round index 1 and its pricing.
            Assert.Equal(1, game.CurrentRoundIndex);
            Assert.Equal(GamePhase.SetPricePhase, game.GamePhase);
            Assert.True(predictedConnection);
            Assert.True(game.LandscapeTiles[3].ConnectedToCastle);
            Assert.False(game.LandscapeTiles[55].ConnectedToCastle);
            Assert.Equal(6, player.WhiskyIncome);
            // 5 gold after the first income, minus the two prices of 1 paid in SetCheapPrices,
            // plus the second round's income equal to the whisky income of 6.
            Assert.Equal(5 - 2 + 6, player.Gold);
            Region water = player.Regions.Values.Single(region => region.LandscapeType == LandscapeType.Water && region.TileIds.Contains(74));
            Assert.True(water.IsComplete());
            // The water region holds the castle and tile 55, in placement order, and is closed.
            Assert.Equal(new[] { 74, 55 }, water.TileIds);
            Assert.Contains(3, player.Regions.Values.Single(region => region.LandscapeType == LandscapeType.Pasture && region.TileIds.Contains(74)).TileIds);
            Assert.Equal(1, player.Score);
            Assert.Equal(1, game.RoundStats[0].ScoreStats[0].PlayerScores[player.Id]);
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(3, 0)]
        [InlineData(12, 1)]
        [InlineData(13, 0)]
        [InlineData(14, 4)]
        [InlineData(15, 0)]
        public void ScoringTiles_ScoreTheBuiltKingdomByTheirRules(int scoringTileId, int points)
        {
            bool predictedConnection;
            Game game = PlayFirstConstruction(out predictedConnection);

            // GetScore takes the scoring tile id directly, so any tile can be scored against this
            // board, even one the game did not draw.
            Assert.Equal(points, GameComponentCreator.GetScore(scoringTileId, TestGames.Seat(game, 0), game));
        }

        // A line of three built from the bottom: tile 0 below the castle, then tile 3 above it, so the walk starts at the top.
        // The hard AI's value for a pair (0.5) must not be added for it.
        [Fact]
        public void VerticalLines_AreWalkedDownToTheBottomTile()
        {
            Game game = TestGames.Started(2, 1, new List<int> { 1, 0, 2, 3 });
            TestGames.SetCheapPrices(game);
            TestGames.EveryonePasses(game);
            Player player = TestGames.Seat(game, 0);
            player.TilesToPlace = new List<int> { 0, 3 };
            // Tile 0 is placed at (18, 19), below the castle, with orientation 2, before tile 3 is
            // placed above.
            GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 0, 18, 19, 2);
            GameLogicController.RequestPlaceTile(game, player.Id, Quiet, 3, 18, 17, 0);
            TestGames.PlaceAnywhere(game, game.PlayerGuidsSorted[1]);
            foreach (Guid id in game.PlayerGuidsSorted)
                GameLogicController.RequestEndTurn(game, id, Quiet);

            Assert.Equal(3, GameComponentCreator.GetScore(13, player, game));
            // The same line of three, passed through GetScoreForVerticalLines with a pair value of
            // 0.5, also gives 3.
            Assert.Equal(3, ActionController.GetScoreForVerticalLines(game, player, null, 0.5));
        }

        [Fact]
        public void LastRound_ScoresScrollsAndGoldThenRanksTheWinner()
        {
            // An all-AI game with three players and seed 5, which StartGame plays to its end.
            Game game = TestGames.Create(3, 5, null, BaseLogic.BaseModel.GameType.AI);
            foreach (Player player in game.Players.Values)
                player.IsAI = true;
            var recorder = new VictoryRecorder { game = game, Ai = new IXSRandomAI() };

            new GameLogicController().StartGame(game, recorder);

            Assert.True(game.MetaGameInfos.GameEnded);
            Assert.Equal(6, game.RoundStats.Count);
            RoundStat last = game.RoundStats.Last();
            foreach (Player player in game.Players.Values)
            {
                // Sums the player's scroll actions the same way as the final scoring, and this
                // must match what the last RoundStat recorded.
                float scrolls = player.RoundScoringActions.Cast<Model.Actions.EarnScorePerRessourcesAction>()
                    .Sum(scroll => ActionController.GetScorePerRessources(scroll.RessourceType, scroll.RequiredRessourceAmount, scroll.GainedScore, true, player, game, scroll.FieldId, null));
                Assert.Equal(scrolls, last.TotalScrollScores[player.Id]);
                // The final score is the last round's scores plus scrolls plus one point per 5
                // whole gold, using integer division, so 13 gold adds 2.
                Assert.Equal(last.PlayerScores[player.Id] + scrolls + player.Gold / 5, player.Score);
            }
            // The ranking sorts by score and breaks ties on gold rounded down to a multiple of 5,
            // scaled by 0.001; for example 17 gold adds 0.015. OrderByDescending is stable, so
            // fully equal keys keep the Players order.
            Assert.Equal(game.Players.Values.OrderByDescending(player => player.Score + (player.Gold - player.Gold % 5) * 0.001f).Select(player => player.Id), recorder.Victory);
            Assert.Equal(recorder.Victory[0], game.MetaGameInfos.WinnerId);
            // Ranks count up from the bottom: the last-placed player gets 0.
            Assert.Equal(0, game.MetaGameInfos.PlayerIdRankDictionary[recorder.Victory[2]]);
            // This is a greater-or-equal check, so the top two may share a rank.
            Assert.True(game.MetaGameInfos.PlayerIdRankDictionary[recorder.Victory[0]] >= game.MetaGameInfos.PlayerIdRankDictionary[recorder.Victory[1]]);
        }

        [Fact]
        public void Undo_TakesBackTheLastPurchase()
        {
            Game game = TestGames.Started(2);
            // After cheap pricing, each player has 3 gold left.
            TestGames.SetCheapPrices(game);
            Player buyer = game.Players[game.PlayerOrder[0]];
            Player seller = game.Players[game.PlayerOrder[1]];
            var sellerPrices = new List<int>(seller.TilePrices);

            // The buyer is first in PlayerOrder, so it is the one awaited, and it buys the
            // seller's tile priced 1.
            GameLogicController.RequestPurchase(game, buyer.Id, Quiet, seller.Id, seller.AvailableTiles[1]);
            GameLogicController.RequestUndo(game);

            Assert.Equal(3, buyer.Gold);
            Assert.Equal(3, seller.Gold);
            // Undo restores the gold on both sides, leaves the seller's prices as they were, and
            // makes the buyer awaited again with no end-turn pending.
            Assert.Equal(sellerPrices, seller.TilePrices);
            Assert.Empty(buyer.TilesToPlace);
            Assert.Equal(new[] { buyer.Id }, game.AwaitingInputFromPlayers);
            Assert.Empty(game.AwaitingEndTurnFromPlayers);
        }

        [Fact]
        public void Undo_TakesBackThePlacedTileAndRefusesWhenNothingIsLeft()
        {
            Game game = TestGames.Started(2);
            TestGames.SetCheapPrices(game);
            TestGames.EveryonePasses(game);
            Player player = TestGames.Seat(game, 0);
            var tiles = new List<int>(player.TilesToPlace);
            ConstructionOrder order = TileController.GetAllChoices(game, player.Id, player.TilesToPlace)[0];

            GameLogicController.RequestPlaceTile(game, player.Id, Quiet, order.TileId, order.XPos, order.YPos, order.Orientation);
            GameLogicController.RequestUndo(game);

            // The hand is compared after sorting, because undo may return the tile at a different
            // position.
            Assert.Equal(tiles.OrderBy(tile => tile), player.TilesToPlace.OrderBy(tile => tile));
            Assert.Empty(player.TilePlacementOrders);
            Assert.Contains(player.Id, game.AwaitingInputFromPlayers);
            // A game that has not even started has no undo actions, so undo throws.
            Assert.Throws<Exception>(() => GameLogicController.RequestUndo(TestGames.Create(2)));
        }

        [Fact]
        public void Surrender_EndsTheGameWithThePlayerWhoGaveUpLast()
        {
            Game game = TestGames.Started(3);
            Player quitter = TestGames.Seat(game, 1);
            var recorder = new VictoryRecorder { game = game };

            GameLogicController.Surrender(game, quitter.Id, recorder);

            Assert.True(game.MetaGameInfos.GameEnded);
            Assert.True(quitter.DroppedOut && quitter.IsAI);
            // The player who gave up is scored -1, which is below any score built from the board,
            // and is ranked last.
            Assert.Equal(-1, quitter.Score);
            Assert.Equal(quitter.Id, recorder.Victory.Last());
            Assert.Equal(0, game.MetaGameInfos.PlayerIdRankDictionary[quitter.Id]);
        }

        [Fact]
        public void AITakeOver_EndsTheGameOnceFewerThanTwoHumansRemain()
        {
            Game game = TestGames.Started(3);
            var controller = new GameLogicController();

            // Handing seat 0 to the AI gives it the image "ai_0", and two humans still remain, so
            // play goes on.
            controller.SetCasualAIPlayers(game, new List<Guid> { game.PlayerGuidsSorted[0] }, Quiet);
            Assert.False(game.MetaGameInfos.GameEnded);
            Assert.Equal("ai_0", TestGames.Seat(game, 0).ImageUrl);
            Assert.True(TestGames.Seat(game, 0).IsAI);
            // Taking over seat 2 leaves one human, which ends the game.
            GameLogicController.AITakeOver(game, game.PlayerGuidsSorted[2], Quiet);
            Assert.True(game.MetaGameInfos.GameEnded);
        }

        [Fact]
        public void Server_TypeSwitchDispatchesEachSignalAndServerEndTurnEndsTheTurn()
        {
            // Seed 3 with scoring tiles 4 and 9, which are read back at the end.
            Game game = TestGames.Started(2, 3, new List<int> { 4, 9 });
            var controller = new GameLogicController();
            Player first = TestGames.Seat(game, 0);
            Player second = TestGames.Seat(game, 1);

            foreach (Player player in new[] { first, second })
            {
                // Switch routes each signal type to its matching request, here the set-price
                // request; ServerEndTurn then ends that player's turn.
                controller.CreateServerEndTurnTypeSwitch(game, player.Id, Quiet).Switch(new RequestSetPriceSignal(new List<int> { -1, 1, 1 }));
                controller.ServerEndTurn(game, player.Id, Quiet);
            }
            Assert.Equal(new List<int> { -1, 1, 1 }, second.TilePrices);
            // Index 2 is a tile priced 1, which the first player can afford.
            int bought = second.AvailableTiles[2];
            controller.CreateServerEndTurnTypeSwitch(game, first.Id, Quiet).Switch(new RequestPurchaseSignal(second.Id, bought));
            controller.ServerEndTurn(game, first.Id, Quiet);
            // A Guid.Empty seller with tile -1 signals "buy nothing".
            controller.CreateServerEndTurnTypeSwitch(game, second.Id, Quiet).Switch(new RequestPurchaseSignal(Guid.Empty, -1));
            controller.ServerEndTurn(game, second.Id, Quiet);
            Assert.Contains(bought, first.TilesToPlace);
            ConstructionOrder order = TileController.GetAllChoices(game, first.Id, first.TilesToPlace)[0];
            controller.CreateServerEndTurnTypeSwitch(game, first.Id, Quiet).Switch(new RequestCompletePlacementSignal(order.TileId, order.XPos, order.YPos, order.Orientation));

            // TilePlacementOrders records the placed tile id as the value of its one entry.
            Assert.Equal(order.TileId, first.TilePlacementOrders.Single().Value);
            var settings = (IXSAdditionalData)controller.GetAdditionalGameData(game);
            Assert.Equal(new[] { 4, 9 }, settings.ScoringTiles);
            // TestGames.Create never sets Wanderer, so it reads back false.
            Assert.False(settings.Wanderer);
        }
    }
}
