/*
 * Action of type GoldToScoreEndgame with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class GoldToScoreEndgameAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public GoldToScoreEndgameAction()
        {
            Type = ActionType.GoldToScoreEndgame;
        }
    }
}
