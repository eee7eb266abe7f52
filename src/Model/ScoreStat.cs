/*
 * Holds one Guid-keyed float dictionary; the copy constructor copies it into a new dictionary, or
 * leaves it null when the source's dictionary is null.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class ScoreStat
    {
        public Dictionary<Guid, float> PlayerScores { get; set; }

        public ScoreStat()
        {

        }

        public ScoreStat(ScoreStat other)
        {
            if (other.PlayerScores != null)
            {
                PlayerScores = new Dictionary<Guid, float>(other.PlayerScores);
            }
        }
    }
}
