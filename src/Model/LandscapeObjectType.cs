/*
 * COUNT is no object; it sizes per-type arrays, and DifferenceFromTop2OfResource reads it as gold.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public enum LandscapeObjectType
    {
        Sheep = 0,
        Whisky = 1,
        Ship = 2,
        Cattle = 3,
        Broch = 4,
        Farm = 5,
        Lighthouse = 6,
        Wanderer = 7,
        COUNT = 8
    }
}
