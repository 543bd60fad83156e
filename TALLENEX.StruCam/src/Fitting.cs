/*
 * Describes one marking stamp: its punch or powder type, mark name, face, position, angle, height,
 * optional DSTV reference and the scribe contours that draw it. CalculateFittingText takes the
 * bounding box of the contours on one face and places the mark name inside it. The text runs
 * horizontally if it fits across the box and vertically if it fits upward. Otherwise it sits at 90
 * degrees, offset by one unit from the box's lower-left corner.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Serialization covers every field, including the contour list, so any new field must also be
    /// serializable.
    /// </summary>
    [Serializable]
    public class Fitting
    {
        /// <summary>
        /// New fittings start at this height until Height is set.
        /// </summary>
        private const double STAMPHEIGHT = 8; 

        public enum ProfileMarkType
        {
            Punch,
            Powder
        };

        private ProfileMarkType mProfileMarkType ;
        private string mMarkName;
        private List<ScribeContour> mContours;
        private Face mFace;
        private double mX;
        private double mY;
        private double mAngle;
        private double mHeight;  
        /// <summary>
        /// The reference is nullable, so a fitting can have no DSTV reference. It stays null unless
        /// set.
        /// </summary>
        private DimensionReference? mDstvDimensionalReference;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Fitting()
        {
            // Punch is the default mark type.
            mProfileMarkType = ProfileMarkType.Punch;
            mContours = new List<ScribeContour>();
            mHeight = STAMPHEIGHT; 
        }

        /// <summary>
        /// Punch/Powder type
        /// </summary>
        public ProfileMarkType TypeOfProfileMark
        {
            get { return mProfileMarkType; }
            set { mProfileMarkType = value; }
        }

        /// <summary>
        /// Mark Name
        /// </summary>
        public string MarkName
        {
            get { return mMarkName; }
            set { mMarkName = value; }
        }

        /// <summary>
        /// Scribe contours
        /// </summary>
        public IList<ScribeContour> Contours
        {
            get { return mContours; }
            // A list that is not a List<ScribeContour> is copied into one.
            set { mContours = value as List<ScribeContour> ?? new List<ScribeContour>(value); }
        }

        /// <summary>
        /// Face
        /// </summary>
        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// X Position
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Y Position
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }

        /// <summary>
        /// If any, the mark type height. 
        /// </summary>
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        /// Dstv Dimensional Reference
        /// </summary>
        public DimensionReference? DstvDimensionalReference
        {
            get { return mDstvDimensionalReference; }
            set { mDstvDimensionalReference = value; }
        }

        /// <summary>
        /// Add scribe contour to existing list
        /// </summary>
        /// <param name="contour">scribe contour</param>
        public void AddContour(ScribeContour contour)
        {
            mContours.Add(contour);
        }

        /// <summary>
        /// Internal use only, inefficient.
        /// </summary>
        /// <param name="textHeight"></param>
        /// <param name="textWidth"></param>
        /// <param name="textPositionX"></param>
        /// <param name="textPositionY"></param>
        /// <param name="angle"></param>
        public void CalculateFittingText(double textHeight, double textWidth,
                                         out double textPositionX, out double textPositionY, out double angle,Face faceType)
        {
            // The bounds start inverted so that the first contour's box replaces them.
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            double minY = Double.MaxValue;
            double maxY = Double.MinValue;

            foreach (ScribeContour scribe in Contours)
            {
                // Contours on any other face do not affect the text placement.
                if(scribe.Face ==faceType)
                {
                    double tMinX;
                    double tMaxX;
                    double tMinY;
                    double tMaxY;

                    scribe.GetBounds(out tMinX,out tMaxX,out tMinY,out tMaxY);

                    if(tMinX <minX)
                        minX = tMinX;
                    if( tMinY< minY)
                        minY = tMinY;
                    if(tMaxX>maxX)
                        maxX = tMaxX;
                    if(tMaxY> maxY)
                        maxY = tMaxY;

                }
            }

            // The text length is estimated as the trimmed character count times the per-character
            // width.
            int textLength = this.mMarkName.Trim().Length;
            double stampWidth = maxX - minX;
            double stampHeight = maxY - minY;
            double textFieldWidth = textLength * textWidth;

            // Worked example: name "B12" with textWidth 5 gives a field 15 wide. A box with x from
            // 100 to 140 is 40 wide, so the text runs horizontally at X = 100 + 0.5*(40-15) =
            // 112.5. With textHeight 10 and y from 20 to 50, Y = 20 + 0.5*(30-10) = 30.
            if(textFieldWidth <stampWidth)
            {
                //Horizontal Text 
                angle = 0;
                textPositionX = minX  + .5 * (stampWidth - textFieldWidth);
                // When the text is taller than the box, it is placed one unit above the bottom
                // edge instead of being centred.
                if(stampHeight < textHeight)
                {
                    textPositionY = minY + 1;
                }
                else
                {
                    textPositionY = minY + .5 * (stampHeight - textHeight); 
                }
            }
            else
            {
                // Rotated 90 degrees, the name runs along Y. The field width is therefore checked
                // against the box height, and the text height against the box width.
                angle = 90;
                if(textFieldWidth < stampHeight)
                {
                    textPositionY = minY + .5 * (stampHeight - textFieldWidth);
                    if(stampWidth < textHeight)
                    {
                        textPositionX = minX + 1;
                    }
                    else
                    {
                        textPositionX = minX + .5 *(stampWidth - textHeight);
                    }
                }
                else
                {

                    // When the text is too long either way, it is placed one unit in from the
                    // lower-left corner, still at 90 degrees.
                    textPositionX = minX + 1;
                    textPositionY = minY + 1; 
                }
            }
             
        }
    }
}
