/*
 * The interface's members fall into Display, Interaction and Request groups. The AIs here call
 * only the Request ones, passing their chosen move. IXSBaseAI.RequestAppropriateAction picks among
 * RequestSetPrice, RequestPurchase and RequestPlaceTile by game phase, and the construction choice
 * may be a discard.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseController;

namespace garvoVo.Logic.IXS.Model
{
    public interface IIXSMessageManager : IMessageManagerBase
    {
        void DisplayAITakeOver(Guid userId);
        void DisplayPlacedTile(Guid playerId, int tileId, int xPos, int yPos, int orientation);
        void DisplayVictory(List<Guid> scoreorder);
        void DisplayIncome(Guid playerId, int totalincome, int newgold);
        void DisplayPlayerTurnEnded(Guid playerId);
        void DisplayTilePurchased(Guid buyingplayerId, Guid fromplayerId, int pieceId, int cost);
        void DisplayTileSaved(Guid playerId, int tileId);
        void DisplayDraftedTiles(Guid playerId, List<int> tiles);
        void DisplayFocusPlayer(Guid playerId, int round, GamePhase phase);
        void DisplaySetTilePrices(Guid playerId, List<int> prices);
        void DisplayDiscardedTile(Guid playerId, int discardTileId);
        void DisplayTileConnectedByRoadToCaslte(Guid playerId, int tileId, int coordinateX, int coordinateY);
        void DisplayPlayerIncomeIncreased(Guid playerId, int byamount, int newamount);
        void DisplayAddedLandscapeObjects(Guid playerId, List<int> newObjects);
        void DisplayCompletedRegion(Guid playerId, int regionid);
        void DisplayEvaluatingScoringCard(int scoringcardIndex);
        void DisplayTileSquareScore(Guid playerId, int topleftindex, int toprightindex, int bottomleftindex, int bottomrightindex, int score);
        void DisplayRegionScore(Guid playerId, int regionId, int score);
        void DisplayScrollScoring(Guid playerId, int regionId, int fieldId, bool doubled);
        void DisplayBroochFarmLighthouseSetScore(Guid playerId, int score);
        void DisplayEarnScorePerRessources(Guid playerId, LandscapeObjectType ressourcetype, int ressourceamount, int score, bool isScroll);
        void DisplayBrochsOnMountainsScore(Guid playerId, int regionId, int score);
        void DisplayEarnScoreForMostRessources(Guid playerId, int rank, int score);
        void DisplayFarmAnimalScoring(Guid playerId, int scoreforfarm, List<int> fieldindexes);
        void DisplayCattleOnCastleRoadScore(Guid playerId, int tileId, int score);
        void DisplayCastleRoadScore(Guid playerId, int tileId, int score);
        void DisplayEarnScoreForShipLighthouseRegion(Guid playerId, int regionId, int score);
        void DisplayScoreForVerticalLine(Guid playerId, List<int> tileIds, int score);
        void DisplayLargestSeaScore(Guid playerId, int regiondId, int score);
        void DisplayGoldToScoreEndgame(Guid playerId, int score);
        void DisplayAIThinking(string message);
        void DisplayDiscardUnplacableTile(Guid playerId, int tileId);
        void InteractionSetPricePhase(Guid playerId);
        void InteractionPurchasingPhase(Guid playerId, bool reload);
        void InteractionEndTurn(Guid playerId);
        void InteractionConstructionPhase(Guid playerId, List<int> tilesToPlace, bool reload);
        void InteractionPlayerTurn(Guid PlayerId);
        /// <summary>
        /// The AIs send this from DoEndTurn without any check.
        /// </summary>
        void RequestEndTurn(Guid playerId);
        /// <summary>
        /// The AIs pass -1 for both coordinates to discard a tile that fits nowhere.
        /// </summary>
        void RequestPlaceTile(Guid playerId, int tileId, int xPos, int yPos, int orientation);
        /// <summary>
        /// The AIs pass a tile id from the owner's AvailableTiles here, and Guid.Empty with -1 to
        /// buy nothing.
        /// </summary>
        void RequestPurchase(Guid playerId, Guid fromPlayer, int tileIndex);
        /// <summary>
        /// The AIs send three prices in tile order, with -1 at the tile left unpriced.
        /// </summary>
        void RequestSetPrice(Guid playerId, List<int> prices);
        /// <summary>
        /// IXSTestAI calls this right after each trial request.
        /// </summary>
        void RequestUndo();
    }
}
