/*
 * Defines three serializable request messages, each carrying a player Guid and the request's own
 * fields. Every constructor sets MessageType to the class's full type name, e.g.
 * "garvoVo.Logic.IXS.Messages.Messages.RequestPlaceTileMessage", so a receiver can tell the kinds
 * apart. No constructor assigns GameId or MessageID; they stay Guid.Empty until the caller sets
 * them.
 */
namespace garvoVo.Logic.IXS.Messages.Messages
{
    [System.Serializable]
    public class RequestPlaceTileMessage : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        /// <summary>
        /// The parameterless constructor still stamps MessageType, so an instance built empty (for
        /// example by a serializer) carries the right tag. Its other properties keep defaults:
        /// Guid.Empty and 0.
        /// </summary>
        public RequestPlaceTileMessage()
        {
            MessageType = typeof(RequestPlaceTileMessage).ToString();
        }

        /// <summary>
        /// Values are stored as given, with no range check on the position, tile or orientation
        /// numbers.
        /// </summary>
        public RequestPlaceTileMessage(System.Guid playerId, int tileId, int xPos, int yPos, int orientation)
        {
            MessageType = typeof(RequestPlaceTileMessage).ToString();
            PlayerId = playerId;
            TileId = tileId;
            XPos = xPos;
            YPos = yPos;
            Orientation = orientation;
        }

        public int Orientation { get; set; }

        public int YPos { get; set; }

        public int XPos { get; set; }

        public int TileId { get; set; }

        public System.Guid PlayerId { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }

    [System.Serializable]
    public class RequestPurchaseMessage : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public RequestPurchaseMessage()
        {
            MessageType = typeof(RequestPurchaseMessage).ToString();
        }

        /// <summary>
        /// PlayerId and FromPlayer are two separate Guids, and either can be left as Guid.Empty.
        /// </summary>
        public RequestPurchaseMessage(System.Guid playerId, System.Guid fromPlayer, int tileIndex)
        {
            MessageType = typeof(RequestPurchaseMessage).ToString();
            PlayerId = playerId;
            FromPlayer = fromPlayer;
            TileIndex = tileIndex;
        }
        public System.Guid PlayerId { get; set; }
        public System.Guid FromPlayer { get; set; }

        public int TileIndex { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }

    [System.Serializable]
    public class RequestSetPriceMessage : garvoVo.Logic.Base.garvoVoMessaging.garvoVoMessageBase
    {
        public RequestSetPriceMessage()
        {
            MessageType = typeof(RequestSetPriceMessage).ToString();
        }

        /// <summary>
        /// The list is kept by reference, not copied, so later changes to the caller's list show up
        /// in Prices; a null list is stored as null.
        /// </summary>
        public RequestSetPriceMessage(System.Guid playerId, System.Collections.Generic.List<int> prices)
        {
            MessageType = typeof(RequestSetPriceMessage).ToString();
            PlayerId = playerId;
            Prices = prices;
        }

        public System.Collections.Generic.List<int> Prices { get; set; }

        public System.Guid PlayerId { get; set; }

        public override string MessageType { get; set; }
        public override System.Guid GameId { get; set; }
        public override System.Guid MessageID { get; set; }
    }
}
