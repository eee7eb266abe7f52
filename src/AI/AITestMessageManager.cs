/*
 * Implements the same message-manager interface as AIMessageManager but drives no player. Every
 * Display and Interaction method is empty, including DisplayAIThinking, so game events and prompts
 * for input are dropped silently. Only the Request methods and RequestUndo do work: they forward
 * to GameLogicController with the shared game, and the move requests also pass this manager. game
 * must be assigned first, because every forwarding call passes it unchecked.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.IXS.Model;
using garvoVo.BaseLogic.BaseController;
using garvoVo.Logic.IXS.Controller;


namespace garvoVo.Logic.IXS.AI
{
    public class AITestMessageManager : IIXSMessageManager
    {
        #region IIXSMessageManager Members

        /// <summary>
        /// The game that every Request call forwards; it is null until assigned, and nothing here
        /// checks it.
        /// </summary>
        public Model.Game game
        {
            get;
            set;
        }

        #endregion

        #region IMessageManagerBase Members

        /// <summary>
        /// Display notifications down to DisplayDiscardUnplacableTile are accepted and ignored, so
        /// the game logic can report events without this manager reacting.
        /// </summary>
        public void DisplayPlacedTile(Guid playerId, int tileId, int xPos, int yPos, int orientation)
        {
        }

        public void DisplayVictory(List<Guid> scoreorder)
        {
        }

        public void DisplayIncome(Guid playerId, int totalincome, int newgold)
        {
        }
        public void DisplayPlayerTurnEnded(Guid playerId)
        {
        }
        public void DisplayTilePurchased(Guid buyingplayerId, Guid fromplayerId, int pieceId, int cost)
        {
        }
        public void DisplayTileSaved(Guid playerId, int tileId)
        {
        }
        public void DisplayDraftedTiles(Guid playerId, List<int> tiles)
        {
        }
        public void DisplayFocusPlayer(Guid playerId, int round, GamePhase phase)
        {
        }
        public void DisplaySetTilePrices(Guid playerId, List<int> prices)
        {
        }
        public void DisplayDiscardedTile(Guid playerId, int discardTileId)
        {
        }
        public void DisplayTileConnectedByRoadToCaslte(Guid playerId, int tileId, int coordinateX, int coordinateY)
        {
        }
        public void DisplayPlayerIncomeIncreased(Guid playerId, int byamount, int newamount)
        {
        }
        public void DisplayAddedLandscapeObjects(Guid playerId, List<int> newObjects)
        {
        }
        public void DisplayCompletedRegion(Guid playerId, int regionid)
        {
        }
        public void DisplayEvaluatingScoringCard(int scoringcardIndex)
        {
        }
        public void DisplayTileSquareScore(Guid playerId, int topleftindex, int toprightindex, int bottomleftindex, int bottomrightindex, int score)
        {
        }
        public void DisplayRegionScore(Guid playerId, int regionId, int score)
        {
        }
        public void DisplayScrollScoring(Guid playerId, int regionId, int fieldId, bool doubled)
        {
        }
        public void DisplayBroochFarmLighthouseSetScore(Guid playerId, int score)
        {
        }
        public void DisplayEarnScorePerRessources(Guid playerId, LandscapeObjectType ressourcetype, int ressourceamount, int score, bool isScroll)
        {
        }
        public void DisplayBrochsOnMountainsScore(Guid playerId, int regionId, int score)
        {
        }
      
        public void DisplayEarnScoreForMostRessources(Guid playerId, int rank, int score)
        {
        }
        public void DisplayFarmAnimalScoring(Guid playerId, int scoreforfarm, List<int> fieldindexes)
        {
        }
        public void DisplayCattleOnCastleRoadScore(Guid playerId, int tileId, int score)
        {
        }
        public void DisplayCastleRoadScore(Guid playerId, int tileId, int score)
        {
        }
        public void DisplayEarnScoreForShipLighthouseRegion(Guid playerId, int regionId, int score)
        {
        }
        public void DisplayScoreForVerticalLine(Guid playerId, List<int> tileIds, int score)
        {
        }
        public void DisplayLargestSeaScore(Guid playerId, int regiondId, int score)
        {
        }
        public void DisplayGoldToScoreEndgame(Guid playerId, int score)
        {
        }
        public void DisplayDiscardUnplacableTile(Guid playerId, int tileId)
        {
        }

        /// <summary>
        /// Interaction prompts are ignored as well, and there is no Ai property, so when the logic
        /// asks this manager for a decision nothing in this class answers.
        /// </summary>
        public void InteractionSetPricePhase(Guid playerId)
        {
        }
        public void InteractionPurchasingPhase(Guid playerId, bool reload)
        {
        }
        public void InteractionEndTurn(Guid playerId)
        {
        }
        public void InteractionConstructionPhase(Guid playerId, List<int> tilesToPlace, bool reload)
        {
        }
        public void InteractionPlayerTurn(Guid PlayerId)
        {
        }
        /// <summary>
        /// Forwards an end-turn request for playerId together with the game and this manager; any
        /// result or rejection is left to GameLogicController.
        /// </summary>
        public void RequestEndTurn(Guid playerId)
        {
            GameLogicController.RequestEndTurn(game, playerId, this);
        }
        /// <summary>
        /// Passes the placement through unchanged; the coordinates and the orientation are not
        /// validated here.
        /// </summary>
        public void RequestPlaceTile(Guid playerId, int tileId, int xPos, int yPos, int orientation)
        {
            GameLogicController.RequestPlaceTile(game, playerId, this, tileId, xPos, yPos, orientation);
        }
        /// <summary>
        /// Arguments reach GameLogicController in the order game, playerId, this manager,
        /// fromPlayer, tileIndex; nothing is checked here.
        /// </summary>
        public void RequestPurchase(Guid playerId, Guid fromPlayer, int tileIndex)
        {
            GameLogicController.RequestPurchase(game, playerId, this, fromPlayer, tileIndex);
        }
        /// <summary>
        /// The prices list is handed over as it is, with no checks on its length or values.
        /// </summary>
        public void RequestSetPrice(Guid playerId, List<int> prices)
        {
            GameLogicController.RequestSetPrice(game, playerId, this, prices);
        }

        public void DisplayAITakeOver(Guid userId)
        {
        }
        /// <summary>
        /// Unlike the other requests, the undo passes only the game, with no player or manager.
        /// </summary>
        public void RequestUndo()
        {
            GameLogicController.RequestUndo(game);
        }
        /// <summary>
        /// Empty here, whereas AIMessageManager prints the same message to the console.
        /// </summary>
        public void DisplayAIThinking(string message)
        {
        }

        #endregion
    }
}
