// Stand-in for what SharePoint 2010 keeps per web beside its lists: site columns and site content types (in their
// schema XML, as the Webs service gives them) and the site-definition pages that were customized.
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.SharePoint;

namespace SharePointHost
{
    internal class WebState
    {
        public const string SoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// State lives only in this process's memory, keyed by web ID, whereas SharePoint keeps it
        /// in the content database.
        /// </summary>
        private static readonly Dictionary<Guid, WebState> States = new Dictionary<Guid, WebState>();

        /// <summary>
        /// A new web starts with four columns and three content types, whereas a SharePoint web has
        /// many more built-in site columns and content types.
        /// </summary>
        private WebState()
        {
            XmlDocument document = new XmlDocument();
            Columns = document.CreateElement("Fields", SoapNamespace);
            ContentTypes = document.CreateElement("ContentTypes", SoapNamespace);
            Customized = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            AddColumn("Title", "Title", "Text", null);
            AddColumn("FileLeafRef", "Name", "File", null);
            AddColumn("Created", "Created", "DateTime", "TRUE");
            AddColumn("Modified", "Modified", "DateTime", "TRUE");
            AddContentType("0x01", "Item", "Create a new list item.", "Title");
            AddContentType("0x0101", "Document", "Create a new document.", "FileLeafRef", "Title");
            AddContentType("0x0120", "Folder", "Create a new folder.", "Title");
        }

        /// <summary>The web's site columns: Field elements.</summary>
        public XmlElement Columns { get; private set; }

        /// <summary>The web's content types: ContentType elements with FieldRefs and XmlDocuments.</summary>
        public XmlElement ContentTypes { get; private set; }

        /// <summary>The content of customized site-definition pages by server-relative path.</summary>
        public Dictionary<string, byte[]> Customized { get; private set; }

        public static WebState Of(SPWeb web)
        {
            WebState state;
            if (!States.TryGetValue(web.ID, out state))
            {
                state = new WebState();
                States[web.ID] = state;
            }
            return state;
        }

        /// <summary>The web's pages that come from its site definition: the home page, list view pages and style sheets.</summary>
        public static bool IsSiteDefinitionPage(SPWeb web, string path)
        {
            string webPath = web.ServerRelativeUrl.TrimEnd('/');
            if (string.Equals(path, webPath + "/default.aspx", StringComparison.OrdinalIgnoreCase)
                || (path.StartsWith(webPath + "/_styles/", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".css", StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            foreach (SPList list in web.Lists)
            {
                if (string.Equals(list.DefaultViewUrl, path, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The Field or ContentType child whose attribute has the value (any case), else null.</summary>
        public static XmlElement Find(XmlElement parent, string attribute, string value)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && !string.IsNullOrEmpty(value) && string.Equals(element.GetAttribute(attribute), value, StringComparison.OrdinalIgnoreCase))
                {
                    return element;
                }
            }
            return null;
        }

        private void AddColumn(string name, string displayName, string type, string readOnly)
        {
            XmlElement field = Columns.OwnerDocument.CreateElement("Field", SoapNamespace);
            field.SetAttribute("ID", Guid.NewGuid().ToString("B"));
            field.SetAttribute("Type", type);
            field.SetAttribute("Name", name);
            field.SetAttribute("StaticName", name);
            field.SetAttribute("DisplayName", displayName);
            field.SetAttribute("Group", "_Hidden");
            if (readOnly != null)
            {
                field.SetAttribute("ReadOnly", readOnly);
            }
            Columns.AppendChild(field);
        }

        private void AddContentType(string id, string name, string description, params string[] fieldNames)
        {
            XmlDocument document = ContentTypes.OwnerDocument;
            XmlElement contentType = document.CreateElement("ContentType", SoapNamespace);
            contentType.SetAttribute("ID", id);
            contentType.SetAttribute("Name", name);
            contentType.SetAttribute("Description", description);
            contentType.SetAttribute("Group", "List Content Types");
            contentType.SetAttribute("Version", "0");
            XmlElement fieldRefs = document.CreateElement("FieldRefs", SoapNamespace);
            foreach (string fieldName in fieldNames)
            {
                XmlElement column = Find(Columns, "Name", fieldName);
                XmlElement fieldRef = document.CreateElement("FieldRef", SoapNamespace);
                fieldRef.SetAttribute("ID", column.GetAttribute("ID"));
                fieldRef.SetAttribute("Name", fieldName);
                fieldRefs.AppendChild(fieldRef);
            }
            contentType.AppendChild(fieldRefs);
            contentType.AppendChild(document.CreateElement("XmlDocuments", SoapNamespace));
            ContentTypes.AppendChild(contentType);
        }
    }
}
