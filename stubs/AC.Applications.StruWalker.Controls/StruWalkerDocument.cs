// Stand-in for the maker's review-document library (AC.Applications.StruWalker.Controls), which no
// registry serves: the document and its save, with the members this code base calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using AC.Applications.StruWalker.Controls.Clash;
using AC.Applications.StruWalker.Controls.MarkUps;
using AC.Applications.StruWalker.Controls.ViewPoints;
using AC.Shared.Graphics3D;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A review document: models, clash jobs, selection sets, viewpoints and markups. The binary
    /// formatter writes the document itself; the models and the rest follow as counted blocks.
    /// </summary>
    [Serializable]
    public class StruWalkerDocument
    {
        public enum FileFormat
        {
            Binary,
            RawGZipped
        }

        private readonly byte mDocumentFileVersion;
        private AdditionalSerialisedData mAdditionalSerialisedData;
        [NonSerialized]
        private List<StruWalkerModel> mModels = new List<StruWalkerModel>();
        [NonSerialized]
        private List<ClashJob> mClashJobs = new List<ClashJob>();
        [NonSerialized]
        private List<ClashSelectionSet> mClashSelectionSets = new List<ClashSelectionSet>();
        [NonSerialized]
        private List<ViewPoint> mViewPoints = new List<ViewPoint>();
        [NonSerialized]
        private List<MarkUp> mMarkUps = new List<MarkUp>();

        public StruWalkerDocument(byte documentFileVersion)
        {
            mDocumentFileVersion = documentFileVersion;
        }

        /// <summary>
        /// The layout version the document is saved in.
        /// </summary>
        public byte DocumentFileVersion
        {
            get { return mDocumentFileVersion; }
        }

        /// <summary>
        /// Extra data the formatter writes with the document during a save.
        /// </summary>
        public AdditionalSerialisedData AdditionalSerialisedData
        {
            get { return mAdditionalSerialisedData; }
            set { mAdditionalSerialisedData = value; }
        }

        public List<StruWalkerModel> Models
        {
            get { return mModels; }
        }

        public List<ClashJob> ClashJobs
        {
            get { return mClashJobs; }
        }

        public List<ClashSelectionSet> ClashSelectionSets
        {
            get { return mClashSelectionSets; }
        }

        public List<ViewPoint> ViewPoints
        {
            get { return mViewPoints; }
        }

        public List<MarkUp> MarkUps
        {
            get { return mMarkUps; }
        }

        public void AddModel(StruWalkerModel model)
        {
            mModels.Add(model);
        }

        /// <summary>
        /// Writes the format and version bytes, then (gzipped for RawGZipped) the formatted
        /// document, the models, and from version 3 the clash jobs, selection sets and viewpoints,
        /// from version 7 the markups, each block led by its count. Later attributes are left out.
        /// </summary>
        public void SerializeToFile(string filename, FileFormat format, AdditionalSerialisedData data)
        {
            Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
            List<List<AttributeDefinition>> laterAttributes = new List<List<AttributeDefinition>>();
            try
            {
                stream.WriteByte((byte)format);
                stream.WriteByte(mDocumentFileVersion);
                if (format == FileFormat.RawGZipped)
                {
                    stream = new GZipStream(stream, CompressionMode.Compress);
                }
                laterAttributes.AddRange(mModels.Select(model => model.RemoveLaterAttributes()));
                mAdditionalSerialisedData = data;
                new BinaryFormatter { Binder = Render.SerializationBinder }.Serialize(stream, this);
                using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    writer.Write(mModels.Count);
                    mModels.ForEach(model => model.Serialize(writer));
                    if (mDocumentFileVersion > 2)
                    {
                        writer.Write(mClashJobs.Count);
                        mClashJobs.ForEach(clashJob => clashJob.Serialize(writer, mDocumentFileVersion));
                        writer.Write(mClashSelectionSets.Count);
                        mClashSelectionSets.ForEach(selectionSet => selectionSet.Serialize(writer));
                        writer.Write(mViewPoints.Count);
                        mViewPoints.ForEach(viewPoint => viewPoint.Serialize(writer, mDocumentFileVersion));
                        if (mDocumentFileVersion > 6)
                        {
                            writer.Write(mMarkUps.Count);
                            mMarkUps.ForEach(markUp => markUp.Serialize(writer, mDocumentFileVersion));
                        }
                    }
                }
            }
            finally
            {
                mAdditionalSerialisedData = null;
                for (int i = 0; i < laterAttributes.Count; i++)
                {
                    mModels[i].AddAttributeDefinitions(laterAttributes[i]);
                }
                stream.Dispose();
            }
        }
    }

    /// <summary>
    /// Data a caller has written into the formatted document during a save.
    /// </summary>
    [Serializable]
    public class AdditionalSerialisedData
    {
    }
}

namespace AC.Applications.StruWalker.Controls.Clash
{
    using System.IO;

    public class ClashJob
    {
        private readonly string mName;

        public ClashJob(string name)
        {
            mName = name;
        }

        public void Serialize(BinaryWriter writer, int documentFileVersion)
        {
            writer.Write(mName);
        }
    }

    public class ClashSelectionSet
    {
        private readonly string mName;

        public ClashSelectionSet(string name)
        {
            mName = name;
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(mName);
        }
    }
}

namespace AC.Applications.StruWalker.Controls.ViewPoints
{
    using System.IO;

    public class ViewPoint
    {
        private readonly string mName;

        public ViewPoint(string name)
        {
            mName = name;
        }

        public void Serialize(BinaryWriter writer, int documentFileVersion)
        {
            writer.Write(mName);
        }
    }
}

namespace AC.Applications.StruWalker.Controls.MarkUps
{
    using System.IO;

    public class MarkUp
    {
        private readonly string mName;

        public MarkUp(string name)
        {
            mName = name;
        }

        public void Serialize(BinaryWriter writer, int documentFileVersion)
        {
            writer.Write(mName);
        }
    }
}

namespace AC.Shared.Graphics3D
{
    using System;
    using System.Linq;

    /// <summary>
    /// Rendering settings shared by the review tools.
    /// </summary>
    public static class Render
    {
        private static readonly System.Runtime.Serialization.SerializationBinder msBinder = new TypeNameBinder();

        /// <summary>
        /// The binder documents are saved and read with.
        /// </summary>
        public static System.Runtime.Serialization.SerializationBinder SerializationBinder
        {
            get { return msBinder; }
        }

        /// <summary>
        /// Reads a type by its full name from the loaded assemblies when the saved assembly version
        /// is not there.
        /// </summary>
        private sealed class TypeNameBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                return Type.GetType(typeName + ", " + assemblyName, false) ??
                       AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(typeName, false)).FirstOrDefault(type => type != null);
            }
        }
    }
}

namespace AC.Shared.StruCad
{
    public static class StruCadSystemStrings
    {
        public const string StruWalkerFileCaption = "StruWalker Document";
    }
}
