/*
 * Action of type EarnScorePerRowAndColumnWithBroch that adds no fields to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerRowAndColumnWithBrochAction : IXSActionBase
    {
        public EarnScorePerRowAndColumnWithBrochAction()
        {
            Type = ActionType.EarnScorePerRowAndColumnWithBroch;
        }
    }
}
