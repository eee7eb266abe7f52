/*
 * Action of type PlaceTile with the same four ints as RequestCompletePlacementSignal: tile id, x
 * position, y position and orientation.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class PlaceTileAction : IXSActionBase
    {
        public int TileId { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
        public int Orientation { get; set; }

        public PlaceTileAction()
        {
            Type = ActionType.PlaceTile;
        }
    }
}
