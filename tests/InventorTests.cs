/*
 * Checks how a StruWalkerDocument writes its file, how a serialization surrogate resolves saved
 * Type values, and how an assembly from the Inventor host becomes a model. Open checks the two
 * header bytes (format, then version) and wraps the rest of the stream in a GZipStream for the
 * gzipped format. It then deserializes the document object with BinaryFormatter and returns a
 * BinaryReader over the same stream, so the tests read the blocks written after the object in
 * order. Document defines one attribute inside BeginModelUpdate/EndModelUpdate and another after
 * it. The tests then see that the file lists only the first, while the model still keeps the
 * second after the save.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Clash;
using AC.Applications.StruWalker.Controls.MarkUps;
using AC.Applications.StruWalker.Controls.ViewPoints;
using Inventor.Host;
using LorviVia.BIMReview.InventorAddin;
using Xunit;
using Surrogate = LorviVia.BIMReview.InventorAddin.StruWalkerDocumentExtensions.NetFxUnitySerializationHolderTypeCompat.UnityHolderTypeSurrogate;

namespace Tests
{
    public class InventorTests
    {
        /// <summary>
        /// Saved holds a Type value for the surrogate to handle. Extra is an open slot that one
        /// test fills with an object that cannot be serialized, to make the save fail.
        /// </summary>
        [Serializable]
        public class TypeData : AdditionalSerialisedData
        {
            public Type Saved;
            public object Extra;
        }

        private static StruWalkerDocument Document(byte version)
        {
            var document = new StruWalkerDocument(version);
            var model = new StruWalkerModel(StruWalkerModel.ModelSource.Inventor) { Identifier = "id", Name = "Frame" };
            model.BeginModelUpdate();
            model.AddAttributeDefinition("Mass", typeof(double));
            model.EndModelUpdate();
            model.AddAttributeDefinition("Later", typeof(string));
            document.AddModel(model);
            return document;
        }

        private static BinaryReader Open(string file, byte format, byte version, out StruWalkerDocument read)
        {
            Stream stream = File.OpenRead(file);
            // The two header bytes are read before any GZipStream is wrapped around the stream, so
            // they are always stored uncompressed.
            Assert.Equal(new[] { format, version }, new[] { (byte)stream.ReadByte(), (byte)stream.ReadByte() });
            if (format == (byte)StruWalkerDocument.FileFormat.RawGZipped)
            {
                stream = new GZipStream(stream, CompressionMode.Decompress);
            }
            // Deserialize reads one object and leaves the stream just after it. The BinaryReader
            // built on the same stream, or on the decompressing one, then continues from there.
            read = (StruWalkerDocument)new BinaryFormatter().Deserialize(stream);
            return new BinaryReader(stream);
        }

        [Fact]
        public void SerializeToFileExtWritesRawAndGzippedDocuments()
        {
            foreach (var format in new[] { StruWalkerDocument.FileFormat.Binary, StruWalkerDocument.FileFormat.RawGZipped })
            {
                StruWalkerDocument document = Document(13);
                string file = Path.GetTempFileName();
                // The extra data goes into the file, as the read copy shows, but the document's
                // own AdditionalSerialisedData is null again after the call.
                document.SerializeToFileExt(file, format, new TypeData { Saved = typeof(Version) });

                StruWalkerDocument read;
                using (BinaryReader reader = Open(file, (byte)format, 13, out read))
                {
                    Assert.Equal(typeof(Version), ((TypeData)read.AdditionalSerialisedData).Saved);
                    Assert.Equal(1, reader.ReadInt32());
                    Assert.Equal(new[] { "id", "Frame" }, new[] { reader.ReadString(), reader.ReadString() });
                    // This skips a four-byte value and nine doubles (4 + 72 bytes); the SolidWorks
                    // test reads the same span as the model source and nine matrix values.
                    reader.ReadBytes(4 + 9 * 8);
                    // The file lists one attribute definition, Mass, although the model still has
                    // Later afterwards.
                    Assert.Equal(1, reader.ReadInt32());
                    Assert.Equal("Mass", reader.ReadString());
                }
                Assert.NotNull(document.Models[0].GetAttributeDefinition("Later"));
                Assert.Null(document.AdditionalSerialisedData);
            }
        }

        [Fact]
        public void VersionsWriteTheBlocksTheirLayoutHas()
        {
            foreach (byte version in new byte[] { 2, 3, 7 })
            {
                var document = new StruWalkerDocument(version);
                document.ClashJobs.Add(new ClashJob("job"));
                document.ClashSelectionSets.Add(new ClashSelectionSet("set"));
                document.ViewPoints.Add(new ViewPoint("view"));
                document.MarkUps.Add(new MarkUp("markup"));
                string file = Path.GetTempFileName();
                document.SerializeToFileExt(file, StruWalkerDocument.FileFormat.Binary, null);

                StruWalkerDocument read;
                using (BinaryReader reader = Open(file, 0, version, out read))
                {
                    Assert.Equal(0, reader.ReadInt32());
                    // The layout depends on the version. Version 2 writes nothing after the model
                    // count, versions 3 to 6 add clash jobs, selection sets and viewpoints, and
                    // version 7 adds markups. Each block is a count of 1 followed by the item's
                    // name.
                    string[] blocks = version < 3 ? new string[0] : version < 7 ? new[] { "job", "set", "view" } : new[] { "job", "set", "view", "markup" };
                    foreach (string block in blocks)
                    {
                        Assert.Equal(1, reader.ReadInt32());
                        Assert.Equal(block, reader.ReadString());
                    }
                    // Nothing is left after the last expected block.
                    Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
                }
            }
        }

        [Fact]
        public void LaterAttributesAreBackAfterASaveThatThrows()
        {
            StruWalkerDocument document = Document(13);
            // InventorTests has no Serializable attribute, so BinaryFormatter throws while writing
            // Extra. ThrowsAny also accepts subclasses of SerializationException.
            Assert.ThrowsAny<SerializationException>(() =>
                document.SerializeToFileExt(Path.GetTempFileName(), StruWalkerDocument.FileFormat.Binary, new TypeData { Extra = new InventorTests() }));

            // Even after the failed save, the model still has Later and the extra data has been
            // detached again.
            Assert.NotNull(document.Models[0].GetAttributeDefinition("Later"));
            Assert.Null(document.AdditionalSerialisedData);
        }

        [Fact]
        public void SurrogateReadsTypesBackThroughResolveType()
        {
            Func<string, string, object> read = (data, assembly) =>
            {
                // The SerializationInfo carries the Data and AssemblyName entries the surrogate
                // reads.
                var info = new SerializationInfo(typeof(Type), new FormatterConverter());
                info.AddValue("Data", data);
                info.AddValue("AssemblyName", assembly);
                return new Surrogate().SetObjectData(null, info, new StreamingContext(), null);
            };

            Assert.Equal(typeof(InventorTests), read(typeof(InventorTests).FullName, typeof(InventorTests).Assembly.FullName));
            // An assembly name whose version does not match the loaded assembly still resolves to
            // the loaded type.
            Assert.Equal(typeof(InventorTests), read(typeof(InventorTests).FullName, "Tests, Version=9.9.9.9, Culture=neutral, PublicKeyToken=null"));
            // An unknown type in an unknown assembly resolves to typeof(string) instead of
            // throwing.
            Assert.Equal(typeof(string), read("No.Such.Type", "Nowhere, Version=1.0.0.0"));
        }

        [Fact]
        public void ExportBuildsAModelFromTheAssembly()
        {
            var assembly = new HostAssemblyDocument("Frame.iam");
            assembly.AddPropertySet().Add("Title", "Frame").Add("Mass", 12.5);
            // Both property sets define Title; the top assembly ends up with "Other", so a later
            // set overrides an earlier one for the same name. Mass, found only in the first set,
            // is kept with type double.
            assembly.AddPropertySet().Add("Title", "Other");
            assembly.AddOccurrence("Beam:1");
            assembly.AddOccurrence("Plate:1");

            // The model is named after the document ("Frame.iam"), not its Title. Each occurrence
            // becomes an assembly named after it, and the document's own assembly comes after them
            // at index 2 as their parent.
            StruWalkerModel model = StandardAddInServer.CreateDocument(assembly).Models.Single();
            Assert.Equal("Frame.iam", model.Name);
            Assert.Equal(new[] { "Beam:1", "Plate:1" }, model.Assemblies.Take(2).Select(a => a.Attributes["Name"]));
            Assembly top = model.Assemblies[2];
            Assert.All(model.Assemblies.Take(2), a => Assert.Same(top, a.ParentAssembly));
            Assert.Equal("Other", top.Attributes["Title"]);
            Assert.Equal(12.5, top.Attributes["Mass"]);
            Assert.Equal(typeof(double), model.GetAttributeDefinition("Mass").Type);
        }
    }
}
