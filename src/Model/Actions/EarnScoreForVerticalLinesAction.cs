/*
 * Action of type EarnScoreForVerticalLines with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForVerticalLinesAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForVerticalLinesAction()
        {
            Type = ActionType.EarnScoreForVerticalLines;
        }
    }
}
