/*
 * Action of type Optional that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class OptionalAction : IXSActionBase
    {
        public OptionalAction()
        {
            Type = ActionType.Optional;
        }
    }
}
