/*
 * Checks the text that CamFile.Write produces for pieces built by the example Pieces helpers, at
 * versions 30 and 15, by exact line comparison. Each test finds a section by its exact header line
 * and compares the fixed number of lines that follow it. The tests therefore pin the header texts,
 * the number formats and the order of lines. Version 30 writes comma-separated values, mostly with
 * six decimals; version 15 writes fixed-width columns. Later tests build variants to show how they
 * change the output: a profile piece, pieces with extensions, and an angle with mitres.
 */
using System;
using System.Linq;
using AC.Shared.Geometry;
using TALLENEX.StruCam;
using Examples;
using Xunit;

namespace Tests
{
    public class CamWriterTests
    {
        /// <summary>
        /// Skips to the first line exactly equal to header, drops that header and takes up to count
        /// lines. For example, {"a", "* Size", "1", "2"} with header "* Size" and count 1 gives
        /// {"1"}. A missing header gives an empty array, so the assertion fails on content rather
        /// than throwing.
        /// </summary>
        private static string[] After(string[] lines, string header, int count)
        {
            return lines.SkipWhile(line => line != header).Skip(1).Take(count).ToArray();
        }

        [Fact]
        public void BeamVersion30WritesHeaderDrillLinesAttributesAndShapeProfile()
        {
            // Version 30 appears in the header as "3.0", and 15 appears as "1.5".
            string[] lines = CamFile.Write(Pieces.Beam(), 30);

            // The date changes on every run, so it is matched by a pattern; the revision field is
            // left blank.
            Assert.Matches(@"^\* Contract : C1    Mark : B1    Revision :      Date : \d\d/\d\d/\d\d\.\d\d:\d\d    Version : 3\.0    Type : ME$", lines[0]);
            Assert.Equal(new[] { "300.000,165.000,6.000" }, After(lines, "* Size", 1));
            Assert.Equal(new[] { "40.250,1.500" }, After(lines, "* Weight and Area", 1));
            // Seven lines follow the header: the count, the column header and five hole lines. The
            // count stays right-aligned in five characters even in version 30, while the hole
            // values carry six decimals.
            Assert.Equal(new[] { "    5", "*  X-ABS A      DIM    TOOL   TYPE   SLOT",
                "100.000000,W,250.000000,T,22.000000,,D+,     ",
                "200.000000,W,60.000000,B,18.000000,,C-,     ",
                "300.000000,T,-75.000000,C,22.000000,,D+,S1     ",
                "330.000000,T,-75.000000,C,22.000000,,D+,S1     ",
                "400.000000,B,-85.000000,C,22.000000,,D+,     " }, After(lines, "* No. of lines of drill data", 7));
            Assert.Equal(new[] { "1", "PAINT=RED" }, After(lines, "* User Attributes", 2));
            // The beam's shape profile is followed directly by a [ScribeData] section holding a
            // zero count.
            Assert.Equal(new[] { "P", "10.000000", "1",
                "0.000000,300.000000,0.000000,v,v,0.000000,0.000000,0.000000,0.000000,0.000000,0.000000,-1,0,0.000000,0.000000,0.000000,0.000000",
                "1", "*", "[ScribeData]", "0" }, After(lines, "[ShapeProfile]", 8));
        }

        [Fact]
        public void BeamVersion15WritesFixedWidthFieldsAndNoLaterSections()
        {
            string[] lines = CamFile.Write(Pieces.Beam(), 15);

            Assert.Contains("Version : 1.5    Type : ME", lines[0]);
            Assert.Equal(new[] { "    2" }, After(lines, "* Quantity", 1));
            // Version 15 writes each value with three decimals, right-aligned in ten characters. "
            // 300.000" is three spaces and seven characters.
            Assert.Equal(new[] { "   300.000   165.000     6.000" }, After(lines, "* Size", 1));
            Assert.Equal(new[] { "    40.250     1.500" }, After(lines, "* Weight and Area", 1));
            // Only the first three hole lines are checked. At this version, positions and
            // dimensions carry one decimal and sit in fixed columns.
            Assert.Equal(new[] { "   100.0 W    250.0T   22.0    D+          ",
                "   200.0 W     60.0B   18.0    C-          ",
                "   300.0 T    -75.0C   22.0    D+     S1     " }, After(lines, "*  X-ABS A      DIM    TOOL   TYPE   SLOT", 3));
            // The user attribute is the last line at version 1.5, so nothing after that section,
            // such as a shape profile or scribe data, is written.
            Assert.Equal("PAINT=RED", lines.Last());
        }

        [Fact]
        public void PlateWritesItsContourClockwiseFromBottomLeftAndItsScribeFitting()
        {
            string[] lines = CamFile.Write(Pieces.Plate(), 30);

            // The four corners start at (0,0), go up to (0,200), across to (400,200) and down to
            // (400,0), which is clockwise with Y upward. Each corner is followed by four "0.0"
            // fields.
            Assert.Equal(new[] { "4", "*Web Front", "v",
                "0.000000,0.000000,0.0,0.0,0.0,0.0", "0.000000,200.000000,0.0,0.0,0.0,0.0",
                "400.000000,200.000000,0.0,0.0,0.0,0.0", "400.000000,0.000000,0.0,0.0,0.0,0.0" }, After(lines, "*Contour data", 7));
            // The plate's one scribe fitting, F1, is listed with its profile values. These are
            // followed by a three-point scribe profile on the web front, in the same point format
            // as the contour.
            Assert.Equal(new[] { "1", "[ScribeFitting]", "F1", "[ScribeProfiles]", "1", "90.000,36.000,0.000,v",
                "*Number of Scribe Fittings", "1", "*L", "*ScribeProfile", "3", "*Web Front", "v",
                "50.000000,20.000000,0.0,0.0,0.0,0.0", "150.000000,20.000000,0.0,0.0,0.0,0.0", "150.000000,60.000000,0.0,0.0,0.0,0.0" },
                After(lines, "[ScribeData]", 16));
        }

        [Fact]
        public void ProfilePieceWritesItsRearWebProfileClosedFromTopLeft()
        {
            Piece piece = Pieces.Make("PR1", "UB", 300, 165);
            piece.IsProfile = true;
            var rear = new Profile(Face.RearWeb);
            foreach (var point in new[] { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 50), new Vector2(0, 50) })
            {
                rear.ProfilePoints.Add(new ProfilePoint(point));
            }
            // An empty Web profile is added ahead of the rear one. The expected points are the
            // rear web's, so that empty first profile is not what gets written.
            piece.Profiles.Add(new Profile(Face.Web));
            piece.Profiles.Add(rear);

            // The four points were given anticlockwise from (0,0). They come out starting at the
            // top left (0,50), going right and then down, and closing on the first point again,
            // which makes a count of 5. Each point ends in ",1".
            Assert.Equal(new[] { "    5", "0.000,50.000,1", "100.000,50.000,1", "100.000,0.000,1", "0.000,0.000,1", "0.000,50.000,1" },
                After(CamFile.Write(piece, 30), "* Profile, No of points", 6));
        }

        [Fact]
        public void ExtendedPieceWritesItsExtendedLengthAndShiftsX()
        {
            Piece piece = Pieces.Plate();
            // The plate is 400 long, so the extensions give 400 + 100 + 50 = 550 as the written
            // length. Only the left extension shifts X: the hole at 10.4 is written at 110.4, and
            // the first contour point moves from 0 to 100.
            piece.LeftExtension = 100;
            piece.RightExtension = 50;
            Pieces.AddHole(piece, Face.Web, ToolType.Drill, 10.4, 50, 18, HoleReference.BottomEdge);

            string[] lines = CamFile.Write(piece, 15);
            Assert.Equal(new[] { "   550.000" }, After(lines, "* Length", 1));
            // At version 15, the hole position 110.4 is written with one decimal as 110.0.
            Assert.StartsWith("   110.0 W", After(lines, "*  X-ABS A      DIM    TOOL   TYPE   SLOT", 1)[0]);
            Assert.Equal(new[] { "   100.000     0.000" }, After(lines, "v", 1));

            piece = Pieces.Plate();
            piece.LeftExtension = 100;
            Pieces.AddHole(piece, Face.Web, ToolType.Drill, 10.4, 50, 18, HoleReference.BottomEdge);
            lines = CamFile.Write(piece, 30);
            // At version 30 the same shifted hole keeps its full value, 110.400000.
            Assert.StartsWith("110.400000,W,", After(lines, "*  X-ABS A      DIM    TOOL   TYPE   SLOT", 1)[0]);
            Assert.Equal("100.000000,0.000000,0.0,0.0,0.0,0.0", After(lines, "v", 1)[0]);
        }

        [Fact]
        public void AngleIsTurnedEndForEndAfterItsHeader()
        {
            Piece angle = Pieces.Make("A1", "RSA", 100, 75);
            angle.WebMitres = new[] { 45.0, 30.0 };
            Pieces.AddHole(angle, Face.Web, ToolType.Drill, 1000, 30, 18, HoleReference.TopEdge);

            string[] lines = CamFile.Write(angle, 30);
            // The header still shows the mitres in the order they were given: front 45 and rear
            // 30.
            Assert.Equal(new[] { "45.00" }, After(lines, "* Mitre F", 1));
            Assert.Equal(new[] { "30.00" }, After(lines, "* Mitre R", 1));
            // The hole given at X 1000 is written at 4000, so the angle's holes are measured from
            // the other end.
            Assert.Equal("4000.000000,W,30.000000,T,18.000000,,D+,     ", After(lines, "*  X-ABS A      DIM    TOOL   TYPE   SLOT", 1)[0]);
            // After Write, the piece's mitres read {30, 45}. Write turns the angle in place once
            // its header is out, so any later use of the same piece sees it turned.
            Assert.Equal(new[] { 30.0, 45.0 }, angle.WebMitres);
        }
    }
}
