// Stand-in for SharePoint 2010's Lists web service (_vti_bin/Lists.asmx): the operations the client wrappers call
// (and AddList, to create lists), doing the work on the object model and answering in the documented shapes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.Services;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "ListsSoap", Namespace = SoapNamespace)]
    public class Lists : SoapService
    {
        private const string RowsetNamespace = "urn:schemas-microsoft-com:rowset";
        private const string RowNamespace = "#RowsetSchema";
        private const string Success = "0x00000000";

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
            return ListSchema(FindList(listName));
        }

        /// <summary>Creates a list of the template (SharePoint's numeric template id) in the web.</summary>
        [WebMethod]
        public XmlNode AddList(string listName, string description, int templateID)
        {
            if (!Web.DoesUserHavePermissions(SPBasePermissions.ManageLists))
            {
                throw Fault("Access denied. You do not have permission to perform this action or access this resource.", AccessDeniedCode);
            }
            try
            {
                return ListSchema(Web.Lists[Web.Lists.Add(listName, description ?? string.Empty, (SPListTemplateType)templateID)]);
            }
            catch (SPException ex)
            {
                throw Fault(ex.Message, null);
            }
        }

        [WebMethod]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit, XmlNode queryOptions, string webID)
        {
            // viewName and viewFields are ignored here, so every row carries every field that has
            // a value. SharePoint instead returns the fields of the view, or those named in
            // viewFields.
            SPList list = FindList(listName);
            Demand(list, SPBasePermissions.ViewListItems);
            XmlElement options = Content(queryOptions, "queryOptions");
            XmlElement attributes = Child(options, "ViewAttributes");
            string scope = attributes == null ? string.Empty : attributes.GetAttribute("Scope");
            XmlElement folderOption = Child(options, "Folder");
            string folder = list.RootFolder.ServerRelativeUrl;
            if (folderOption != null && folderOption.InnerText.Trim().Length > 0)
            {
                folder = FindFolderPath(list, folderOption.InnerText.Trim());
            }
            XmlElement queryElement = Content(query, "query");
            XmlElement where = queryElement != null && queryElement.LocalName == "Query" ? Child(queryElement, "Where") : null;
            int limit;
            // A missing, unreadable or non-positive rowLimit returns every matching item in this
            // stub. SharePoint instead falls back to the view's row limit.
            if (!int.TryParse(rowLimit, out limit) || limit <= 0)
            {
                limit = int.MaxValue;
            }

            XmlElement listItems = Element("listitems");
            listItems.SetAttribute("xmlns:s", "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882");
            listItems.SetAttribute("xmlns:dt", "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882");
            listItems.SetAttribute("xmlns:rs", RowsetNamespace);
            listItems.SetAttribute("xmlns:z", RowNamespace);
            XmlElement data = Document.CreateElement("rs", "data", RowsetNamespace);
            listItems.AppendChild(data);
            int count = 0;
            List<SPListItem> items = new List<SPListItem>(list.Folders);
            items.AddRange(list.Items);
            // Rows always come back in ID order here, and any OrderBy in the query is ignored.
            // SharePoint sorts by the query's OrderBy.
            items.Sort(delegate(SPListItem a, SPListItem b) { return a.ID.CompareTo(b.ID); });
            foreach (SPListItem item in items)
            {
                if (count < limit && InScope(item, folder, scope) && (where == null || Caml.Matches(FirstElement(where), Values(item))))
                {
                    data.AppendChild(Row(item));
                    count++;
                }
            }
            data.SetAttribute("ItemCount", count.ToString(CultureInfo.InvariantCulture));
            return listItems;
        }

        /// <summary>Runs a Batch of New, Update and Delete methods; each gets a Result with its error code (not a fault).</summary>
        [WebMethod]
        public XmlNode UpdateListItems(string listName, XmlNode updates)
        {
            SPList list = FindList(listName);
            XmlElement batch = Content(updates, "updates");
            XmlElement results = Element("Results");
            string rootFolder = batch.GetAttribute("RootFolder");
            foreach (XmlNode node in batch.ChildNodes)
            {
                XmlElement method = node as XmlElement;
                if (method == null || method.LocalName != "Method")
                {
                    continue;
                }
                string command = method.GetAttribute("Cmd");
                XmlElement result = Element("Result", "ID", method.GetAttribute("ID") + "," + command);
                results.AppendChild(result);
                string errorCode = Success;
                string errorText = null;
                SPListItem item = null;
                try
                {
                    item = RunMethod(list, command, method, rootFolder);
                }
                catch (UnauthorizedAccessException ex)
                {
                    errorCode = AccessDeniedCode;
                    errorText = ex.Message;
                }
                catch (ArgumentException ex)
                {
                    errorCode = ex.ParamName == "ID" ? "0x81020016" : "0x81020014";
                    errorText = ex.Message;
                }
                catch (Exception ex)
                {
                    errorCode = "0x80004005";
                    errorText = ex.Message;
                }
                result.AppendChild(TextElement("ErrorCode", errorCode));
                if (errorText != null)
                {
                    result.AppendChild(TextElement("ErrorText", errorText));
                }
                else if (item != null)
                {
                    result.AppendChild(Element("ID"));
                    result.AppendChild(Row(item));
                }
                if (errorText != null && batch.GetAttribute("OnError") == "Return")
                {
                    break;
                }
            }
            return results;
        }

        [WebMethod]
        public string AddAttachment(string listName, string listItemID, string fileName, byte[] attachment)
        {
            SPList list = FindList(listName);
            Demand(list, SPBasePermissions.EditListItems);
            if (!list.EnableAttachments)
            {
                throw Fault("Attachments are disabled for this list.", null);
            }
            SPListItem item = DemandItem(list, listItemID);
            try
            {
                item.Attachments.Add(fileName, attachment);
            }
            catch (SPException)
            {
                throw Fault("The specified name is already in use.", NameInUseCode);
            }
            return AttachmentUrl(item, fileName);
        }

        [WebMethod]
        public XmlNode GetAttachmentCollection(string listName, string listItemID)
        {
            SPList list = FindList(listName);
            Demand(list, SPBasePermissions.ViewListItems);
            SPListItem item = DemandItem(list, listItemID);
            XmlElement attachments = Element("Attachments");
            foreach (string name in item.Attachments)
            {
                attachments.AppendChild(TextElement("Attachment", AttachmentUrl(item, name)));
            }
            return attachments;
        }

        [WebMethod]
        public void DeleteAttachment(string listName, string listItemID, string url)
        {
            SPList list = FindList(listName);
            Demand(list, SPBasePermissions.EditListItems);
            SPListItem item = DemandItem(list, listItemID);
            try
            {
                item.Attachments.Delete(Uri.UnescapeDataString(url.Substring(url.LastIndexOf('/') + 1)));
            }
            catch (SPException ex)
            {
                throw Fault(ex.Message, null);
            }
        }

        [WebMethod]
        public bool CheckOutFile(string pageUrl, string checkoutToLocal, string lastmodified)
        {
            SPFile file = DemandFile(pageUrl);
            try
            {
                file.CheckOut();
            }
            catch (SPException ex)
            {
                throw Fault(ex.Message, null);
            }
            return true;
        }

        /// <summary>CheckinType: 0 minor, 1 major, 2 overwrite.</summary>
        [WebMethod]
        public bool CheckInFile(string pageUrl, string comment, string CheckinType)
        {
            SPFile file = DemandFile(pageUrl);
            if (file.CheckedOutBy == null)
            {
                throw Fault("The file \"" + file.ServerRelativeUrl + "\" is not checked out.", null);
            }
            int type;
            file.CheckIn(comment, int.TryParse(CheckinType, out type) ? (SPCheckinType)type : SPCheckinType.MajorCheckIn);
            return true;
        }

        [WebMethod]
        public XmlNode GetListContentTypes(string listName, string contentTypeId)
        {
            SPList list = FindList(listName);
            XmlElement contentTypes = Element("ContentTypes");
            foreach (SPContentType contentType in list.ContentTypes)
            {
                if (!contentTypes.HasAttribute("ContentTypeOrder"))
                {
                    contentTypes.SetAttribute("ContentTypeOrder", contentType.Id.ToString());
                }
                contentTypes.AppendChild(Element("ContentType", "Name", contentType.Name, "ID", contentType.Id.ToString(),
                    "Description", contentType.Description, "Scope", Web.Url + "/" + list.RootFolder.Url, "Version", "0"));
            }
            return contentTypes;
        }

        [WebMethod]
        public XmlNode GetListContentType(string listName, string contentTypeId)
        {
            SPList list = FindList(listName);
            foreach (SPContentType contentType in list.ContentTypes)
            {
                if (string.Equals(contentType.Id.ToString(), contentTypeId, StringComparison.OrdinalIgnoreCase))
                {
                    XmlElement element = Element("ContentType", "ID", contentType.Id.ToString(), "Name", contentType.Name,
                        "Description", contentType.Description, "Version", "0");
                    XmlElement fields = Element("Fields");
                    foreach (SPField field in contentType.Fields)
                    {
                        fields.AppendChild(FieldElement(field));
                    }
                    element.AppendChild(fields);
                    return element;
                }
            }
            throw Fault("The content type " + contentTypeId + " does not exist in the list.", null);
        }

        #region helpers

        private SPListItem RunMethod(SPList list, string command, XmlElement method, string rootFolder)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (XmlNode node in method.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "Field")
                {
                    values[((XmlElement)node).GetAttribute("Name")] = node.InnerText;
                }
            }
            SPListItem item;
            switch (command)
            {
                case "New":
                    DemandItems(list, SPBasePermissions.AddListItems);
                    SPFolder folder = list.RootFolder;
                    if (rootFolder.Length > 0)
                    {
                        folder = Web.GetFolder(FindFolderPath(list, rootFolder));
                    }
                    string type;
                    if (values.TryGetValue("FSObjType", out type) && type == "1")
                    {
                        return folder.SubFolders.Add(values["BaseName"]).Item;
                    }
                    item = folder == list.RootFolder ? list.Items.Add() : list.Items.Add(folder.ServerRelativeUrl, SPFileSystemObjectType.File);
                    break;
                case "Update":
                case "Delete":
                    DemandItems(list, command == "Update" ? SPBasePermissions.EditListItems : SPBasePermissions.DeleteListItems);
                    string id;
                    values.TryGetValue("ID", out id);
                    item = FindItem(list, id);
                    if (item == null)
                    {
                        throw new ArgumentException("Item does not exist. It may have been deleted by another user.", "ID");
                    }
                    if (command == "Delete")
                    {
                        (item.Folder != null ? list.Folders : list.Items).DeleteItemById(item.ID);
                        return null;
                    }
                    break;
                default:
                    throw new NotSupportedException("The command " + command + " is not supported.");
            }
            foreach (KeyValuePair<string, string> value in values)
            {
                if (value.Key != "ID")
                {
                    SetValue(list, item, value.Key, value.Value);
                }
            }
            item.Update();
            return item;
        }

        private static void DemandItems(SPList list, SPBasePermissions permissions)
        {
            if (!list.DoesUserHavePermissions(permissions))
            {
                throw new UnauthorizedAccessException("Access denied. You do not have permission to perform this action or access this resource.");
            }
        }

        /// <summary>The item or folder with the id given as text, else null.</summary>
        private static SPListItem FindItem(SPList list, string id)
        {
            List<SPListItem> items = new List<SPListItem>(list.Folders);
            items.AddRange(list.Items);
            return items.Find(delegate(SPListItem item) { return item.ID.ToString(CultureInfo.InvariantCulture) == id; });
        }

        private SPListItem DemandItem(SPList list, string listItemID)
        {
            SPListItem item = FindItem(list, listItemID);
            if (item == null)
            {
                throw Fault("Item does not exist. It may have been deleted by another user.", "0x81020016");
            }
            return item;
        }

        private SPFile DemandFile(string pageUrl)
        {
            SPFile file = FindFile(pageUrl);
            if (file == null)
            {
                throw Fault("The file " + pageUrl + " does not exist.", "0x80070002");
            }
            Demand(file.Item.ParentList, SPBasePermissions.EditListItems);
            return file;
        }

        /// <summary>The server-relative path of a folder of the list named by absolute, server-relative or web-relative URL.</summary>
        private string FindFolderPath(SPList list, string url)
        {
            string path = ServerRelative(url);
            if (!list.ParentWeb.GetFolder(path).Exists)
            {
                path = ServerRelative(list.ParentWeb.ServerRelativeUrl.TrimEnd('/') + "/" + url.Trim('/'));
            }
            return path;
        }

        private static bool InScope(SPListItem item, string folder, string scope)
        {
            string path = ItemPath(item);
            string parent = path.Substring(0, path.LastIndexOf('/'));
            bool below = path.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase);
            switch (scope)
            {
                case "Recursive":
                    return below && item.Folder == null;
                case "RecursiveAll":
                    return below;
                case "FilesOnly":
                    return string.Equals(parent, folder, StringComparison.OrdinalIgnoreCase) && item.Folder == null;
                default:
                    return string.Equals(parent, folder, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static string ItemPath(SPListItem item)
        {
            return item.Web.ServerRelativeUrl.TrimEnd('/') + "/" + item.Url;
        }

        /// <summary>The item's values by internal name as text, with the computed fields a query can name.</summary>
        private static Dictionary<string, string> Values(SPListItem item)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (SPField field in item.Fields)
            {
                object value = item[field.InternalName];
                if (value != null)
                {
                    values[field.InternalName] = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                        : Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            string path = ItemPath(item);
            values["FSObjType"] = item.Folder != null ? "1" : "0";
            values["FileRef"] = path.TrimStart('/');
            values["FileDirRef"] = path.Substring(0, path.LastIndexOf('/')).TrimStart('/');
            values["FileLeafRef"] = path.Substring(path.LastIndexOf('/') + 1);
            values["LinkFilename"] = values["FileLeafRef"];
            values["UniqueId"] = item.UniqueId.ToString("B");
            foreach (SPContentType contentType in item.ParentList.ContentTypes)
            {
                if (contentType.Id.Equals(item["ContentTypeId"]))
                {
                    values["ContentType"] = contentType.Name;
                }
            }
            if (item.File != null && item.File.CheckedOutBy != null)
            {
                values["CheckoutUser"] = item.File.CheckedOutBy.ID + ";#" + item.File.CheckedOutBy.Name;
            }
            if (item.ParentList.EnableAttachments)
            {
                values["Attachments"] = item.Attachments.Count > 0 ? "1" : "0";
            }
            return values;
        }

        /// <summary>A z:row: every value as ows_{name}, lookups as "id;#value", and the item's URLs.</summary>
        private XmlElement Row(SPListItem item)
        {
            XmlElement row = Document.CreateElement("z", "row", RowNamespace);
            Dictionary<string, string> values = Values(item);
            string[] lookups = new string[] { "FSObjType", "FileRef", "FileDirRef", "FileLeafRef", "UniqueId" };
            foreach (KeyValuePair<string, string> value in values)
            {
                bool lookup = Array.IndexOf(lookups, value.Key) >= 0;
                row.SetAttribute("ows_" + value.Key, lookup ? item.ID + ";#" + value.Value : value.Value);
            }
            string path = ItemPath(item);
            row.SetAttribute("ows_ServerUrl", path);
            row.SetAttribute("ows_EncodedAbsUrl", item.Web.Site.WebApplication.Url + HttpUtility.UrlPathEncode(path));
            return row;
        }

        private static XmlElement FirstElement(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        private static string AttachmentUrl(SPListItem item, string name)
        {
            return item.Web.Url + "/" + item.ParentList.RootFolder.Url + "/Attachments/" + item.ID + "/" + name;
        }

        /// <summary>GetList's answer: the list's attributes with its fields and regional and server settings.</summary>
        private XmlElement ListSchema(SPList list)
        {
            XmlElement element = ListElement(list);
            XmlElement fields = Element("Fields");
            foreach (SPField field in list.Fields)
            {
                fields.AppendChild(FieldElement(field));
            }
            element.AppendChild(fields);
            XmlElement regional = Element("RegionalSettings");
            // Language and locale are always 1033 in this stub, and the time zone comes from the
            // server clock's offset. SharePoint reports the web's own regional settings.
            regional.AppendChild(TextElement("Language", "1033"));
            regional.AppendChild(TextElement("Locale", "1033"));
            regional.AppendChild(TextElement("TimeZone", Convert.ToString(-(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes)));
            element.AppendChild(regional);
            XmlElement server = Element("ServerSettings");
            server.AppendChild(TextElement("ServerVersion", SharePointHost.HostModule.Version));
            // This is always False here. SharePoint reports whether the recycle bin is turned on.
            server.AppendChild(TextElement("RecycleBinEnabled", "False"));
            server.AppendChild(TextElement("ServerRelativeUrl", list.ParentWeb.ServerRelativeUrl));
            element.AppendChild(server);
            return element;
        }

        /// <summary>A list's attributes as GetListCollection and GetList give them.</summary>
        private XmlElement ListElement(SPList list)
        {
            string id = list.ID.ToString("B").ToUpperInvariant();
            // Hidden, Ordered, RequireCheckout, EnableFolderCreation, Version and Flags are fixed
            // values in this stub. SharePoint reports each list's own settings for these.
            return Element("List", "DocTemplateUrl", string.Empty, "DefaultViewUrl", list.DefaultViewUrl, "ID", id,
                "Title", list.Title, "Description", list.Description, "ImageUrl", list.ImageUrl, "Name", id,
                "BaseType", list is SPDocumentLibrary ? "1" : "0", "ServerTemplate", (int)list.BaseTemplate,
                "Version", "1", "Direction", "none", "ItemCount", list.ItemCount, "Hidden", "False", "Ordered", "False",
                "RootFolder", list.RootFolder.ServerRelativeUrl, "EnableAttachments", Bool(list.EnableAttachments),
                "EnableVersioning", Bool(list.EnableVersioning), "RequireCheckout", "False", "EnableFolderCreation", "True",
                "WebFullUrl", list.ParentWeb.ServerRelativeUrl, "WebId", list.ParentWeb.ID.ToString("B").ToUpperInvariant(), "Flags", "0");
        }

        #endregion
    }
}
