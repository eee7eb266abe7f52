/*
 * Action of type ConstructionPhaseResolve carrying many collections, mostly dictionaries keyed by
 * Guid, plus an int region id and two tile lists. The constructor only sets Type, so every
 * collection stays null until a caller fills it.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class ConstructionPhaseResolveAction : IXSActionBase
    {
        public int OldNextRegionId { get; set; }
        public Dictionary<Guid, List<int>> OldTilesToPlace { get; set; }
        public Dictionary<Guid, Dictionary<int, Region>> OldRegions { get; set; }
        public Dictionary<Guid, List<IXSActionBase>> OldScoringActions { get; set; }
        public Dictionary<Guid, List<int>> OldTileLists { get; set; }
        public Dictionary<Guid, List<byte>> OldTiles { get; set; }
        public Dictionary<Guid, int> OldWhiskyIncome { get; set; }
        public Dictionary<Guid, List<int>> OldWhiskyTiles { get; set; }
        public List<int> TilesToReset { get; set; }
        /// <summary>
        /// This is a list of pairs rather than a dictionary, so the same int may appear more than
        /// once and the order is kept.
        /// </summary>
        public Dictionary<Guid, List<KeyValuePair<int, byte>>> OldPlacementOrders { get; set; }
        public Dictionary<Guid, int[]> OldLandscapeObjects { get; set; }
        public List<LandscapeTile> OldTilesToRevert { get; set; }

        public ConstructionPhaseResolveAction()
        {
            Type = ActionType.ConstructionPhaseResolve;
        }
    }
}
