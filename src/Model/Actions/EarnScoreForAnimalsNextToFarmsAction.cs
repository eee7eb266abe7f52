/*
 * Action of type EarnScoreForAnimalsNextToFarms with one float, OldScore, which starts at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScoreForAnimalsNextToFarmsAction : IXSActionBase
    {
        public float OldScore { get; set; }

        public EarnScoreForAnimalsNextToFarmsAction()
        {
            Type = ActionType.EarnScoreForAnimalsNextToFarms;
        }
    }
}
