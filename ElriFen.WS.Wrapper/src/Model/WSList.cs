/*
 * Describes a List element in the SharePoint SOAP namespace for XmlSerializer, and defines
 * WSField1, a name/value element with two flag attributes. Every WSList scalar is an attribute
 * held as raw text, so dates, counts and flags pass through without parsing or format checks.
 * Fields, RegionalSettings and ServerSettings are child elements named after their properties.
 * WSField1 keeps Bool2 as a string field and exposes it through a nullable bool property that
 * converts via SetBool and GetBool.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// The namespace applies to the List element and, by default, to its child elements, while the
    /// unqualified attributes carry no namespace.
    /// </summary>
    [XmlRoot("List",Namespace="http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSList
    {
        /// <summary>
        /// Backs RegionalSettings, and a null value means the element is omitted on write.
        /// </summary>
        private WSRegionalSettings regionalSettings;

        private WSServerSettings serverSettings;

        [XmlAttribute]
        public string DocTemplateUrl { get; set; }

        [XmlAttribute]
        public string DefaultViewUrl { get; set; }

        [XmlAttribute]
        public string MobileDefaultViewUrl { get; set; }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string ImageUrl { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string BaseType { get; set; }

        [XmlAttribute]
        public string FeatureId { get; set; }

        [XmlAttribute]
        public string ServerTemplate { get; set; }

        /// <summary>
        /// Created and Modified stay as text, so a caller must parse them in whatever format the
        /// XML holds.
        /// </summary>
        [XmlAttribute]
        public string Created { get; set; }

        [XmlAttribute]
        public string Modified { get; set; }

        [XmlAttribute]
        public string LastDeleted { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Direction { get; set; }

        [XmlAttribute]
        public string ThumbnailSize { get; set; }

        [XmlAttribute]
        public string WebImageWidth { get; set; }

        [XmlAttribute]
        public string WebImageHeight { get; set; }

        [XmlAttribute]
        public string Flags { get; set; }

        /// <summary>
        /// ItemCount is a string, so non-numeric or empty text is accepted on read without error.
        /// </summary>
        [XmlAttribute]
        public string ItemCount { get; set; }

        [XmlAttribute]
        public string AnonymousPermMask { get; set; }

        [XmlAttribute]
        public string RootFolder { get; set; }

        [XmlAttribute]
        public string ReadSecurity { get; set; }

        [XmlAttribute]
        public string WriteSecurity { get; set; }

        [XmlAttribute]
        public string Author { get; set; }

        [XmlAttribute]
        public string EventSinkAssembly { get; set; }

        [XmlAttribute]
        public string EventSinkClass { get; set; }

        [XmlAttribute]
        public string EventSinkData { get; set; }

        [XmlAttribute]
        public string EmailAlias { get; set; }

        [XmlAttribute]
        public string WebFullUrl { get; set; }

        [XmlAttribute]
        public string WebId { get; set; }

        [XmlAttribute]
        public string SendToLocation { get; set; }

        [XmlAttribute]
        public string ScopeId { get; set; }

        [XmlAttribute]
        public string MajorVersionLimit { get; set; }

        [XmlAttribute]
        public string MajorWithMinorVersionsLimit { get; set; }

        [XmlAttribute]
        public string WorkFlowId { get; set; }

        [XmlAttribute]
        public string HasUniqueScopes { get; set; }

        [XmlAttribute]
        public string NoThrottleListOperations { get; set; }

        [XmlAttribute]
        public string HasRelatedLists { get; set; }

        [XmlAttribute]
        public string EmailInsertsFolder { get; set; }

        /// <summary>
        /// Flags such as AllowDeletion stay strings, so any casing such as True or TRUE survives a
        /// read and write unchanged.
        /// </summary>
        [XmlAttribute]
        public string AllowDeletion { get; set; }

        [XmlAttribute]
        public string AllowMultiResponses { get; set; }

        [XmlAttribute]
        public string EnableAttachments { get; set; }

        [XmlAttribute]
        public string EnableModeration { get; set; }

        [XmlAttribute]
        public string EnableVersioning { get; set; }

        [XmlAttribute]
        public string HasExternalDataSource { get; set; }

        [XmlAttribute]
        public string Hidden { get; set; }

        [XmlAttribute]
        public string MultipleDataList { get; set; }

        [XmlAttribute]
        public string Ordered { get; set; }

        [XmlAttribute]
        public string ShowUser { get; set; }

        [XmlAttribute]
        public string EnablePeopleSelector { get; set; }

        [XmlAttribute]
        public string EnableResourceSelector { get; set; }

        [XmlAttribute]
        public string EnableMinorVersion { get; set; }

        [XmlAttribute]
        public string RequireCheckout { get; set; }

        [XmlAttribute]
        public string ThrottleListOperations { get; set; }

        [XmlAttribute]
        public string ExcludeFromOfflineClient { get; set; }

        [XmlAttribute]
        public string EnableFolderCreation { get; set; }

        [XmlAttribute]
        public string IrmEnabled { get; set; }

        [XmlAttribute]
        public string IsApplicationList { get; set; }

        [XmlAttribute]
        public string PreserveEmptyValues { get; set; }

        [XmlAttribute]
        public string StrictTypeCoercion { get; set; }

        [XmlAttribute]
        public string EnforceDataValidation { get; set; }

        [XmlAttribute]
        public string MaxItemsPerThrottledOperation { get; set; }

        /// <summary>
        /// Backs Fields, which is written as a Fields child element whose inner layout comes from
        /// WSFields.
        /// </summary>
        private WSFields fields;

        public WSFields Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }

        public WSRegionalSettings RegionalSettings
        {
            get
            {
                return regionalSettings;
            }
            set
            {
                regionalSettings = value;
            }
        }

        public WSServerSettings ServerSettings
        {
            get
            {
                return serverSettings;
            }
            set
            {
                serverSettings = value;
            }
        }
    }

    /// <summary>
    /// Serializes as an element whose text is Value, with Name, Bool1 and Bool2 as attributes.
    /// </summary>
    public class WSField1
    {
        private string name;

        [XmlAttribute]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Shares its name with the setter's value keyword, so the setter uses this.value to reach
        /// the field.
        /// </summary>
        private string value;

        [XmlText]
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        private bool bool1;

        /// <summary>
        /// A plain bool attribute is always written, as true or false. On read, XmlSerializer
        /// accepts only xs:boolean text such as true, false, 1 or 0.
        /// </summary>
        [XmlAttribute]
        public bool Bool1
        {
            get
            {
                return bool1;
            }
            set
            {
                bool1 = value;
            }
        }

        /// <summary>
        /// Public so XmlSerializer can read and write it. It holds the attribute text as received,
        /// and a null value leaves the attribute out.
        /// </summary>
        [XmlAttribute("Bool2")]
        public string bool2;

        /// <summary>
        /// Ignored by the serializer, because reads and writes go through bool2. Setting true
        /// stores TRUE, and reading TRUE, True or " true " back yields true.
        /// </summary>
        [XmlIgnore]
        public bool? Bool2
        {
            get { return GetBool(bool2); }
            set { SetBool(ref bool2, value); }
        }

        /// <summary>
        /// Maps null to no attribute, false to FALSE and true to TRUE, so the output is uppercase
        /// unlike the lowercase text Bool1 gets.
        /// </summary>
        private void SetBool(ref string valueString, bool? value)
        {
            if (value == null)
                valueString = null;
            else if (value == false)
                valueString = "FALSE";
            else if (value == true)
                valueString = "TRUE";
            else
                valueString = null;
        }

        /// <summary>
        /// Null or empty text gives null. Otherwise the trimmed, lowercased text must be true or
        /// false, so " False " gives false while yes or 1 give null.
        /// </summary>
        private bool? GetBool(string valueString)
        {
            if (string.IsNullOrEmpty(valueString))
                return null;

            if (valueString.Trim().ToLower() == "true")
                return true;
            else if (valueString.Trim().ToLower() == "false")
                return false;
            else
                return null;
        }
    }
}
