/*
 * Picks uniformly at random among the choices IXSBaseAI lists for each phase, drawing from the
 * game's RandGenerator, and sends the pick straight to the manager; ending a turn involves no
 * choice.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Model;


namespace garvoVo.Logic.IXS.AI
{
    public class IXSRandomAI : IIXSAI
    {
        #region IIXSAI Members

        public void DoSetPricePhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            List<List<int>> actions = IXSBaseAI.GetAllSetPricePhaseChoices(game, playerId);
            List<int> action = actions[game.RandGenerator.Next(actions.Count)];

            messageManager.RequestSetPrice(playerId, action);
        }

        public void DoPurchasingPhase(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            List<KeyValuePair<Guid, int>> actioninfo = IXSBaseAI.GetAllPurchasingPhaseChoices(game, playerId);
            // The pass entry is one of the equal options, so the AI passes as often as it picks
            // any single tile.
            KeyValuePair<Guid, int> action = actioninfo[game.RandGenerator.Next(actioninfo.Count)];

            messageManager.RequestPurchase(playerId, action.Key, action.Value);
        }

        public void DoConstructionPhase(Game game, IIXSMessageManager messageManager, Guid playerId, List<int> tilesToPlace)
        {
            List<ConstructionOrder> actioninfo = IXSBaseAI.GetAllConstructionPhaseChoices(game, playerId, tilesToPlace, false);
            // When nothing fits, the list holds one discard order per tile, so one of those is
            // drawn.
            ConstructionOrder action = actioninfo[game.RandGenerator.Next(actioninfo.Count)];

            messageManager.RequestPlaceTile(playerId, action.TileId, action.XPos, action.YPos, action.Orientation);
        }

        public void DoEndTurn(Game game, IIXSMessageManager messageManager, Guid playerId)
        {
            messageManager.RequestEndTurn(playerId);
        }
        #endregion
    }
}
