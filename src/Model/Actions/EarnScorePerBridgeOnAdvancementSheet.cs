/*
 * Action of type EarnScorePerBridgeOnAdvancement that adds no fields to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerBridgeOnAdvancementSheet : IXSActionBase
    {
        public EarnScorePerBridgeOnAdvancementSheet()
        {
            Type = ActionType.EarnScorePerBridgeOnAdvancement;
        }
    }
}
