/*
 * Action of type EndScoringPhase that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EndScoringPhaseAction : IXSActionBase
    {
        public EndScoringPhaseAction()
        {
            Type = ActionType.EndScoringPhase;
        }
    }
}
