/*
 * Writes a player's due time into game.MetaGameInfos.PlayerDueTimes, either one TimeForTurn after
 * the current UTC time or DateTime.MaxValue. The dictionary must not be null, and the indexer adds
 * the entry or overwrites an existing one.
 */
using System;
using garvoVo.Logic.IXS.Model;

namespace garvoVo.Logic.IXS.Tools
{
    public static class TurnTimeHelper
    {
        public static void SetPlayerDueTime(Game game, Guid playerId)
        {
            game.MetaGameInfos.PlayerDueTimes[playerId] = DateTime.UtcNow + game.MetaGameInfos.TimeForTurn;
        }

        public static void SetPlayerTimeQuota(Game game, Guid playerId)
        {
            game.MetaGameInfos.PlayerDueTimes[playerId] = DateTime.MaxValue;
        }
    }
}
