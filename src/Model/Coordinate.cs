/*
 * Mutable pair of ints X and Y; the parameterless constructor leaves both at zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class Coordinate
    {
        public int X { get; set; }
        public int Y { get; set; }

        public Coordinate()
        {

        }

        public Coordinate(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
