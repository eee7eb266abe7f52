/*
 * Unlock calls for five achievements, each taking the user's Guid.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    public interface IIXSAchievementsManager
    {
        void UnlockNoob(Guid userid);
        void UnlockDavidGoliath(Guid userid);
        void UnlockClanLegend(Guid userid);
        void UnlockChieftain(Guid userid);
        void UnlockLandlord(Guid userid);
    }
}
