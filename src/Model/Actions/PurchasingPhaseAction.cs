/*
 * Action of type PurchasingPhase recording a Guid FromPlayer, an int TileIndex and an int
 * OldPrice.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class PurchasingPhaseAction : IXSActionBase
    {
        public Guid FromPlayer { get; set; }
        public int TileIndex { get; set; }
        public int OldPrice { get; set; }

        public PurchasingPhaseAction()
        {
            Type = ActionType.PurchasingPhase;
        }
    }
}
