/*
 * Precondition tagged CanPlaceTile; it adds no data, so Unblocked starts out false.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Preconditions
{
    [Serializable]
    public class CanPlaceTilePrecondition : PreconditionBase
    {
        public CanPlaceTilePrecondition()
        {
            Type = PreconditionType.CanPlaceTile;
        }
    }
}
