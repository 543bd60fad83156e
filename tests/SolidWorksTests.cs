/*
 * Checks how ModelExporter turns SolidWorks parts and assemblies into review models and how the
 * result is saved. Plate builds a part with one triangular face in metres, a document property and
 * a configuration property. Frame places two Plate parts in an assembly: the first unrotated and
 * offset with a render colour, the second turned a quarter turn with material property values. The
 * tests check the file layout, geometry scaled to millimetres, placement, colours, parent
 * assemblies, cut-list properties and how typed custom properties are converted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using LorviVia.BIMReview.SolidWorks2013Addin;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;

namespace Tests
{
    public class SolidWorksTests
    {
        /// <summary>
        /// A 3 by 3 identity rotation given as nine values.
        /// </summary>
        private static readonly double[] Unrotated = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        /// <summary>
        /// A part with one triangle (0.1 by 0.2 m) and a document and a configuration property.
        /// </summary>
        private static PartDoc Plate()
        {
            var part = new PartDoc("Plate.SLDPRT");
            part.SolidBodies.Bodies.Add(new Body2("Body1", new Face2(new[] { 0, 0, 0, 0.1, 0, 0, 0, 0.2, 0 })));
            part.Extension[string.Empty].Add("Material", swCustomInfoType_e.swCustomInfoText, "S275");
            part.ConfigurationManager.ActiveConfiguration.CustomPropertyManager.Add("QTE", swCustomInfoType_e.swCustomInfoNumber, "4");
            return part;
        }

        private static AssemblyDoc Frame()
        {
            var assembly = new AssemblyDoc("Frame.SLDASM");
            // The render colour 0x0080FF comes out as red 255, green 128, blue 0, so its low byte
            // is read as red.
            assembly.AddComponent(Plate(), Unrotated, new[] { 0.25, 0, 0 }, 2).RenderMaterials.Add(new RenderMaterial(0x0080FF));
            // Red 0.5, green 0.25 and blue 1 give 127, 63 and 255, truncated from 127.5 and 63.75.
            // The last value, 0.25, becomes alpha 191, from (1 - 0.25) * 255 = 191.25.
            assembly.AddComponent(Plate(), new double[] { 0, -1, 0, 1, 0, 0, 0, 0, 1 }, new double[3], 1).MaterialPropertyValues = new[] { 0.5, 0.25, 1, 0, 0, 0, 0, 0.25 };
            return assembly;
        }

        [Fact]
        public void AssemblyIsSavedAsAReviewDocument()
        {
            StruWalkerDocument document = new ModelExporter().CreateDocument(Frame());
            string file = Path.GetTempFileName();
            document.SerializeToFile(file, StruWalkerDocument.FileFormat.Binary, new AdditionalSerialisedData());

            using (var stream = File.OpenRead(file))
            using (var reader = new BinaryReader(stream))
            {
                // Two header bytes, format 0 and version 13, come before the serialized document
                // object.
                Assert.Equal(new byte[] { 0, 13 }, reader.ReadBytes(2));
                Assert.Equal(13, ((StruWalkerDocument)new BinaryFormatter().Deserialize(stream)).DocumentFileVersion);
                Assert.Equal(1, reader.ReadInt32());
                Assert.True(Guid.TryParse(reader.ReadString(), out Guid identifier));
                Assert.Equal("Frame.SLDASM", reader.ReadString());
                Assert.Equal((int)StruWalkerModel.ModelSource.SolidWorks, reader.ReadInt32());
                // Nine doubles rounding to a quarter-turn rotation follow the model source.
                Assert.Equal(new[] { 1, 0, 0, 0, 0, -1, 0, 1, 0 }, Enumerable.Range(0, 9).Select(i => (int)Math.Round(reader.ReadDouble())));
                Assert.Equal(2, reader.ReadInt32());
                // Both attributes are written with the string type; QTE stays a string although it
                // was added as a number.
                Assert.Equal(new[] { "Material", typeof(string).AssemblyQualifiedName, "QTE", typeof(string).AssemblyQualifiedName },
                    Enumerable.Range(0, 4).Select(i => reader.ReadString()));
                Assert.Equal(2, reader.ReadInt32());
            }
        }

        [Fact]
        public void PartsAndComponentsBecomeEntitiesInMillimetresWithTheirPlacementAndColour()
        {
            StruWalkerModel part = new ModelExporter().CreateDocument(Plate()).Models.Single();
            Entity plate = part.Entities.Single();
            // 0.1 m and 0.2 m become 100 and 200, so coordinates are scaled by 1000. With no
            // render material or material values, the colour is white.
            Assert.Equal(new[] { "0,0,0", "100,0,0", "0,200,0" }, plate.Body.Solid.Vertices.Select(v => v.ToString()));
            Assert.Equal(Color.White.ToArgb(), plate.Colour.ToArgb());
            Assert.Equal("S275", part.Assemblies.Single().Attributes["Material"]);

            StruWalkerModel frame = new ModelExporter().CreateDocument(Frame()).Models.Single();
            Entity first = frame.Entities[0];
            Entity second = frame.Entities[1];
            Assert.Equal("450,0,0", (first.Transform * new Vector3(100, 0, 0)).ToString());
            // The second component's rotation takes (100, 0, 0) to (0, 100, 0).
            Assert.Equal("0,100,0", (second.Transform * new Vector3(100, 0, 0)).ToString());
            Assert.Equal(new[] { 255, 128, 0 }, new[] { (int)first.Colour.R, first.Colour.G, first.Colour.B });
            Assert.Equal(new[] { 191, 127, 63, 255 }, new[] { (int)second.Colour.A, second.Colour.R, second.Colour.G, second.Colour.B });
            Assert.Equal(3, frame.Assemblies.Count);
            // The two components come first and the assembly itself is last, as their parent.
            Assert.Same(frame.Assemblies[2], frame.Assemblies[0].ParentAssembly);
        }

        [Fact]
        public void CutListBodiesTakeTheirFoldersProperties()
        {
            PartDoc part = Plate();
            // The cut-list body has an empty vertex array; only its folder's LENGTH property is
            // attached to it.
            part.AddCutList("Cut-List-Item1", new Body2("Body2", new Face2(new double[0])))
                .CustomPropertyManager.Add("LENGTH", swCustomInfoType_e.swCustomInfoDouble, "500");

            StruWalkerModel model = new ModelExporter().CreateDocument(part).Models.Single();
            Assert.Equal(2, model.Entities.Count);
            // The part's main body does not receive the cut-list folder's properties.
            Assert.False(model.Entities[0].Attributes.ContainsKey("LENGTH"));
            Assert.Equal("500", model.Entities[1].Attributes["LENGTH"]);
            // LENGTH was added as a double, yet it is kept as the string "500" with a string
            // definition.
            Assert.Equal(typeof(string), model.GetAttributeDefinition("LENGTH").Type);
        }

        [Fact]
        public void CustomPropertiesKeepTheirTypes()
        {
            PartDoc part = Plate();
            CustomPropertyManager properties = part.Extension[string.Empty];
            properties.Add("Welded", swCustomInfoType_e.swCustomInfoYesOrNo, "Yes");
            properties.Add("Painted", swCustomInfoType_e.swCustomInfoYesOrNo, "yes");
            properties.Add("Bolts", swCustomInfoType_e.swCustomInfoNumber, "12");
            properties.Add("Holes", swCustomInfoType_e.swCustomInfoNumber, "12.7");
            properties.Add("Made", swCustomInfoType_e.swCustomInfoDate, "2024-03-05");
            properties.Add("Mass", swCustomInfoType_e.swCustomInfoDouble, "2.5");

            StruWalkerModel model = new ModelExporter().CreateDocument(part).Models.Single();
            var attributes = model.Assemblies.Single().Attributes;
            Assert.Equal("4", attributes["QTE"]);
            Assert.Equal(true, attributes["Welded"]);
            // Only "Yes" becomes true; "yes" becomes false, so the comparison is case-sensitive.
            Assert.Equal(false, attributes["Painted"]);
            Assert.Equal(12, attributes["Bolts"]);
            // A number property "12.7" becomes the int 12, and its definition is int.
            Assert.Equal(12, attributes["Holes"]);
            Assert.Equal(new DateTime(2024, 3, 5), attributes["Made"]);
            // A double property becomes a float, and a date becomes a DateTime.
            Assert.Equal(2.5f, attributes["Mass"]);
            // The configuration property QTE stays a string even though it was added as a number.
            Assert.Equal(new[] { typeof(string), typeof(bool), typeof(int), typeof(DateTime), typeof(float) },
                new[] { "QTE", "Welded", "Holes", "Made", "Mass" }.Select(name => model.GetAttributeDefinition(name).Type));
        }
    }
}
