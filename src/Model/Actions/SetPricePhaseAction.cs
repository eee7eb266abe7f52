/*
 * Action of type SetPricePhase that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class SetPricePhaseAction : IXSActionBase
    {
        public SetPricePhaseAction()
        {
            Type = ActionType.SetPricePhase;
        }
    }
}
