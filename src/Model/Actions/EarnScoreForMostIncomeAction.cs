/*
 * Action of type EarnScoreForMostIncome with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForMostIncomeAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForMostIncomeAction()
        {
            Type = ActionType.EarnScoreForMostIncome;
        }
    }
}
