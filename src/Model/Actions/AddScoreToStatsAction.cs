/*
 * Action of type AddScoreToStats carrying a float OldScore and an int ScoringCardIndex.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class AddScoreToStatsAction : IXSActionBase
    {
        public float OldScore { get; set; }
        public int ScoringCardIndex { get; set; }

        public AddScoreToStatsAction()
        {
            Type = ActionType.AddScoreToStats;
        }
    }
}
