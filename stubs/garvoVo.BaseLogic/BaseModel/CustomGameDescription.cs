// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.BaseModel
{
    [Serializable]
    public class CustomGameDescription
    {
        public GameType GameType { get; set; }

        public Guid GameId { get; set; }

        public int TurnTimeInMinutes { get; set; }

        public List<PlayerIdNamePic> SortedPlayerNamePairs { get; set; }

        public IAdditionalGameData AdditionalGameData { get; set; }
    }
}
