// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;

namespace garvoVo.Logic.Base.garvoVoMessaging
{
    [Serializable]
    public abstract class garvoVoMessageBase
    {
        public abstract string MessageType { get; set; }

        public abstract Guid GameId { get; set; }

        public abstract Guid MessageID { get; set; }
    }
}
