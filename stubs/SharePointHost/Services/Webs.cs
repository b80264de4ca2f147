// Stand-in for SharePoint 2010's Webs web service (_vti_bin/Webs.asmx): subwebs, the web, site columns, site content
// types, list templates, customized pages and style sheets, and activated features, in the documented shapes.
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePointHost;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "WebsSoap", Namespace = SoapNamespace)]
    public class Webs : SoapService
    {
        private const string Success = "0x00000000";

        #region webs

        [WebMethod]
        public XmlNode GetWebCollection()
        {
            return WebList(Web.Webs);
        }

        [WebMethod]
        public XmlNode GetAllSubWebCollection()
        {
            return WebList(SPContext.Current.Site.AllWebs);
        }

        /// <summary>webUrl is "." for the web called under, else the web's absolute URL.</summary>
        [WebMethod]
        public XmlNode GetWeb(string webUrl)
        {
            SPWeb web = webUrl == "." ? Web : WebOf(webUrl);
            if (webUrl != "." && !string.Equals(web.ServerRelativeUrl.TrimEnd('/'), ServerRelative(webUrl).TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
            {
                throw Fault("The web " + webUrl + " does not exist.", "0x82000001");
            }
            // Description, Language and Theme are fixed here, whereas SharePoint reports the web's
            // own description, language and theme.
            return Element("Web", "Title", web.Title, "Url", web.Url, "Description", string.Empty, "Language", "1033", "Theme", string.Empty,
                "FarmId", SPFarm.Local.Id.ToString("B"), "ExcludeFromOfflineClient", "False");
        }

        [WebMethod]
        public string WebUrlFromPageUrl(string pageUrl)
        {
            return WebOf(pageUrl).Url;
        }

        /// <summary>The activated features' ids: the site collection's, a tab, the web's.</summary>
        [WebMethod]
        public string GetActivatedFeatures()
        {
            List<string> ids = new List<string>();
            foreach (SPFeature feature in SPContext.Current.Site.Features)
            {
                ids.Add(feature.DefinitionId.ToString().ToUpperInvariant());
            }
            // Only the site collection's features are listed, and nothing follows the tab, whereas
            // SharePoint puts the web's activated features after it.
            return string.Join(",", ids.ToArray()) + "\t";
        }

        [WebMethod]
        public XmlNode GetListTemplates()
        {
            XmlElement templates = Element("ListTemplates");
            // A fixed set of built-in templates, whereas SharePoint lists every list template
            // available to the web.
            string[][] builtIn = new string[][]
            {
                new string[] { "genericList", "Custom List", "100", "0" }, new string[] { "doclib", "Document Library", "101", "1" },
                new string[] { "announce", "Announcements", "104", "0" }, new string[] { "contacts", "Contacts", "105", "0" },
                new string[] { "tasks", "Tasks", "107", "0" }, new string[] { "picturelibrary", "Picture Library", "109", "1" },
                new string[] { "issuetracking", "Issue Tracking", "1100", "5" }
            };
            foreach (string[] template in builtIn)
            {
                templates.AppendChild(Element("ListTemplate", "Name", template[0], "DisplayName", template[1], "Type", template[2],
                    "BaseType", template[3], "Unique", "False", "Hidden", "False", "Description", string.Empty));
            }
            // A custom template is a .stp file of the gallery; the placeholder files hold no schema, so a library is assumed.
            foreach (SPFile file in SPContext.Current.Site.GetCatalog(SPListTemplateType.ListTemplateCatalog).RootFolder.Files)
            {
                string name = file.Name.Substring(0, file.Name.LastIndexOf('.') < 0 ? file.Name.Length : file.Name.LastIndexOf('.'));
                templates.AppendChild(Element("ListTemplate", "Name", name, "DisplayName", name, "Type", "101", "BaseType", "1",
                    "Unique", "False", "Hidden", "False", "Description", string.Empty, "Url", file.ServerRelativeUrl));
            }
            return templates;
        }

        #endregion

        #region columns

        [WebMethod]
        public XmlNode GetColumns()
        {
            return State.Columns.CloneNode(true);
        }

        /// <summary>Each Fields parameter holds Field elements, bare or inside Method elements; each gets a Method result.</summary>
        [WebMethod]
        public XmlNode UpdateColumns(XmlNode newFields, XmlNode updateFields, XmlNode deleteFields)
        {
            DemandWeb();
            XmlElement results = Element("Results");
            results.AppendChild(ChangeColumns("NewFields", Content(newFields, "newFields"), "New"));
            results.AppendChild(ChangeColumns("UpdateFields", Content(updateFields, "updateFields"), "Update"));
            results.AppendChild(ChangeColumns("DeleteFields", Content(deleteFields, "deleteFields"), "Delete"));
            return results;
        }

        private XmlElement ChangeColumns(string name, XmlElement fields, string command)
        {
            XmlElement result = Element(name);
            int number = 0;
            foreach (XmlElement field in Descendants(fields, "Field"))
            {
                number++;
                XmlElement method = Element("Method", "ID", field.ParentNode.LocalName == "Method" ? ((XmlElement)field.ParentNode).GetAttribute("ID") : number.ToString());
                string fieldName = field.HasAttribute("Name") ? field.GetAttribute("Name") : field.GetAttribute("DisplayName").Replace(" ", string.Empty);
                XmlElement column = WebState.Find(State.Columns, "Name", fieldName);
                string error = null;
                if (command == "New" && (column != null || fieldName.Length == 0))
                {
                    error = "A duplicate field name \"" + fieldName + "\" was found.";
                }
                else if (command != "New" && column == null)
                {
                    error = "Field " + fieldName + " does not exist.";
                }
                else if (command == "Delete")
                {
                    State.Columns.RemoveChild(column);
                }
                else
                {
                    if (column == null)
                    {
                        column = State.Columns.OwnerDocument.CreateElement("Field", WebState.SoapNamespace);
                        column.SetAttribute("ID", Guid.NewGuid().ToString("B"));
                        column.SetAttribute("Name", fieldName);
                        column.SetAttribute("StaticName", fieldName);
                        State.Columns.AppendChild(column);
                    }
                    foreach (XmlAttribute attribute in field.Attributes)
                    {
                        if (attribute.Name != "ID" && attribute.Name != "Name" && attribute.NamespaceURI.Length == 0)
                        {
                            column.SetAttribute(attribute.Name, attribute.Value);
                        }
                    }
                }
                method.AppendChild(TextElement("ErrorCode", error == null ? Success : "0x81020014"));
                if (error != null)
                {
                    method.AppendChild(TextElement("ErrorText", error));
                }
                else if (command != "Delete")
                {
                    method.AppendChild(Document.ImportNode(column, true));
                }
                result.AppendChild(method);
            }
            return result;
        }

        #endregion

        #region content types

        [WebMethod]
        public XmlNode GetContentTypes()
        {
            XmlElement contentTypes = Element("ContentTypes");
            foreach (XmlElement contentType in State.ContentTypes.ChildNodes)
            {
                // Version is always 0 here, whereas SharePoint reports each content type's own
                // version.
                contentTypes.AppendChild(Element("ContentType", "Name", contentType.GetAttribute("Name"), "ID", contentType.GetAttribute("ID"),
                    "Description", contentType.GetAttribute("Description"), "Group", contentType.GetAttribute("Group"), "Version", "0"));
            }
            return contentTypes;
        }

        /// <summary>The content type with its fields resolved from the site columns and its XML documents.</summary>
        [WebMethod]
        public XmlNode GetContentType(string contentTypeId)
        {
            XmlElement stored = FindContentType(contentTypeId);
            XmlElement contentType = Element("ContentType");
            foreach (XmlAttribute attribute in stored.Attributes)
            {
                contentType.SetAttribute(attribute.Name, attribute.Value);
            }
            XmlElement fields = Element("Fields");
            foreach (XmlElement fieldRef in Descendants(Child(stored, "FieldRefs"), "FieldRef"))
            {
                XmlElement column = (XmlElement)Document.ImportNode(FindColumn(fieldRef), true);
                foreach (XmlAttribute attribute in fieldRef.Attributes)
                {
                    column.SetAttribute(attribute.Name, attribute.Value);
                }
                fields.AppendChild(column);
            }
            contentType.AppendChild(fields);
            contentType.AppendChild(Document.ImportNode(Child(stored, "XmlDocuments"), true));
            return contentType;
        }

        /// <summary>A child of parentType with the parent's fields and the new ones; returns its id.</summary>
        [WebMethod]
        public string CreateContentType(string displayName, string parentType, XmlNode newFields, XmlNode contentTypeProperties)
        {
            DemandWeb();
            XmlElement parent = FindContentType(parentType);
            if (WebState.Find(State.ContentTypes, "Name", displayName) != null)
            {
                throw Fault("A duplicate content type name \"" + displayName + "\" was found.", null);
            }
            XmlElement contentType = (XmlElement)parent.CloneNode(true);
            contentType.SetAttribute("ID", parent.GetAttribute("ID") + "00" + Guid.NewGuid().ToString("N").ToUpperInvariant());
            contentType.SetAttribute("Name", displayName);
            contentType.SetAttribute("Group", "Custom Content Types");
            contentType.SetAttribute("Description", string.Empty);
            Child(contentType, "XmlDocuments").RemoveAll();
            SetProperties(contentType, Content(contentTypeProperties, "contentTypeProperties"));
            foreach (XmlElement fieldRef in Descendants(Content(newFields, "newFields"), "FieldRef"))
            {
                AddFieldRef(contentType, fieldRef);
            }
            State.ContentTypes.AppendChild(contentType);
            return contentType.GetAttribute("ID");
        }

        /// <summary>Sets the properties, adds, updates and removes field references; each field gets a Method result.</summary>
        [WebMethod]
        public XmlNode UpdateContentType(string contentTypeId, XmlNode contentTypeProperties, XmlNode newFields, XmlNode updateFields, XmlNode deleteFields)
        {
            DemandWeb();
            XmlElement contentType = FindContentType(contentTypeId);
            SetProperties(contentType, Content(contentTypeProperties, "contentTypeProperties"));
            XmlElement results = Element("Results");
            results.AppendChild(Element("ListProperties"));
            XmlElement fieldRefs = Child(contentType, "FieldRefs");
            int number = 0;
            foreach (string command in new string[] { "New", "Update", "Delete" })
            {
                XmlNode parameter = command == "New" ? newFields : command == "Update" ? updateFields : deleteFields;
                List<XmlElement> changes = Descendants(Content(parameter, command.ToLowerInvariant() + "Fields"), "FieldRef");
                changes.AddRange(Descendants(Content(parameter, command.ToLowerInvariant() + "Fields"), "RemoveFieldRef"));
                foreach (XmlElement change in changes)
                {
                    XmlElement existing = WebState.Find(fieldRefs, "Name", change.GetAttribute("Name")) ?? WebState.Find(fieldRefs, "ID", change.GetAttribute("ID"));
                    string errorCode = Success;
                    try
                    {
                        if (command == "New")
                        {
                            AddFieldRef(contentType, change);
                        }
                        else if (existing == null)
                        {
                            throw Fault("Field " + change.GetAttribute("Name") + " is not in the content type.", null);
                        }
                        else if (command == "Update")
                        {
                            foreach (XmlAttribute attribute in change.Attributes)
                            {
                                existing.SetAttribute(attribute.Name, attribute.Value);
                            }
                        }
                        else
                        {
                            fieldRefs.RemoveChild(existing);
                        }
                    }
                    catch (SoapServerException)
                    {
                        errorCode = "0x81020014";
                    }
                    XmlElement method = Element("Method", "ID", command + "_" + (++number));
                    method.AppendChild(TextElement("ErrorCode", errorCode));
                    results.AppendChild(method);
                }
            }
            return results;
        }

        [WebMethod]
        public XmlNode DeleteContentType(string contentTypeId)
        {
            DemandWeb();
            XmlElement contentType = FindContentType(contentTypeId);
            if (contentType.GetAttribute("ID").Length <= 6)
            {
                throw Fault("The content type \"" + contentType.GetAttribute("Name") + "\" is part of the site definition and cannot be deleted.", null);
            }
            // This stub does not check whether the content type is still used or has child types,
            // whereas SharePoint refuses to delete a content type that is in use.
            State.ContentTypes.RemoveChild(contentType);
            return Element("Success");
        }

        /// <summary>Adds the document, or replaces the one with the same namespace.</summary>
        [WebMethod]
        public XmlNode UpdateContentTypeXmlDocument(string contentTypeId, XmlNode newDocument)
        {
            DemandWeb();
            XmlElement documents = Child(FindContentType(contentTypeId), "XmlDocuments");
            XmlElement content = Content(newDocument, "newDocument");
            XmlElement existing = WebState.Find(documents, "NamespaceURI", content.NamespaceURI);
            if (existing != null)
            {
                documents.RemoveChild(existing);
            }
            XmlElement document = documents.OwnerDocument.CreateElement("XmlDocument", WebState.SoapNamespace);
            document.SetAttribute("NamespaceURI", content.NamespaceURI);
            document.AppendChild(documents.OwnerDocument.ImportNode(content, true));
            documents.AppendChild(document);
            return Element("Success");
        }

        [WebMethod]
        public XmlNode RemoveContentTypeXmlDocument(string contentTypeId, string documentUri)
        {
            DemandWeb();
            XmlElement documents = Child(FindContentType(contentTypeId), "XmlDocuments");
            XmlElement existing = WebState.Find(documents, "NamespaceURI", documentUri);
            if (existing == null)
            {
                throw Fault("The content type has no XML document " + documentUri + ".", null);
            }
            documents.RemoveChild(existing);
            return Element("Success");
        }

        #endregion

        #region pages and style sheets

        [WebMethod]
        public CustomizedPageStatus GetCustomizedPageStatus(string fileUrl)
        {
            string path = PagePath(fileUrl);
            SPWeb web = WebOf(path);
            if (WebState.Of(web).Customized.ContainsKey(path))
            {
                return CustomizedPageStatus.Customized;
            }
            if (WebState.IsSiteDefinitionPage(web, path))
            {
                return CustomizedPageStatus.Uncustomized;
            }
            if (FindFile(path) != null)
            {
                return CustomizedPageStatus.None;
            }
            throw Fault("The file " + fileUrl + " does not exist.", "0x80070002");
        }

        [WebMethod]
        public void RevertFileContentStream(string fileUrl)
        {
            DemandWeb();
            string path = PagePath(fileUrl);
            SPWeb web = WebOf(path);
            if (!WebState.IsSiteDefinitionPage(web, path))
            {
                throw Fault("The file " + fileUrl + " is not a page of the site definition.", null);
            }
            WebState.Of(web).Customized.Remove(path);
        }

        [WebMethod]
        public void RevertAllFileContentStreams()
        {
            DemandWeb();
            State.Customized.Clear();
        }

        /// <summary>Makes the web's own customizable copy of the style sheet (_styles/{cssFile}).</summary>
        [WebMethod]
        public void CustomizeCss(string cssFile)
        {
            DemandWeb();
            // The customized copy starts with empty content, whereas SharePoint copies the style
            // sheet's content into the web.
            State.Customized[StylePath(cssFile)] = new byte[0];
        }

        [WebMethod]
        public void RevertCss(string cssFile)
        {
            DemandWeb();
            State.Customized.Remove(StylePath(cssFile));
        }

        #endregion

        #region helpers

        private WebState State
        {
            get { return WebState.Of(Web); }
        }

        private void DemandWeb()
        {
            if (!Web.DoesUserHavePermissions(SPBasePermissions.ManageWeb))
            {
                throw Fault("Access denied. You do not have permission to perform this action or access this resource.", AccessDeniedCode);
            }
        }

        private XmlElement WebList(IEnumerable<SPWeb> webs)
        {
            XmlElement list = Element("Webs");
            foreach (SPWeb web in webs)
            {
                list.AppendChild(Element("Web", "Title", web.Title, "Url", web.Url));
            }
            return list;
        }

        private XmlElement FindContentType(string contentTypeId)
        {
            XmlElement contentType = WebState.Find(State.ContentTypes, "ID", contentTypeId);
            if (contentType == null)
            {
                throw Fault("The content type " + contentTypeId + " does not exist.", null);
            }
            return contentType;
        }

        private XmlElement FindColumn(XmlElement fieldRef)
        {
            XmlElement column = WebState.Find(State.Columns, "ID", fieldRef.GetAttribute("ID")) ?? WebState.Find(State.Columns, "Name", fieldRef.GetAttribute("Name"));
            if (column == null)
            {
                throw Fault("Field " + fieldRef.GetAttribute("Name") + fieldRef.GetAttribute("ID") + " is not a column of the web.", null);
            }
            return column;
        }

        private void AddFieldRef(XmlElement contentType, XmlElement change)
        {
            XmlElement column = FindColumn(change);
            XmlElement fieldRefs = Child(contentType, "FieldRefs");
            if (WebState.Find(fieldRefs, "ID", column.GetAttribute("ID")) == null)
            {
                XmlElement fieldRef = fieldRefs.OwnerDocument.CreateElement("FieldRef", WebState.SoapNamespace);
                fieldRef.SetAttribute("ID", column.GetAttribute("ID"));
                fieldRef.SetAttribute("Name", column.GetAttribute("Name"));
                foreach (string name in new string[] { "DisplayName", "Required", "Hidden" })
                {
                    if (change.HasAttribute(name))
                    {
                        fieldRef.SetAttribute(name, change.GetAttribute(name));
                    }
                }
                fieldRefs.AppendChild(fieldRef);
            }
        }

        private static void SetProperties(XmlElement contentType, XmlElement properties)
        {
            if (properties != null)
            {
                foreach (string name in new string[] { "Name", "Description", "Group" })
                {
                    if (properties.HasAttribute(name))
                    {
                        contentType.SetAttribute(name, properties.GetAttribute(name));
                    }
                }
            }
        }

        private static List<XmlElement> Descendants(XmlElement parent, string localName)
        {
            List<XmlElement> found = new List<XmlElement>();
            if (parent != null)
            {
                foreach (XmlNode node in parent.SelectNodes("descendant::*[local-name()='" + localName + "']"))
                {
                    found.Add((XmlElement)node);
                }
            }
            return found;
        }

        /// <summary>The server-relative path of an absolute, server-relative or web-relative page URL.</summary>
        private string PagePath(string fileUrl)
        {
            return fileUrl.StartsWith("/") || fileUrl.Contains("://") ? ServerRelative(fileUrl) : ServerRelative(Web.ServerRelativeUrl + "/" + fileUrl);
        }

        private string StylePath(string cssFile)
        {
            return Web.ServerRelativeUrl.TrimEnd('/') + "/_styles/" + cssFile;
        }

        #endregion
    }

    [XmlType(Namespace = SoapService.SoapNamespace)]
    public enum CustomizedPageStatus
    {
        None,
        Uncustomized,
        Customized
    }
}
