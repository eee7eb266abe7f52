// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;

namespace garvoVo.BaseLogic.Tools
{
    [Serializable]
    public class CoreClrRandom
    {
        private readonly Random random;

        public CoreClrRandom(int seed)
        {
            random = new Random(seed);
        }

        public int Next(int maxValue)
        {
            return random.Next(maxValue);
        }
    }
}
