/*
 * Action of type EarnScoreForShipLighthouseWaterArea with one float, OldScore, which starts at
 * zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForShipLighthouseWaterAreaAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForShipLighthouseWaterAreaAction()
        {
            Type = ActionType.EarnScoreForShipLighthouseWaterArea;
        }
    }
}
