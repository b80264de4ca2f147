// Stand-in for SharePoint 2010's Lists web service (_vti_bin/Lists.asmx): the operations the client wrappers call,
// doing the work on the object model and answering in the documented shapes.
using System;
using System.Web.Services;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "ListsSoap", Namespace = SoapNamespace)]
    public class Lists : SoapService
    {
        [WebMethod]
        public XmlNode GetListCollection()
        {
            XmlElement lists = Element("Lists");
            foreach (SPList list in Web.Lists)
            {
                lists.AppendChild(ListElement(list));
            }
            return lists;
        }

        [WebMethod]
        public XmlNode GetList(string listName)
        {
            SPList list = FindList(listName);
            XmlElement element = ListElement(list);
            XmlElement fields = Element("Fields");
            foreach (SPField field in list.Fields)
            {
                fields.AppendChild(FieldElement(field));
            }
            element.AppendChild(fields);
            XmlElement regional = Element("RegionalSettings");
            regional.AppendChild(TextElement("Language", "1033"));
            regional.AppendChild(TextElement("Locale", "1033"));
            regional.AppendChild(TextElement("TimeZone", Convert.ToString(-(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes)));
            element.AppendChild(regional);
            XmlElement server = Element("ServerSettings");
            server.AppendChild(TextElement("ServerVersion", HostVersion));
            server.AppendChild(TextElement("RecycleBinEnabled", "False"));
            server.AppendChild(TextElement("ServerRelativeUrl", Web.ServerRelativeUrl));
            element.AppendChild(server);
            return element;
        }

        private const string HostVersion = SharePointHost.HostModule.Version;

        /// <summary>A list's attributes as GetListCollection and GetList give them.</summary>
        private XmlElement ListElement(SPList list)
        {
            bool library = list is SPDocumentLibrary;
            return Element("List", "DocTemplateUrl", string.Empty, "DefaultViewUrl", list.DefaultViewUrl, "ID", list.ID.ToString("B").ToUpperInvariant(),
                "Title", list.Title, "Description", list.Description, "ImageUrl", list.ImageUrl, "Name", list.ID.ToString("B").ToUpperInvariant(),
                "BaseType", library ? "1" : "0", "ServerTemplate", (int)list.BaseTemplate, "Created", "", "Modified", "",
                "Version", "1", "Direction", "none", "ItemCount", list.ItemCount, "Hidden", "False", "Ordered", "False",
                "RootFolder", list.RootFolder.ServerRelativeUrl, "EnableAttachments", Bool(list.EnableAttachments),
                "EnableVersioning", Bool(list.EnableVersioning), "AllowMultiResponses", "False", "RequireCheckout", "False",
                "EnableFolderCreation", "True", "WebFullUrl", Web.ServerRelativeUrl, "WebId", Web.ID.ToString("B").ToUpperInvariant(),
                "Flags", "0");
        }

        /// <summary>A field as the list schema gives it.</summary>
        private XmlElement FieldElement(SPField field)
        {
            SPFieldText text = field as SPFieldText;
            return Element("Field", "Type", field.TypeAsString, "Name", field.InternalName, "StaticName", field.InternalName,
                "DisplayName", field.Title, "MaxLength", text == null ? null : (object)text.MaxLength,
                "Required", field.Required ? "TRUE" : null, "Hidden", field.Hidden ? "TRUE" : null, "ReadOnly", field.ReadOnlyField ? "TRUE" : null);
        }
    }
}
