/*
 * Action of type EarnScoreForLargestWaterAreaTile with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForLargestWaterAreaTileAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForLargestWaterAreaTileAction()
        {
            Type = ActionType.EarnScoreForLargestWaterAreaTile;
        }
    }
}
