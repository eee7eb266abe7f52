/*
 * Stores one player's state: identity and score, statistics, landscape object counts, tile
 * collections, regions keyed by id, gold and income, warrior, merchant and herald positions,
 * wanderer values, bonus orders and tile placement orders. ValueCopy writes all of it into another
 * Player with new collections and new Region and Statistics objects, and the copy constructor runs
 * it. The two Validate methods throw when another Player's regions or tile list differ from this
 * one's.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.IXS.Model.Actions;
using System.Linq;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable()]
    public class Player : IBasePlayer<Player, Statistics>, IBasePlayerBase
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public float Score { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// Game.GetNextAwaitingId reads this flag to put human players ahead of AI ones.
        /// </summary>
        public bool IsAI { get; set; }
        public bool DroppedOut { get; set; }

        /// <summary>
        /// Returns Stats through the IGameStatistics interface; it can be null.
        /// </summary>
        public IGameStatistics BaseStatistics()
        {
            return Stats;
        }

        public Statistics Stats { get; set; }

        public int[] LandscapeObjects { get; set; }

        public byte[] Tiles { get; set; }

        public List<int> WhiskyTiles { get; set; }

        public List<int> TileList { get; set; }
        public List<IXSActionBase> RoundScoringActions { get; set; }
        
        public Dictionary<int, Region> Regions { get; set; }
        public int Gold { get; set; }
        public int WhiskyIncome { get; set; }

        public List<int> AvailableTiles { get; set; }

        public List<int> TilePrices { get; set; }

        public List<int> TilesToPlace { get; set; }
        public int AxeIndex { get; set; }

        public int WandererTileId { get; set; }

        public int WandererReach { get; set; }

        public int WarriorPosition { get; set; }
       
        public int MerchantPosition { get; set; }
       
        public int HeraldPosition { get; set; }

        public int MaxWandererActions { get; set; }

        public int WandererActionsLeft { get; set; }

        public int[] BonusOneOrder { get; set; }

        public int[] BonusTwoOrder { get; set; }

        public int[] BonusThreeOrder { get; set; }

        public List<WandererAbilities> WandererAbilities { get; set; }

        public int AdditionalGoldIncome { get; set; }

        public int AdditionalScoreIncome { get; set; }

        public List<KeyValuePair<int, byte>> TilePlacementOrders { get; set; }
        public void ValueCopy(Player copy)
        {
            copy.Id = Id;
            copy.Name = Name;
            copy.Score = Score;
            copy.ImageUrl = ImageUrl;
            copy.IsAI = IsAI;
            copy.DroppedOut = DroppedOut;

            // A null Stats on the source still gives the copy a fresh Statistics object, so
            // copy.Stats is never null afterwards.
            if (Stats != null)
            {
                copy.Stats = new Statistics(Stats);
            }
            else
            {
                copy.Stats = new Statistics();
            }

            // These arrays and lists are read without null checks, so each must be set on the
            // source; ToArray and the List constructor give the copy its own storage.
            copy.LandscapeObjects = LandscapeObjects.ToArray();
            copy.Tiles = Tiles.ToArray();
            copy.WhiskyTiles = new List<int>(WhiskyTiles);
            copy.TileList = new List<int>(TileList);
            copy.RoundScoringActions = new List<IXSActionBase>(RoundScoringActions);

            // Each Region is rebuilt through its copy constructor, so region changes on the copy
            // stay there.
            copy.Regions = new Dictionary<int, Region>();
            foreach (var pair in Regions)
            {
                copy.Regions[pair.Key] = new Region(pair.Value);
            }
            copy.Gold = Gold;
            copy.WhiskyIncome = WhiskyIncome;

            copy.AvailableTiles = new List<int>(AvailableTiles);
            copy.TilePrices = new List<int>(TilePrices);
            copy.TilesToPlace = new List<int>(TilesToPlace);
            copy.AxeIndex = this.AxeIndex;

            copy.WandererTileId = WandererTileId;
            copy.WandererReach = WandererReach;
            copy.WarriorPosition = WarriorPosition;
            copy.MerchantPosition = MerchantPosition;
            copy.HeraldPosition = HeraldPosition;
            copy.MaxWandererActions = MaxWandererActions;
            copy.WandererActionsLeft = WandererActionsLeft;
            copy.BonusOneOrder = BonusOneOrder.ToArray();
            copy.BonusTwoOrder = BonusTwoOrder.ToArray();
            copy.BonusThreeOrder = BonusThreeOrder.ToArray();
            copy.WandererAbilities = new List<WandererAbilities>(WandererAbilities);
            copy.AdditionalGoldIncome = AdditionalGoldIncome;
            copy.AdditionalScoreIncome = AdditionalScoreIncome;

            // KeyValuePair is a struct, so the new list holds its own copies of each int and byte
            // pair.
            copy.TilePlacementOrders = new List<KeyValuePair<int, byte>>(TilePlacementOrders);
        }

        /// <summary>
        /// Throws a plain Exception when the region counts differ, a key of this player is missing
        /// in other, or Region.IsIdentical reports a difference.
        /// </summary>
        public void ValidateRegionsIdentical(Player other)
        {
            if (Regions.Count != other.Regions.Count)
                throw new Exception();

            foreach (var pair in Regions)
            {
                Region otherRegion;
                if (!other.Regions.TryGetValue(pair.Key, out otherRegion))
                    throw new Exception();
                if (!otherRegion.IsIdentical(pair.Value))
                    throw new Exception();
            }
        }

        /// <summary>
        /// The tile lists must match in length and order. Example: [3, 5] against [5, 3] throws at
        /// index 0.
        /// </summary>
        public void ValidateTilesIdentical(Player other)
        {
            if (TileList.Count != other.TileList.Count)
                throw new Exception();

            for (int i = 0; i < TileList.Count; i++)
            {
                if (TileList[i] != other.TileList[i])
                    throw new Exception();
            }
        }

        /// <summary>
        /// Fills this new player from other by running ValueCopy.
        /// </summary>
        public Player(Player other)
        {
            other.ValueCopy(this);
        }

        public Player()
        {

        }
    }
}
