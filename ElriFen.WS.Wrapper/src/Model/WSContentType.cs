using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// A content type: ListsWrapper fills it by hand; Webs reads and writes it as a ContentType
    /// element.
    /// </summary>
    [XmlRoot("ContentType", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSContentType
    {
        private List<WSField> fields = new List<WSField>();

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlArray("Fields")]
        [XmlArrayItem("Field")]
        public List<WSField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }
    }
}
