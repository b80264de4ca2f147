using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// A Fields element: of a list (GetList) or of a web (Webs GetColumns/UpdateColumns).
    /// </summary>
    [XmlRoot("Fields", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSFields
    {
        private List<WSField> fields = new List<WSField>();

        [XmlElement("Field")]
        public List<WSField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }
    }

    /// <summary>
    /// A Field element. Inside a batch Method only Name and the text Data are set
    /// (&lt;Field Name="ID"&gt;5&lt;/Field&gt;). The nullable members are written through their
    /// string attributes, which stay absent while null.
    /// </summary>
    public class WSField
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute("Type")]
        public string type;

        [XmlAttribute("MaxLength")]
        public string maxLength;

        [XmlAttribute("Hidden")]
        public string hidden;

        [XmlAttribute("ReadOnly")]
        public string readOnly;

        [XmlText]
        public string Data { get; set; }

        /// <summary>
        /// SharePoint's type name: Boolean is Bool, a name WSType lacks is NotSupported.
        /// </summary>
        [XmlIgnore]
        public WSType? Type
        {
            get
            {
                if (type == null)
                    return null;
                switch (type)
                {
                    case "Text":
                    case "DateTime":
                    case "Note":
                    case "Integer":
                    case "URL":
                    case "Choice":
                    case "MultiChoice":
                        return (WSType)Enum.Parse(typeof(WSType), type);
                    case "Boolean":
                        return WSType.Bool;
                    default:
                        return WSType.NotSupported;
                }
            }
            set
            {
                if (value == null)
                    type = null;
                else if (value == WSType.Bool)
                    type = "Boolean";
                else if (value == WSType.MultiChoice)
                    type = "MultiChoice";
                else
                    type = value.ToString();
            }
        }

        /// <summary>
        /// Null when absent or not a number.
        /// </summary>
        [XmlIgnore]
        public int? MaxLength
        {
            get
            {
                int length;
                if (int.TryParse(maxLength, out length))
                    return length;
                return null;
            }
            set { maxLength = value == null ? null : value.ToString(); }
        }

        [XmlIgnore]
        public bool? Hidden
        {
            get { return GetBool(hidden); }
            set { SetBool(ref hidden, value); }
        }

        [XmlIgnore]
        public bool? ReadOnly
        {
            get { return GetBool(readOnly); }
            set { SetBool(ref readOnly, value); }
        }

        /// <summary>
        /// Null gives null (attribute omitted), otherwise "TRUE" or "FALSE".
        /// </summary>
        private void SetBool(ref string valueString, bool? value)
        {
            if (value == null)
                valueString = null;
            else
                valueString = value.Value ? "TRUE" : "FALSE";
        }

        /// <summary>
        /// "true" or "false" in any case; anything else gives null.
        /// </summary>
        private bool? GetBool(string valueString)
        {
            if (string.IsNullOrEmpty(valueString))
                return null;
            if (valueString.Trim().ToLower() == "true")
                return true;
            if (valueString.Trim().ToLower() == "false")
                return false;
            return null;
        }
    }
}
