using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// A Method element of a WSBatch: &lt;Method ID="1" Cmd="New"&gt; with one Field per value.
    /// </summary>
    public class WSMethod
    {
        private List<WSField> fields = new List<WSField>();

        [XmlAttribute]
        public string ID { get; set; }

        /// <summary>
        /// New, Update or Delete.
        /// </summary>
        [XmlAttribute]
        public string Cmd { get; set; }

        [XmlElement("Field")]
        public List<WSField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// Adds &lt;Field Name="name"&gt;value&lt;/Field&gt;.
        /// </summary>
        public void AddField(string name, string value)
        {
            fields.Add(new WSField() { Name = name, Data = value });
        }
    }
}
