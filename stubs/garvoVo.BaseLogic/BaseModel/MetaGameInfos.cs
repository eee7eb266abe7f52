// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.BaseModel
{
    [Serializable]
    public class MetaGameInfos
    {
        public MetaGameInfos()
        {
        }

        public MetaGameInfos(MetaGameInfos other)
        {
            other.ValueCopy(this);
        }

        public GameType GameType { get; set; }

        public TimeSpan TimeForTurn { get; set; }

        public DateTime GameStartDate { get; set; }

        public Dictionary<Guid, DateTime> PlayerDueTimes { get; set; }

        public bool GameEnded { get; set; }

        public Guid WinnerId { get; set; }

        public Dictionary<Guid, int> PlayerIdRankDictionary { get; set; }

        public void ValueCopy(MetaGameInfos copy)
        {
            copy.GameType = GameType;
            copy.TimeForTurn = TimeForTurn;
            copy.GameStartDate = GameStartDate;
            copy.PlayerDueTimes = PlayerDueTimes == null ? null : new Dictionary<Guid, DateTime>(PlayerDueTimes);
            copy.GameEnded = GameEnded;
            copy.WinnerId = WinnerId;
            copy.PlayerIdRankDictionary = PlayerIdRankDictionary == null ? null : new Dictionary<Guid, int>(PlayerIdRankDictionary);
        }
    }
}
