/*
 * Action of type EarnScoreForCattleOnCastleRoad with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForCattleOnCastleRoadAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForCattleOnCastleRoadAction()
        {
            Type = ActionType.EarnScoreForCattleOnCastleRoad;
        }
    }
}
