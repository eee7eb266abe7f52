/*
 * Action of type AdvanceTech that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class AdvanceTechAction : IXSActionBase
    {
        public AdvanceTechAction()
        {
            Type = ActionType.AdvanceTech;
        }
    }
}
