/*
 * Three serializable request messages, each deriving from garvoVoMessageBase and overriding its
 * three abstract properties as plain auto-properties. Both constructors of each class set
 * MessageType to the namespace-qualified class name from typeof(...).ToString(), so a message
 * built either way carries the same type string. The parameterless constructors leave the payload
 * for callers to fill through setters. No constructor sets GameId or MessageID, so both stay
 * Guid.Empty until a caller assigns them.
 */
namespace garvoVo.Logic.IXS.Messages.Signals
{
    [System.Serializable]
    public class RequestCompletePlacementSignal : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public RequestCompletePlacementSignal()
        {
            MessageType = typeof(RequestCompletePlacementSignal).ToString();
        }

        public RequestCompletePlacementSignal(int tileId, int xPos, int yPos, int orientation)
        {
            // Gives the same string as the parameterless constructor, for example
            // "garvoVo.Logic.IXS.Messages.Signals.RequestCompletePlacementSignal".
            MessageType = typeof(RequestCompletePlacementSignal).ToString();
            TileId = tileId;
            XPos = xPos;
            YPos = yPos;
            Orientation = orientation;
        }

        public int TileId { get; set; }

        public int XPos { get; set; }

        public int YPos { get; set; }

        public int Orientation { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }

    [System.Serializable]
    public class RequestPurchaseSignal : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public RequestPurchaseSignal()
        {
            MessageType = typeof(RequestPurchaseSignal).ToString();
        }

        public RequestPurchaseSignal(System.Guid fromplayerId, int pieceId)
        {
            MessageType = typeof(RequestPurchaseSignal).ToString();
            FromplayerId = fromplayerId;
            PieceId = pieceId;
        }

        public System.Guid FromplayerId { get; set; }

        public int PieceId { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }

    [System.Serializable]
    public class RequestSetPriceSignal : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public RequestSetPriceSignal()
        {
            MessageType = typeof(RequestSetPriceSignal).ToString();
        }

        public RequestSetPriceSignal(System.Collections.Generic.List<int> prices)
        {
            MessageType = typeof(RequestSetPriceSignal).ToString();
            // Stores the caller's list itself, not a copy, so later changes to that list show up
            // in this message.
            Prices = prices;
        }

        public System.Collections.Generic.List<int> Prices { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }
}
