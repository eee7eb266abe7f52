/*
 * Action of type EarnScoreForBrochFarmLighthouseSet with one float, OldScore, which starts at
 * zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForBrochFarmLighthouseSetAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForBrochFarmLighthouseSetAction()
        {
            Type = ActionType.EarnScoreForBrochFarmLighthouseSet;
        }
    }
}
