// Plays the host's part (the maker's game client and server are not here): creates a game between AI seats, starts it and prints the result.
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Model;

namespace Skirmish
{
    // Passes each player's Interaction calls to the AI of that player's seat.
    public class SeatMessageManager : AIMessageManager, IIXSMessageManager
    {
        /// <summary>
        /// Maps each seat's player id to the AI that acts for it; Main fills it for every seat
        /// before StartGame, and a call for an id not in it throws KeyNotFoundException.
        /// </summary>
        public Dictionary<Guid, IIXSAI> Seats { get; set; }

        void IIXSMessageManager.InteractionSetPricePhase(Guid playerId)
        {
            // The game is the one Main assigned to the inherited field, and the manager passes
            // itself, so every AI receives the same game and manager.
            Seats[playerId].DoSetPricePhase(game, this, playerId);
        }

        void IIXSMessageManager.InteractionPurchasingPhase(Guid playerId, bool reload)
        {
            Seats[playerId].DoPurchasingPhase(game, this, playerId);
        }

        void IIXSMessageManager.InteractionEndTurn(Guid playerId)
        {
            Seats[playerId].DoEndTurn(game, this, playerId);
        }

        /// <summary>
        /// The tiles offered to the player are passed on to the AI; the reload flag, like the one
        /// in the purchasing phase, is not.
        /// </summary>
        void IIXSMessageManager.InteractionConstructionPhase(Guid playerId, List<int> tilesToPlace, bool reload)
        {
            Seats[playerId].DoConstructionPhase(game, this, playerId, tilesToPlace);
        }
    }

    public static class Program
    {
        private static readonly string[] AiNames = { "random", "test", "easy", "hard" };

        public static int Main(string[] args)
        {
            int seed;
            // Accepts three to six arguments: an integer seed followed by two to five AI names, so
            // "Skirmish 7 easy hard" gives seed 7 and two seats. Any unknown name or a non-integer
            // seed ends with exit code 2.
            if (args.Length < 3 || args.Length > 6 || !int.TryParse(args[0], out seed) || args.Skip(1).Any(name => !AiNames.Contains(name)))
            {
                Console.Error.WriteLine("usage: Skirmish SEED AI AI [AI ...]   (2 to 5 seats, each AI one of: " + string.Join(", ", AiNames) + ")");
                return 2;
            }

            // Seat i gets a fixed Guid whose first field is i + 1 and whose other fields are zero,
            // so seat 1 is 00000001-0000-0000-0000-000000000000. This keeps the ids distinct and
            // the same from run to run.
            var seats = args.Skip(1).Select((name, i) => new PlayerIdNamePic { Id = new Guid(i + 1, 0, 0, new byte[8]), Name = "Seat " + (i + 1) + " (" + name + ")" }).ToList();
            var description = new CustomGameDescription
            {
                GameType = GameType.AI,
                GameId = Guid.NewGuid(),
                TurnTimeInMinutes = 60,
                SortedPlayerNamePairs = seats,
                AdditionalGameData = new IXSAdditionalData { RandomSeed = seed, Wanderer = false, ScoringTiles = new List<int>() }
            };
            var controller = new GameLogicController();
            Game game = controller.CreateNewGame(description);
            var messageManager = new SeatMessageManager { game = game, Seats = new Dictionary<Guid, IIXSAI>() };
            for (int i = 0; i < seats.Count; i++)
            {
                game.Players[seats[i].Id].IsAI = true;
                // args[i + 1] skips the seed, so the AI names line up with the seat order built
                // above.
                messageManager.Seats[seats[i].Id] = CreateAi(args[i + 1], game);
            }

            Console.WriteLine("Seed " + seed + ", scoring tiles " + string.Join(", ", game.RoundScorings.Select(scoring => scoring.Id)));
            // The statistics, scores and ranks printed afterwards are read from the game once this
            // call returns.
            controller.StartGame(game, messageManager);

            for (int round = 0; round < game.RoundStats.Count; round++)
            {
                // Prints one line per recorded round, with each seat's score taken from that
                // round's PlayerScores by player id.
                Console.WriteLine("Round " + (round + 1) + ": " + string.Join("  ", seats.Select(seat => seat.Name + " " + game.RoundStats[round].PlayerScores[seat.Id])));
            }
            foreach (PlayerIdNamePic seat in seats)
            {
                Player player = game.Players[seat.Id];
                Console.WriteLine(seat.Name + ": score " + player.Score + ", gold " + player.Gold + ", rank " + game.MetaGameInfos.PlayerIdRankDictionary[seat.Id]);
            }
            Console.WriteLine("Winner: " + game.Players[game.MetaGameInfos.WinnerId].Name);
            return 0;
        }

        public static IIXSAI CreateAi(string name, Game game)
        {
            // Main has already checked the name, so only "hard" can reach the default case.
            switch (name)
            {
                case "random":
                    return new IXSRandomAI();
                case "test":
                    return new IXSTestAI();
                case "easy":
                    return new IXSEasyAI(game, 0);
                default:
                    return new IXSHardAI(game);
            }
        }
    }
}
