/*
 * Precondition tagged CanAffordPrice; it adds no data, so Unblocked starts out false.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Preconditions
{
    [Serializable]
    public class CanAffordPricePrecondition : PreconditionBase
    {
        public CanAffordPricePrecondition()
        {
            Type = PreconditionType.CanAffordPrice;
        }
    }
}
