/*
 * Action of type EarnScorePerBrochsOnMountains with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerBrochsOnMountainsAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScorePerBrochsOnMountainsAction()
        {
            Type = ActionType.EarnScorePerBrochsOnMountains;
        }
    }
}
