/*
 * Action of type ChangePlayerFocus that holds two Guids, PlayerId and OldPlayerId, set by its
 * users.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class ChangePlayerFocusAction : IXSActionBase
    {
        public Guid PlayerId { get; set; }
        public Guid OldPlayerId { get; set; }

        public ChangePlayerFocusAction()
        {
            Type = ActionType.ChangePlayerFocus;
        }
    }
}
