using System;
using System.Collections.Generic;
using AC.Shared.Geometry;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A closed outline on one face of a piece, as a ring of points.
    /// </summary>
    [Serializable]
    public class Profile
    {
        public enum WindingOrder
        {
            Clockwise,
            AntiClockwise
        }

        private Face mFace;
        private bool mBevel;
        private List<ProfilePoint> mProfilePoints = new List<ProfilePoint>();

        public Profile(Face face)
        {
            mFace = face;
        }

        /// <summary>
        /// The points of a contour: the start of each edge, and the end of the last one unless it
        /// closes on the first.
        /// </summary>
        public Profile(Contour contour)
            : this(contour.Face)
        {
            List<ContourEdge> edges = contour.GetDSTVCompatibleEdgeList();
            foreach (ContourEdge edge in edges)
            {
                mProfilePoints.Add(new ProfilePoint(edge.Start));
            }
            if (edges.Count > 0)
            {
                Vector2 first = edges[0].Start;
                Vector2 last = edges[edges.Count - 1].End;
                if (first.X != last.X || first.Y != last.Y)
                {
                    mProfilePoints.Add(new ProfilePoint(last));
                }
            }
        }

        public Face Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        /// <summary>
        /// True when the points carry bevels.
        /// </summary>
        public bool Bevel
        {
            get { return mBevel; }
            set { mBevel = value; }
        }

        public List<ProfilePoint> ProfilePoints
        {
            get { return mProfilePoints; }
        }

        /// <summary>
        /// Reverses the points when they do not run in the given order.
        /// </summary>
        public void SetRotation(WindingOrder windingOrder)
        {
            double twiceArea = 0;
            for (int i = 0; i < mProfilePoints.Count; i++)
            {
                Vector2 a = mProfilePoints[i].Point;
                Vector2 b = mProfilePoints[(i + 1) % mProfilePoints.Count].Point;
                twiceArea += a.X * b.Y - b.X * a.Y;
            }
            WindingOrder current = twiceArea < 0 ? WindingOrder.Clockwise : WindingOrder.AntiClockwise;
            if (current != windingOrder)
            {
                mProfilePoints.Reverse();
            }
        }

        /// <summary>
        /// Turns the ring so that it starts at the point of least X, and of least Y among those.
        /// </summary>
        public void SetStartMinXMinY()
        {
            int start = 0;
            for (int i = 1; i < mProfilePoints.Count; i++)
            {
                Vector2 point = mProfilePoints[i].Point;
                Vector2 best = mProfilePoints[start].Point;
                if (point.X < best.X || (point.X == best.X && point.Y < best.Y))
                {
                    start = i;
                }
            }
            List<ProfilePoint> turned = mProfilePoints.GetRange(start, mProfilePoints.Count - start);
            turned.AddRange(mProfilePoints.GetRange(0, start));
            mProfilePoints = turned;
        }
    }

    /// <summary>
    /// A point of a profile, with its two bevels.
    /// </summary>
    [Serializable]
    public class ProfilePoint
    {
        private Vector2 mPoint;
        private Vector2 mFirstBevel = new Vector2(0, 0);
        private Vector2 mSecondBevel = new Vector2(0, 0);

        public ProfilePoint(Vector2 point)
        {
            mPoint = point;
        }

        public Vector2 Point
        {
            get { return mPoint; }
        }

        /// <summary>
        /// X in the piece's own coordinates: the same as the point's.
        /// </summary>
        public double WorldX
        {
            get { return mPoint.X; }
        }

        /// <summary>
        /// Y in the piece's own coordinates: the same as the point's.
        /// </summary>
        public double WorldY
        {
            get { return mPoint.Y; }
        }

        public Vector2 FirstBevel
        {
            get { return mFirstBevel; }
            set { mFirstBevel = value; }
        }

        public Vector2 SecondBevel
        {
            get { return mSecondBevel; }
            set { mSecondBevel = value; }
        }
    }
}
