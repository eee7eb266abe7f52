/*
 * Holds one tile placement: the tile id, its X and Y position and an orientation value.
 */
namespace garvoVo.Logic.IXS.AI
{
    public class ConstructionOrder
    {
        public int TileId { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
        public int Orientation { get; set; }
    }
}
