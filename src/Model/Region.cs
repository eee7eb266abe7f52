/*
 * Region record holding an id, a landscape type, an int array LandscapeObjects, an open edge count
 * and a list of tile ids, with deep copying and value comparison. The copy constructor gives the
 * new region its own array and list, so editing one region never changes the other. IsIdentical
 * compares every field by value instead of by reference.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public class Region
    {
        public int Id { get; set; }
        public LandscapeType LandscapeType { get; set; }
        public int[] LandscapeObjects { get; set; }
        public int OpenEdges { get; set; }
        public List<int> TileIds { get; set; }

        /// <summary>
        /// Leaves LandscapeObjects and TileIds null, so copying or comparing such a region throws
        /// NullReferenceException.
        /// </summary>
        public Region()
        {

        }

        public Region(Region other)
        {
            Id = other.Id;
            LandscapeType = other.LandscapeType;

            LandscapeObjects = new int[other.LandscapeObjects.Length];
            for (int i = 0; i < other.LandscapeObjects.Length; i++)
            {
                LandscapeObjects[i] = other.LandscapeObjects[i];
            }

            OpenEdges = other.OpenEdges;
            TileIds = new List<int>(other.TileIds);
        }

        public bool IsIdentical(Region other)
        {
            if (Id != other.Id)
                return false;

            if (LandscapeType != other.LandscapeType)
                return false;

            if (OpenEdges != other.OpenEdges)
                return false;

            if (LandscapeObjects.Length != other.LandscapeObjects.Length)
                return false;

            for (int i = 0; i < LandscapeObjects.Length; i++)
            {
                if (LandscapeObjects[i] != other.LandscapeObjects[i])
                    return false;
            }

            // Order matters here: tile lists [1, 2] and [2, 1] do not count as identical.
            if (TileIds.Count != other.TileIds.Count)
                return false;

            for (int i = 0; i < TileIds.Count; i++)
            {
                if (TileIds[i] != other.TileIds[i])
                    return false;
            }

            return true;
        }

        public bool IsComplete()
        {
            // Only exactly zero counts as complete, so a negative OpenEdges value is not complete.
            return OpenEdges == 0;
        }
    }
}
