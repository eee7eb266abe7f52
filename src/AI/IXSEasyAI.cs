/*
 * A greedy AI that values tiles on its own copy of the game and decides by those values. Each
 * phase first refreshes gameCopy from the live game. IXSBaseAI.calculateValueOfAllPieces then
 * fills valueToEachPlayer and bestLocation for every player, and setting prices also uses the
 * other players' values to price the AI's own tiles. The two matrices persist between calls:
 * purchasing recomputes them only when a stored location is null, construction also when placement
 * orders are pending, and otherwise values from an earlier phase are reused. Queued
 * archivedOrders, when present, go out one per construction call before any valuation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model.Preconditions;


namespace garvoVo.Logic.IXS.AI
{
    public class IXSEasyAI : IIXSAI
    {
        #region constructor
        /// <summary>
        /// Row of IXSBaseAI.aiParameters and of pointsPerGold; must be below NUM_PERSONALITIES.
        /// </summary>
        public int aiPersonality;
        /// <summary>
        /// Indexed [position in PlayerGuidsSorted][tile id]; filled by calculateValueOfAllPieces
        /// and read in all three decision phases.
        /// </summary>
        private double[][] valueToEachPlayer;
        /// <summary>
        /// Same shape as the values; a null entry means that tile has not been valued yet, which is
        /// what triggers recomputation.
        /// </summary>
        private ConstructionOrder[][] bestLocation;
        /// <summary>
        /// Indexed [personality][round index]: 0.1 per later round plus 0.2 for personality 0, e.g.
        /// 0.6 in round 0 of five.
        /// </summary>
        private double[][] pointsPerGold;
        /// <summary>
        /// Applies and undoes pending placement orders on gameCopy during valuation.
        /// </summary>
        private AIMessageManager aimm;
        /// <summary>
        /// The AI's mutable state, built once from the game and overwritten in place by ValueCopy
        /// in each phase unless the incoming game is flagged as a copy.
        /// </summary>
        private Game gameCopy;
        /// <summary>
        /// Placements queued ahead; DoConstructionPhase sends and removes the first one without
        /// valuing anything.
        /// </summary>
        private List<ConstructionOrder> archivedOrders;
        /// <summary>
        /// Static, so it is shared by all instances and emptied whenever any instance is
        /// constructed.
        /// </summary>
        public static List<regionCompletion> regionStatistics;

        public struct regionCompletion
        {
            public Guid playerId;
            public LandscapeType type;
            public int openEdges;
            public int roundsToGo;
            public int scrollTileId;
        }

        //Only created once per player/level of AI. Takes care of all the variant AI parameters and advance planning
        public IXSEasyAI(Game game, int personalityNum)
        {
            this.aiPersonality = personalityNum;
            // Arrays are sized by player count and by tile count, so a tile id indexes them
            // directly.
            this.valueToEachPlayer = new double[game.Players.Count][];
            this.bestLocation = new ConstructionOrder[game.Players.Count][];
            for (int p = 0; p < game.Players.Count; p++)
            {
                this.valueToEachPlayer[p] = new double[game.LandscapeTiles.Count];
                this.bestLocation[p] = new ConstructionOrder[game.LandscapeTiles.Count];
            }
            this.pointsPerGold = new double[IXSBaseAI.NUM_PERSONALITIES][];
            for (int j = 0; j < IXSBaseAI.NUM_PERSONALITIES; j++)
            {
                this.pointsPerGold[j] = new double[game.Rounds.Count];
                for (int i = 0; i < game.Rounds.Count; i++)
                {
                    this.pointsPerGold[j][i] = IXSBaseAI.aiParameters[j, 1] * (game.Rounds.Count - i - 1) + IXSBaseAI.aiParameters[j, 0];
                }
            }
            regionStatistics = new List<regionCompletion>();

            // gameCopy is built only here; later phases refresh it in place, so aimm keeps
            // pointing at the same object.
            this.gameCopy = new Game(game);
            this.aimm = new AIMessageManager();
            this.aimm.game = this.gameCopy;
            this.archivedOrders = new List<ConstructionOrder>();
        }
        #endregion

        public void DoSetPricePhase(Game gameOriginal, IIXSMessageManager messageManager, Guid playerId)
        {
            // A game already flagged as a copy is not copied into gameCopy.
            if (!gameOriginal.Copy) gameOriginal.ValueCopy(this.gameCopy);
            int playerIndex = this.gameCopy.PlayerGuidsSorted.IndexOf(playerId);

            #region determine price actions
            // Used only for the check before sending.
            List<List<int>> actions = IXSBaseAI.GetAllSetPricePhaseChoices(this.gameCopy, playerId);

            //Decide how much score the AI wants based on what else it has to pay
            IXSBaseAI.calculateValueOfAllPieces(this.gameCopy, ref this.valueToEachPlayer, ref this.bestLocation, playerId, this.aiPersonality, this.aimm, false);
            double[] deltas = new Double[3];
            int[] pointValue = new Int32[3];
            List<int> bestPrices = new List<int>();
            int priceSum = 0;
            // Mean gold over all players, the AI included, caps each price.
            double avgGold = 0;
            foreach (var player in this.gameCopy.Players)
            {
                avgGold += player.Value.Gold;
            }
            avgGold /= this.gameCopy.Players.Count;
            int axeIndex = -1;
            double pointsPerGold = this.pointsPerGold[this.aiPersonality][this.gameCopy.CurrentRoundIndex];
            // Each remaining scoring tile with id 9 raises points per gold by 0.1; two of them
            // turn 0.6 into 0.8.
            int numDiscs = 0;
            for (int i = this.gameCopy.CurrentRoundIndex; i < this.gameCopy.Rounds.Count; i++)
            {
                foreach (int disc in this.gameCopy.Rounds[i])
                {
                    if (this.gameCopy.RoundScorings[disc].Id == 9) numDiscs++;
                }
            }
            pointsPerGold += numDiscs * 0.1;
            IXSBaseAI.CalculateQuickPricesAndDeltas(this.gameCopy, playerId, playerIndex, this.valueToEachPlayer, ref deltas, ref pointValue, ref axeIndex, pointsPerGold, avgGold, this.aiPersonality);

            // The tile with the lowest delta gets -1; the other two keep their price, at least 1.
            for (int i = 0; i < 3; i++)
            {
                if (i == axeIndex)
                {
                    bestPrices.Add(-1);
                }
                else
                {
                    bestPrices.Add(Math.Max(1, pointValue[i]));
                    priceSum += bestPrices.Last();
                }
            }
            // For personality 0, the cap on the two prices together is 6 plus 3 per round index,
            // e.g. 9 in round 1.
            double maxPriceToPay = IXSBaseAI.aiParameters[this.aiPersonality, 35] + IXSBaseAI.aiParameters[this.aiPersonality, 36] * this.gameCopy.CurrentRoundIndex;
            if (priceSum > maxPriceToPay)
            {
                //charge less for the second and third tiles if they're too expensive
                int deduct = (int)(IXSBaseAI.aiParameters[this.aiPersonality, 37] * (priceSum - maxPriceToPay) / 2);
                if (deduct > 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (bestPrices[i] >= 1 + deduct)
                        {
                            bestPrices[i] -= deduct;
                            priceSum -= deduct;
                        }
                        else if (bestPrices[i] > 1)
                        {
                            priceSum -= bestPrices[i] - 1;
                            bestPrices[i] = 1;
                        }
                    }
                }
            }
            // Then lowers every price above 1 by one per pass until the sum fits the AI's gold.
            while (priceSum > this.gameCopy.Players[playerId].Gold)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (bestPrices[i] > 1)
                    {
                        bestPrices[i]--;
                        priceSum--;
                    }
                }
            }

            // Throws when the final list is not one of those from GetAllSetPricePhaseChoices.
            if (!IXSBaseAI.listContainsIntList(actions, bestPrices)) throw new Exception("Didn't see my price choice");

            messageManager.RequestSetPrice(playerId, bestPrices);
            #endregion
        }

        public void DoPurchasingPhase(Game gameOriginal, IIXSMessageManager messageManager, Guid playerId)
        {
            //Copy the game to the AI's mutable gamestate
            if (!gameOriginal.Copy) gameOriginal.ValueCopy(this.gameCopy);
            List<KeyValuePair<Guid, int>> actions = IXSBaseAI.GetAllPurchasingPhaseChoices(this.gameCopy, playerId);

            // Only the pass entry is left, so it is sent without any valuation.
            if (actions.Count == 1)
            {
                messageManager.RequestPurchase(playerId, actions[0].Key, actions[0].Value);
                return;
            }

            #region determine purchase action
            int playerIndex = this.gameCopy.PlayerGuidsSorted.IndexOf(playerId);
            // Starting at 0 means a tile is bought only when its value exceeds its price in
            // points; otherwise the pass entry kept in bestOption is sent.
            double bestValue = 0;

            // actions[0] is a real tile here because the pass entry is always last. A null stored
            // location means no earlier valuation, so values are computed with pending orders
            // applied.
            if (this.bestLocation[playerIndex][actions[0].Value] == null)
            {
                IXSBaseAI.calculateValueOfAllPieces(this.gameCopy, ref this.valueToEachPlayer, ref this.bestLocation, playerId, this.aiPersonality, this.aimm, true);
            }
            KeyValuePair<Guid, int> bestOption = new KeyValuePair<Guid, int>(Guid.Empty, -1);
            foreach (KeyValuePair<Guid, int> action in actions)
            {
                if (action.Value >= 0)
                {
                    //Decide how much score the AI wants based on what else it has to pay
                    double pointsPerGold = this.pointsPerGold[this.aiPersonality][this.gameCopy.CurrentRoundIndex];
                    int numDiscs = 0;
                    for (int i = this.gameCopy.CurrentRoundIndex; i < this.gameCopy.Rounds.Count; i++)
                    {
                        foreach (int disc in this.gameCopy.Rounds[i])
                        {
                            if (this.gameCopy.RoundScorings[disc].Id == 9) numDiscs++;
                        }
                    }
                    pointsPerGold += numDiscs * 0.1;
                    // The price is read from the owner's TilePrices at the tile's index in
                    // AvailableTiles.
                    int goldCost = this.gameCopy.Players[action.Key].TilePrices[this.gameCopy.Players[action.Key].AvailableTiles.IndexOf(action.Value)];
                    // Example: a value of 3 with price 4 at 0.6 points per gold gives 0.6, which
                    // beats 0.
                    double currentDifference = this.valueToEachPlayer[playerIndex][action.Value] - goldCost * pointsPerGold;
                    if (currentDifference > bestValue)
                    {
                        bestValue = currentDifference;
                        bestOption = action;
                    }
                }
            }
            // bestOption is either a listed tile or the pass entry, and both are in actions.
            if (!actions.Contains(bestOption)) throw new Exception("Didn't see my purchase choice");
            messageManager.RequestPurchase(playerId, bestOption.Key, bestOption.Value);
            #endregion
        }

        public void DoConstructionPhase(Game gameOriginal, IIXSMessageManager messageManager, Guid playerId, List<int> tilesToPlace)
        {
            ConstructionOrder bestOrder = new ConstructionOrder();
            // Queued orders go out first, skipping the copy, the valuation and the check.
            if (this.archivedOrders.Count > 0)
            {
                bestOrder = this.archivedOrders[0];
                this.archivedOrders.RemoveAt(0);
                messageManager.RequestPlaceTile(playerId, bestOrder.TileId, bestOrder.XPos, bestOrder.YPos, bestOrder.Orientation);
                return;
            }
            //Copy the game to the AI's mutable gamestate
            if (!gameOriginal.Copy) gameOriginal.ValueCopy(this.gameCopy);
            List<ConstructionOrder> actions = IXSBaseAI.GetAllConstructionPhaseChoices(this.gameCopy, playerId, tilesToPlace, false);

            #region determine action
            int playerIndex = this.gameCopy.PlayerGuidsSorted.IndexOf(playerId);

            // Values are recomputed when the player has pending placement orders or the first tile
            // has no stored location; otherwise earlier values are reused.
            if (this.gameCopy.Players[playerId].TilePlacementOrders.Count > 0 || this.bestLocation[playerIndex][tilesToPlace[0]] == null)
            {
                IXSBaseAI.calculateValueOfAllPieces(this.gameCopy, ref this.valueToEachPlayer, ref this.bestLocation, playerId, this.aiPersonality, this.aimm, true);
            }

            // Below UNPLACEABLE_VALUE, so even a tile whose best order is a discard can be chosen.
            double bestValue = -99999;
            bestOrder = new ConstructionOrder();
            foreach (int tile in tilesToPlace)
            {
                // Strictly greater, so the first of tied tiles in tilesToPlace order is kept.
                if (this.valueToEachPlayer[playerIndex][tile] > bestValue)
                {
                    bestValue = this.valueToEachPlayer[playerIndex][tile];
                    bestOrder = this.bestLocation[playerIndex][tile];
                    bestOrder.TileId = tile;
                }
            }
            // Throws when the chosen order is not among the enumerated placements.
            if (!IXSBaseAI.listContainsConstructionOrder(actions, bestOrder)) throw new Exception("Didn't see my construction choice");
            messageManager.RequestPlaceTile(playerId, bestOrder.TileId, bestOrder.XPos, bestOrder.YPos, bestOrder.Orientation);
            #endregion
        }

        /// <summary>
        /// Depth-first search over placement sequences of the remaining tiles. Each candidate is
        /// valued and printed, indented further as tiles run out. When more tiles remain, the
        /// candidate is recorded as a pending order before the search recurses on the rest. Returns
        /// runningTotal plus the best chain's total and puts that chain, first order first, in
        /// bestOrders.
        /// </summary>
        private double IterateArchivedOrders(Game game, Guid playerId, List<int> tilesToPlace, double runningTotal, ref List<ConstructionOrder> bestOrders)
        {
            Player player = game.Players[playerId];
            var actions = IXSBaseAI.GetAllConstructionPhaseChoices(this.gameCopy, playerId, tilesToPlace, false);

            bool remove = false;
            // Pending orders are applied once for this level and undone at its end.
            if (player.TilePlacementOrders.Count > 0)
            {
                remove = true;
                this.aimm.PlacePriorConstructionOrders(playerId);
            }

            double total = -99999;
            foreach (ConstructionOrder action in actions)
            {
                // A discard order is worth 0 here.
                double actionValue = 0;
                if (action.XPos >= 0)
                {
                    actionValue = IXSBaseAI.incrementalFixedValueOfPiece(game, player, action.TileId, this.aiPersonality); // Needs to be recalculated every step
                    actionValue += IXSBaseAI.incrementalVariableValueOfPiece(game, player, action.TileId, action.XPos, action.YPos, action.Orientation, this.aiPersonality, false);
                }
                List<ConstructionOrder> chain = new List<ConstructionOrder>();
                //Print out what the tile actually is
                for (int i = 0; i < 3 - tilesToPlace.Count; i++)
                {
                    Console.Write("    ");
                }
                Console.WriteLine("Tile {0} at {1},{2} o{3} is worth {4}", action.TileId, action.XPos, action.YPos, action.Orientation, actionValue);
                if (tilesToPlace.Count > 1)
                {
                    // A discard is not recorded as pending, but the tile still leaves the list for
                    // the deeper level.
                    int location = action.YPos * 37 + action.XPos;
                    int oldOrientation = game.LandscapeTiles[action.TileId].Orientation;
                    game.LandscapeTiles[action.TileId].Orientation = action.Orientation;
                    if (action.XPos >= 0)
                    {
                        player.TilePlacementOrders.Add(new KeyValuePair<int, byte>(location, (byte)action.TileId));
                        game.LandscapeTiles[action.TileId].Coordinate = new Coordinate() { X = action.XPos, Y = action.YPos };
                    }
                    // The tile is taken out for the recursion and added back afterwards at the end
                    // of the list.
                    tilesToPlace.Remove(action.TileId);
                    // The recursive result already includes this action's value as its running
                    // total: 2 for this tile and 3 for the best follow-up give 5.
                    actionValue = IterateArchivedOrders(game, playerId, tilesToPlace, actionValue, ref chain);
                    tilesToPlace.Add(action.TileId);
                    if (action.XPos >= 0)
                    {
                        player.TilePlacementOrders.RemoveAt(player.TilePlacementOrders.Count - 1);
                    }
                    game.LandscapeTiles[action.TileId].Orientation = oldOrientation;
                }
                // Strictly greater keeps the first of equally valued chains; the action is put in
                // front of the chain that followed it.
                if (actionValue > total)
                {
                    total = actionValue;
                    bestOrders = chain;
                    bestOrders.Insert(0, action);
                }
            }
            if (remove) this.aimm.UndoPriorConstructionOrders();
            return runningTotal + total;
        }

        public void DoEndTurn(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            messageManager.RequestEndTurn(playerId);
        }
    }
}
