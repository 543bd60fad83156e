using AC.Shared.Geometry;
using TALLENEX.StruCam;

namespace Examples
{
    /// <summary>
    /// Pieces built by hand, as a host would hand them to the post-processor.
    /// </summary>
    public static class Pieces
    {
        public static Piece Make(string mark, string shape, double depth, double width)
        {
            var piece = new Piece { Mark = mark, Contract = "C1", Grade = "S355", Quantity = 2, Member = true, Weight = 40.25, Area = 1.5, Length = 5000 };
            piece.Section.Shape = shape;
            piece.Section.StockSize = shape + depth;
            piece.Section.Depth = depth;
            piece.Section.Width = width;
            piece.Section.Parameters.AddRange(new[] { depth, width, 6.0 });
            return piece;
        }

        public static Hole AddHole(Piece piece, Face face, ToolType tool, double x, double y, double diameter, HoleReference reference)
        {
            var hole = new Hole(piece) { Face = face, ToolType = tool, X = x, Y = y, Diameter = diameter, HoleRef = reference };
            piece.HoleList.Add(hole);
            return hole;
        }

        /// <summary>
        /// A UB beam with a plain hole, a countersunk hole, a slot given by one end and a flange
        /// hole, one for each hole reference.
        /// </summary>
        public static Piece Beam()
        {
            Piece beam = Make("B1", "UB", 300, 165);
            AddHole(beam, Face.Web, ToolType.Drill, 100, 50, 22, HoleReference.TopEdge);
            AddHole(beam, Face.RearWeb, ToolType.Countersunk, 200, 60, 18, HoleReference.BottomEdge).HoleCode = "A05";
            Hole slot = AddHole(beam, Face.TopFlange, ToolType.Drill, 300, 120, 22, HoleReference.CentreLineNegativeDirection);
            slot.SlotId = 1;
            slot.SlotLength = 30;
            AddHole(beam, Face.BottomFlange, ToolType.Drill, 400, 40, 22, HoleReference.CentreLinePositiveDirection);
            beam.UserAttributes.Add("PAINT=RED");
            beam.ShapeProfileData.Thickness = 10;
            beam.ShapeProfileData.Direction = 1;
            beam.ShapeProfileData.Vertices.Add(new ShapeProfileVertex { X = 0, Y = 300, ContourFaceCode = "v", HoleFaceCode = "v", HoleYDirection = -1 });
            return beam;
        }

        /// <summary>
        /// A plate with a rectangular outline, given anticlockwise from its top right corner, and a
        /// scribe fitting of two line contours.
        /// </summary>
        public static Piece Plate()
        {
            Piece plate = Make("P1", "PL", 200, 10);
            plate.Length = 400;
            var outline = new Profile(Face.Web);
            foreach (var point in new[] { new Vector2(400, 200), new Vector2(0, 200), new Vector2(0, 0), new Vector2(400, 0) })
            {
                outline.ProfilePoints.Add(new ProfilePoint(point));
            }
            plate.Profiles.Add(outline);
            var fitting = new Fitting { MarkName = "F1", Face = Face.Web };
            var scribe = new ScribeContour(plate, Face.Web, DimensionReference.Symmetric);
            scribe.AddEdge(new ContourEdge(new Vector2(50, 20), new Vector2(150, 20)));
            scribe.AddEdge(new ContourEdge(new Vector2(150, 20), new Vector2(150, 60)));
            fitting.AddContour(scribe);
            plate.Fittings.Add(fitting);
            return plate;
        }
    }
}
