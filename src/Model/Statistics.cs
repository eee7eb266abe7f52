/*
 * Int counters implementing IGameStatistics plus an int array GamesWithTiles, with a copy
 * constructor that duplicates the array.
 */
using System;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class Statistics : IGameStatistics
    {
        public int[] GamesWithTiles { get; set; }
        public int TilesPlaced { get; set; }
        public int BoughtTiles { get; set; }
        public int GoldEarned { get; set; }
        public int LargestAreaBuilt { get; set; }

        public Statistics()
        {
            // New statistics start with 20 slots, all set to zero.
            GamesWithTiles = new int[20];
        }

        public Statistics(Statistics other)
        {
            // The copy takes the source array's length rather than a fixed 20, and throws if the
            // source array is null.
            GamesWithTiles = new int[other.GamesWithTiles.Length];
            for (int i = 0; i < other.GamesWithTiles.Length; i++)
            {
                GamesWithTiles[i] = other.GamesWithTiles[i];
            }

            TilesPlaced = other.TilesPlaced;
            BoughtTiles = other.BoughtTiles;
            GoldEarned = other.GoldEarned;
            LargestAreaBuilt = other.LargestAreaBuilt;
        }
    }
}
