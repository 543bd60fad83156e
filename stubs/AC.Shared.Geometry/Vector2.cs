// Stand-in for the maker's geometry library (AC.Shared.Geometry), which no registry serves:
// a two-dimensional point or vector, with the members this code base calls.
using System;

namespace AC.Shared.Geometry
{
    [Serializable]
    public class Vector2
    {
        private double mX;
        private double mY;

        public Vector2(double x, double y)
        {
            mX = x;
            mY = y;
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

        /// <summary>
        /// Hands out both coordinates at once.
        /// </summary>
        public void Get(out double x, out double y)
        {
            x = mX;
            y = mY;
        }
    }
}
