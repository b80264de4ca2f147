using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// A FieldRef of a content type's FieldRefs.
    /// </summary>
    public class WSFieldRefContentType
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string Required { get; set; }

        [XmlAttribute]
        public string Hidden { get; set; }
    }

    /// <summary>
    /// A RemoveFieldRef of a content type's FieldRefs.
    /// </summary>
    public class WSRemoveFieldRef
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// The DocumentTemplate of a content type.
    /// </summary>
    public class WSDocumentTemplate
    {
        [XmlAttribute]
        public string TargetName { get; set; }
    }
}
