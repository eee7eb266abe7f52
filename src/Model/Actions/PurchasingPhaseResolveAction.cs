/*
 * Action of type PurchasingPhaseResolve holding three Guid-keyed dictionaries of int lists, for
 * available tiles, tile prices and tiles to place; each is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class PurchasingPhaseResolveAction : IXSActionBase
    {
        public Dictionary<Guid, List<int>> OldAvailableTiles { get; set; }
        public Dictionary<Guid, List<int>> OldTilePrices { get; set; }
        public Dictionary<Guid, List<int>> OldTilesToPlace { get; set; }

        public PurchasingPhaseResolveAction()
        {
            Type = ActionType.PurchasingPhaseResolve;
        }
    }
}
