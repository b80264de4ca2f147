using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// The Lists element of Lists GetListCollection.
    /// </summary>
    [XmlRoot("Lists", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSLists
    {
        private List<WSList> lists = new List<WSList>();

        [XmlElement("List")]
        public List<WSList> Lists
        {
            get { return lists; }
            set { lists = value; }
        }
    }

    /// <summary>
    /// The ListTemplates element of Webs GetListTemplates; nothing in it is read.
    /// </summary>
    [XmlRoot("ListTemplates", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class WSListTemplates
    {
    }

    /// <summary>
    /// The RegionalSettings element of a list; TimeZone is the offset in minutes.
    /// </summary>
    public class WSRegionalSettings
    {
        public string TimeZone { get; set; }
    }

    /// <summary>
    /// A folder row of Lists GetListItems, filled by hand in ListsWrapper.
    /// </summary>
    public class WSFolderItem
    {
        public string Title { get; set; }

        public string UniqueId { get; set; }

        public string EncodedAbsUrl { get; set; }

        public string ServerRelativeUrl { get; set; }
    }
}
