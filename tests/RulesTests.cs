/*
 * Checks rules applied when pieces are written to CAM output. These cover how holes change face
 * and direction for each section kind, how the Y field of CAM hole lines follows the hole
 * reference, where a fitting's mark text goes, how enum names are looked up, and how flats and
 * error logs sort. Prepared builds a 200 by 100 piece of the given section and adds holes through
 * Pieces.AddHole. It then constructs a CamWriter and discards it, and reads each hole back as
 * face, Y and direction. The expected strings show that constructing the writer alone rearranges
 * the piece's holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AC.Shared.Geometry;
using TALLENEX.StruCam;
using Examples;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        private static string Describe(Hole hole)
        {
            return hole.Face + " " + hole.Y + " " + hole.HoleDirection;
        }

        private static string[] Prepared(string shape, params Hole[] holes)
        {
            Piece piece = Pieces.Make("M", shape, 200, 100);
            foreach (Hole hole in holes)
            {
                // Only Face, ToolType and Y are taken from each template hole. X is always 0, the
                // diameter 18 and the reference BottomEdge.
                Pieces.AddHole(piece, hole.Face, hole.ToolType, 0, hole.Y, 18, HoleReference.BottomEdge);
            }
            new CamWriter(piece);
            return piece.HoleList.Select(Describe).ToArray();
        }

        private static Hole H(Face face, ToolType tool, double y)
        {
            return new Hole(null) { Face = face, ToolType = tool, Y = y };
        }

        [Fact]
        public void PreparePieceForOutputMovesHolesPerSectionKind()
        {
            // On PFC, the rear-web countersunk hole at 40 and the rear-web pop mark at 30 move to
            // the web with Y 200 - 40 = 160 and 200 - 30 = 170. The web countersunk hole stays at
            // 50 Negative, the rear-web drill hole stays unchanged, and the list keeps its order.
            Assert.Equal(new[] { "Web 160 Positive", "Web 50 Negative", "Web 170 Negative", "RearWeb 40 Positive" },
                Prepared("PFC", H(Face.RearWeb, ToolType.Countersunk, 40), H(Face.Web, ToolType.Countersunk, 50), H(Face.RearWeb, ToolType.PopMark, 30), H(Face.RearWeb, ToolType.Drill, 40)));
            // On RSA, a bottom-flange countersunk hole goes to the top flange and a rear-web one
            // goes to the web, with Y unchanged.
            Assert.Equal(new[] { "TopFlange 10 Negative", "Web 40 Positive", "Web 50 Negative" },
                Prepared("RSA", H(Face.BottomFlange, ToolType.Countersunk, 10), H(Face.RearWeb, ToolType.Countersunk, 40), H(Face.Web, ToolType.Countersunk, 50)));
            // On PL, rear-web countersunk holes and pop marks move to the web as Positive with Y
            // unchanged.
            Assert.Equal(new[] { "Web 50 Negative", "Web 40 Positive", "Web 30 Positive" },
                Prepared("PL", H(Face.Web, ToolType.Countersunk, 50), H(Face.RearWeb, ToolType.Countersunk, 40), H(Face.RearWeb, ToolType.PopMark, 30)));
            // On UB, directions are the other way round: the rear-web countersunk hole becomes Web
            // Negative and the web one Positive.
            Assert.Equal(new[] { "Web 40 Negative", "Web 50 Positive" },
                Prepared("UB", H(Face.RearWeb, ToolType.Countersunk, 40), H(Face.Web, ToolType.Countersunk, 50)));
        }

        [Fact]
        public void CamYFollowsTheReferenceTheFaceAndTheSection()
        {
            Piece beam = Pieces.Make("B", "UB", 300, 165);
            Pieces.AddHole(beam, Face.Web, ToolType.Drill, 1, 120, 18, HoleReference.CentreLineNegativeDirection);
            Pieces.AddHole(beam, Face.Web, ToolType.Drill, 2, 120, 18, HoleReference.CentreLinePositiveDirection);
            Pieces.AddHole(beam, Face.TopFlange, ToolType.Drill, 3, 30, 18, HoleReference.TopEdge);
            Pieces.AddHole(beam, Face.Web, ToolType.Stamp, 4, 30, 0, HoleReference.TopEdge);
            Piece angle = Pieces.Make("A", "RSA", 100, 75);
            Pieces.AddHole(angle, Face.Web, ToolType.Drill, 1, 60, 18, HoleReference.CentreLineNegativeDirection);

            // The four lines after the "*  X-ABS" header are the hole lines, and the third
            // comma-separated field is Y.
            string[] beamLines = CamFile.Write(beam, 30).SkipWhile(l => !l.StartsWith("*  X-ABS")).Skip(1).Take(4).ToArray();
            // On the UB, Y 120 from the centre line gives -60 or 60 depending on the direction, a
            // top-edge flange hole keeps 30, and the stamp has an empty Y field.
            Assert.Equal(new[] { "-60.000000,", "60.000000,", "30.000000,", "," }, beamLines.Select(l => l.Split(',')[2] + ","));
            Assert.StartsWith("4.000000,s,,", beamLines[3]);
            Assert.Contains("4999.000000,W,-20.000000,C,18.000000,,D+,     ", CamFile.Write(angle, 30));
        }

        [Fact]
        public void FittingTextLiesAlongTheStampOrAcrossIt()
        {
            var fitting = new Fitting { MarkName = "F12" };
            var scribe = new ScribeContour(null, Face.Web, DimensionReference.Symmetric);
            scribe.AddEdge(new ContourEdge(new Vector2(0, 0), new Vector2(40, 5)));
            fitting.AddContour(scribe);
            double x, y, angle;

            fitting.CalculateFittingText(8, 10, out x, out y, out angle, Face.Web);
            // The only edge spans 40 by 5. With the three-character mark the text lies at angle 0
            // at (5, 1); with five characters it turns to 90 at (1, 1).
            Assert.Equal(new[] { 0.0, 5.0, 1.0 }, new[] { angle, x, y });

            fitting.MarkName = "F1234";
            fitting.CalculateFittingText(8, 10, out x, out y, out angle, Face.Web);
            Assert.Equal(new[] { 90.0, 1.0, 1.0 }, new[] { angle, x, y });

            scribe.AddEdge(new ContourEdge(new Vector2(40, 5), new Vector2(40, 100)));
            fitting.CalculateFittingText(8, 10, out x, out y, out angle, Face.Web);
            // After the contour is extended to 40 by 100, the text stays at 90 and moves to (16,
            // 25).
            Assert.Equal(new[] { 90.0, 16.0, 25.0 }, new[] { angle, x, y });
        }

        [Fact]
        public void EnumNamerGivesTheDescriptionOrTheName()
        {
            Assert.Equal("v", EnumNamer.GetEnumName_Slow(Face.Web));
            // GetEnumName_Slow falls back to the enum name when a value has no description, but
            // GetEnumName_Caching returns null for it.
            Assert.Equal("Undefined", EnumNamer.GetEnumName_Slow(Face.Undefined));
            Assert.Equal("h", EnumNamer.GetEnumName_Caching(Face.RearWeb));
            Assert.Null(EnumNamer.GetEnumName_Caching(Face.Undefined));
        }

        [Fact]
        public void FlatsOrderByWidthThenThicknessAndErrorLogsByMark()
        {
            var flats = new List<Flat> { new Flat(100, 12), new Flat(80, 10), new Flat(100.005, 8) };
            flats.Sort();
            // Widths 100 and 100.005 count as equal, so those two flats are ordered by thickness,
            // 8 before 12.
            Assert.Equal(new[] { "80/10", "100.005/8", "100/12" }, flats.Select(f => f.Width + "/" + f.Thickness));
            // Comparing with null throws ArgumentException.
            Assert.Throws<ArgumentException>(() => flats[0].CompareTo(null));

            var logs = new List<ErrorLog> { new ErrorLog("B2", ErrorLog.ErrorLevel.Error, "x"), new ErrorLog("A1", ErrorLog.ErrorLevel.Warning) };
            logs.Sort();
            // Error logs sort by mark alone, whatever their level.
            Assert.Equal(new[] { "A1", "B2" }, logs.Select(l => l.Mark));
        }
    }
}
