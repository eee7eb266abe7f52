/*
 * Runs the request path for every choice in each phase. Each choice is sent through an
 * AITestMessageManager bound to the same game and then undone. Only then is one choice, picked at
 * random by the game's generator, sent to the real manager. The trials play no part in the pick,
 * so the decision is as random as IXSRandomAI's.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Model;


namespace garvoVo.Logic.IXS.AI
{
    public class IXSTestAI : IIXSAI
    {
        #region IIXSAI Members

        public void DoSetPricePhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            List<List<int>> actions = IXSBaseAI.GetAllSetPricePhaseChoices(game, playerId);
            var tmpMessageManager = new AITestMessageManager() { game = game };
            for (int i = 0; i < actions.Count; i++)
            {
                List<int> action = actions[i];
                tmpMessageManager.RequestSetPrice(playerId, action);
                // Each trial request is followed by its undo before the next one, so the trials
                // run one at a time against the same game.
                tmpMessageManager.RequestUndo();
            }

            // The pick ignores the trials and draws from the game's RandGenerator, so every call
            // advances that generator.
            List<int> bestAction = actions[game.RandGenerator.Next(actions.Count)];
            messageManager.RequestSetPrice(playerId, bestAction);
        }

        public void DoPurchasingPhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            List<KeyValuePair<Guid, int>> actioninfo = IXSBaseAI.GetAllPurchasingPhaseChoices(game, playerId);
            var tmpMessageManager = new AITestMessageManager() { game = game };
            for (int i = 0; i < actioninfo.Count; i++)
            {
                KeyValuePair<Guid, int> action = actioninfo[i];
                tmpMessageManager.RequestPurchase(playerId, action.Key, action.Value);
                // The pass entry is tried as well, since it is always part of the list.
                tmpMessageManager.RequestUndo();
            }

            KeyValuePair<Guid, int> bestAction = actioninfo[game.RandGenerator.Next(actioninfo.Count)];
            messageManager.RequestPurchase(playerId, bestAction.Key, bestAction.Value);
        }

        public void DoConstructionPhase(Game game, IIXSMessageManager messageManager, Guid playerId, List<int> tilesToPlace)
        {
            List<ConstructionOrder> actioninfo = IXSBaseAI.GetAllConstructionPhaseChoices(game, playerId, tilesToPlace, false);
            var tmpMessageManager = new AITestMessageManager() { game = game };
            for (int i = 0; i < actioninfo.Count; i++)
            {
                ConstructionOrder action = actioninfo[i];
                tmpMessageManager.RequestPlaceTile(playerId, action.TileId, action.XPos, action.YPos, action.Orientation);
                // Discard orders, when present, are tried like any placement.
                tmpMessageManager.RequestUndo();
            }

            ConstructionOrder bestAction = actioninfo[game.RandGenerator.Next(actioninfo.Count)];
            messageManager.RequestPlaceTile(playerId, bestAction.TileId, bestAction.XPos, bestAction.YPos, bestAction.Orientation);
        }

        public void DoEndTurn(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            messageManager.RequestEndTurn(playerId);
        }
        #endregion
    }
}
