/*
 * Describes one landscape tile: landscape types, jagged arrays of road flags and object counts,
 * neighbor and region ids, an optional bonus action, a coordinate, an orientation and a castle
 * connection flag. The copy constructor rebuilds every array so a copy can be changed on its own,
 * and TilesIdentical compares two tiles field by field for Game.ValidateGameTilesIdentical. The
 * remaining methods count objects or test the fifth landscape entry against the first four.
 */
using System;
using garvoVo.Logic.IXS.Model.Actions;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class LandscapeTile
    {
        public int Id { get; set; }
        /// <summary>
        /// hasCentralRegion and TilesIdentical read entries 0 to 4, so this array, and RegionIds
        /// for TilesIdentical, needs at least five entries.
        /// </summary>
        public LandscapeType[] LandscapeTypes { get; set; }
        public bool[][] Roads { get; set; }
        public int[][] LandscapeObjects { get; set; }

        public IXSActionBase BonusScore { get; set; }

        public int[] NeighborIds { get; set; }
        public Coordinate Coordinate { get; set; }
        public int[] RegionIds { get; set; }
        public bool ConnectedToCastle { get; set; }

        public int Orientation { get; set; }

        public LandscapeTile()
        {

        }

        /// <summary>
        /// Copies each array element by element into new arrays, so changing the copy's roads,
        /// objects, neighbors or regions leaves other unchanged. Every array on other must be
        /// non-null, since each Length is read without a check.
        /// </summary>
        public LandscapeTile(LandscapeTile other)
        {
            Id = other.Id;
            LandscapeTypes = new LandscapeType[other.LandscapeTypes.Length];
            for (int i = 0; i < other.LandscapeTypes.Length; i++)
            {
                LandscapeTypes[i] = other.LandscapeTypes[i];
            }

            Roads = new bool[other.Roads.Length][];
            for (int i = 0; i < other.Roads.Length; i++)
            {
                Roads[i] = new bool[other.Roads[i].Length];
                for (int j = 0; j < other.Roads[i].Length; j++)
                {
                    Roads[i][j] = other.Roads[i][j];
                }
            }

            LandscapeObjects = new int[other.LandscapeObjects.Length][];
            for (int i = 0; i < other.LandscapeObjects.Length; i++)
            {
                LandscapeObjects[i] = new int[other.LandscapeObjects[i].Length];
                for (int j = 0; j < other.LandscapeObjects[i].Length; j++)
                {
                    LandscapeObjects[i][j] = other.LandscapeObjects[i][j];
                }
            }

            // BonusScore is assigned as is, not rebuilt; when other has none, the copy keeps null.
            if (other.BonusScore != null)
            {
                BonusScore = other.BonusScore;
            }

            NeighborIds = new int[other.NeighborIds.Length];
            for (int i = 0; i < other.NeighborIds.Length; i++)
            {
                NeighborIds[i] = other.NeighborIds[i];
            }

            // A null Coordinate stays null; otherwise a new Coordinate with the same X and Y is
            // made.
            if (other.Coordinate != null)
            {
                Coordinate = new Coordinate(other.Coordinate.X, other.Coordinate.Y);
            }

            RegionIds = new int[other.RegionIds.Length];
            for (int i = 0; i < other.RegionIds.Length; i++)
            {
                RegionIds[i] = other.RegionIds[i];
            }

            ConnectedToCastle = other.ConnectedToCastle;

            Orientation = other.Orientation;
        }


        /// <summary>
        /// Sums, over every inner array of LandscapeObjects, the entry at the index of type.
        /// Example: [[0, 2], [1, 1]] with a type of value 1 gives 2 + 1 = 3. Each inner array must
        /// be longer than that index.
        /// </summary>
        public int GetAllLandscapeObjects(LandscapeObjectType type)
        {
            var count = 0;
            foreach (var quarter in LandscapeObjects)
            {
                count += quarter[(int)type];
            }

            return count;
        }

        /// <summary>
        /// Returns true at the first positive count; zero or negative counts everywhere, or an
        /// empty array, give false.
        /// </summary>
        public bool AnyLandscapeObjects()
        {
            foreach (var quarter in LandscapeObjects)
            {
                foreach (var i in quarter)
                {
                    if (i > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only when entry 4 differs from each of entries 0 to 3. Example: types [F, F, W, F,
        /// M] give true, while [F, F, W, F, W] give false because entry 4 matches entry 2.
        /// </summary>
        public bool hasCentralRegion()
        {
            return LandscapeTypes[4] != LandscapeTypes[0] && LandscapeTypes[4] != LandscapeTypes[1] &&
                   LandscapeTypes[4] != LandscapeTypes[2] && LandscapeTypes[4] != LandscapeTypes[3];
        }

        /// <summary>
        /// Returns false at the first difference. Loops run over this tile's array lengths, so
        /// other needs arrays at least as long; BonusScore is not compared.
        /// </summary>
        public bool TilesIdentical(LandscapeTile other)
        {
            if (Id != other.Id)
                return false;

            for (int i = 0; i < 5; i++)
            {
                if (LandscapeTypes[i] != other.LandscapeTypes[i])
                    return false;
                if (RegionIds[i] != other.RegionIds[i])
                    return false;
            }

            for (int i = 0; i < Roads.Length; i++)
            {
                for (int j = 0; j < Roads[i].Length; j++)
                {
                    if (Roads[i][j] != other.Roads[i][j])
                        return false;
                }
            }

            for (int i = 0; i < LandscapeObjects.Length; i++)
            {
                for (int j = 0; j < LandscapeObjects[i].Length; j++)
                {
                    if (LandscapeObjects[i][j] != other.LandscapeObjects[i][j])
                        return false;
                }
            }

            for (int i = 0; i < NeighborIds.Length; i++)
            {
                if (NeighborIds[i] != other.NeighborIds[i])
                    return false;
            }

            // Exactly one null coordinate means the tiles differ; two nulls pass both checks.
            if ((Coordinate == null) ^ (other.Coordinate == null))
                return false;

            if (Coordinate != null && other.Coordinate != null && (Coordinate.X != other.Coordinate.X || Coordinate.Y != other.Coordinate.Y))
                return false;

            if (ConnectedToCastle != other.ConnectedToCastle)
                return false;

            // Orientation counts only when this tile has a coordinate; two tiles without one match
            // whatever their orientations.
            if (Coordinate != null && Orientation != other.Orientation)
                return false;

            return true;
        }
    }
}
