/*
 * Serializable precondition kinds, numbered from zero.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Preconditions
{
    [Serializable]
    public enum PreconditionType
    {
        CanAffordPrice = 0,
        CanPlaceTile = 1,
        WandererOnObject = 2
    }
}
