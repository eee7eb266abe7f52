/*
 * Per-round snapshot of Guid-keyed gold and score dictionaries plus int-keyed ScoreStats. The copy
 * constructor builds new dictionaries, so changing the copy does not alter the source.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class RoundStat
    {
        public Dictionary<Guid, int> PlayerGolds { get; set; }
        public Dictionary<Guid, float> PlayerScores { get; set; }
        public Dictionary<Guid, float> TotalScrollScores { get; set; }
        public Dictionary<int, ScoreStat> ScoreStats { get; set; }

        public RoundStat()
        {

        }

        public RoundStat(RoundStat other)
        {
            // A null dictionary in the source stays null in the copy; it does not become empty.
            if (other.PlayerGolds != null)
            {
                PlayerGolds = new Dictionary<Guid, int>(other.PlayerGolds);
            }

            if (other.PlayerScores != null)
            {
                PlayerScores = new Dictionary<Guid, float>(other.PlayerScores);
            }

            if (other.TotalScrollScores != null)
            {
                TotalScrollScores = new Dictionary<Guid, float>(other.TotalScrollScores);
            }

            if (other.ScoreStats != null)
            {
                // Each ScoreStat is copied as well, so the nested PlayerScores are separate
                // dictionaries. A null value in the source would make the ScoreStat copy
                // constructor throw.
                ScoreStats = new Dictionary<int, ScoreStat>();
                foreach (var pair in other.ScoreStats)
                {
                    ScoreStats[pair.Key] = new ScoreStat(pair.Value);
                }
            }
        }
    }
}
