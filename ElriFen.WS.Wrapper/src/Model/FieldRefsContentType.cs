using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// List creation can also include specifying content types for the list. The FieldRefs XML element 
    /// is used to define fields that are part of the content type, and can be included as part of the 
    /// ContentType element
    /// </summary>
    [XmlRoot("FieldRefs", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSFieldRefsContentType
    {
        /// <summary>
        /// All three lists start null, so a FieldRefs element with no matching children leaves the
        /// property null rather than empty; callers must check before iterating.
        /// </summary>
        private List<WSFieldRefContentType> fieldRefs = null;
        private List<WSRemoveFieldRef> removeFieldRefs = null;
        private WSDocumentTemplate documentTemplate = null;

        /// <summary>
        /// Gets or sets the collection of field references within the content type.
        /// </summary>
        [XmlElement("FieldRef", typeof(WSFieldRefContentType))]
        public List<WSFieldRefContentType> FieldRef
        {
            get { return fieldRefs; }
            set { fieldRefs = value; }
        }
        /// <summary>
        /// Gets or sets the collection of field to remove from the content type.
        /// </summary>
        [XmlElement("RemoveFieldRef", typeof(WSRemoveFieldRef))]
        public List<WSRemoveFieldRef> RemoveFieldRef
        {
            get { return removeFieldRefs; }
            set { removeFieldRefs = value; }
        }

        /// <summary>
        /// Gets or sets a value of document template.
        /// </summary>
        public WSDocumentTemplate Documenttemplate
        {
            get { return documentTemplate; }
            set { documentTemplate = value; }
         }
    }

    [XmlRoot("ContentTypes", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSContentTypes
    {
        /// <summary>
        /// Starts as an empty list so GetListContentTypes can add to it straight after construction
        /// without a null check.
        /// </summary>
        private List<WSContentType> contentTypes = new List<WSContentType>();

        [XmlElement("ContentType", typeof(WSContentType))]
        public List<WSContentType> ContentTypes
        {
            get { return contentTypes; }
            set { contentTypes = value; }
        }
    }
}
