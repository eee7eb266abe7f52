/*
 * Builds seeded games through GameLogicController and moves all players through a phase with
 * simple legal choices, so that each test can reach any phase in a few lines. Create only builds a
 * game, and Started also runs StartGame with the silent manager, which deals and pays income and
 * stops at pricing. From there, SetCheapPrices and then EveryonePasses must run in that order to
 * reach construction. In construction, PlaceAnywhere empties one player's hand. PlayedWith instead
 * hands an all-AI game to a message manager that plays it through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Model;

namespace garvoVo.Logic.IXS.Tests
{
    // Creates and drives games the way a client or server calls GameLogicController.
    internal static class TestGames
    {
        /// <summary>
        /// A single silent manager shared by every helper and test.
        /// </summary>
        public static readonly IXSDummyMessageManager Quiet = new IXSDummyMessageManager();

        /// <summary>
        /// Every call makes new game and player Guids, names players P0, P1 and so on, and gives
        /// them images "pic" + index. A null scoringTiles becomes an empty list for CreateNewGame
        /// to fill, and async sets both the AI pricing and construction flags.
        /// </summary>
        public static Game Create(int players, int seed = 1, List<int> scoringTiles = null, GameType type = GameType.IXS, bool async = false)
        {
            var description = new CustomGameDescription
            {
                GameType = type,
                GameId = Guid.NewGuid(),
                TurnTimeInMinutes = 5,
                SortedPlayerNamePairs = Enumerable.Range(0, players).Select(i => new PlayerIdNamePic { Id = Guid.NewGuid(), Name = "P" + i, ImageUrl = "pic" + i }).ToList(),
                AdditionalGameData = new IXSAdditionalData { RandomSeed = seed, ScoringTiles = scoringTiles ?? new List<int>(), AsyncAIPriceing = async, AsyncAIConstruction = async }
            };
            return new GameLogicController().CreateNewGame(description);
        }

        /// <summary>
        /// Always uses the default IXS game type with human players, so StartGame returns at the
        /// first pricing phase.
        /// </summary>
        public static Game Started(int players, int seed = 1, List<int> scoringTiles = null)
        {
            Game game = Create(players, seed, scoringTiles);
            new GameLogicController().StartGame(game, Quiet);
            return game;
        }

        public static Player Seat(Game game, int index)
        {
            // Seats follow PlayerGuidsSorted, not the order in which players were created.
            return game.Players[game.PlayerGuidsSorted[index]];
        }

        // Every player axes the first tile and asks 1 for the others, then all end their turns.
        public static void SetCheapPrices(Game game)
        {
            // Needs SetPricePhase and at least 2 gold for each player; with the 5 starting gold,
            // each player keeps 3.
            foreach (Guid id in game.PlayerGuidsSorted)
                GameLogicController.RequestSetPrice(game, id, Quiet, new List<int> { -1, 1, 1 });
            foreach (Guid id in game.PlayerGuidsSorted)
                GameLogicController.RequestEndTurn(game, id, Quiet);
        }

        public static void EveryonePasses(Game game)
        {
            // Walks a copy of PlayerOrder, in turn order, so that any change the end of turn makes
            // to the list cannot break the loop.
            foreach (Guid id in new List<Guid>(game.PlayerOrder))
            {
                GameLogicController.RequestPurchase(game, id, Quiet, Guid.Empty, -1);
                GameLogicController.RequestEndTurn(game, id, Quiet);
            }
        }

        public static void PlaceAnywhere(Game game, Guid playerId)
        {
            Player player = game.Players[playerId];
            // Each placement must take a tile from the hand, or this loop never ends.
            while (player.TilesToPlace.Count > 0)
            {
                List<ConstructionOrder> choices = TileController.GetAllChoices(game, playerId, player.TilesToPlace);
                // When no legal cell exists, the tile is sent to (-1, -1) with the default
                // orientation, which discards it.
                ConstructionOrder order = choices.Count > 0 ? choices[0] : new ConstructionOrder { TileId = player.TilesToPlace[0], XPos = -1, YPos = -1 };
                GameLogicController.RequestPlaceTile(game, playerId, Quiet, order.TileId, order.XPos, order.YPos, order.Orientation);
            }
        }

        public static Game PlayedWith(Func<Game, IIXSAI> ai, int players, int seed, bool async, AIMessageManager messageManager)
        {
            // Every seat is AI and the game type is AI, so StartGame plays on through the manager.
            Game game = Create(players, seed, null, GameType.AI, async);
            foreach (Player player in game.Players.Values)
                player.IsAI = true;
            messageManager.game = game;
            // The factory is called once, and that single AI instance serves every seat.
            messageManager.Ai = ai(game);
            new GameLogicController().StartGame(game, messageManager);
            return game;
        }
    }
}
