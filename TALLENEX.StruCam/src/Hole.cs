using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Tool that makes a hole; the description is its code in the CAM file.
    /// </summary>
    public enum ToolType
    {
        [Description("D")]
        Drill,
        [Description("C")]
        Countersunk,
        [Description("P")]
        PopMark,
        [Description("S")]
        Stamp
    }

    /// <summary>
    /// Side a hole is drilled from.
    /// </summary>
    public enum ProfileDirection
    {
        Positive,
        Negative
    }

    /// <summary>
    /// What a hole's Y is measured from; the description is its code in the CAM file.
    /// </summary>
    public enum HoleReference
    {
        [Description("B")]
        BottomEdge,
        [Description("T")]
        TopEdge,
        [Description("C")]
        CentreLineNegativeDirection,
        [Description("C")]
        CentreLinePositiveDirection
    }

    /// <summary>
    /// A hole, slot end, pop mark or stamp on one face of a piece. Holes order by X, then Y.
    /// </summary>
    [Serializable]
    public class Hole : IComparable<Hole>
    {
        private Piece mParentPiece;
        private Face mFace;
        private ToolType mToolType;
        private ProfileDirection mHoleDirection;
        private HoleReference mHoleRef;
        private double mX;
        private double mY;
        private double mDiameter;
        private int mSlotId;
        private double mSlotLength;
        private string mHoleCode;

        public Hole(Piece parentPiece)
        {
            mParentPiece = parentPiece;
        }

        /// <summary>
        /// The piece the hole is in.
        /// </summary>
        public Piece ParentPiece
        {
            get { return mParentPiece; }
        }

        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        public ToolType ToolType
        {
            get { return mToolType; }
            set { mToolType = value; }
        }

        public ProfileDirection HoleDirection
        {
            get { return mHoleDirection; }
            set { mHoleDirection = value; }
        }

        /// <summary>
        /// What Y is measured from.
        /// </summary>
        public HoleReference HoleRef
        {
            get { return mHoleRef; }
            set { mHoleRef = value; }
        }

        /// <summary>
        /// Position along the piece.
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Position along the piece, in the piece's own coordinates: the same as X.
        /// </summary>
        public double WorldX
        {
            get { return mX; }
        }

        /// <summary>
        /// Position across the face, from the reference.
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        public double Diameter
        {
            get { return mDiameter; }
            set { mDiameter = value; }
        }

        /// <summary>
        /// Slot number; the two ends of one slot share it, and 0 means no slot.
        /// </summary>
        public int SlotId
        {
            get { return mSlotId; }
            set { mSlotId = value; }
        }

        /// <summary>
        /// Length of the slot along X from this end, for a slot given by one end only.
        /// </summary>
        public double SlotLength
        {
            get { return mSlotLength; }
            set { mSlotLength = value; }
        }

        /// <summary>
        /// Catalogue code of the hole type, such as "A05" for a countersunk hole.
        /// </summary>
        public string HoleCode
        {
            get { return mHoleCode; }
            set { mHoleCode = value; }
        }

        /// <summary>
        /// A copy of this hole, on the same piece.
        /// </summary>
        internal Hole Copy()
        {
            return (Hole)MemberwiseClone();
        }

        public int CompareTo(Hole other)
        {
            int result = mX.CompareTo(other.mX);
            if (result == 0)
            {
                result = mY.CompareTo(other.mY);
            }
            return result;
        }
    }

    /// <summary>
    /// The holes of a piece.
    /// </summary>
    [Serializable]
    public class HoleList : List<Hole>
    {
        /// <summary>
        /// Adds the far end of each slot that is given by one end only: a copy of that end moved
        /// SlotLength along X, with the same slot number. Slots with both ends are left alone, so a
        /// second call adds nothing.
        /// </summary>
        public void AddVirtualHoles()
        {
            foreach (Hole hole in ToArray())
            {
                if (hole.SlotId > 0 && hole.SlotLength > 0 &&
                    !Exists(other => other != hole && other.SlotId == hole.SlotId))
                {
                    Hole end = hole.Copy();
                    end.X = hole.X + hole.SlotLength;
                    end.SlotLength = 0;
                    Add(end);
                }
            }
        }
    }
}
