/*
 * Sides in the order RegionValue uses for neighbor offsets; Center is index 4.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public enum Position
    {
        Top = 0,
        Left = 1,
        Bottom = 2,
        Right = 3,
        Center = 4
    }
}
