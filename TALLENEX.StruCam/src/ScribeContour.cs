using System;
using System.Collections.Generic;
using AC.Shared.Geometry;
using TALLENEX.DstvReader;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Scribe Profile class
    /// </summary>
    [Serializable]
    public class ScribeContour : Contour
    {
        #region Member functions

        ScribeType mScribeType;

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        private ScribeContour()
            : base(ContourType.Unknown, null, Face.Undefined, DimensionReference.Symmetric)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dstvDimensionalReference"></param>
        public ScribeContour(Piece piece, Face face, DimensionReference dstvDimensionalReference)
            : base(ContourType.Scribe, piece, face, dstvDimensionalReference)
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ScribeContour(Profile profile)
            : base( ContourType.Scribe, profile)
        {
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public ScribeContour(Piece piece, DstvScribeContour dstvScribeContour)
            : base( ContourType.Scribe, piece, dstvScribeContour.Face, DimensionReference.Symmetric)
		{
            // get a list of all the points with a scribe 
            DimensionReference dstvDimRef = DimensionReference.Symmetric; 
			// With no points, the reference stays Symmetric and no edges are added.
			if (dstvScribeContour.MarkPoint.Count > 0)
            {
                dstvDimRef = dstvScribeContour.MarkPoint[0].DimensionReference; 
            }
            for (int i = 1; i < dstvScribeContour.MarkPoint.Count; i++)
            {
                // ... with the same dimref
                if (dstvScribeContour.MarkPoint[i].DimensionReference != DimensionReference.Symmetric)
                {
                    // Symmetric points may sit among points of another reference, but two
                    // different non-symmetric references throw. The first non-symmetric
                    // reference is the contour's.
                    if (dstvDimRef == DimensionReference.Symmetric)
                    {
                        dstvDimRef = dstvScribeContour.MarkPoint[i].DimensionReference;
                    }
                    else if (dstvScribeContour.MarkPoint[i].DimensionReference != dstvDimRef)
                    {
                        throw new Exception("ProcessScribeContourToCam: DstvScribeContour points contain different DimensionReference types!");
                    }
                }
            }
            //don't forget to set the dimension reference for output at the end. 
            DstvDimensionalReference = dstvDimRef; 

            // Starts at 1 so that each edge joins point i-1 to point i.
            for (int i = 1; i < dstvScribeContour.MarkPoint.Count; i++)
			{
				// Get the two points (changing reference as we go)
				DstvScribePoint dsp1 = dstvScribeContour.MarkPoint[i-1];
                DstvScribePoint dsp2 = dstvScribeContour.MarkPoint[i];
				
				Vector2 p1 = new Vector2(dsp1.X, dsp1.Y);
				Vector2 p2 = new Vector2(dsp2.X, dsp2.Y);

				// Create arc or straight edge
                double radius = dsp1.Radius;
				if (radius != 0.0)
				{
					// Sign of the radius encodes direction: negative is clockwise, positive is
					// anticlockwise. For example -10 gives a clockwise arc of radius 10.
					ArcDirection arcDirection = (radius < 0.0) ? ArcDirection.Clockwise : ArcDirection.AntiClockwise;
                    if (ContourArcEdge.msCompatibilityMode == ArcCompatibilityMode.AC)
                    {
                        // In TALLENEX compatibility mode the direction is mirrored on the top
                        // flange and rear web; ToListOfDstvScribePoints applies the same flip, so
                        // a round trip keeps the direction.
                        if (this.mFace == Face.TopFlange || this.mFace == Face.RearWeb)
                        {
                            arcDirection = (arcDirection == ArcDirection.AntiClockwise) ? ArcDirection.Clockwise : ArcDirection.AntiClockwise;
                        }
                    }
					AddEdge(new ContourArcEdge(p1, p2, Math.Abs(radius), arcDirection));
				}
				else
				{
					AddEdge(new ContourEdge(p1, p2));
				}
			}
		}
        #endregion

        #region Properties

        /// <summary>
        /// Line or Arc Scribe
        /// </summary>
        public ScribeType ScribeProfileType
        {
            get {return mScribeType; }
            set {mScribeType = value; }
        }
        #endregion

        #region Public member functions

        /// <summary>
        /// Converts the scribe into a list of DstvScribePoints.
        /// </summary>
        /// <returns></returns>
        public List<DstvScribePoint> ToListOfDstvScribePoints()
        {
            // First convert the list to a DSTV compatible set of edges
            List<ContourEdge> edges = GetDSTVCompatibleEdgeList();

            // Go through each of the edges and map them correctly
            // to the DstvScribePoint.
            List<DstvScribePoint> listOfScribePoints = new List<DstvScribePoint>();
            for (int i = 0; i < edges.Count; i++)
            {
                DstvScribePoint dstvScribePoint = new DstvScribePoint();
                dstvScribePoint.Face = this.Face;                
                dstvScribePoint.DimensionReference = this.DstvDimensionalReference;

                
                // Changed scribe storage to use start point only to fix SRD issue MO4-1
                dstvScribePoint.X = edges[i].Start.X;
                dstvScribePoint.Y = edges[i].Start.Y; 
                
                // Map it over to the point if its an arc
                if (edges[i].IsArc)
                {
                    ContourArcEdge arcEdge = edges[i] as ContourArcEdge;

                    ArcDirection arcDirection = arcEdge.Direction;
                    if (ContourArcEdge.msCompatibilityMode == ArcCompatibilityMode.AC)
                    {
                        if (this.mFace == Face.TopFlange || this.mFace == Face.RearWeb)
                        {
                            // Reverses the flip made when reading, so the sign written back
                            // matches the sign read in.
                            arcDirection = (arcDirection == ArcDirection.AntiClockwise) ? ArcDirection.Clockwise : ArcDirection.AntiClockwise;
                        }
                    }

                    // Anticlockwise is written as a positive radius and clockwise as negative,
                    // matching the reading constructor.
                    dstvScribePoint.Radius = (arcDirection == ArcDirection.AntiClockwise) ? arcEdge.Radius : -arcEdge.Radius;
                }

                // Add it to the array
                listOfScribePoints.Add(dstvScribePoint);

                // Must add the last point too 
                if (i == edges.Count - 1)
                {
                    dstvScribePoint = new DstvScribePoint();
                    dstvScribePoint.Face = this.Face;                
                    dstvScribePoint.DimensionReference = this.DstvDimensionalReference;
                    
                    dstvScribePoint.X = edges[i].End.X;
                    dstvScribePoint.Y = edges[i].End.Y;

                    dstvScribePoint.Radius = 0.0;

                    listOfScribePoints.Add(dstvScribePoint);
                }

                
            }

            return listOfScribePoints;

        }


        /// <summary>
        /// Clones this class
        /// </summary>
        /// <returns>An object clone of this class</returns>
        public override Object Clone()
        {
            // Edges are cloned one by one so the copy does not share edge objects with the
            // original.
            ScribeContour newProfile = new ScribeContour(mPiece, mFace, DstvDimensionalReference);
            newProfile.ScribeProfileType = this.mScribeType;

            foreach (ContourEdge edge in this.mEdges)
            {
                newProfile.AddEdge(edge.Clone());
            }

            return newProfile;
        }
       
        #endregion
    }
}
