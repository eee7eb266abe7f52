/*
 * Action of type StartGame that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class StartGameAction : IXSActionBase
    {
        public StartGameAction()
        {
            Type = ActionType.StartGame;
        }
    }
}
