// Stand-in for SharePoint's features and event receivers. A feature definition is installed with
// SPFarm.Local.FeatureDefinitions.Add and activated on a site collection with site.Features.Add(id), which creates
// the definition's receiver class and calls FeatureActivated. Item receivers added to a list are created from their
// assembly and class names and run by the list's item writes (ItemAdding, ItemUpdating).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Microsoft.SharePoint
{
    public class SPFeatureProperty
    {
        public SPFeatureProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; set; }
    }

    public class SPFeaturePropertyCollection : IEnumerable<SPFeatureProperty>
    {
        private readonly Dictionary<string, SPFeatureProperty> properties = new Dictionary<string, SPFeatureProperty>();

        /// <summary>Null for a missing key.</summary>
        public SPFeatureProperty this[string key]
        {
            get
            {
                SPFeatureProperty property;
                return properties.TryGetValue(key, out property) ? property : null;
            }
        }

        public void Add(SPFeatureProperty property)
        {
            properties[property.Name] = property;
        }

        public IEnumerator<SPFeatureProperty> GetEnumerator()
        {
            return properties.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFeatureDefinition
    {
        private readonly string title;
        private readonly string description;
        private readonly SPFeaturePropertyCollection properties = new SPFeaturePropertyCollection();

        /// <summary>A feature as its feature.xml would declare it: receiverClass may be null.</summary>
        public SPFeatureDefinition(Guid id, string title, string description, string rootDirectory, string receiverAssembly, string receiverClass)
        {
            Id = id;
            this.title = title;
            this.description = description;
            RootDirectory = rootDirectory;
            ReceiverAssembly = receiverAssembly;
            ReceiverClass = receiverClass;
        }

        public Guid Id { get; private set; }

        public string RootDirectory { get; private set; }

        public string ReceiverAssembly { get; private set; }

        public string ReceiverClass { get; private set; }

        public SPFeaturePropertyCollection Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// The culture is ignored and the title passed to the constructor is returned; SharePoint
        /// resolves a localized title from the feature's resources for that culture.
        /// </summary>
        public string GetTitle(CultureInfo culture)
        {
            return title;
        }

        /// <summary>
        /// The culture is ignored here too, unlike SharePoint, which returns the localized
        /// description.
        /// </summary>
        public string GetDescription(CultureInfo culture)
        {
            return description;
        }

        /// <summary>Creates a class from an assembly given by full or simple name (already loaded or loadable).</summary>
        internal static object CreateInstance(string assemblyName, string className)
        {
            Assembly assembly = null;
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loaded.FullName == assemblyName || loaded.GetName().Name == assemblyName)
                {
                    assembly = loaded;
                    break;
                }
            }
            return Activator.CreateInstance((assembly ?? Assembly.Load(assemblyName)).GetType(className, true));
        }
    }

    public class SPFeatureDefinitionCollection : IEnumerable<SPFeatureDefinition>
    {
        private readonly Dictionary<Guid, SPFeatureDefinition> definitions = new Dictionary<Guid, SPFeatureDefinition>();

        /// <summary>Null when the feature is not installed.</summary>
        public SPFeatureDefinition this[Guid featureId]
        {
            get
            {
                SPFeatureDefinition definition;
                return definitions.TryGetValue(featureId, out definition) ? definition : null;
            }
        }

        /// <summary>Installs the feature in the farm.</summary>
        public void Add(SPFeatureDefinition definition)
        {
            definitions[definition.Id] = definition;
        }

        public IEnumerator<SPFeatureDefinition> GetEnumerator()
        {
            return definitions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFeature
    {
        internal SPFeature(SPFeatureDefinition definition, object parent)
        {
            Definition = definition;
            Parent = parent;
        }

        public SPFeatureDefinition Definition { get; private set; }

        public Guid DefinitionId
        {
            get { return Definition.Id; }
        }

        public object Parent { get; private set; }
    }

    /// <summary>The features active on a site collection.</summary>
    public class SPFeatureCollection : IEnumerable<SPFeature>
    {
        private readonly SPSite site;
        private readonly Dictionary<Guid, SPFeature> features = new Dictionary<Guid, SPFeature>();

        internal SPFeatureCollection(SPSite site)
        {
            this.site = site;
        }

        /// <summary>Null when the feature is not active.</summary>
        public SPFeature this[Guid featureId]
        {
            get
            {
                SPFeature feature;
                return features.TryGetValue(featureId, out feature) ? feature : null;
            }
        }

        /// <summary>Activates an installed feature: FeatureActivated of its receiver runs with the site as parent.</summary>
        public SPFeature Add(Guid featureId)
        {
            SPFeatureDefinition definition = Administration.SPFarm.Local.FeatureDefinitions[featureId];
            if (definition == null)
            {
                throw new SPException("Feature '" + featureId + "' is not installed in this farm.");
            }
            // An already active feature is returned unchanged and its receiver is not run again;
            // SharePoint's Add throws in this case.
            SPFeature feature = this[featureId];
            if (feature == null)
            {
                feature = new SPFeature(definition, new SPSite(site.ID));
                SPFeatureReceiver receiver = CreateReceiver(definition);
                if (receiver != null)
                {
                    receiver.FeatureActivated(new SPFeatureReceiverProperties(feature));
                }
                features[featureId] = feature;
            }
            return feature;
        }

        private static SPFeatureReceiver CreateReceiver(SPFeatureDefinition definition)
        {
            return string.IsNullOrEmpty(definition.ReceiverClass) ? null
                : (SPFeatureReceiver)SPFeatureDefinition.CreateInstance(definition.ReceiverAssembly, definition.ReceiverClass);
        }

        public IEnumerator<SPFeature> GetEnumerator()
        {
            return features.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFeatureReceiverProperties
    {
        internal SPFeatureReceiverProperties(SPFeature feature)
        {
            Feature = feature;
        }

        public SPFeature Feature { get; private set; }

        public SPFeatureDefinition Definition
        {
            get { return Feature.Definition; }
        }
    }

    public abstract class SPFeatureReceiver
    {
        public virtual void FeatureActivated(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }

        public virtual void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
        }
    }

    public enum SPEventReceiverType
    {
        ItemAdding = 1,
        ItemUpdating = 2
    }

    /// <summary>
    /// The values match SharePoint's, but this stub leaves out CancelNoError (1) and CancelWithUrl
    /// (3).
    /// </summary>
    public enum SPEventReceiverStatus
    {
        Continue = 0,
        CancelWithError = 2
    }

    public class SPEventReceiverDefinition
    {
        private readonly SPEventReceiverDefinitionCollection owner;

        internal SPEventReceiverDefinition(SPEventReceiverDefinitionCollection owner, SPEventReceiverType type, string assembly, string className)
        {
            this.owner = owner;
            Type = type;
            Assembly = assembly;
            Class = className;
        }

        public SPEventReceiverType Type { get; private set; }

        public string Assembly { get; private set; }

        public string Class { get; private set; }

        public void Delete()
        {
            owner.Remove(this);
        }
    }

    public class SPEventReceiverDefinitionCollection : IEnumerable<SPEventReceiverDefinition>
    {
        private readonly List<SPEventReceiverDefinition> definitions = new List<SPEventReceiverDefinition>();

        internal SPEventReceiverDefinitionCollection(SPList list)
        {
        }

        public void Add(SPEventReceiverType receiverType, string assembly, string className)
        {
            definitions.Add(new SPEventReceiverDefinition(this, receiverType, assembly, className));
        }

        internal void Remove(SPEventReceiverDefinition definition)
        {
            definitions.Remove(definition);
        }

        public IEnumerator<SPEventReceiverDefinition> GetEnumerator()
        {
            return new List<SPEventReceiverDefinition>(definitions).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The field values of an item event by internal name; null for a field that is not given.</summary>
    public class SPItemEventDataCollection
    {
        private readonly Hashtable values;

        internal SPItemEventDataCollection(Hashtable values)
        {
            this.values = values;
        }

        public object this[string fieldName]
        {
            get { return values[fieldName]; }
            set { values[fieldName] = value; }
        }
    }

    public class SPItemEventProperties
    {
        private readonly SPList list;

        internal SPItemEventProperties(SPList list, SPListItem listItem, Hashtable afterProperties)
        {
            this.list = list;
            ListItem = listItem;
            AfterProperties = new SPItemEventDataCollection(afterProperties);
        }

        public Guid ListId
        {
            get { return list.ID; }
        }

        /// <summary>The stored item (before the change); null for ItemAdding.</summary>
        public SPListItem ListItem { get; private set; }

        /// <summary>The values being written.</summary>
        public SPItemEventDataCollection AfterProperties { get; private set; }

        public bool Cancel { get; set; }

        public string ErrorMessage { get; set; }

        public SPEventReceiverStatus Status { get; set; }

        /// <summary>
        /// Returns the list's existing parent web; SharePoint's OpenWeb opens a new SPWeb on each
        /// call, and the caller must dispose it.
        /// </summary>
        public SPWeb OpenWeb()
        {
            return list.ParentWeb;
        }
    }

    public abstract class SPItemEventReceiver
    {
        public virtual void ItemAdding(SPItemEventProperties properties)
        {
        }

        public virtual void ItemUpdating(SPItemEventProperties properties)
        {
        }
    }
}
