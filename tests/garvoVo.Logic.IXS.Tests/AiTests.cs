/*
 * Checks that each named AI can play an all-AI game through GameLogicController, and that the hard
 * AI's price search returns within a time limit. It also checks that the easy and hard AIs beat
 * the random AI, that the server-side AI moves for the AI seat in each phase, that the test AI
 * leaves the game state unchanged, and that the Skirmish entry point plays a game or rejects a bad
 * seating. Games are built with TestGames: PlayedWith marks every seat as AI and gives one AI
 * instance to a message manager, and StartGame then plays on through that manager. FirstRoundOnly
 * plugs in as that manager to cut a long game short.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Model;
using Skirmish;
using Xunit;

namespace garvoVo.Logic.IXS.Tests
{
    // Stops the game once the second round's income is paid.
    public class FirstRoundOnly : AIMessageManager, IIXSMessageManager
    {
        /// <summary>
        /// Because IIXSMessageManager is listed again on this class, interface calls to
        /// DisplayIncome come here, and all four parameters are ignored.
        /// </summary>
        void IIXSMessageManager.DisplayIncome(Guid playerId, int totalincome, int newgold)
        {
            // CurrentRoundIndex counts from 0, so this stops once the income for the second round
            // has been paid; game is the field that PlayedWith sets.
            if (game.CurrentRoundIndex == 1)
                RequestAIStopContinuing();
        }
    }

    public class AiTests
    {
        [Theory]
        [InlineData("random", 2, false)]
        [InlineData("random", 5, true)]
        [InlineData("test", 2, true)]
        [InlineData("test", 5, false)]
        [InlineData("easy", 2, false)]
        [InlineData("easy", 5, true)]
        public void Ai_PlaysAStartedGameToItsEnd(string name, int players, bool async)
        {
            // Every case uses seed 3. async sets both AsyncAIPriceing and AsyncAIConstruction in
            // TestGames.Create, so each AI is run both ways.
            Game game = TestGames.PlayedWith(g => Program.CreateAi(name, g), players, 3, async, new AIMessageManager());

            Assert.True(game.MetaGameInfos.GameEnded);
            // Having one RoundStat per round shows that every round was played and scored.
            Assert.Equal(game.Rounds.Count, game.RoundStats.Count);
            Assert.Contains(game.MetaGameInfos.WinnerId, game.PlayerGuidsSorted);
            Assert.Equal(players, game.MetaGameInfos.PlayerIdRankDictionary.Count);
        }

        // The hard AI thinks up to 10 s a move: it plays the first round only.
        [Theory]
        [InlineData(2, true)]
        [InlineData(5, false)]
        public void HardAi_PlaysAStartedGameThroughItsFirstRound(int players, bool async)
        {
            Game game = TestGames.PlayedWith(g => new IXSHardAI(g), players, 3, async, new FirstRoundOnly());

            // Play stops right after the second round's income, so the game waits at that round's
            // pricing and only round 0 has been scored.
            Assert.Equal(1, game.CurrentRoundIndex);
            Assert.Equal(GamePhase.SetPricePhase, game.GamePhase);
            Assert.Equal(players, game.RoundStats[0].PlayerScores.Count);
        }

        // With 4 gold a player has 18 legal price settings, fewer than the 30 that the search narrows its choices to.
        [Fact]
        public async Task HardAi_SimultaneousPricingEndsWhenFewPricesAreLegal()
        {
            Game game = TestGames.Started(2, 4);
            Player player = TestGames.Seat(game, 0);
            // Worked count: the two non-axe prices must each be at least 1 and must sum to at most
            // 4. That gives 6 pairs, (1,1), (1,2), (2,1), (1,3), (3,1) and (2,2), and 3 axe
            // positions make 18.
            player.Gold = 4;
            var ai = new IXSHardAI(game);
            var messageManager = new AIMessageManager { game = game, Ai = ai };
            // The search runs on a pool thread so the 60 s delay below can notice a search that
            // never returns.
            Task search = Task.Run(() => ai.SimultaneousMonteCarlo(game, messageManager, player.Id));

            // WhenAny finishes with whichever task ends first, so receiving the search task means
            // it finished within 60 s.
            Assert.Same(search, await Task.WhenAny(search, Task.Delay(TimeSpan.FromSeconds(60))));
            Assert.Equal(1, player.TilePrices.Count(price => price == -1));
            // Adding 1 cancels the -1 axe in the sum, which leaves the two real prices; for
            // example {-1, 1, 3} sums to 3, plus 1 gives 4, which is still at most 4 gold.
            Assert.True(player.TilePrices.Sum() + 1 <= player.Gold);
        }

        [Theory]
        [InlineData("easy")]
        [InlineData("hard")]
        public void Ai_BeatsTheRandomAiInMostGames(string name)
        {
            int wins = 0;
            for (int seed = 1; seed <= 5; seed++)
            {
                Game game = TestGames.Create(2, seed, null, GameType.AI);
                // For seeds 1, 3 and 5 the AI under test takes seat 1, and for seeds 2 and 4 it
                // takes seat 0, so it plays from both seats.
                int seat = seed % 2;
                // SeatMessageManager receives one AI per player id, unlike AIMessageManager, which
                // holds a single Ai.
                var messageManager = new SeatMessageManager { game = game, Seats = new Dictionary<Guid, IIXSAI>() };
                foreach (Player player in game.Players.Values)
                {
                    player.IsAI = true;
                    messageManager.Seats[player.Id] = player.Id == game.PlayerGuidsSorted[seat] ? Program.CreateAi(name, game) : new IXSRandomAI();
                }
                // With every seat set to AI, StartGame plays the game to its end before it
                // returns, so WinnerId can be read straight away.
                new GameLogicController().StartGame(game, messageManager);
                if (game.MetaGameInfos.WinnerId == game.PlayerGuidsSorted[seat])
                    wins++;
            }

            Assert.True(wins >= 4, name + " won " + wins + " of 5");
        }

        [Fact]
        public void ServerAi_IsTheHardAiAndMovesForTheWaitingAiPlayerInEachPhase()
        {
            Game game = TestGames.Started(2, 4);
            Player human = TestGames.Seat(game, 0);
            Player computer = TestGames.Seat(game, 1);
            computer.IsAI = true;
            var controller = new GameLogicController();
            // CreateServerAI returns the base interface, and the next assertion pins its concrete
            // type.
            BaseLogic.AI.IBaseAi ai = controller.CreateServerAI(game);
            var server = new AITestMessageManager { game = game };

            Assert.IsType<IXSHardAI>(ai);
            // In the pricing phase the AI prices the computer's three tiles with exactly one axe.
            controller.RunServerAI(game, server, ai);
            Assert.Equal(1, computer.TilePrices.Count(price => price == -1));
            GameLogicController.RequestSetPrice(game, human.Id, server, new List<int> { -1, 1, 1 });
            controller.ServerEndTurn(game, human.Id, server);
            controller.ServerEndTurn(game, computer.Id, server);
            // A Guid.Empty seller with tile -1 is the "buy nothing" move, as in
            // TestGames.EveryonePasses.
            GameLogicController.RequestPurchase(game, human.Id, server, Guid.Empty, -1);
            controller.ServerEndTurn(game, human.Id, server);
            // After this run the computer has made its purchase move and waits to end its turn,
            // which is checked next.
            controller.RunServerAI(game, server, ai);
            Assert.Contains(computer.Id, game.AwaitingEndTurnFromPlayers);
            controller.ServerEndTurn(game, computer.Id, server);
            Assert.Equal(GamePhase.ConstructionPhase, game.GamePhase);
            controller.RunServerAI(game, server, ai);
            Assert.NotEmpty(computer.TilePlacementOrders);
        }

        /// <summary>
        /// Strings together the state that trying a move could change. TilesToPlace is sorted so
        /// that a restore which reorders that list still compares equal, while every other list is
        /// compared in its stored order.
        /// </summary>
        private static string Fingerprint(Game game)
        {
            return game.GamePhase + " " + string.Join(",", game.AwaitingInputFromPlayers) + " " + string.Join(",", game.AwaitingEndTurnFromPlayers) + " " + game.UndoActions.Count + " " + game.UnplacedTiles.Count + " "
                + string.Join(";", game.Players.Values.Select(player => player.Gold + " " + player.Score + " " + string.Join(",", player.TilePrices) + " " + string.Join(",", player.AvailableTiles)
                    + " " + string.Join(",", player.TilesToPlace.OrderBy(tile => tile)) + " " + player.TilePlacementOrders.Count + " " + string.Join(",", player.TileList)));
        }

        [Fact]
        public void TestAi_TriesEveryChoiceOnTheRealGameAndLeavesItAsItWas()
        {
            Game game = TestGames.Started(2, 6);
            var ai = new IXSTestAI();
            Guid first = game.PlayerGuidsSorted[0];

            string before = Fingerprint(game);
            // Each phase method gets the real game and player, and it must put back everything
            // Fingerprint records after trying its choices.
            ai.DoSetPricePhase(game, TestGames.Quiet, first);
            Assert.Equal(before, Fingerprint(game));
            TestGames.SetCheapPrices(game);
            before = Fingerprint(game);
            ai.DoPurchasingPhase(game, TestGames.Quiet, game.PlayerOrder[0]);
            Assert.Equal(before, Fingerprint(game));
            TestGames.EveryonePasses(game);
            before = Fingerprint(game);
            // The AI gets a copy of the hand rather than the player's own TilesToPlace list.
            ai.DoConstructionPhase(game, TestGames.Quiet, first, new List<int>(game.Players[first].TilesToPlace));
            Assert.Equal(before, Fingerprint(game));
        }

        [Fact]
        public void Skirmish_PlaysAGameBetweenTheNamedAisAndRefusesABadSeating()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Program.Main writes its report to the console, so the output is captured and then
            // restored in finally, even if Main throws.
            Console.SetOut(output);
            int played;
            try
            {
                // With three named AIs the output reaches "Round 6:", which is the last round for
                // a three-player game according to CreateNewGame's round counts.
                played = Program.Main(new[] { "3", "random", "easy", "test" });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(0, played);
            Assert.Contains("Round 6:", output.ToString());
            Assert.Contains("Winner: Seat ", output.ToString());
            // Main returns 0 for a played game and 2 when the seating is refused, here because
            // only one name is given or because a name is unknown.
            Assert.Equal(2, Program.Main(new[] { "3", "random" }));
            Assert.Equal(2, Program.Main(new[] { "3", "random", "clever" }));
        }
    }
}
