// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Tools;

namespace garvoVo.BaseLogic.BaseController
{
    public abstract class GameLogicControllerBase<TGame, TPlayer, TStats>
    {
        public abstract TGame CreateNewGame(CustomGameDescription gd);

        public abstract IAdditionalGameData GetAdditionalGameData(TGame game);

        public abstract Dictionary<Guid, int> GetCurrentGamePosition(TGame game);

        public abstract void SetCasualAIPlayers<TMessageManager>(TGame game, List<Guid> Ais, TMessageManager mm);

        public abstract void StartGame(TGame game, IMessageManagerBase messageManager);

        public abstract void RunServerAI<TMessageManager>(TGame game, TMessageManager mm, IBaseAi ai);

        public abstract IBaseAi CreateServerAI(TGame game);

        public abstract IBaseGameBase CreateNewGame(IAdditionalGameData additionalGameData);

        public abstract ServerMessageManagerBase CreateServerMessageManager(IBaseGameBase game, List<Guid> receivers);

        public abstract IReloadMessageManager CreateReloadMessageManager(IBaseGameBase game);

        public abstract IMessageManagerBase CreateDummyMessageManager();

        public abstract KeyValuePair<IBaseGameBase, IAdditionalGameData> CreateRankedGame(List<MatchMakingQueueRequest> requests, IAdditionalGameData additionalGameData);

        public abstract IAdditionalGameData ValidateAndPopulateAdditionalDataForCustomGame(Guid descCreator, IAdditionalGameData descAdditionalGameData, List<string> durableiaps);

        public abstract IAdditionalGameData FinalizeAdditionalDataForCustomGame(IBaseGameBase game, IAdditionalGameData descAdditionalGameData);

        public abstract void SurrenderExecuteOnServer(IBaseGameBase game, Guid surrenderid, ServerMessageManagerBase serverMessageManager);

        public abstract void InteractWithGameBecauseOfDueTimeExecuteOnServer(IBaseGameBase game, Guid callingPlayer, ServerMessageManagerBase serverMessageManager);

        public abstract void IAITakeOver(IBaseGameBase game, Guid userId, IMessageManagerBase mm);

        public abstract TypeSwitch CreateServerEndTurnTypeSwitch<TMessageManager>(TGame game, Guid garvoVoAccountId, TMessageManager msgman);

        public abstract void ServerEndTurn<TMessageManager>(TGame game, Guid playerId, TMessageManager messageManager);
    }
}
