/*
 * Action of type ScoringPhase that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class ScoringPhaseAction : IXSActionBase
    {
        public ScoringPhaseAction()
        {
            Type = ActionType.ScoringPhase;
        }
    }
}
