/*
 * Action of type EarnScorePerWandererDistanceToCastle that adds no fields to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerWandererDistanceToCastleAction : IXSActionBase
    {
        public EarnScorePerWandererDistanceToCastleAction()
        {
            Type = ActionType.EarnScorePerWandererDistanceToCastle;
        }
    }
}
