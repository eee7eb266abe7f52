/*
 * Serializable; NoAxe is value zero and so the default.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public enum WandererAbilities
    {
        NoAxe = 0,
        BankPays = 1,
        DoublePay = 2
    }
}
