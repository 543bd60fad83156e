// Plain stand-in for the SolidWorks host and its interop (SolidWorks.Interop.sldworks), which no
// registry serves: in-memory documents with the members the add-in and its exporter call. Lengths
// are in metres, as SolidWorks hands them out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IModelDoc2
    {
        string GetTitle();
        ConfigurationManager ConfigurationManager { get; }
        ModelDocExtension Extension { get; }
        Feature FirstFeature();
        dynamic GetActiveConfiguration();
    }

    public interface IPartDoc
    {
    }

    public interface IAssemblyDoc
    {
    }

    /// <summary>
    /// A document: its feature tree, custom properties and one configuration, whose root
    /// component stands for the document itself.
    /// </summary>
    public class ModelDoc2 : IModelDoc2
    {
        private readonly string mTitle;
        private readonly List<Feature> mFeatures = new List<Feature>();
        private readonly Configuration mConfiguration;

        public ModelDoc2(string title)
        {
            mTitle = title;
            mConfiguration = new Configuration(new Component2(this));
            ConfigurationManager = new ConfigurationManager(mConfiguration);
            Extension = new ModelDocExtension(mConfiguration);
        }

        public ConfigurationManager ConfigurationManager { get; private set; }

        public ModelDocExtension Extension { get; private set; }

        public string GetTitle()
        {
            return mTitle;
        }

        public Feature FirstFeature()
        {
            return mFeatures.FirstOrDefault();
        }

        public dynamic GetActiveConfiguration()
        {
            return mConfiguration;
        }

        /// <summary>
        /// Adds a feature at the end of the feature tree.
        /// </summary>
        public Feature AddFeature(Feature feature)
        {
            feature.Siblings = mFeatures;
            mFeatures.Add(feature);
            return feature;
        }
    }

    /// <summary>
    /// A part: its bodies sit in the solid body folder, and in cut-list folders below it.
    /// </summary>
    public class PartDoc : ModelDoc2, IPartDoc
    {
        private readonly BodyFolder mSolidBodies = new BodyFolder();

        public PartDoc(string title)
            : base(title)
        {
            AddFeature(new Feature("Solid Bodies", "SolidBodyFolder", mSolidBodies));
        }

        public BodyFolder SolidBodies
        {
            get { return mSolidBodies; }
        }

        /// <summary>
        /// Adds a cut-list folder below the solid body folder; its bodies take its properties.
        /// </summary>
        public Feature AddCutList(string name, params Body2[] bodies)
        {
            var folder = new BodyFolder();
            folder.Bodies.AddRange(bodies);
            return FirstFeature().AddSubFeature(new Feature(name, "CutListFolder", folder));
        }

        /// <summary>
        /// Opens an ASCII STL file as a part with one body. STL holds no units: its values are
        /// read as millimetres.
        /// </summary>
        public static PartDoc OpenStl(string fileName)
        {
            var triangles = new List<double>();
            foreach (string line in File.ReadLines(fileName))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 4 && words[0] == "vertex")
                {
                    triangles.AddRange(words.Skip(1).Select(word => double.Parse(word, CultureInfo.InvariantCulture) / 1000));
                }
            }
            var part = new PartDoc(Path.GetFileName(fileName));
            part.SolidBodies.Bodies.Add(new Body2(Path.GetFileNameWithoutExtension(fileName), new Face2(triangles.ToArray())));
            return part;
        }
    }

    /// <summary>
    /// An assembly: its root component holds the placed documents.
    /// </summary>
    public class AssemblyDoc : ModelDoc2, IAssemblyDoc
    {
        public AssemblyDoc(string title)
            : base(title)
        {
        }

        /// <summary>
        /// Places a document: a 3 x 3 rotation by rows, a translation in metres and a scale.
        /// </summary>
        public Component2 AddComponent(ModelDoc2 document, double[] rotation, double[] translation, double scale)
        {
            var component = new Component2(document);
            component.Transform2 = new MathTransform(rotation.Concat(translation).Concat(new[] { scale, 0, 0, 0 }).ToArray());
            ConfigurationManager.ActiveConfiguration.GetRootComponent3(true).Children.Add(component);
            return component;
        }
    }

    public class ModelDocExtension
    {
        private readonly CustomPropertyManager mDocumentProperties = new CustomPropertyManager();
        private readonly Configuration mConfiguration;

        public ModelDocExtension(Configuration configuration)
        {
            mConfiguration = configuration;
        }

        /// <summary>
        /// The custom properties of a configuration; an empty name gives the document's own.
        /// </summary>
        public CustomPropertyManager this[string configurationName]
        {
            get { return string.IsNullOrEmpty(configurationName) ? mDocumentProperties : mConfiguration.CustomPropertyManager; }
        }

        /// <summary>
        /// An ID that stays with a body: its name as bytes.
        /// </summary>
        public dynamic GetPersistReference3(object item)
        {
            return Encoding.UTF8.GetBytes(((Body2)item).Name);
        }
    }

    public class ConfigurationManager
    {
        public ConfigurationManager(Configuration activeConfiguration)
        {
            ActiveConfiguration = activeConfiguration;
        }

        public Configuration ActiveConfiguration { get; private set; }
    }

    public interface IConfiguration
    {
        CustomPropertyManager CustomPropertyManager { get; }
    }

    public class Configuration : IConfiguration
    {
        private readonly Component2 mRootComponent;

        public Configuration(Component2 rootComponent)
        {
            mRootComponent = rootComponent;
            CustomPropertyManager = new CustomPropertyManager();
        }

        public CustomPropertyManager CustomPropertyManager { get; private set; }

        public Component2 GetRootComponent3(bool resolve)
        {
            return mRootComponent;
        }
    }

    public interface IComponent2
    {
        dynamic GetChildren();
        MathTransform Transform2 { get; }
        dynamic GetModelDoc2();
        dynamic GetRenderMaterials();
        dynamic GetMaterialPropertyValues2(int configurationOption, object configurationNames);
    }

    /// <summary>
    /// A document placed in an assembly, with its colour as render materials or material values
    /// (red, green, blue, ..., transparency at index 7).
    /// </summary>
    public class Component2 : IComponent2
    {
        private readonly ModelDoc2 mDocument;

        public Component2(ModelDoc2 document)
        {
            mDocument = document;
            Children = new List<Component2>();
            RenderMaterials = new List<RenderMaterial>();
            Transform2 = new MathTransform(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 });
        }

        public List<Component2> Children { get; private set; }

        public List<RenderMaterial> RenderMaterials { get; private set; }

        public double[] MaterialPropertyValues { get; set; }

        public MathTransform Transform2 { get; set; }

        public dynamic GetChildren()
        {
            return Children.Cast<object>().ToArray();
        }

        public dynamic GetModelDoc2()
        {
            return mDocument;
        }

        public dynamic GetRenderMaterials()
        {
            return RenderMaterials.Count == 0 ? null : RenderMaterials.Cast<object>().ToArray();
        }

        public dynamic GetMaterialPropertyValues2(int configurationOption, object configurationNames)
        {
            return MaterialPropertyValues;
        }
    }

    /// <summary>
    /// A placement: 3 x 3 rotation (0 to 8), translation in metres (9 to 11), scale (12).
    /// </summary>
    public class MathTransform
    {
        public MathTransform(double[] arrayData)
        {
            ArrayData = arrayData;
        }

        public dynamic ArrayData { get; private set; }
    }

    public class RenderMaterial
    {
        /// <summary>
        /// The colour as 0xBBGGRR.
        /// </summary>
        public RenderMaterial(int primaryColor)
        {
            PrimaryColor = primaryColor;
        }

        public int PrimaryColor { get; private set; }
    }

    /// <summary>
    /// A node of the feature tree, with its sub-features.
    /// </summary>
    public class Feature
    {
        private readonly string mTypeName;
        private readonly object mSpecificFeature;
        private readonly List<Feature> mSubFeatures = new List<Feature>();

        public Feature(string name, string typeName, object specificFeature)
        {
            Name = name;
            mTypeName = typeName;
            mSpecificFeature = specificFeature;
            CustomPropertyManager = new CustomPropertyManager();
        }

        public string Name { get; private set; }

        public CustomPropertyManager CustomPropertyManager { get; private set; }

        internal List<Feature> Siblings { get; set; }

        public Feature AddSubFeature(Feature feature)
        {
            feature.Siblings = mSubFeatures;
            mSubFeatures.Add(feature);
            return feature;
        }

        public string GetTypeName()
        {
            return mTypeName;
        }

        public string GetTypeName2()
        {
            return mTypeName;
        }

        public dynamic GetSpecificFeature2()
        {
            return mSpecificFeature;
        }

        public Feature GetFirstSubFeature()
        {
            return mSubFeatures.FirstOrDefault();
        }

        public Feature GetNextSubFeature()
        {
            return GetNextFeature();
        }

        public Feature GetNextFeature()
        {
            return Siblings.ElementAtOrDefault(Siblings.IndexOf(this) + 1);
        }
    }

    public class BodyFolder
    {
        private readonly List<Body2> mBodies = new List<Body2>();

        public List<Body2> Bodies
        {
            get { return mBodies; }
        }

        public dynamic GetBodies()
        {
            return mBodies.Count == 0 ? null : mBodies.Cast<object>().ToArray();
        }
    }

    public interface IBody2
    {
        string GetMaterialIdName2();
        dynamic GetFaces();
        dynamic GetTessellation(object faceList);
    }

    /// <summary>
    /// A body whose faces are given as triangles.
    /// </summary>
    public class Body2 : IBody2
    {
        private readonly Face2[] mFaces;

        public Body2(string name, params Face2[] faces)
        {
            Name = name;
            mFaces = faces;
        }

        public string Name { get; private set; }

        public string MaterialIdName { get; set; }

        public string GetMaterialIdName2()
        {
            return MaterialIdName;
        }

        public dynamic GetFaces()
        {
            return mFaces.Cast<object>().ToArray();
        }

        /// <summary>
        /// The stand-in's bodies are triangles already: there is no tessellation to make.
        /// </summary>
        public dynamic GetTessellation(object faceList)
        {
            return null;
        }
    }

    public interface IFace2
    {
        dynamic GetTessTriangles(bool noConversion);
        EnumLoops2 EnumLoops();
        ISurface GetSurface();
        bool FaceInSurfaceSense();
    }

    /// <summary>
    /// A face given by its triangles: nine values, three corners, each.
    /// </summary>
    public class Face2 : IFace2
    {
        private readonly double[] mTriangles;

        public Face2(double[] triangles)
        {
            mTriangles = triangles;
        }

        public dynamic GetTessTriangles(bool noConversion)
        {
            return mTriangles.Length == 0 ? (object)DBNull.Value : mTriangles;
        }

        public EnumLoops2 EnumLoops()
        {
            throw new NotSupportedException("The stand-in's faces are triangles only.");
        }

        public ISurface GetSurface()
        {
            throw new NotSupportedException("The stand-in's faces are triangles only.");
        }

        public bool FaceInSurfaceSense()
        {
            throw new NotSupportedException("The stand-in's faces are triangles only.");
        }
    }

    /// <summary>
    /// Custom properties in the order they were added, each with its type and value.
    /// </summary>
    public class CustomPropertyManager
    {
        private readonly List<Tuple<string, swCustomInfoType_e, string>> mProperties = new List<Tuple<string, swCustomInfoType_e, string>>();

        public int Count
        {
            get { return mProperties.Count; }
        }

        public void Add(string name, swCustomInfoType_e type, string value)
        {
            mProperties.Add(Tuple.Create(name, type, value));
        }

        public dynamic GetNames()
        {
            return mProperties.Count == 0 ? null : mProperties.Select(property => (object)property.Item1).ToArray();
        }

        public void Get2(string name, out string value, out string resolvedValue)
        {
            Get4(name, false, out value, out resolvedValue);
        }

        public void Get4(string name, bool useCached, out string value, out string resolvedValue)
        {
            value = resolvedValue = mProperties.First(property => property.Item1 == name).Item3;
        }

        public int GetType2(string name)
        {
            return (int)mProperties.First(property => property.Item1 == name).Item2;
        }
    }

    /// <summary>
    /// The host: the active document, the add-ins' menu items, and a click on one, which calls the
    /// add-in's callback by its name.
    /// </summary>
    public class SldWorks
    {
        private readonly Dictionary<int, object> mCallbacks = new Dictionary<int, object>();
        private readonly List<Tuple<int, string, string>> mMenuItems = new List<Tuple<int, string, string>>();

        public dynamic ActiveDoc { get; set; }

        /// <summary>
        /// The menu items, as "item@menu".
        /// </summary>
        public IEnumerable<string> MenuItems
        {
            get { return mMenuItems.Select(item => item.Item2).Distinct(); }
        }

        public bool SetAddinCallbackInfo(long moduleHandle, object addinCallbacks, int cookie)
        {
            mCallbacks[cookie] = addinCallbacks;
            return true;
        }

        public int AddMenuItem2(int documentType, int cookie, string menuItem, int position, string callbackFunction, string updateFunction, string hintString)
        {
            mMenuItems.Add(Tuple.Create(cookie, menuItem, callbackFunction));
            return mMenuItems.Count - 1;
        }

        public bool RemoveMenu(int documentType, string menuItem, string callbackFunction)
        {
            return mMenuItems.RemoveAll(item => item.Item2 == menuItem && item.Item3 == callbackFunction) > 0;
        }

        /// <summary>
        /// Clicks a menu item: calls the method its add-in named for it.
        /// </summary>
        public void ClickMenuItem(string menuItem)
        {
            Tuple<int, string, string> item = mMenuItems.First(candidate => candidate.Item2 == menuItem);
            object callbacks = mCallbacks[item.Item1];
            callbacks.GetType().GetMethod(item.Item3).Invoke(callbacks, null);
        }
    }
}
