/*
 * Action of type EarnScoreForCastleRoadTile with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForCastleRoadTileAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForCastleRoadTileAction()
        {
            Type = ActionType.EarnScoreForCastleRoadTile;
        }
    }
}
