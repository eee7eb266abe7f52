/*
 * Action of type UndoMarker that adds no data to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class UndoMarkerAction : IXSActionBase
    {
        public UndoMarkerAction()
        {
            Type = ActionType.UndoMarker;
        }
    }
}
