/*
 * XML-serializable shapes for SharePoint Webs results. A Webs element is read as a list of its Web
 * children, and each Web keeps only its Title and Url attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// A Web element of Webs GetWeb/GetWebCollection; Url is absolute.
    /// </summary>
    [XmlRoot("Web", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSWeb
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string Url { get; set; }
    }

    [XmlRoot("Webs", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSWebs
    {
        /// <summary>
        /// Starts empty, so a Webs element with no Web children gives an empty list rather than
        /// null.
        /// </summary>
        private List<WSWeb> webs = new List<WSWeb>();

        [XmlElement("Web")]
        public List<WSWeb> Webs
        {
            get { return webs; }
            set { webs = value; }
        }
    }
}
