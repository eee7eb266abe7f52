/*
 * Region kinds; the AI scores Mountain and Water regions specially.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public enum LandscapeType
    {
        Mountain = 0,
        Water = 1,
        Pasture = 2,
        None = 3
    }
}
