// Stand-in for the maker's geometry library (AC.Shared.Geometry.SolidModel), which no registry
// serves: a faceted solid and the boundary-representation classes, with the members this code
// base calls.
using System;
using System.Collections.Generic;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A solid given as points and, for each facet, the indexes of its corners.
    /// </summary>
    [Serializable]
    public class FacetedSolid
    {
        private readonly List<Vector3> mVertices;
        private readonly List<List<int>> mFaces;

        public FacetedSolid(List<Vector3> vertices, List<List<int>> faces)
        {
            mVertices = vertices;
            mFaces = faces;
        }

        public List<Vector3> Vertices
        {
            get { return mVertices; }
        }

        public List<List<int>> Faces
        {
            get { return mFaces; }
        }
    }

    [Serializable]
    public class Vertex
    {
        private Vector3 mPoint;

        public Vertex(Vector3 point)
        {
            mPoint = point;
        }

        public Vector3 Point
        {
            get { return mPoint; }
            set { mPoint = value; }
        }
    }

    /// <summary>
    /// The curve an edge lies on; a null curve on an edge means a straight line.
    /// </summary>
    [Serializable]
    public abstract class Curve
    {
        public abstract void Transform(Matrix4 transform);
    }

    [Serializable]
    public class Arc : Curve
    {
        private Vector3 mCentre;
        private Vector3 mNormal;
        private double mRadius;

        public Arc(Vector3 centre, Vector3 normal, double radius)
        {
            mCentre = centre;
            mNormal = normal;
            mRadius = radius;
        }

        public Vector3 Centre
        {
            get { return mCentre; }
        }

        public Vector3 Normal
        {
            get { return mNormal; }
        }

        public double Radius
        {
            get { return mRadius; }
        }

        public override void Transform(Matrix4 transform)
        {
            mRadius *= Surface.ScaleOf(transform);
            mNormal = Surface.Direction(transform, mNormal);
            mCentre = transform * mCentre;
        }
    }

    [Serializable]
    public class Ellipse : Curve
    {
        private Vector3 mCentre;
        private Vector3 mMajorAxisDirection;
        private double mMajorAxisRadius;
        private Vector3 mNormal;
        private double mMinorAxisRadius;

        public Ellipse(Vector3 centre, Vector3 majorAxisDirection, double majorAxisRadius, Vector3 normal, double minorAxisRadius)
        {
            mCentre = centre;
            mMajorAxisDirection = majorAxisDirection;
            mMajorAxisRadius = majorAxisRadius;
            mNormal = normal;
            mMinorAxisRadius = minorAxisRadius;
        }

        public Vector3 Centre
        {
            get { return mCentre; }
        }

        public Vector3 MajorAxisDirection
        {
            get { return mMajorAxisDirection; }
        }

        public double MajorAxisRadius
        {
            get { return mMajorAxisRadius; }
        }

        public override void Transform(Matrix4 transform)
        {
            double scale = Surface.ScaleOf(transform);
            mMajorAxisRadius *= scale;
            mMinorAxisRadius *= scale;
            mMajorAxisDirection = Surface.Direction(transform, mMajorAxisDirection);
            mNormal = Surface.Direction(transform, mNormal);
            mCentre = transform * mCentre;
        }
    }

    [Serializable]
    public class Edge
    {
        private readonly Vertex mStart;
        private readonly Vertex mEnd;
        private readonly Curve mCurve;

        public Edge(Vertex start, Vertex end, Curve curve)
        {
            mStart = start;
            mEnd = end;
            mCurve = curve;
        }

        public Vertex Start
        {
            get { return mStart; }
        }

        public Vertex End
        {
            get { return mEnd; }
        }

        public Curve Curve
        {
            get { return mCurve; }
        }
    }

    /// <summary>
    /// An edge as one loop uses it, in its own direction.
    /// </summary>
    [Serializable]
    public class Coedge
    {
        public enum Direction
        {
            Positive,
            Negative
        }

        private readonly Loop mLoop;
        private readonly Edge mEdge;
        private readonly Direction mDirection;

        public Coedge(Loop loop, Edge edge, Direction direction)
        {
            mLoop = loop;
            mEdge = edge;
            mDirection = direction;
        }

        public Edge Edge
        {
            get { return mEdge; }
        }
    }

    [Serializable]
    public class Loop
    {
        private readonly Coedge[] mCoedges;

        public Loop(Coedge[] coedges)
        {
            mCoedges = coedges;
        }

        public Coedge[] Coedges
        {
            get { return mCoedges; }
        }
    }

    /// <summary>
    /// The surface a face lies on.
    /// </summary>
    [Serializable]
    public abstract class Surface
    {
        /// <summary>
        /// Turns the surface inside out.
        /// </summary>
        public abstract void Reverse();

        public abstract void Transform(Matrix4 transform);

        /// <summary>
        /// The factor a transform scales lengths by, for a uniform scale.
        /// </summary>
        internal static double ScaleOf(Matrix4 transform)
        {
            return (transform * new Vector3(1, 0, 0) - transform * Vector3.Zero).Length;
        }

        /// <summary>
        /// A direction moved by the transform, as a unit vector.
        /// </summary>
        internal static Vector3 Direction(Matrix4 transform, Vector3 direction)
        {
            return (transform * direction - transform * Vector3.Zero).Normalised();
        }
    }

    [Serializable]
    public class Plane : Surface
    {
        private Vector3 mNormal;
        private Vector3 mOrigin;

        public Plane(Vector3 normal, Vector3 origin)
        {
            mNormal = normal;
            mOrigin = origin;
        }

        public Vector3 Normal
        {
            get { return mNormal; }
        }

        public override void Reverse()
        {
            mNormal = mNormal * -1;
        }

        public override void Transform(Matrix4 transform)
        {
            mNormal = Direction(transform, mNormal);
            mOrigin = transform * mOrigin;
        }
    }

    /// <summary>
    /// A cone by its origin, axis, radius at the origin and half angle in degrees; 90 degrees is a
    /// cylinder.
    /// </summary>
    [Serializable]
    public class Cone : Surface
    {
        private Vector3 mOrigin;
        private Vector3 mAxis;
        private double mRadius;
        private readonly double mAngle;

        public Cone(Vector3 origin, Vector3 axis, double radius, double angle)
        {
            mOrigin = origin;
            mAxis = axis;
            mRadius = radius;
            mAngle = angle;
        }

        public override void Reverse()
        {
            mAxis = mAxis * -1;
        }

        public override void Transform(Matrix4 transform)
        {
            mRadius *= ScaleOf(transform);
            mAxis = Direction(transform, mAxis);
            mOrigin = transform * mOrigin;
        }
    }

    [Serializable]
    public class Face
    {
        private readonly Surface mSurface;
        private readonly Loop[] mLoops;

        public Face(Surface surface, Loop[] loops)
        {
            mSurface = surface;
            mLoops = loops;
        }

        public Surface Surface
        {
            get { return mSurface; }
        }

        public Loop[] Loops
        {
            get { return mLoops; }
        }
    }

    [Serializable]
    public class Shell
    {
        private readonly Face[] mFaces;

        public Shell(Face[] faces)
        {
            mFaces = faces;
        }

        public Face[] Faces
        {
            get { return mFaces; }
        }
    }

    [Serializable]
    public class Lump
    {
        private readonly Shell[] mShells;

        public Lump(Shell[] shells)
        {
            mShells = shells;
        }

        public Shell[] Shells
        {
            get { return mShells; }
        }
    }

    /// <summary>
    /// A solid bounded by faces.
    /// </summary>
    [Serializable]
    public class BrepSolid
    {
        private readonly Lump mLump;

        public BrepSolid(Lump lump)
        {
            mLump = lump;
        }

        public Lump Lump
        {
            get { return mLump; }
        }

        /// <summary>
        /// Moves every vertex, curve and surface once, however many faces share it.
        /// </summary>
        public void Transform(Matrix4 transform)
        {
            HashSet<object> done = new HashSet<object>();
            foreach (Shell shell in mLump.Shells)
            {
                foreach (Face face in shell.Faces)
                {
                    if (done.Add(face.Surface))
                    {
                        face.Surface.Transform(transform);
                    }
                    foreach (Loop loop in face.Loops)
                    {
                        foreach (Coedge coedge in loop.Coedges)
                        {
                            Edge edge = coedge.Edge;
                            if (edge.Curve != null && done.Add(edge.Curve))
                            {
                                edge.Curve.Transform(transform);
                            }
                            foreach (Vertex vertex in new[] { edge.Start, edge.End })
                            {
                                if (done.Add(vertex))
                                {
                                    vertex.Point = transform * vertex.Point;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
