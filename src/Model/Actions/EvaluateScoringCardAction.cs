/*
 * Action of type EvaluateScoringCard that references a RoundScoring, which itself holds another
 * action.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EvaluateScoringCardAction : IXSActionBase
    {
        public RoundScoring ScoringCard { get; set; }

        public EvaluateScoringCardAction()
        {
            Type = ActionType.EvaluateScoringCard;
        }
    }
}
