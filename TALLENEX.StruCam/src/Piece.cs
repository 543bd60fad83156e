using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A steel piece to be made: its header data, section, holes, outlines and markings.
    /// </summary>
    [Serializable]
    public class Piece
    {
        private Section mSection = new Section();
        private HoleList mHoleList = new HoleList();
        private List<Profile> mProfiles = new List<Profile>();
        private List<Fitting> mFittings = new List<Fitting>();
        private List<string> mUserAttributes = new List<string>();
        private ShapeProfile mShapeProfileData = new ShapeProfile();
        private string mMark;
        private string mContract;
        private string mModel;
        private string mRevision;
        private string mGrade;
        private int mQuantity;
        private bool mMember;
        private bool mFeedLeft;
        private bool mIsProfile;
        private double mWeight;
        private double mArea;
        private double mLength;
        private double mLeftExtension;
        private double mRightExtension;
        private double[] mWebMitres = new double[2];
        private double[] mFlangeMitres = new double[2];

        /// <summary>
        /// The section the piece is cut from.
        /// </summary>
        public Section Section
        {
            get { return mSection; }
            set { mSection = value; }
        }

        public HoleList HoleList
        {
            get { return mHoleList; }
        }

        /// <summary>
        /// Outlines of the piece, one or more per face.
        /// </summary>
        public List<Profile> Profiles
        {
            get { return mProfiles; }
        }

        /// <summary>
        /// Scribe markings.
        /// </summary>
        public List<Fitting> Fittings
        {
            get { return mFittings; }
        }

        /// <summary>
        /// Lines written as they are into the CAM file's user attributes.
        /// </summary>
        public List<string> UserAttributes
        {
            get { return mUserAttributes; }
        }

        public ShapeProfile ShapeProfileData
        {
            get { return mShapeProfileData; }
            set { mShapeProfileData = value; }
        }

        public string Mark
        {
            get { return mMark; }
            set { mMark = value; }
        }

        public string Contract
        {
            get { return mContract; }
            set { mContract = value; }
        }

        public string Model
        {
            get { return mModel; }
            set { mModel = value; }
        }

        public string Revision
        {
            get { return mRevision; }
            set { mRevision = value; }
        }

        public string Grade
        {
            get { return mGrade; }
            set { mGrade = value; }
        }

        public int Quantity
        {
            get { return mQuantity; }
            set { mQuantity = value; }
        }

        /// <summary>
        /// True for a member, false for a fitting.
        /// </summary>
        public bool Member
        {
            get { return mMember; }
            set { mMember = value; }
        }

        /// <summary>
        /// True when the piece is fed into the machine from the left.
        /// </summary>
        public bool FeedLeft
        {
            get { return mFeedLeft; }
            set { mFeedLeft = value; }
        }

        /// <summary>
        /// True for a piece cut by profile, whose rear web outlines are written.
        /// </summary>
        public bool IsProfile
        {
            get { return mIsProfile; }
            set { mIsProfile = value; }
        }

        public double Weight
        {
            get { return mWeight; }
            set { mWeight = value; }
        }

        public double Area
        {
            get { return mArea; }
            set { mArea = value; }
        }

        public double Length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        /// <summary>
        /// Extra length left before the start of the piece.
        /// </summary>
        public double LeftExtension
        {
            get { return mLeftExtension; }
            set { mLeftExtension = value; }
        }

        /// <summary>
        /// Extra length left after the end of the piece.
        /// </summary>
        public double RightExtension
        {
            get { return mRightExtension; }
            set { mRightExtension = value; }
        }

        /// <summary>
        /// Web mitre angles at the front (0) and rear (1) ends.
        /// </summary>
        public double[] WebMitres
        {
            get { return mWebMitres; }
            set { mWebMitres = value; }
        }

        /// <summary>
        /// Flange mitre angles at the front (0) and rear (1) ends.
        /// </summary>
        public double[] FlangeMitres
        {
            get { return mFlangeMitres; }
            set { mFlangeMitres = value; }
        }

        /// <summary>
        /// True when the piece is cut from a longer bar with an extension at either end.
        /// </summary>
        public bool ExtendedPieceRequired
        {
            get { return mLeftExtension > 0 || mRightExtension > 0; }
        }

        public double GetLeftExtendedLength()
        {
            return mLeftExtension;
        }

        /// <summary>
        /// The length with both extensions.
        /// </summary>
        public double ExtendedLength()
        {
            return mLength + mLeftExtension + mRightExtension;
        }

        /// <summary>
        /// Index of the first profile on the face, or -1.
        /// </summary>
        public int GetFirstProfileIndex(Face face)
        {
            return mProfiles.FindIndex(profile => profile.Face == face);
        }

        /// <summary>
        /// Swaps the front and rear web mitres, as when the piece is turned end for end.
        /// </summary>
        public void SwapWebMitres()
        {
            double front = mWebMitres[0];
            mWebMitres[0] = mWebMitres[1];
            mWebMitres[1] = front;
        }

        /// <summary>
        /// Measures every hole from the other end of the piece, as when it is turned end for end.
        /// </summary>
        public void HolesReverse()
        {
            foreach (Hole hole in mHoleList)
            {
                hole.X = mLength - hole.X;
            }
        }

        public bool IsAChannel()
        {
            return IsShape("PFC", "RSC");
        }

        public bool IsAAngle()
        {
            return IsShape("RSA");
        }

        public bool IsAPlate()
        {
            return IsShape("PL", "FL");
        }

        public bool IsABeam()
        {
            return IsShape("UB", "UC", "RSJ");
        }

        public bool IsATee()
        {
            return IsShape("UBT", "UCT");
        }

        private bool IsShape(params string[] shapes)
        {
            return Array.IndexOf(shapes, mSection.Shape) >= 0;
        }
    }

    /// <summary>
    /// A steel section: its shape code (such as UB, PFC, RSA or PL), stock size and dimensions.
    /// </summary>
    [Serializable]
    public class Section
    {
        private string mShape;
        private string mStockSize;
        private double mDepth;
        private double mWidth;
        private List<double> mParameters = new List<double>();

        public string Shape
        {
            get { return mShape; }
            set { mShape = value; }
        }

        public string StockSize
        {
            get { return mStockSize; }
            set { mStockSize = value; }
        }

        /// <summary>
        /// Size across the web.
        /// </summary>
        public double Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        /// <summary>
        /// Size across the flanges.
        /// </summary>
        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        /// <summary>
        /// The size values written on the CAM file's size line.
        /// </summary>
        public List<double> Parameters
        {
            get { return mParameters; }
        }
    }
}
