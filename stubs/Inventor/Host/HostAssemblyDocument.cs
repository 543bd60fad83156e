// Plain stand-in for the Inventor host, which no registry serves: an in-memory assembly document
// with its property sets and component occurrences, behind the interop types the add-in embeds.
using System.Collections;
using System.Collections.Generic;

namespace Inventor.Host
{
    public class HostAssemblyDocument : AssemblyDocument, _Document
    {
        private readonly HostComponentDefinition mComponentDefinition;
        private readonly HostPropertySets mPropertySets = new HostPropertySets();

        public HostAssemblyDocument(string displayName)
        {
            DisplayName = displayName;
            mComponentDefinition = new HostComponentDefinition(this);
        }

        public ObjectTypeEnum Type
        {
            get { return ObjectTypeEnum.kAssemblyDocumentObject; }
        }

        public string DisplayName { get; private set; }

        public PropertySets PropertySets
        {
            get { return mPropertySets; }
        }

        public AssemblyComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        /// <summary>
        /// Adds a property set, to which properties can then be added.
        /// </summary>
        public HostPropertySet AddPropertySet()
        {
            var propertySet = new HostPropertySet();
            mPropertySets.Sets.Add(propertySet);
            return propertySet;
        }

        /// <summary>
        /// Places a component with the name.
        /// </summary>
        public void AddOccurrence(string name)
        {
            mComponentDefinition.OccurrenceList.Occurrences.Add(new HostOccurrence(name));
        }
    }

    public class HostComponentDefinition : AssemblyComponentDefinition
    {
        private readonly HostAssemblyDocument mDocument;

        public HostComponentDefinition(HostAssemblyDocument document)
        {
            mDocument = document;
            OccurrenceList = new HostOccurrences();
        }

        internal HostOccurrences OccurrenceList { get; private set; }

        public ComponentOccurrences Occurrences
        {
            get { return OccurrenceList; }
        }

        public object Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// The stand-in's documents have no parameters.
        /// </summary>
        public Parameters Parameters
        {
            // This stub always returns null, unlike Inventor, whose
            // AssemblyComponentDefinition.Parameters returns the definition's parameters
            // collection.
            get { return null; }
        }
    }

    public class HostOccurrences : ComponentOccurrences
    {
        internal readonly List<ComponentOccurrence> Occurrences = new List<ComponentOccurrence>();

        public IEnumerator GetEnumerator()
        {
            return Occurrences.GetEnumerator();
        }
    }

    public class HostOccurrence : ComponentOccurrence
    {
        public HostOccurrence(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class HostPropertySets : PropertySets
    {
        internal readonly List<PropertySet> Sets = new List<PropertySet>();

        public IEnumerator GetEnumerator()
        {
            return Sets.GetEnumerator();
        }
    }

    public class HostPropertySet : PropertySet
    {
        private readonly List<Property> mProperties = new List<Property>();

        public HostPropertySet Add(string name, object value)
        {
            mProperties.Add(new HostProperty(name, value));
            return this;
        }

        public IEnumerator GetEnumerator()
        {
            return mProperties.GetEnumerator();
        }
    }

    public class HostProperty : Property
    {
        public HostProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
