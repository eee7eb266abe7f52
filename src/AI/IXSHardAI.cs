/*
 * Chooses moves for one computer player: prices in the set-price phase, and purchases and tile
 * placements through a timed alpha-beta search on a private copy of the game, with moves applied
 * and undone through an AI message manager. Prices come either from a quick heuristic, which trims
 * ideal increases against a round-based threshold and the player's gold, or from repeated
 * simulations that pick each player's price triple with a UCB formula and play the round out.
 * Positions are scored by EvaluateGame, which weighs the thinking player's heuristic score against
 * the sorted opponent scores. The search state lives in shared fields: copies, window, depth,
 * killer tables, best chain and timing flags. The top-level call on a non-copy game resets this
 * state before any nested call uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Controller;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;

namespace garvoVo.Logic.IXS.AI
{
    /// <summary>
    /// Implements both the game-specific and the base AI interface. The game calls the Do...Phase
    /// methods with the live game, and the simulation calls the same methods again with the copied
    /// game.
    /// </summary>
    public class IXSHardAI : IIXSAI, IBaseAi
    {
        /// <summary>
        /// Placements for the later tiles of a multi-tile construction turn, taken from the
        /// search's best move chain. Each later call with a live game sends the first stored
        /// placement and removes it instead of searching again.
        /// </summary>
        private List<ConstructionOrder> archivedOrders = new List<ConstructionOrder>();

        /// <summary>
        /// Sizes the per-player tables from the game passed in. valueToEachPlayer and bestLocation
        /// get one row per player and one slot per landscape tile, so later games must have the
        /// same player and tile counts. The two Game fields start empty and are replaced by clones
        /// when a decision begins.
        /// </summary>
        public IXSHardAI(Game game)
        {
            gameOriginal = new Game();
            gameCopy = new Game();
            aiPersonality = 0;
            valueToEachPlayer = new double[game.Players.Count][];
            bestLocation = new ConstructionOrder[game.Players.Count][];
            for (int i = 0; i < game.Players.Count; i++)
            {
                valueToEachPlayer[i] = new double[game.LandscapeTiles.Count];
                bestLocation[i] = new ConstructionOrder[game.LandscapeTiles.Count];
            }
            pointsPerGold = new double[IXSBaseAI.NUM_PERSONALITIES][];
            // The gold-to-points rate for each personality and round falls linearly toward the
            // last round: aiParameters[p,1] × rounds left after this one + aiParameters[p,0]. With
            // 6 rounds, aiParameters[p,1] of 0.2 and aiParameters[p,0] of 1.0, round 0 gives
            // 0.2×5+1.0 = 2.0 and round 5 gives 1.0.
            for (int p = 0; p < IXSBaseAI.NUM_PERSONALITIES; p++)
            {
                pointsPerGold[p] = new double[game.Rounds.Count];
                for (int i = 0; i < game.Rounds.Count; i++)
                    pointsPerGold[p][i] = IXSBaseAI.aiParameters[p,1]*(game.Rounds.Count - i - 1) + IXSBaseAI.aiParameters[p,0];
            }
            regionStatistics = new List<regionCompletion>();
        }

        #region AI commands

        /// <summary>
        /// Heuristic price setting for the live game. It copies the game into gameCopy, refreshes
        /// the value of every tile to every player, and asks CalculateQuickPricesAndDeltas for an
        /// ideal increase per slot. It then trims the increases against a round-dependent threshold
        /// and the player's gold before sending them. The slot returned as minDiffIndex is sent as
        /// -1 and is left out of every sum.
        /// </summary>
        public void DoSetPricePhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            // game may not match what we think the state is...
            if (game.Copy && game.CurrentRoundIndex != gameOriginal.CurrentRoundIndex)
            {
                aimm.RequestAIStopContinuing();
                return;
            }

            // Copies always go to the simulation, which then picks this player's price from its
            // own choice table. The live game goes there only for personalities above 99 in round
            // index 5.
            if (((aiPersonality > 99) && (game.CurrentRoundIndex == 5)) || game.Copy) // take simultaneous pricing into account
            {
                SimultaneousMonteCarlo(game, messageManager, playerId);
                return;
            }

            if (!game.Copy)
                game.ValueCopy(gameCopy);

            int playerIndex = gameCopy.PlayerGuidsSorted.IndexOf(playerId);
            List<List<int>> allSetPricePhaseChoices = IXSBaseAI.GetAllSetPricePhaseChoices(gameCopy, playerId);
            // The value and best-location tables are refilled through ref here; the sorted move
            // lists of the later search read them without recomputing.
            IXSBaseAI.calculateValueOfAllPieces(gameCopy, ref valueToEachPlayer, ref bestLocation, playerId, aiPersonality, aimm, false);
            double[] idealPricing = new double[3];
            int[] idealIncreases = new int[3];
            List<int> priceChoice = new List<int>();
            int priceSum = 0;

            // Average gold over all players is an input to the quick pricing; with gold 10, 6 and
            // 8 it is 8.0.
            double averageGold = 0.0;
            foreach (KeyValuePair<Guid, Player> kvp in gameCopy.Players)
                averageGold += kvp.Value.Gold;
            averageGold /= gameCopy.Players.Count;

            int minDiffIndex = -1;
            // The gold rate rises by 0.1 for each remaining scoring with Id 9, the one
            // EvaluatePlayer scores by gold. Repeats count, so two such scorings turn a rate of
            // 1.5 into 1.7.
            double pointsPerGoldVal = pointsPerGold[aiPersonality][gameCopy.CurrentRoundIndex];
            int numGoldScorings = 0;
            for (int round = gameCopy.CurrentRoundIndex; round < gameCopy.Rounds.Count; round++)
                foreach (int id in gameCopy.Rounds[round])
                    if (gameCopy.RoundScorings[id].Id == 9)
                        numGoldScorings++;
            pointsPerGoldVal += numGoldScorings*0.1;
            IXSBaseAI.CalculateQuickPricesAndDeltas(gameCopy, playerId, playerIndex, valueToEachPlayer, ref idealPricing, ref idealIncreases, ref minDiffIndex, pointsPerGoldVal, averageGold, aiPersonality);
            // A priced slot is never below 1, even when its ideal increase is zero or negative.
            // Only priced slots add to priceSum.
            for (int i = 0; i < 3; i++)
            {
                if (i == minDiffIndex)
                    priceChoice.Add(-1);
                else
                {
                    priceChoice.Add(Math.Max(1, idealIncreases[i]));
                    priceSum += priceChoice.Last();
                }
            }
            // The threshold grows linearly with the round. When the sum exceeds it, half the
            // excess times parameter 37 is taken from each priced slot, but no slot goes below 1.
            // Example with prices -1, 6, 4, threshold 6 and parameter 1: removeAmount = (int)(4/2)
            // = 2, giving -1, 4, 2 and a sum of 6. The -1 slot fails both tests and stays as it
            // is.
            double threshold = IXSBaseAI.aiParameters[aiPersonality, 35] + IXSBaseAI.aiParameters[aiPersonality, 36] * gameCopy.CurrentRoundIndex;
            if (priceSum > threshold)
            {
                int removeAmount = (int)(IXSBaseAI.aiParameters[aiPersonality, 37] * (priceSum - threshold) / 2.0);
                if (removeAmount > 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (priceChoice[i] >= 1 + removeAmount)
                        {
                            priceChoice[i] -= removeAmount;
                            priceSum -= removeAmount;
                        }
                        else if (priceChoice[i] > 1)
                        {
                            priceSum -= priceChoice[i] - 1;
                            priceChoice[i] = 1;
                        }
                    }
                }
            }
            // Each pass lowers every slot above 1 by one until the total fits the player's gold.
            // With gold 5, the 4 and 2 above become 3 and 1, for a sum of 4.
            while (priceSum > gameCopy.Players[playerId].Gold)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (priceChoice[i] > 1)
                    {
                        priceChoice[i]--;
                        priceSum--;
                    }
                }
            }
            // The chosen triple must be one of the legal choices from GetAllSetPricePhaseChoices;
            // otherwise an exception is thrown instead of sending it.
            if (!IXSBaseAI.listContainsIntList(allSetPricePhaseChoices, priceChoice))
                throw new Exception("Didn't see my price choice");
            messageManager.RequestSetPrice(playerId, priceChoice);
        }

        /// <summary>
        /// Purchases use the same tree search as construction. TreeSearch reads the phase from the
        /// game to decide which kind of move to generate.
        /// </summary>
        public void DoPurchasingPhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            TreeSearch(game, messageManager, playerId);
            return;
        }

        /// <summary>
        /// tilesToPlace is not read here; the search takes the tiles from the player's TilesToPlace
        /// in the copied game.
        /// </summary>
        public void DoConstructionPhase(Game game, IIXSMessageManager messageManager, Guid playerId, List<int> tilesToPlace)
        {
            TreeSearch(game, messageManager, playerId);
            return;
        }

        public void DoEndTurn(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            messageManager.RequestEndTurn(playerId);
        }

        #endregion

        #region TreeSearch

        #region On Construction Order
        /// <summary>
        /// Two orders match when orientation, tile id and both coordinates agree. A null on either
        /// side gives false, so two null orders do not match either.
        /// </summary>
        private bool SameConstructionOrder(ConstructionOrder c1, ConstructionOrder c2)
        {
            if (c1 == null || c2 == null)
                return false;
            if (c1.Orientation != c2.Orientation)
                return false;
            if (c1.TileId != c2.TileId)
                return false;
            if (c1.XPos != c2.XPos)
                return false;
            if (c1.YPos != c2.YPos)
                return false;
            return true;
        }
        #endregion

        #region On Moves
        /// <summary>
        /// Moves are compared by placing order, then by bought pair, then by price list element by
        /// element. The placing check comes first and returns false on null, so two moves without a
        /// placing choice, such as purchases and prices, never compare equal here.
        /// </summary>
        private bool SameDataAs(Move move1, Move move2)
        {
            if (!SameConstructionOrder(move1.placingChoice,move2.placingChoice))
                return false;
            if (move1.buyingChoice.Key != move2.buyingChoice.Key)
                return false;
            if (move1.buyingChoice.Value != move2.buyingChoice.Value)
                return false;
            if (move1.pricingChoices == null ^ move2.pricingChoices == null)
                return false;
            if (move1.pricingChoices == null)
                return true;
            if (move1.pricingChoices.Count != move2.pricingChoices.Count)
                return false;
            for (int i = 0; i < move1.pricingChoices.Count; i++)
            {
                if (move1.pricingChoices[i] != move2.pricingChoices[i])
                    return false;
            }
            return true;
        }
        

        // Insertion Sort List with gap sizes 1, 4, 10, 23, 57, 132, 301
        // increment sequence uses Marcin Ciura's gap sequence
        private void sortMoves(ref List<Move> moveList)
        {
            // Sorts highest sortScore first: an element moves left while the element one gap
            // before it has a lower score. Equal scores keep no guaranteed order. Gaps larger than
            // the list are skipped by the inner loop bound, and the final gap of 1 leaves the list
            // fully sorted.
            int size = moveList.Count;
            int[] increment = { 301, 132, 57, 23, 10, 4, 1 };
            for (int i = 0; i < increment.Length; i++)
            {
                int k = increment[i];
                for (int j = k; j < size; j++)
                {
                    Move tmp = moveList[j];
                    int tmpScore = moveList[j].sortScore;
                    int m = j;
                    while ((m >= k) && (moveList[m - k].sortScore < tmpScore))
                    {
                        moveList[m] = moveList[m - k];
                        m = m - k;
                    }
                    moveList[m] = tmp;
                }
            }
        }

        private void printMove(Move move)
        {
            Console.Write(moveString(move));
        }

        /// <summary>
        /// Pricing moves print each price followed by a space, placing moves print only a question
        /// mark, and all other moves print as a purchase of buyingChoice.Value from the player
        /// whose id is buyingChoice.Key.
        /// </summary>
        private string moveString(Move move)
        {
            string str = "";
            if (move.pricingChoices != null)
            {
                str = "Pricing ";
                foreach (int i in move.pricingChoices)
                    str += i + " ";
                return str;
            }
            if (move.placingChoice != null)
                return "?";
            return "Buying " + move.buyingChoice.Value + " from " + move.buyingChoice.Key;
        }

        /// <summary>
        /// Lists the moves at depths 0 through depth, stopping at MAX_DEPTH, after the score. The
        /// final display passes depth 0, so only the chosen move is shown.
        /// </summary>
        private string moveChainString(int score, Move[] moveChain, int depth)
        {
            string str = "Move evaluation: " + score + "  ";
            for (int i = 0; (i <= depth) && (i < MAX_DEPTH); i++)
                str += moveString(moveChain[i]) + "  ";
            return str;
        }
        #endregion

        /// <summary>
        /// Keeps two killer slots per depth, with slot 1 holding the newest. A move already in
        /// either slot has its counter raised. Otherwise slot 1 moves into slot 0 and the new move
        /// takes slot 1 with a count of 1. sortedConstructionPhaseMoves adds these counters to the
        /// killer sort score, so a higher count sorts first.
        /// </summary>
        private void updateKillers(Move move)
        {
            if (SameDataAs(killerMove[1, currDepth],move))
            {
                killerCounter[1, currDepth]++;
            }
            else if (SameDataAs(killerMove[0, currDepth], move))
            {
                killerCounter[0, currDepth]++;
            }
            else
            {
                killerMove[0, currDepth] = killerMove[1, currDepth];
                killerMove[1, currDepth] = move;
                killerCounter[1, currDepth] = 1;
            }
        }

        /// <summary>
        /// Both tables have MAX_DEPTH+2 columns because SearchThroughMoves resets the column one
        /// past the current depth before trying moves.
        /// </summary>
        private Move[,] killerMove = new Move[2,MAX_DEPTH+2];
        private int[,] killerCounter = new int[2,MAX_DEPTH+2];

        /// <summary>
        /// Called with the live game, it sets up a search on a private copy and sends the result.
        /// Called with a copy, it searches the node the copy is at. The search is alpha-beta with
        /// scores always taken from thinkingPlayer's side, a 10-second limit, and move lists
        /// ordered by heuristic sort scores.
        /// </summary>
        public void TreeSearch(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            if (!game.Copy)
            {
                // A previous search already chose the rest of this construction turn, so the next
                // stored placement is sent without searching again.
                if (archivedOrders.Count > 0)
                {
                    // Order hasn't been post to server, either because time ran out, or there were multiple viable construction orders
                    ConstructionOrder archivedOrder = archivedOrders[0];
                    archivedOrders.RemoveAt(0);
                    messageManager.RequestPlaceTile(playerId, archivedOrder.TileId, archivedOrder.XPos, archivedOrder.YPos, archivedOrder.Orientation);
                    return;
                }
                // The deadline is checked only between moves in SearchThroughMoves, so a search
                // can run past it by as long as one subtree takes.
                timeStart = DateTime.UtcNow;
                timeEnd = timeStart.AddSeconds(10);
                timeDone = false;
                // gameOriginal keeps the starting state, while every move of the search is applied
                // to gameCopy and undone there.
                gameOriginal = new Game(game);
                gameCopy = new Game(gameOriginal);
                gameCopy.MetaGameInfos.GameType = garvoVo.BaseLogic.BaseModel.GameType.AI; // a copy otherwise asks no other player to build
                // In the price phase the copy loses every tile price and every player is marked as
                // awaiting input, so the search treats every player's prices as still to be set.
                if (gameCopy.GamePhase == GamePhase.SetPricePhase)
                    ClearHiddenInformation(gameCopy);
                // The thinking player is swapped to the front of the awaiting list, because move
                // generation takes the player at index 0 as the one to move.
                if (playerId != gameCopy.AwaitingInputFromPlayers[0])
                {
                    int playerIndex = gameCopy.AwaitingInputFromPlayers.IndexOf(playerId);
                    gameCopy.AwaitingInputFromPlayers[playerIndex] = gameCopy.AwaitingInputFromPlayers[0];
                    gameCopy.AwaitingInputFromPlayers[0] = playerId;
                }
                thinkingPlayer = playerId;
                thinkingIndex = game.PlayerGuidsSorted.IndexOf(thinkingPlayer);
                aimm = new AIMessageManager();
                aimm.Ai = this;
                aimm.game = gameCopy;
                bestMoveChain = new Move[MAX_DEPTH];
                // Depth 0 gets empty killer moves so the killer comparisons have something to read
                // before any cutoff; deeper levels are reset in SearchThroughMoves.
                killerMove[0, 0] = new Move();
                killerMove[1, 0] = new Move();
                killerCounter[0, 0] = killerCounter[1, 0] = 0;
                alpha = -INF;
                beta = INF;
                currDepth = 0;
                // The nested call searches gameCopy through aimm and leaves the root score in
                // alpha and the chosen line in bestMoveChain.
                TreeSearch(gameCopy, aimm, playerId);
                aimm.RequestAIResumeContinuing();
                int result = alpha;

                // A root score still at ±INF means no move raised alpha. That is accepted only
                // when the deadline cut the search short, and then the top entry of the sorted
                // move list for the phase is used instead.
                if ((Math.Abs(result) >= INF) && (!timeDone))
                    throw new Exception("Something went wrong with search");
                else if (Math.Abs(result) >= INF) // time will run out, just do greedy management
                {
                    var moveList = new List<Move>();
                    switch (game.GamePhase)
                    {
                        case GamePhase.SetPricePhase:
                            moveList = sortedPricingPhaseMoves();
                            break;
                        case GamePhase.PurchasingPhase:
                            moveList = sortedPurchasingPhaseMoves();
                            break;
                        case GamePhase.ConstructionPhase:
                            moveList = sortedConstructionPhaseMoves();
                            break;
                        default:
                            throw new Exception("Unexpected move type");
                    }
                    bestMoveChain[0] = moveList[0];
                }
                if (display)
                    messageManager.DisplayAIThinking(" Final: " + moveChainString(result,bestMoveChain,0));
                Move bestMove = bestMoveChain[0];
                if (archivedOrders.Count > 0)
                    throw new Exception("Old orders?");
                // If the search finished in time during construction, the placements chosen at
                // depths 1 up to the tile count minus one are stored and sent by the following
                // calls. With three tiles to place, depths 1 and 2 are kept.
                for (int i = 1; (!timeDone) && (game.GamePhase == GamePhase.ConstructionPhase) && (i < game.Players[thinkingPlayer].TilesToPlace.Count); i++)
                    archivedOrders.Add(bestMoveChain[i].placingChoice);
                IXSBaseAI.RequestAppropriateAction(game, bestMove, playerId, messageManager);
                return;
            }
            // Search node: moves are generated for the player at the front of the copy's awaiting
            // list, who is not necessarily thinkingPlayer.
            var moveList2 = new List<Move>();
            thinkingPlayerScore = -INF;
            switch (game.GamePhase)
            {
                case GamePhase.SetPricePhase:
                    moveList2 = sortedPricingPhaseMoves();
                    break;
                case GamePhase.PurchasingPhase:
                    moveList2 = sortedPurchasingPhaseMoves();
                    break;
                case GamePhase.ConstructionPhase:
                    moveList2 = sortedConstructionPhaseMoves();
                    break;
                default:
                    throw new Exception("Unexpected move type");
            }
            // The score -2 lies well inside ±INF, so the root's check for an unfinished search
            // does not throw.
            if ((moveList2.Count == 1) && (currDepth == 0)) // saves time at the initial node
            {
                bestMoveChain[0] = moveList2[0];
                thinkingPlayerScore = alpha = -2;
                return;
            }
            SearchThroughMoves(moveList2);
            // After the children, the node's value is clamped to the window: raised to at least
            // alpha when thinkingPlayer moves here, and lowered to at most beta when an opponent
            // does.
            if (gameCopy.AwaitingInputFromPlayers[0] == thinkingPlayer)
                thinkingPlayerScore = Math.Max(alpha, thinkingPlayerScore);
            else
                thinkingPlayerScore = Math.Min(beta, thinkingPlayerScore);
        }

        /// <summary>
        /// Swaps and negates the window and negates the score, so an opponent's node can be handled
        /// as maximising. With alpha -100, beta 50 and score 30, the result is alpha -50, beta 100
        /// and score -30. Calling it twice restores the original values.
        /// </summary>
        private void switchAlphaBeta()
        {
            int tmp = alpha;
            alpha = -beta;
            beta = -tmp;
            thinkingPlayerScore = -thinkingPlayerScore;
        }
        
        #region Sorted Move Lists
        /// <summary>
        /// Gives each legal price triple of the player to move a sort score. A -1 slot costs 20 ×
        /// that slot's idealPricing, rounded, and a priced slot costs 10 per unit away from its
        /// ideal increase. Prices -1, 3, 5 with idealPricing[0] of 1.2 and ideal increases 4 and 5
        /// score -24 - 10 - 0 = -34.
        /// </summary>
        private List<Move> sortedPricingPhaseMoves()
        {
            Guid nextPlayer = gameCopy.AwaitingInputFromPlayers[0];
            var moveList = new List<Move>();
            int nextPlayerIndex = gameCopy.PlayerGuidsSorted.IndexOf(nextPlayer);
            List<List<int>> allPricingChoices = IXSBaseAI.GetAllSetPricePhaseChoices(gameCopy, nextPlayer);
            double[] idealPricing = new double[3];
            int[] idealIncreases = new int[3];
            int minDiffIndex = -1;
            double averageGold = 0.0;
            foreach (KeyValuePair<Guid,Player> kvp in gameCopy.Players)
                averageGold += kvp.Value.Gold;
            averageGold /= gameCopy.Players.Count;
            IXSBaseAI.CalculateQuickPricesAndDeltas(gameCopy, nextPlayer, nextPlayerIndex, valueToEachPlayer, ref idealPricing, ref idealIncreases, ref minDiffIndex, pointsPerGold[aiPersonality][gameCopy.CurrentRoundIndex], averageGold, aiPersonality);
            foreach (List<int> prices in allPricingChoices)
            {
                int sortVal = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (prices[i] == -1)
                        sortVal += (int)Math.Round(-2.0 * 10.0 * idealPricing[i]);
                    else
                        sortVal -= 10 * Math.Abs(prices[i] - idealIncreases[i]);
                }
                Move move = new Move();
                move.pricingChoices = prices;
                move.sortScore = sortVal;
                moveList.Add(move);
            }
            sortMoves(ref moveList);
            return moveList;
        }

        /// <summary>
        /// Ranks purchases by gold surplus, times 100: the value to the buyer divided by the gold
        /// rate, minus the seller's price for that tile. A tile worth 6 points at 1.5 points per
        /// gold, priced at 3, scores 100 × (4 - 3) = 100. The choice with Guid.Empty keeps 0, so a
        /// purchase ranks above it only when its surplus is positive.
        /// </summary>
        private List<Move> sortedPurchasingPhaseMoves()
        {
            Guid nextPlayer = gameCopy.AwaitingInputFromPlayers[0];
            int nextPlayerIndex = gameCopy.PlayerGuidsSorted.IndexOf(nextPlayer);
            var moveList = new List<Move>();
            List<KeyValuePair<Guid, int>> allPurchasingChoices = IXSBaseAI.GetAllPurchasingPhaseChoices(gameCopy, nextPlayer);
            double pointsPerGoldVal = pointsPerGold[aiPersonality][gameCopy.CurrentRoundIndex];
            foreach (KeyValuePair<Guid, int> purchase in allPurchasingChoices)
            {
                int sortVal = 0;
                if (purchase.Key != Guid.Empty)
                {
                    Player player = gameCopy.Players[purchase.Key];
                    sortVal = (int)(100.0 * (valueToEachPlayer[nextPlayerIndex][purchase.Value] / pointsPerGoldVal - player.TilePrices[player.AvailableTiles.IndexOf(purchase.Value)]));
                }
                Move move = new Move();
                move.buyingChoice = purchase;
                move.sortScore = sortVal;
                moveList.Add(move);
            }
            sortMoves(ref moveList);
            return moveList;
        }

        /// <summary>
        /// Orders matching this depth's killers sort at SORT_KILLER plus their counter. Other
        /// orders start at 100 × the tile's value, drop by 2000 unless they are the tile's best
        /// location, and are capped below SORT_KILLER. A tile worth 3.4 scores 340 at its best
        /// location and -1660 elsewhere. An order with negative XPos is set to -9999 and ends at
        /// -11999 unless it is the best location.
        /// </summary>
        private List<Move> sortedConstructionPhaseMoves()
        {
            Guid nextPlayer = gameCopy.AwaitingInputFromPlayers[0];
            int nextPlayerIndex = gameCopy.PlayerGuidsSorted.IndexOf(nextPlayer);
            var moveList = new List<Move>();
            List<ConstructionOrder> allPlacingChoices = IXSBaseAI.GetAllConstructionPhaseChoices(gameCopy, nextPlayer, gameCopy.Players[nextPlayer].TilesToPlace, true);
            foreach (ConstructionOrder constructionOrder in allPlacingChoices)
            {
                int sortVal;
                if (SameConstructionOrder(constructionOrder, killerMove[0, currDepth].placingChoice))
                    sortVal = SORT_KILLER + killerCounter[0, currDepth];
                else if (SameConstructionOrder(constructionOrder, killerMove[1, currDepth].placingChoice))
                    sortVal = SORT_KILLER + killerCounter[1, currDepth];
                else
                {
                    sortVal = (int)(100.0 * valueToEachPlayer[nextPlayerIndex][constructionOrder.TileId]);
                    if (constructionOrder.XPos < 0) // placing a tile away
                        sortVal = -9999;
                    if (!SameConstructionOrder(constructionOrder,bestLocation[nextPlayerIndex][constructionOrder.TileId])) // may be a great location, but take what is optimal
                        sortVal -= 2000;
                    if (sortVal >= SORT_KILLER) // ...or was already considered a killer
                        sortVal = SORT_KILLER - 1;
                }
                Move move = new Move();
                move.placingChoice = constructionOrder;
                move.sortScore = sortVal;
                moveList.Add(move);
            }
            sortMoves(ref moveList);
            return moveList;
        }
        #endregion

        #region Evaluate Scores
        /// <summary>
        /// In EvaluatePlayer, the per-round constants are multiplied by the summed rounds until
        /// each future scoring, adding expected growth. The remaining constants weight partial
        /// results and the majority bonuses.
        /// </summary>
        private static readonly double SQUARES_POINTS_PER_ROUND = 1.3;
        private static readonly double ANY_COMPLETE_POINTS_PER_ROUND = 1.3;
        private static readonly double SIZE_3_COMPLETE_POINTS_PER_ROUND = 0.8;
        private static readonly double SHEEP_POINTS_PER_ROUND = 0.7;
        private static readonly double CONNECTED_COW_POINTS_PER_ROUND = 0.8;

        private static readonly double BROCHS_POINTS_PER_ROUND = 1.0;
        private static readonly double BROCHS_IN_INCOMPLETE_1 = 1.5;
        private static readonly double BROCHS_IN_INCOMPLETE_2 = 3.5;
        
        private static readonly double INCOMPLETE_SET_OF_BUILDINGS = 1.5;
        private static readonly double SET_OF_BUILDINGS_POINTS_PER_ROUND = 1.6;

        private static readonly double MOST_OBJECTS_INTERCEPT = 2.9;
        private static readonly double MOST_OBJECTS_SLOPE = 1.16;
        private static readonly double MOST_GOLD_INTERCEPT = 2.3;
        private static readonly double MOST_GOLD_SLOPE = 0.13;

        private static readonly double FARM_ANIMALS_POINTS_PER_ROUND = 1.0;
        private static readonly double ANIMALS_WITHOUT_FARMS = 0.5;

        private static readonly double LIGHTHOUSE_SHIP_POINTS_PER_ROUND = 1.0;
        private static readonly double INCOMPLETE_LIGHTHOUSE_SHIP = 0.7;

        private static readonly double CONNECTED_ROADS_POINTS_PER_ROUND = 1.0;

        private static readonly double VERTICAL_GROUP_OF_2 = 1.5;
        private static readonly double VERTICAL_POINTS_PER_ROUND = 1.0;

        private static readonly double SCROLL_POINTS_PER_ROUND = 1.0;

        public struct regionCompletion
        {
            public Guid playerId;
            public LandscapeType type;
            public int openEdges;
            public int roundsToGo;
            public int scrollTileId;
        }

        /// <summary>
        /// Estimates broch points per mountain region. One broch counts 1 when the region is
        /// complete and 1.5 while it is open, two count 3 or 3.5, and three or more count 6 either
        /// way.
        /// </summary>
        private double CumulativeBrochsScoring(Player player)
        {
            double score = 0;
            foreach (var regionKvp in player.Regions)
            {
                Region region = regionKvp.Value;
                if (region.LandscapeType != LandscapeType.Mountain) continue;
                int nObjects = region.LandscapeObjects[(int)LandscapeObjectType.Broch];
                if (nObjects == 1) // brochs points
                    score += region.IsComplete() ? 1 : BROCHS_IN_INCOMPLETE_1;
                else if (nObjects == 2)
                    score += region.IsComplete() ? 3 : BROCHS_IN_INCOMPLETE_2;
                else if (nObjects > 2)
                    score += 6;
            }
            return score;
        }

        /// <summary>
        /// The result of GetScoreForAnimalsNextToFarms counts fully, and each animal beyond it
        /// counts half. With 5 cattle and sheep and a score of 3, the result is 3 + 0.5 × 2 = 4.
        /// </summary>
        private double FarmAnimalScoring(Player player, Game game)
        {
            int nAnimals = player.LandscapeObjects[(int)LandscapeObjectType.Cattle] + player.LandscapeObjects[(int)LandscapeObjectType.Sheep];
            var listOfRowNumbersForRemoval = new List<int>();
            int score = ActionController.GetScoreForAnimalsNextToFarms(player, game, listOfRowNumbersForRemoval);
            return score + ANIMALS_WITHOUT_FARMS * (nAnimals - score);
        }

        private double ConnectedCowScoring(Player player, Game game)
        {
            return ActionController.GetScoreForCattleOnCastleRoad(game, player, null); // don't add in any rows
        }
        
        /// <summary>
        /// Scores water regions. A lighthouse and a ship together give 3. A lighthouse alone or a
        /// ship alone gives 0.7 only while the region is open, and nothing once it is complete.
        /// </summary>
        private double LighthouseShipScoring(Player player)
        {
            double score = 0;
            foreach (var regionKvp in player.Regions)
            {
                Region region = regionKvp.Value;
                if (region.LandscapeType != LandscapeType.Water) continue;
                if (region.LandscapeObjects[(int)LandscapeObjectType.Lighthouse] > 0)
                {
                    if (region.LandscapeObjects[(int)LandscapeObjectType.Ship] > 0)
                        score += 3;
                    else if (!region.IsComplete()) // guaranteed this region connects to another if complete
                        score += INCOMPLETE_LIGHTHOUSE_SHIP;
                }
                else if (region.LandscapeObjects[(int)LandscapeObjectType.Ship] > 0 && !region.IsComplete())
                    score += INCOMPLETE_LIGHTHOUSE_SHIP;
            }
            return score;
        }

        private double ConnectedRoadsScoring(Player player, Game game)
        {
            return ActionController.GetScoreForCastleRoadTile(game, player, null);
        }

        /// <summary>
        /// Each owned tile with a bonus action adds points per object times predicted objects, and
        /// roundsToGo counts the current round. Example: GainedScore 2, a completion estimate of
        /// 0.5 and a required amount of 1 give 3 points per object. With 2 objects now plus 2 ×
        /// parameter28 of 1 × average 0.25 × 4 rounds, that makes 4 objects and 12 points.
        /// </summary>
        private double ScrollScoring(Game game, Player player)
        {
            int roundsToGo = game.Rounds.Count - game.CurrentRoundIndex;
            double score = 0;
            foreach (int id in player.TileList)
            {
                if (game.LandscapeTiles[id].BonusScore != null)
                {
                    var action = (EarnScorePerRessourcesAction)game.LandscapeTiles[id].BonusScore;
                    var ressourceType = action.RessourceType;
                    var requiredAmount = action.RequiredRessourceAmount;
                    double pointsPerObject = action.GainedScore*(1.0 + IXSBaseAI.estimateCompletionPercentage(game,player.Regions[game.LandscapeTiles[id].RegionIds[(int)Position.Center]],roundsToGo,aiPersonality))/requiredAmount;
                    double newObjects = player.LandscapeObjects[(int) ressourceType] + 2.0*IXSBaseAI.aiParameters[aiPersonality,28]*IXSBaseAI.averageObjectsPerTile[(int) ressourceType]*roundsToGo; // predict that we'll pick up 2 new objects per turn, adjustable with aiParameter
                    score += pointsPerObject*newObjects;
                }
            }
            return score;
        }

        /// <summary>
        /// MAX_DEPTH bounds bestMoveChain and moveChainString; the killer tables add two more
        /// columns.
        /// </summary>
        public const int MAX_DEPTH = 30; // kind of arbitrary, but shouldn't need this many
        private Move[] bestMoveChain;
        /// <summary>
        /// INF is the outer edge of the search window. WIN is used for the thinking player passing
        /// a tile. Evaluations are at most 6000 in size, so both lie outside any evaluated score.
        /// </summary>
        public const int INF = 31000;
        public const int WIN = 30000;
        /// <summary>
        /// Killer construction orders sort at SORT_KILLER plus their counter, above every other
        /// order, since those are capped at SORT_KILLER - 1.
        /// </summary>
        public const int SORT_KILLER = 25000;
        public const int SORT_PV = 29000;
        public static List<regionCompletion> regionStatistics;
        private Guid thinkingPlayer;
        private int thinkingIndex;
        private int alpha;
        private int beta;
        private int thinkingPlayerScore;
        private int currDepth;
        public int aiPersonality;
        /// <summary>
        /// Simulation tables indexed first by player position and then by price choice: running
        /// mean result, visit count, and the price triple itself. The inner arrays are built on a
        /// player's first turn in a decision and reused by every later simulation of it.
        /// </summary>
        private double[][] averagePricingValue;
        private int[][] pricingCounts;
        private List<int>[][] pricingChoices;
        private Game gameCopy;
        private Game gameOriginal;
        /// <summary>
        /// Exploration weight in BestSimultaneousIndex, in the same units as the scaled results of
        /// EvaluateGame.
        /// </summary>
        private double simultaneousC = 2000.0;
        private int numSimulations;
        private bool display = false;
        private bool debugMode = false;
        private bool superDebug = false;
        private AIMessageManager aimm;
        private DateTime timeStart;
        private DateTime timeEnd;
        private bool timeDone;
        private double[][] valueToEachPlayer;
        private ConstructionOrder[][] bestLocation;
        /// <summary>
        /// Set after the first evaluation in a simulation, so the nested SimultaneousMonteCarlo
        /// frames of all players credit the same result.
        /// </summary>
        private bool alreadyScored;
        private double[][] pointsPerGold;

        #endregion

        #region Thinking
        /// <summary>
        /// Picks a choice by mean result plus simultaneousC × sqrt(ln N / visits). Unvisited
        /// choices score 999999, so each is tried once, in list order, before any is repeated. A
        /// later index wins only by more than 0.0001, so ties keep the earliest. A mean of 100 with
        /// 10 visits at N 100 gives 100 + 2000 × sqrt(4.605/10) ≈ 1457.
        /// </summary>
        private int BestSimultaneousIndex(int playerIndex)
        {
            double bestScore = -99999.0;
            int bestIndex = -1;
            for (int i = 0; i < averagePricingValue[playerIndex].Length; i++)
            {
                double score = 999999.0;
                if (pricingCounts[playerIndex][i] > 0)
                    score = averagePricingValue[playerIndex][i] + simultaneousC * System.Math.Sqrt(System.Math.Log(numSimulations) / pricingCounts[playerIndex][i]);
                if (score > bestScore + 0.0001)
                {
                    bestScore = score;
                    bestIndex = i;
                }
            }
            return bestIndex;
        }

        /// <summary>
        /// Chooses a price triple by repeated simulation. The live-game call clones the game and
        /// runs up to 15000 rollouts, restoring the copy from gameOriginal after each one. Each
        /// rollout calls this method again with the copy. There the player to move picks a triple,
        /// this AI plays the rest of the pricing and the construction phase, and the result updates
        /// that triple's mean. The thinking player's most visited triple is sent.
        /// </summary>
        public void SimultaneousMonteCarlo(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            if (!game.Copy)
            {
                gameOriginal = new Game(game);
                gameCopy = new Game(gameOriginal);
                if (playerId != gameCopy.AwaitingInputFromPlayers[0])
                {
                    int playerIndex = gameCopy.AwaitingInputFromPlayers.IndexOf(playerId);
                    gameCopy.AwaitingInputFromPlayers[playerIndex] = gameCopy.AwaitingInputFromPlayers[0];
                    gameCopy.AwaitingInputFromPlayers[0] = playerId;
                }
                thinkingPlayer = playerId;
                thinkingIndex = game.PlayerGuidsSorted.IndexOf(thinkingPlayer);
                aimm = new AIMessageManager();
                aimm.Ai = this;
                aimm.game = gameCopy;
                bestMoveChain = new Move[MAX_DEPTH];
                killerMove[0, 0] = new Move();
                killerMove[1, 0] = new Move();
                killerCounter[0, 0] = killerCounter[1, 0] = 0;
                alpha = -INF;
                beta = INF;
                currDepth = 0;
                averagePricingValue = new double[game.PlayerGuidsSorted.Count][];
                pricingCounts = new int[game.PlayerGuidsSorted.Count][];
                pricingChoices = new List<int>[game.PlayerGuidsSorted.Count][];
                // The first early-stop test waits until 55% of the maximum, simulation 8250; after
                // that, StopEarly sets each next checkpoint.
                int MAX_SIMULATIONS = 15000;
                int nextCheck = (int)(0.55*MAX_SIMULATIONS);
                for (int i = 0; i < MAX_SIMULATIONS; i++)
                {
                    // Before each rollout, prices are cleared, everyone is marked as awaiting
                    // input again, and the stop flag is cleared so the copy can advance.
                    ClearHiddenInformation(gameCopy);
                    aimm.RequestAIResumeContinuing();
                    alreadyScored = false;
                    numSimulations = i;
                    SimultaneousMonteCarlo(gameCopy, aimm, playerId);
                    // ValueCopy returns gameCopy to the saved state for the next rollout.
                    gameOriginal.ValueCopy(gameCopy);
                    if ((i >= nextCheck) && StopEarly(ref nextCheck,i,MAX_SIMULATIONS,pricingCounts[thinkingIndex]))
                        break;
                }
                // The result is the most visited choice, not the one with the best mean; ties go
                // to the lower index.
                int idealIndex = -1; // Expected, most visited
                int idealCounts = -1;
                for (int i = 0; i < pricingCounts[thinkingIndex].Length; i++)
                {
                    if (pricingCounts[thinkingIndex][i] > idealCounts)
                    {
                        idealCounts = pricingCounts[thinkingIndex][i];
                        idealIndex = i;
                    }
                }
                messageManager.RequestSetPrice(playerId,pricingChoices[thinkingIndex][idealIndex]);
                return;
            }
            Guid nextPlayer = gameCopy.AwaitingInputFromPlayers[0];
            int nextPlayerIndex = gameCopy.PlayerGuidsSorted.IndexOf(nextPlayer);
            // On this player's first turn in the decision, the candidate list is built and pruned
            // once.
            if (pricingChoices[nextPlayerIndex] == null)
            {
                List<List<int>> allPricingChoices = IXSBaseAI.GetAllSetPricePhaseChoices(gameCopy, playerId);
                double[] idealPricing = new double[3];
                int[] idealIncreases = new int[3];
                double averageGold = 0.0;
                foreach (KeyValuePair<Guid,Player> kvp in gameCopy.Players)
                    averageGold += kvp.Value.Gold;
                averageGold /= gameCopy.Players.Count;
                int minDiffIndex = -1;
                IXSBaseAI.CalculateQuickPricesAndDeltas(gameCopy, playerId, nextPlayerIndex, valueToEachPlayer, ref idealPricing, ref idealIncreases, ref minDiffIndex, pointsPerGold[aiPersonality][gameCopy.CurrentRoundIndex], averageGold, aiPersonality);
                // Ideal increases are lowered by the same threshold rule as the heuristic pricing,
                // plus half of any excess over the player's gold. The total is rounded and taken
                // from all three slots. Example: increases 2, 6, 4 with slot 0 excluded sum to 10,
                // and threshold 6 with parameter 1 gives 2. Then 10 - 4 = 6 exceeds gold 5 by 1,
                // adding 0.5, so each slot drops by 3 to -1, 3, 1.
                int priceSum = 0;
                double threshold = IXSBaseAI.aiParameters[aiPersonality, 35] + IXSBaseAI.aiParameters[aiPersonality, 36] * gameCopy.CurrentRoundIndex;
                double removeAmount = 0;
                for (int i = 0; i < 3; i++)
                    if (i != minDiffIndex)
                        priceSum += idealIncreases[i];
                if (priceSum > threshold)
                    removeAmount = (int)(IXSBaseAI.aiParameters[aiPersonality, 37] * (priceSum - threshold) / 2.0);
                if ((priceSum - 2.0*removeAmount) > gameCopy.Players[playerId].Gold)
                    removeAmount += (priceSum - 2.0 * removeAmount - gameCopy.Players[playerId].Gold) * 0.5;
                for (int i = 0; i < 3; i++)
                    idealIncreases[i] -= (int)(removeAmount + 0.5);
                // Drops candidates whose priced slots lie more than maxChange above or 5 below the
                // adjusted ideal, scanning backwards so removals skip no entries. If fewer than 30
                // remain, the full list is reloaded, the upper limit is lifted and the ideals are
                // halved before filtering again. The loop ends once 30 or more survive or the full
                // list itself is shorter.
                bool tooGood = true;
                int maxChange = 5;
                while (tooGood)
                {
                    for (int i = allPricingChoices.Count - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (allPricingChoices[i][j] >= 0)
                            {
                                int change = allPricingChoices[i][j] - idealIncreases[j];
                                if ((change > maxChange) || (change < -5))
                                {
                                    allPricingChoices.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }
                    if (allPricingChoices.Count < 30)
                    {
                        allPricingChoices = IXSBaseAI.GetAllSetPricePhaseChoices(gameCopy, playerId);
                        tooGood = allPricingChoices.Count >= 30; // fewer legal choices than that: keep them all
                        maxChange = 999;
                        for (int i = 0; i < 3; i++)
                            idealIncreases[i] /= 2;
                    }
                    else
                        tooGood = false;
                }
                // Swaps each position with a random one from the game's generator.
                // BestSimultaneousIndex favours the first index on ties, so this puts a random
                // candidate first.
                for (int i = 0; i < allPricingChoices.Count; i++)
                {
                    int swapIndex = game.RandGenerator.Next(allPricingChoices.Count);
                    var tmp = allPricingChoices[swapIndex];
                    allPricingChoices[swapIndex] = allPricingChoices[i];
                    allPricingChoices[i] = tmp;
                }
                pricingChoices[nextPlayerIndex] = new List<int>[allPricingChoices.Count];
                pricingCounts[nextPlayerIndex] = new int[allPricingChoices.Count];
                averagePricingValue[nextPlayerIndex] = new double[allPricingChoices.Count];
                for (int i = 0; i < allPricingChoices.Count; i++)
                {
                    pricingChoices[nextPlayerIndex][i] = allPricingChoices[i];
                }
            }
            int pricingIndex = BestSimultaneousIndex(nextPlayerIndex);

            // Applies the chosen triple to the copy for the player to move; the loops below play
            // the round forward until the phase changes or a stop is requested.
            aimm.RequestSetPrice(nextPlayer,pricingChoices[nextPlayerIndex][pricingIndex]);
            // Each remaining player's price comes from DoSetPricePhase on the copy, which routes
            // back here one level deeper. Construction is then played by the tree search for each
            // player in turn. Queued end-of-turn actions run while the game has not ended.
            while ((gameCopy.GamePhase == GamePhase.SetPricePhase) && !gameCopy.StopContinuing) // set prices for everyone else
            {
                DoSetPricePhase(gameCopy, aimm, gameCopy.AwaitingInputFromPlayers[0]);
            }

            while ((gameCopy.GamePhase == GamePhase.ConstructionPhase) && !gameCopy.StopContinuing)  // Construction Phase
            {
                Guid thisPlayerId = gameCopy.AwaitingInputFromPlayers[0];
                DoConstructionPhase(gameCopy, aimm, thisPlayerId, gameCopy.Players[thisPlayerId].TilesToPlace);
            }

            while ((gameCopy.RoundDescription.EnqueuedActions.Count > 0) && !gameCopy.StopContinuing && !gameCopy.MetaGameInfos.GameEnded) // end-turn effects
            {
                ActionController.DoFollowupAction(new IXSActionBase(), gameCopy, gameCopy.Players[gameCopy.PlayerGuidsSorted[0]], aimm);
            }

            // The innermost frame scores the rollout; the outer frames find the phases already
            // over and reuse thinkingPlayerScore.
            if (!alreadyScored)
            {
                thinkingPlayerScore = EvaluateGame();
                alreadyScored = true;
            }
            // Scores are taken from thinkingPlayer's side, so they are negated in every other
            // player's statistics.
            int gameResult = thinkingIndex == nextPlayerIndex ? thinkingPlayerScore : -thinkingPlayerScore;
            // Incremental mean: a mean of 10 over 3 visits and a result of 30 give (30 + 30) / 4 =
            // 15.
            averagePricingValue[nextPlayerIndex][pricingIndex] = (averagePricingValue[nextPlayerIndex][pricingIndex] * pricingCounts[nextPlayerIndex][pricingIndex] + gameResult) / (pricingCounts[nextPlayerIndex][pricingIndex] + 1);
            pricingCounts[nextPlayerIndex][pricingIndex]++;
        }

        /// <summary>
        /// Stops once the most visited choice leads the runner-up by more than 0.6 of the
        /// simulations left; otherwise it moves the next check part of the remaining way. At 8250
        /// of 15000 with counts 5000 and 2000, ratio = 1.1 × (0.6 - 3000/6750) / 1.6 ≈ 0.107, so
        /// the next check is at about 8972. A lead of 4500 would stop at once.
        /// </summary>
        private bool StopEarly(ref int nextCheck, int numSim, int maxSim, int[] counts)
        {
            if (numSim >= maxSim)
                return true;
            int maxCount = 0;
            int secondCount = 0;
            foreach (int count in counts)
            {
                if (count > maxCount)
                {
                    secondCount = maxCount;
                    maxCount = count;
                }
                else if (count > secondCount)
                    secondCount = count;
            }
            double tuneA = 0.5+0.1;
            double ratio = 1.1f*(tuneA - (double)(maxCount-secondCount)/(maxSim - numSim))/(1.0+tuneA);
            if (ratio <= 0.0)
                return true;
            else
            {
                nextCheck = (int)(numSim+ratio*(maxSim-numSim)+1.0);
                return false;
            }
        }

        /// <summary>
        /// Tries the moves of one node in sorted order, applying each to gameCopy through aimm and
        /// undoing it afterwards. Alpha, beta and thinkingPlayerScore are shared fields. The
        /// child's result arrives in thinkingPlayerScore, and this node restores its own window
        /// before comparing.
        /// </summary>
        private void SearchThroughMoves(List<Move> moveList)
        {
            // The next depth's killers start empty at every node, so killers are only shared among
            // this node's children.
            killerMove[0, currDepth + 1] = new Move();
            killerMove[1, currDepth + 1] = new Move();
            killerCounter[0, currDepth + 1] = 0;
            killerCounter[1, currDepth + 1] = 0;
            Guid nextPlayer = gameCopy.AwaitingInputFromPlayers[0];
            int numMovesToTry = moveList.Count;
            // With only the first move tried, an opponent node never reaches later moves; its
            // value is that of its top-sorted reply.
            if (nextPlayer != thinkingPlayer)
                numMovesToTry = 1; // always try best for other player, but still hope for time cutoff
            for (int i = 0; i < numMovesToTry; i++)
            {
                if (timeDone)
                    return;
                // The deadline is never checked before the first move, so each node reached yields
                // one result unless timeDone was already set.
                if ((i > 0) && (DateTime.UtcNow > timeEnd))
                {
                    timeDone = true;
                    return;
                }
                Move move = moveList[i];
                // A thinking-player order that passes the tile away is scored as a loss without
                // being applied; such orders also sort very low.
                if ((gameCopy.GamePhase == GamePhase.ConstructionPhase) && (move.placingChoice.XPos < 0) && nextPlayer == thinkingPlayer) // just passing to save time
                    thinkingPlayerScore = -WIN;
                else
                {
                    if (superDebug && (currDepth <= 4))
                    {
                        for (int j = 0; j < currDepth; j++)
                            Console.Write("  ");
                        Console.Write("doing move ");
                        printMove(move);
                        Console.WriteLine(" at depth {0}, {3} ({1} of {2})",currDepth,i,numMovesToTry,gameCopy.Players[nextPlayer].Name);
                    }
                    // The child overwrites alpha and beta, so this node's window is saved here and
                    // restored after the move.
                    int alphaTmp = alpha;
                    int betaTmp = beta;
                    int undoCountBefore = gameCopy.UndoActions.Count;
                    currDepth ++;
                    // This request is the only step between currDepth++ and currDepth--, so any
                    // deeper search levels run inside it and leave their value in
                    // thinkingPlayerScore. A finished game or a stop request is scored here
                    // directly.
                    IXSBaseAI.RequestAppropriateAction(gameCopy, move, nextPlayer, aimm);
                    if (gameCopy.MetaGameInfos.GameEnded)
                        thinkingPlayerScore = EvaluateGame();
                    else if (gameCopy.StopContinuing || gameCopy.MetaGameInfos.GameEnded)
                    {
                        thinkingPlayerScore = EvaluateGame();
                        if (gameCopy.GamePhase == GamePhase.SetPricePhase)
                            aimm.RequestUndo(); // simultaneous pricing can screw up our results here, but still possible that it was caused by something else
                    }
                    alpha = alphaTmp;
                    beta = betaTmp;
                    if (superDebug && (currDepth <= 5))
                    {
                        for (int j = 0; j < currDepth-1; j++)
                            Console.Write("  ");
                        Console.Write("Undoing move ");
                        printMove(move);
                        Console.WriteLine(" at depth {0}, {3} ({1} of {2})",currDepth-1,i,numMovesToTry,gameCopy.Players[nextPlayer].Name);
                    }
                    // Undoing until the undo list is back to its earlier length returns gameCopy
                    // to this node's state, however many actions the move caused.
                    while (gameCopy.UndoActions.Count > undoCountBefore)
                        aimm.RequestUndo();
                    aimm.RequestAIResumeContinuing();
                    currDepth--;
                }
                if (debugMode)
                {

                    string str = "";
                    for(int i2 = 0; i2 < currDepth; i2++)
                        str += "   ";
                    str +=  gameCopy.Players[nextPlayer].Name + " " + i + " " + moveString(move) + " " + thinkingPlayerScore + " " + alpha + " " + beta;
                    Console.WriteLine(str);
                }
                // A search cut by the deadline returns before its score can change alpha or the
                // best chain.
                if (timeDone)
                    return;
                // Opponent moves are compared in the negated window, so a cutoff or an improvement
                // there is judged by the opponent's own gain.
                if (thinkingPlayer != nextPlayer)
                    switchAlphaBeta();
                // Beta cutoff: the move becomes a killer for this depth and the node returns beta.
                if (thinkingPlayerScore >= beta)
                {
                    updateKillers(moveList[i]);
                    thinkingPlayerScore = beta;
                    if (thinkingPlayer != nextPlayer)
                        switchAlphaBeta();
                    return;
                }
                // A new best move is stored at the current depth and raises alpha. In an
                // opponent's negated window, this lowers beta once the window is switched back.
                if (thinkingPlayerScore > alpha)
                {
                    bestMoveChain[currDepth] = move;
                    alpha = thinkingPlayerScore;
                }
                if (thinkingPlayer != nextPlayer)
                    switchAlphaBeta();
            }
        }
        #endregion

        #region Scoring
        /// <summary>
        /// Takes the thinking player's heuristic score minus a weighted sum of opponent scores,
        /// with the highest opponent weighted most. The weights always sum to 1, and with two or
        /// more opponents each product is truncated toward zero. Three players scoring 50 against
        /// 48 and 40 give 50 - (int)33.6 - (int)12 = 5, returned as 100. Games with fewer than two
        /// or more than five players throw.
        /// </summary>
        private int EvaluateGame()
        {
            double score = 0;
            List<double> opponentScores = new List<double>();
            for (int i = 0; i < gameCopy.PlayerGuidsSorted.Count; i++)
            {
                if (thinkingIndex == i)
                    score = EvaluatePlayer(gameCopy.Players[thinkingPlayer]);
                else
                    opponentScores.Add(EvaluatePlayer(gameCopy.Players[gameCopy.PlayerGuidsSorted[i]]));
            }
            opponentScores.Sort(delegate (double s1, double s2) { return s2.CompareTo(s1); });
            switch (opponentScores.Count) // different expected responses to position of our score
            {
                case 1:
                    score -= opponentScores[0];
                    break;
                case 2:
                    score -= (int)(0.7 * opponentScores[0]);
                    score -= (int)(0.3 * opponentScores[1]);
                    break;
                case 3:
                    score -= (int)(0.5 * opponentScores[0]);
                    score -= (int)(0.3 * opponentScores[1]);
                    score -= (int)(0.2 * opponentScores[2]);
                    break;
                case 4:
                    score -= (int)(0.4 * opponentScores[0]);
                    score -= (int)(0.3 * opponentScores[1]);
                    score -= (int)(0.2 * opponentScores[2]);
                    score -= (int)(0.1 * opponentScores[3]);
                    break;
                default:
                    throw new Exception("Wrong number of opponents");
            }
            // Unscaled values beyond ±300 throw, so the scaled result stays within ±6000.
            if ((score > 300) || (score < -300))
                throw new Exception("Evaluation?");
            return (int)(20.0*score); // 20x to avoid score < -WIN
        }

        /// <summary>
        /// Heuristic points for one player: the current score, gold at the round's rate (0.2 once
        /// the game is over), and an estimate for each scoring slot still to come. Most cases
        /// multiply the current count by the number of future scorings and add a per-round constant
        /// times the summed rounds until each scoring.
        /// </summary>
        private double EvaluatePlayer(Player player)
        {
            if (gameCopy.MetaGameInfos.GameEnded)
                return player.Score + player.Gold * 0.2;
            double score = player.Score + player.Gold * pointsPerGold[aiPersonality][gameCopy.CurrentRoundIndex];
            // Collects the offsets of each future scoring per slot. If slot 2 occurs in rounds 2
            // and 4 and the current round is 1, its list is 1 and 3, giving size 2 and
            // roundsToGoSum 4. Rounds entries index both this four-slot array and RoundScorings.
            var roundsUntilScoring = new List<int>[4];
            for (int i = 0; i < 4; i ++)
                roundsUntilScoring[i] = new List<int>();
            for (int i = gameCopy.CurrentRoundIndex; i < gameCopy.Rounds.Count; i ++)
            {
                foreach (int item in gameCopy.Rounds[i])
                    roundsUntilScoring[item].Add(i - gameCopy.CurrentRoundIndex);
            }// add all future scorings first
            for (int type = 0; type < 4; type++)
            {
                int size = roundsUntilScoring[type].Count;
                if (size == 0)
                    continue;
                int roundsToGoSum = 0;
                foreach (int item in roundsUntilScoring[type])
                    roundsToGoSum += item;
                // The slot's scoring tile Id selects the formula below; any Id above 15 throws.
                int scoring = gameCopy.RoundScorings[type].Id;
                switch (scoring)
                {
                    case 0: // most # squares
                        int squares = ActionController.NumSquaresOnMap(player, aimm);
                        // Squares count twice per scoring: 4 squares with two scorings whose
                        // offsets sum to 4 give 16 + 5.2.
                        score += (2 * size * squares) + SQUARES_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 1: // completed regions
                        int completed = ActionController.GetCompletedRegions(player, 0, LandscapeType.None).Count;
                        score += size*completed + ANY_COMPLETE_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 2: // most sheep
                        int sheepies = player.LandscapeObjects[(int)LandscapeObjectType.Sheep];
                        score += size * sheepies + SHEEP_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 3: // completed regions of 3
                        int completed3 = ActionController.GetCompletedRegions(player, 3, LandscapeType.None).Count;
                        score += 3 * size * completed3 + SIZE_3_COMPLETE_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 4:
                        score += size*CumulativeBrochsScoring(player) + BROCHS_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 5:
                        int farms = player.LandscapeObjects[(int)LandscapeObjectType.Farm];
                        int lighthouses = player.LandscapeObjects[(int)LandscapeObjectType.Lighthouse];
                        int brochs = player.LandscapeObjects[(int)LandscapeObjectType.Broch];
                        int min3 = Math.Min(farms,Math.Min(lighthouses,brochs));
                        int max3 = Math.Max(farms, Math.Max(lighthouses, brochs));
                        int med3 = farms+lighthouses+brochs - min3 - max3;
                        // Each complete set counts 5 and each building of the middle count counts
                        // 1.5, per scoring. Farms 2, lighthouses 1 and brochs 3 give a minimum of
                        // 1 and a middle count of 2, so one scoring adds 5 + 3 plus 1.6 × the
                        // rounds sum.
                        score += 5 * size * min3 + INCOMPLETE_SET_OF_BUILDINGS*size*med3 + SET_OF_BUILDINGS_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 6:
                        double diffWhisky = IXSBaseAI.DifferenceFromTop2OfResource(gameCopy, player, LandscapeObjectType.Whisky);
                        // The bonus from DifferenceFromTop2OfResource is clamped to at most 5 and
                        // at least 0, or at least 2 in a two-player game. A difference of 1 gives
                        // 2.9 + 1.16 = 4.06 per scoring.
                        double bonusWhisky = MOST_OBJECTS_INTERCEPT + MOST_OBJECTS_SLOPE*diffWhisky;
                        bonusWhisky = Math.Min(5.0,bonusWhisky);
                        bonusWhisky = Math.Max(gameCopy.Players.Count == 2 ? 2 : 0, bonusWhisky);
                        score += size*bonusWhisky;
                        break;
                    case 7:
                        double diffShips = IXSBaseAI.DifferenceFromTop2OfResource(gameCopy, player, LandscapeObjectType.Ship);
                        double bonusShips = MOST_OBJECTS_INTERCEPT + MOST_OBJECTS_SLOPE * diffShips;
                        bonusShips = Math.Min(5.0, bonusShips);
                        bonusShips = Math.Max(gameCopy.Players.Count == 2 ? 2 : 0, bonusShips);
                        score += size * bonusShips;
                        break;
                    case 8:
                        score += size*FarmAnimalScoring(player,gameCopy)+FARM_ANIMALS_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 9: // Gold
                        double diffGold = IXSBaseAI.DifferenceFromTop2OfResource(gameCopy, player,LandscapeObjectType.COUNT);
                        // Gold uses a smaller slope: a difference of 10 gives 2.3 + 1.3 = 3.6
                        // before clamping.
                        double bonusGold = MOST_GOLD_INTERCEPT + MOST_GOLD_SLOPE * diffGold;
                        bonusGold = Math.Min(5.0, bonusGold);
                        bonusGold = Math.Max(gameCopy.Players.Count == 2 ? 2 : 0, bonusGold);
                        score += size * bonusGold;
                        break;
                    case 10:
                        score += size*ConnectedCowScoring(player,gameCopy)+CONNECTED_COW_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 11:
                        score += size*LighthouseShipScoring(player)+LIGHTHOUSE_SHIP_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 12:
                        score += size*ConnectedRoadsScoring(player,gameCopy)+CONNECTED_ROADS_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 13:
                        score += size*ActionController.GetScoreForVerticalLines(gameCopy, player, aimm, VERTICAL_GROUP_OF_2)+VERTICAL_POINTS_PER_ROUND*roundsToGoSum;
                        break;
                    case 14: // waterway
                        // Each future scoring adds twice the predicted largest water region for
                        // its own offset, in place of a size multiplier.
                        foreach (int numTurns in roundsUntilScoring[type])
                            score += 2.0 * IXSBaseAI.LargestPredictedRegionOfType(gameCopy, player, LandscapeType.Water, numTurns, aiPersonality);
                        break;
                    case 15: // open farms
                        // Each mountain region adds twice its weighted completed size for every
                        // future scoring of this slot.
                        foreach (var regionKvp in player.Regions)
                        {
                            Region region = regionKvp.Value;
                            if (region.LandscapeType != LandscapeType.Mountain) continue;
                            foreach (int numTurns in roundsUntilScoring[type])
                                score += 2.0 * IXSBaseAI.WeightedCompletedRegionSize(gameCopy, region, numTurns, aiPersonality);
                        }
                        break;
                    default:
                        throw new Exception("Unknown score tile");

                }
            }
            score += ScrollScoring(gameCopy,player);
            // Every region with exactly one open edge adds parameter 39 of the personality.
            foreach (var region in player.Regions)
            {
                if (region.Value.OpenEdges == 1)
                    score += IXSBaseAI.aiParameters[aiPersonality, 39]; // prefer complete regions
            }
            return score;
        }
        #endregion

        #region Utility
        /// <summary>
        /// For every player, drops all tile prices and appends the player to the awaiting list if
        /// missing, keeping the existing order. Players are taken from PlayerGuidsSorted, so new
        /// entries follow the players already waiting, in sorted order.
        /// </summary>
        private void ClearHiddenInformation(Game game)
        {
            for (int i = 0; i < game.Players.Count; i++)
            {
                game.Players[game.PlayerGuidsSorted[i]].TilePrices.Clear();
                if (!game.AwaitingInputFromPlayers.Contains(game.PlayerGuidsSorted[i]))
                    game.AwaitingInputFromPlayers.Add(game.PlayerGuidsSorted[i]);
            }
        }
        #endregion
    }
}
#endregion
