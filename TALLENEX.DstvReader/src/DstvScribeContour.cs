using System.Collections.Generic;
using TALLENEX.StruCam;

namespace TALLENEX.DstvReader
{
    /// <summary>
    /// A scribe mark of a DSTV part file: its face and its points in order.
    /// </summary>
    public class DstvScribeContour
    {
        private Face mFace;
        private List<DstvScribePoint> mMarkPoint = new List<DstvScribePoint>();

        /// <summary>
        /// Face the mark is on.
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// Points of the mark; the radius of a point bends the edge to the next one.
        /// </summary>
        public List<DstvScribePoint> MarkPoint
        {
            get { return mMarkPoint; }
        }
    }

    /// <summary>
    /// One point of a DSTV scribe mark. A radius other than 0 makes the edge to the next point an
    /// arc: negative clockwise, positive anticlockwise.
    /// </summary>
    public class DstvScribePoint
    {
        private Face mFace;
        private DimensionReference mDimensionReference;
        private double mX;
        private double mY;
        private double mRadius;

        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        public DimensionReference DimensionReference
        {
            get { return mDimensionReference; }
            set { mDimensionReference = value; }
        }

        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        public double Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }
    }
}
