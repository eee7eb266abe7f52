/*
 * Action of type IncomePhase holding an int per Guid in OldGolds, which is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class IncomePhaseAction : IXSActionBase
    {
        public Dictionary<Guid, int> OldGolds { get; set; }

        public IncomePhaseAction()
        {
            Type = ActionType.IncomePhase;
        }
    }
}
