using System;
using System.Collections.Generic;
using System.ComponentModel;
using AC.Shared.Geometry;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// What a contour is used for.
    /// </summary>
    public enum ContourType
    {
        Unknown,
        Scribe
    }

    /// <summary>
    /// Line or arc scribe; the description is the character written before it in the CAM file.
    /// </summary>
    public enum ScribeType
    {
        [Description("L")]
        Line,
        [Description("A")]
        Arc
    }

    public enum ArcDirection
    {
        Clockwise,
        AntiClockwise
    }

    /// <summary>
    /// How arc directions are read from and written to DSTV points. In AC mode the direction is
    /// mirrored on the top flange and the rear web.
    /// </summary>
    public enum ArcCompatibilityMode
    {
        Standard,
        AC
    }

    /// <summary>
    /// A chain of line and arc edges on one face of a piece.
    /// </summary>
    [Serializable]
    public class Contour : ICloneable
    {
        protected ContourType mContourType;
        protected Piece mPiece;
        protected Face mFace;
        protected List<ContourEdge> mEdges = new List<ContourEdge>();
        private DimensionReference mDstvDimensionalReference;

        public Contour(ContourType contourType, Piece piece, Face face, DimensionReference dstvDimensionalReference)
        {
            mContourType = contourType;
            mPiece = piece;
            mFace = face;
            mDstvDimensionalReference = dstvDimensionalReference;
        }

        /// <summary>
        /// A closed contour through the points of a profile, on the profile's face.
        /// </summary>
        public Contour(ContourType contourType, Profile profile)
            : this(contourType, null, profile.Face, DimensionReference.Symmetric)
        {
            int count = profile.ProfilePoints.Count;
            for (int i = 0; i < count; i++)
            {
                AddEdge(new ContourEdge(profile.ProfilePoints[i].Point, profile.ProfilePoints[(i + 1) % count].Point));
            }
        }

        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// The DSTV reference the coordinates are measured from.
        /// </summary>
        public DimensionReference DstvDimensionalReference
        {
            get { return mDstvDimensionalReference; }
            set { mDstvDimensionalReference = value; }
        }

        public void AddEdge(ContourEdge edge)
        {
            mEdges.Add(edge);
        }

        /// <summary>
        /// The edges as DSTV can hold them: lines, and arcs given by their ends, radius and
        /// direction, which every edge here already is.
        /// </summary>
        public List<ContourEdge> GetDSTVCompatibleEdgeList()
        {
            return new List<ContourEdge>(mEdges);
        }

        /// <summary>
        /// The box round all edges, arcs included.
        /// </summary>
        public void GetBounds(out double minX, out double maxX, out double minY, out double maxY)
        {
            minX = minY = double.MaxValue;
            maxX = maxY = double.MinValue;
            foreach (ContourEdge edge in mEdges)
            {
                List<Vector2> points = new List<Vector2> { edge.Start, edge.End };
                ContourArcEdge arc = edge as ContourArcEdge;
                if (arc != null)
                {
                    AddArcExtremes(arc, points);
                }
                foreach (Vector2 point in points)
                {
                    minX = Math.Min(minX, point.X);
                    maxX = Math.Max(maxX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxY = Math.Max(maxY, point.Y);
                }
            }
        }

        /// <summary>
        /// Adds the points where the arc (the shorter one between its ends) crosses the
        /// horizontal and vertical through its centre.
        /// </summary>
        private static void AddArcExtremes(ContourArcEdge arc, List<Vector2> points)
        {
            double dx = arc.End.X - arc.Start.X;
            double dy = arc.End.Y - arc.Start.Y;
            double chord = Math.Sqrt(dx * dx + dy * dy);
            if (chord == 0)
            {
                return;
            }
            double height = Math.Sqrt(Math.Max(0, arc.Radius * arc.Radius - chord * chord / 4));
            // The centre lies left of the chord for an anticlockwise arc, right for a clockwise one.
            double side = arc.Direction == ArcDirection.AntiClockwise ? 1 : -1;
            double centreX = (arc.Start.X + arc.End.X) / 2 - side * height * dy / chord;
            double centreY = (arc.Start.Y + arc.End.Y) / 2 + side * height * dx / chord;
            double startAngle = Math.Atan2(arc.Start.Y - centreY, arc.Start.X - centreX);
            double endAngle = Math.Atan2(arc.End.Y - centreY, arc.End.X - centreX);
            double sweep = side * (endAngle - startAngle);
            if (sweep < 0)
            {
                sweep += 2 * Math.PI;
            }
            for (int quarter = 0; quarter < 4; quarter++)
            {
                double angle = quarter * Math.PI / 2;
                double along = side * (angle - startAngle);
                along -= 2 * Math.PI * Math.Floor(along / (2 * Math.PI));
                if (along <= sweep)
                {
                    points.Add(new Vector2(centreX + arc.Radius * Math.Cos(angle), centreY + arc.Radius * Math.Sin(angle)));
                }
            }
        }

        /// <summary>
        /// A copy with copies of the edges.
        /// </summary>
        public virtual Object Clone()
        {
            Contour newContour = new Contour(mContourType, mPiece, mFace, mDstvDimensionalReference);
            foreach (ContourEdge edge in mEdges)
            {
                newContour.AddEdge(edge.Clone());
            }
            return newContour;
        }
    }

    /// <summary>
    /// A straight edge of a contour.
    /// </summary>
    [Serializable]
    public class ContourEdge
    {
        private Vector2 mStart;
        private Vector2 mEnd;

        public ContourEdge(Vector2 start, Vector2 end)
        {
            mStart = start;
            mEnd = end;
        }

        public Vector2 Start
        {
            get { return mStart; }
        }

        public Vector2 End
        {
            get { return mEnd; }
        }

        public virtual bool IsArc
        {
            get { return false; }
        }

        public virtual ContourEdge Clone()
        {
            return new ContourEdge(new Vector2(mStart.X, mStart.Y), new Vector2(mEnd.X, mEnd.Y));
        }
    }

    /// <summary>
    /// An arc edge of a contour: the shorter arc of the radius between its ends, in its direction.
    /// </summary>
    [Serializable]
    public class ContourArcEdge : ContourEdge
    {
        /// <summary>
        /// How arc directions are read from and written to DSTV points, for every arc.
        /// </summary>
        public static ArcCompatibilityMode msCompatibilityMode = ArcCompatibilityMode.Standard;

        private double mRadius;
        private ArcDirection mDirection;

        public ContourArcEdge(Vector2 start, Vector2 end, double radius, ArcDirection direction)
            : base(start, end)
        {
            mRadius = radius;
            mDirection = direction;
        }

        public double Radius
        {
            get { return mRadius; }
        }

        public ArcDirection Direction
        {
            get { return mDirection; }
        }

        public override bool IsArc
        {
            get { return true; }
        }

        public override ContourEdge Clone()
        {
            return new ContourArcEdge(new Vector2(Start.X, Start.Y), new Vector2(End.X, End.Y), mRadius, mDirection);
        }
    }
}
