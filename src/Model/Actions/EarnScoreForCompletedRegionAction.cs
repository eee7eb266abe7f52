/*
 * Action of type EarnScoreForCompletedRegion carrying a minimum size, an int score and a landscape
 * type, plus a float OldScore.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForCompletedRegionAction : IXSActionBase
    {
        public int MinSize { get; set; }
        public int Score { get; set; }
        public LandscapeType LandscapeType { get; set; }
        public float OldScore { get; set; }

        public EarnScoreForCompletedRegionAction()
        {
            Type = ActionType.EarnScoreForCompletedRegion;
        }
    }
}
