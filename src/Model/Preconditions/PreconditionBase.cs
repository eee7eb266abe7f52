/*
 * Precondition record made of a type tag and an Unblocked flag that defaults to false.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Preconditions
{
    [Serializable]
    public class PreconditionBase
    {
        public PreconditionType Type { get; set; }
        public bool Unblocked { get; set; }
    }
}
