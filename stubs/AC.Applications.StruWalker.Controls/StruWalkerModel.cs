// Stand-in for the maker's review-document library (AC.Applications.StruWalker.Controls), which no
// registry serves: a model with its entities, assemblies and attributes, with the members this
// code base calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A model exported from a design program: entities (bodies placed with a colour), the
    /// assemblies that group them, and the attributes both carry.
    /// </summary>
    public class StruWalkerModel
    {
        public enum ModelSource
        {
            SolidWorks,
            Inventor
        }

        private readonly ModelSource mSource;
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly List<Assembly> mAssemblies = new List<Assembly>();
        private readonly List<AttributeDefinition> mAttributeDefinitions = new List<AttributeDefinition>();
        private bool mUpdating;

        public StruWalkerModel(ModelSource source)
        {
            mSource = source;
        }

        public string Identifier { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Turns the model's axes into the review's.
        /// </summary>
        public Matrix3 ModelRotation { get; set; }

        public List<Entity> Entities
        {
            get { return mEntities; }
        }

        public List<Assembly> Assemblies
        {
            get { return mAssemblies; }
        }

        /// <summary>
        /// Starts building the model from its source; attributes defined until EndModelUpdate are
        /// the model's own, those defined later are the later attributes.
        /// </summary>
        public void BeginModelUpdate()
        {
            mUpdating = true;
        }

        public void EndModelUpdate()
        {
            mUpdating = false;
        }

        public void AddEntity(Entity entity)
        {
            mEntities.Add(entity);
        }

        public void AddAssembly(Assembly assembly)
        {
            mAssemblies.Add(assembly);
        }

        public AttributeDefinition GetAttributeDefinition(string name)
        {
            return mAttributeDefinitions.FirstOrDefault(definition => definition.Name == name);
        }

        public void AddAttributeDefinition(string name, Type type)
        {
            mAttributeDefinitions.Add(new AttributeDefinition(name, type, !mUpdating));
        }

        /// <summary>
        /// Takes out the attributes defined after the model was built, and returns them.
        /// </summary>
        public List<AttributeDefinition> RemoveLaterAttributes()
        {
            List<AttributeDefinition> later = mAttributeDefinitions.Where(definition => definition.IsLater).ToList();
            mAttributeDefinitions.RemoveAll(definition => definition.IsLater);
            return later;
        }

        /// <summary>
        /// Puts back attribute definitions, such as those RemoveLaterAttributes took out.
        /// </summary>
        public void AddAttributeDefinitions(List<AttributeDefinition> definitions)
        {
            mAttributeDefinitions.AddRange(definitions);
        }

        /// <summary>
        /// Writes the model block: identifier, name, source, rotation, attribute definitions, then
        /// the entities and the assemblies with the values of the defined attributes.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(Identifier ?? string.Empty);
            writer.Write(Name ?? string.Empty);
            writer.Write((int)mSource);
            for (int i = 0; i < 9; i++)
            {
                writer.Write(ModelRotation == null ? (i % 4 == 0 ? 1.0 : 0.0) : ModelRotation[i / 3, i % 3]);
            }
            writer.Write(mAttributeDefinitions.Count);
            foreach (AttributeDefinition definition in mAttributeDefinitions)
            {
                writer.Write(definition.Name);
                writer.Write(definition.Type.AssemblyQualifiedName);
            }
            writer.Write(mEntities.Count);
            foreach (Entity entity in mEntities)
            {
                for (int i = 0; i < 16; i++)
                {
                    writer.Write(entity.Transform[i / 4, i % 4]);
                }
                writer.Write(entity.Colour.ToArgb());
                FacetedSolid solid = entity.Body.Solid;
                writer.Write(solid.Vertices.Count);
                foreach (Vector3 vertex in solid.Vertices)
                {
                    writer.Write(vertex.X);
                    writer.Write(vertex.Y);
                    writer.Write(vertex.Z);
                }
                writer.Write(solid.Faces.Count);
                foreach (List<int> face in solid.Faces)
                {
                    writer.Write(face.Count);
                    face.ForEach(writer.Write);
                }
                WriteAttributes(writer, entity.Attributes);
            }
            writer.Write(mAssemblies.Count);
            foreach (Assembly assembly in mAssemblies)
            {
                writer.Write(mAssemblies.IndexOf(assembly.ParentAssembly));
                writer.Write(assembly.Entities.Count);
                assembly.Entities.ForEach(entity => writer.Write(mEntities.IndexOf(entity)));
                WriteAttributes(writer, assembly.Attributes);
            }
        }

        /// <summary>
        /// Writes the count, then each defined attribute's name and value as invariant text.
        /// </summary>
        private void WriteAttributes(BinaryWriter writer, Dictionary<string, object> attributes)
        {
            List<KeyValuePair<string, object>> defined = attributes.Where(attribute => GetAttributeDefinition(attribute.Key) != null).ToList();
            writer.Write(defined.Count);
            foreach (KeyValuePair<string, object> attribute in defined)
            {
                writer.Write(attribute.Key);
                writer.Write(Convert.ToString(attribute.Value, CultureInfo.InvariantCulture) ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// The name and value type of an attribute.
    /// </summary>
    public class AttributeDefinition
    {
        public AttributeDefinition(string name, Type type, bool isLater)
        {
            Name = name;
            Type = type;
            IsLater = isLater;
        }

        public string Name { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// True when defined after the model was built.
        /// </summary>
        public bool IsLater { get; private set; }
    }

    /// <summary>
    /// A group of entities, with attributes, inside another assembly or at the top.
    /// </summary>
    public class Assembly
    {
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly Dictionary<string, object> mAttributes = new Dictionary<string, object>();

        public Assembly(StruWalkerModel model)
        {
            Model = model;
        }

        public StruWalkerModel Model { get; private set; }

        public Assembly ParentAssembly { get; set; }

        public List<Entity> Entities
        {
            get { return mEntities; }
        }

        public Dictionary<string, object> Attributes
        {
            get { return mAttributes; }
        }

        public void AddEntity(Entity entity)
        {
            mEntities.Add(entity);
        }

        public void SetAttribute<T>(string name, T value)
        {
            mAttributes[name] = value;
        }
    }

    /// <summary>
    /// A body placed in the model with a colour and attributes.
    /// </summary>
    public class Entity
    {
        private readonly Dictionary<string, object> mAttributes = new Dictionary<string, object>();

        public Entity(StruWalkerModel model, Body body, Matrix4 transform, Color colour)
        {
            Model = model;
            Body = body;
            Transform = transform;
            Colour = colour;
        }

        public StruWalkerModel Model { get; private set; }

        public Body Body { get; private set; }

        public Matrix4 Transform { get; private set; }

        public Color Colour { get; private set; }

        public Dictionary<string, object> Attributes
        {
            get { return mAttributes; }
        }

        public void SetAttribute<T>(string name, T value)
        {
            mAttributes[name] = value;
        }
    }

    /// <summary>
    /// The shape of an entity.
    /// </summary>
    public class Body
    {
        public Body(StruWalkerModel model, FacetedSolid solid)
        {
            Model = model;
            Solid = solid;
        }

        public StruWalkerModel Model { get; private set; }

        public FacetedSolid Solid { get; private set; }
    }
}
