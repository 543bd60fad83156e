/*
 * Holds a piece's cross-section outline for the CAM file: a thickness, a direction and an ordered
 * list of vertices. Each vertex carries its coordinates and radius, and also the codes, origins,
 * directions and boundaries of the face that starts at it. Both classes only store values and
 * check nothing. Callers fill a profile by adding vertices to the list that Vertices returns.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// The cross-section outline of a piece, written as the CAM file's shape profile.
    /// </summary>
    [Serializable]
    public class ShapeProfile
    {
        private double mThickness;
        private int mDirection;
        /// <summary>
        /// Created with the object and never replaced, because there is no setter. Vertices
        /// therefore never returns null, and every caller shares this one list.
        /// </summary>
        private List<ShapeProfileVertex> mVertices = new List<ShapeProfileVertex>();

        public double Thickness
        {
            get { return mThickness; }
            set { mThickness = value; }
        }

        public int Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        public List<ShapeProfileVertex> Vertices
        {
            get { return mVertices; }
        }

        /// <summary>
        /// Always equals the list's current count, so it tracks every add and remove made through
        /// Vertices without any separate bookkeeping.
        /// </summary>
        public int NumberOfVertices
        {
            get { return mVertices.Count; }
        }
    }

    /// <summary>
    /// One vertex of a shape profile with the data of the face that starts there.
    /// </summary>
    [Serializable]
    public class ShapeProfileVertex
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
        public string ContourFaceCode { get; set; }
        public string HoleFaceCode { get; set; }
        public double ContourYOriginX { get; set; }
        public double ContourYOriginY { get; set; }
        public double ContourYDirectionX { get; set; }
        public double ContourYDirectionY { get; set; }
        public double HoleYOriginX { get; set; }
        public double HoleYOriginY { get; set; }
        public int HoleYDirection { get; set; }
        public int CentreOrigin { get; set; }
        public double PlateThickness { get; set; }
        public double MinYBoundary { get; set; }
        public double MaxYBoundary { get; set; }
        public double SideBoundary { get; set; }
    }
}
