/*
 * Checks the countersunk-hole catalogue and the scribe contours built from DSTV scribe points. The
 * catalogue tests write a temporary text file, load it and look records up through a Hole, or
 * point Load at a path that does not exist and listen on the static Output.MessageEvent for its
 * report. The contour tests build a DstvScribeContour with the two helpers, wrap it in a
 * ScribeContour, and check the edges it makes, the points it gives back, cloning and how dimension
 * references combine. One test changes the static ContourArcEdge.msCompatibilityMode and sets it
 * back to Standard in a finally block, so the other tests run in Standard mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TALLENEX.DstvReader;
using TALLENEX.Interfaces;
using TALLENEX.StruCam;
using TALLENEX.StruCam.Utility;
using Xunit;

namespace Tests
{
    public class CounterSunkGeometryTests
    {
        [Fact]
        public void LoadsValidLinesAndMatchesByCodeAndDiameter()
        {
            string file = Path.GetTempFileName();
            // Only the A05 line has five numeric fields after the code; one A06 line has a
            // non-numeric field and the other too few. The A06 lookup below fails, so neither gave
            // a usable record, yet Load still returns true.
            File.WriteAllLines(file, new[] { "* name bolt hole head depth angle", "", "A05 5.0 5.7 7.5 4.4 90.0", "A06 6.0 x 9.0 5.0 90.0", "A06 6.0 6.6 9.0" });
            var catalogue = new CounterSunkGeometry();
            Assert.True(catalogue.Load(file));

            // The hole is matched on its code and on the third column (6.6 or 5.7), not the
            // second. 5.7005 still finds the 5.7 entry, so the match allows a small difference in
            // diameter.
            var hole = new Hole(null) { HoleCode = "A05", Diameter = 5.7005 };
            CounterSunkGeometryRecord record;
            Assert.True(catalogue.GetGeometryRecord(hole, out record));
            Assert.Equal(7.5, record.HeadDiameter);

            hole.HoleCode = "A06";
            hole.Diameter = 6.6;
            // When no record matches, the method returns false and sets the out record to null.
            Assert.False(catalogue.GetGeometryRecord(hole, out record));
            Assert.Null(record);
        }

        [Fact]
        public void MissingFileReportsThroughOutput()
        {
            var messages = new List<OutputTextEventArgs>();
            OutputTextEventHandler handler = (sender, e) => messages.Add(e);
            // MessageEvent is static, so the handler is removed in finally; otherwise it would
            // stay attached and collect messages from later tests.
            Output.MessageEvent += handler;
            try
            {
                Assert.False(new CounterSunkGeometry().Load(Path.Combine(Path.GetTempPath(), "missing", "countersunk.txt")));
            }
            finally
            {
                Output.MessageEvent -= handler;
            }
            // Single requires exactly one message with this text.
            OutputTextEventArgs message = messages.Single(e => e.Text == "Unable to load catalogue");
            Assert.Equal(Color.Red, message.TextColour);
        }
    }

    public class ScribeContourTests
    {
        /// <summary>
        /// Points are appended in order, and each point's radius describes the edge that starts at
        /// that point.
        /// </summary>
        private static DstvScribeContour Dstv(Face face, params DstvScribePoint[] points)
        {
            var contour = new DstvScribeContour { Face = face };
            contour.MarkPoint.AddRange(points);
            return contour;
        }

        private static DstvScribePoint Point(double x, double y, double radius, DimensionReference reference)
        {
            return new DstvScribePoint { X = x, Y = y, Radius = radius, DimensionReference = reference };
        }

        [Fact]
        public void BuildsLineAndArcEdgesAndGivesThePointsBack()
        {
            DstvScribeContour dstv = Dstv(Face.Web,
                Point(0, 0, 0, DimensionReference.Top),
                Point(100, 0, -50, DimensionReference.Symmetric),
                Point(100, 100, 0, DimensionReference.Top));
            // The second point has radius -50 and a Symmetric reference, and the other two are
            // Top. The edge from point 0 is a line because its radius is 0. The edge from point 1
            // is an arc of radius 50, clockwise in Standard mode because of the minus sign.
            var scribe = new ScribeContour(new Piece(), dstv);

            List<ContourEdge> edges = scribe.GetDSTVCompatibleEdgeList();
            Assert.False(edges[0].IsArc);
            var arc = Assert.IsType<ContourArcEdge>(edges[1]);
            Assert.Equal(ArcDirection.Clockwise, arc.Direction);
            Assert.Equal(50, arc.Radius);

            // The points come back with the signed radius -50 restored. Every point carries the
            // contour's single Top reference, even the one that was Symmetric, and carries the
            // contour's face.
            List<DstvScribePoint> back = scribe.ToListOfDstvScribePoints();
            Assert.Equal(new[] { "0,0,0", "100,0,-50", "100,100,0" }, back.Select(p => p.X + "," + p.Y + "," + p.Radius));
            Assert.All(back, p => Assert.Equal(DimensionReference.Top, p.DimensionReference));
            Assert.All(back, p => Assert.Equal(Face.Web, p.Face));

            scribe.ScribeProfileType = ScribeType.Arc;
            // The clone keeps ScribeProfileType and has its own edge objects, not shared
            // references, but gives back the same points.
            var clone = (ScribeContour)scribe.Clone();
            Assert.Equal(ScribeType.Arc, clone.ScribeProfileType);
            Assert.NotSame(edges[1], clone.GetDSTVCompatibleEdgeList()[1]);
            Assert.Equal(back.Select(p => p.X + "," + p.Y + "," + p.Radius), clone.ToListOfDstvScribePoints().Select(p => p.X + "," + p.Y + "," + p.Radius));
        }

        [Fact]
        public void CompatibilityModeMirrorsArcsOnTopFlangeAndRearWebBothWays()
        {
            // The mode is a static field shared by every contour, so it is set back in finally
            // even when an assertion fails.
            ContourArcEdge.msCompatibilityMode = ArcCompatibilityMode.AC;
            try
            {
                foreach (Face face in new[] { Face.TopFlange, Face.RearWeb, Face.Web })
                {
                    var scribe = new ScribeContour(new Piece(), Dstv(face, Point(0, 0, 25, DimensionReference.Symmetric), Point(50, 0, 0, DimensionReference.Symmetric)));
                    var arc = (ContourArcEdge)scribe.GetDSTVCompatibleEdgeList()[0];
                    // A radius of +25 gives an anticlockwise arc on the web. In this mode the same
                    // radius gives a clockwise arc on the top flange and the rear web, yet all
                    // three faces give back +25, so converting to points undoes the mirroring.
                    Assert.Equal(face == Face.Web ? ArcDirection.AntiClockwise : ArcDirection.Clockwise, arc.Direction);
                    Assert.Equal(25, scribe.ToListOfDstvScribePoints()[0].Radius);
                }
            }
            finally
            {
                ContourArcEdge.msCompatibilityMode = ArcCompatibilityMode.Standard;
            }
        }

        [Fact]
        public void TakesOneNonSymmetricReferenceAmongSymmetricPointsAndRefusesTwo()
        {
            var scribe = new ScribeContour(new Piece(), Dstv(Face.Web,
                Point(0, 0, 0, DimensionReference.Symmetric), Point(10, 0, 0, DimensionReference.Bottom)));
            // One Bottom point among Symmetric ones sets the contour's reference to Bottom.
            Assert.Equal(DimensionReference.Bottom, scribe.DstvDimensionalReference);

            // A contour with both Top and Bottom points throws Exception itself, not a subclass,
            // because Assert.Throws checks the exact type.
            Assert.Throws<Exception>(() => new ScribeContour(new Piece(), Dstv(Face.Web,
                Point(0, 0, 0, DimensionReference.Top), Point(10, 0, 0, DimensionReference.Symmetric), Point(20, 0, 0, DimensionReference.Bottom))));
        }
    }
}
