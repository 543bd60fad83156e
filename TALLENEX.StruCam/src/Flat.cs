/*
 * A flat bar size given by width and thickness. Sizes order by width, then by thickness, and
 * values within 0.01 of each other count as equal.
 */
using System;

namespace TALLENEX.StruCam
{
    public class Flat : IComparable<Flat>
    {
        const double SAMEVALUE = 0.01; 
        double mWidth;
        double mThickness;

        public Flat(double width, double thickness)
        {
            mWidth = width;
            mThickness = thickness;
        }

        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public double Thickness
        {
            get { return mThickness; }
            set { mThickness = value; }
        }

        /// <summary>
        /// Worked example: (100.004, 10) against (100, 12) gives a width difference of 0.004, below
        /// 0.01. The thickness difference of -2 then gives -1. A null argument throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(Flat other)
        {
            if (other == null)
            {
                throw new ArgumentException("Flat Object Required");
            }

            double difference = mWidth - other.mWidth;
            int result;
            if (Math.Abs(difference) < SAMEVALUE)
            {
                difference = mThickness - other.mThickness;
                if (Math.Abs(difference) < SAMEVALUE)
                {
                    result = 0;

                }
                else
                {
                    result = Math.Sign(difference);
                }

            }
            else
            {
                result = Math.Sign(difference);
            }

            return result;
        }
    }
}
