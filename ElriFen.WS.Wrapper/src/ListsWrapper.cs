namespace ElriFen.WS.Wrapper
{
    using System;
    using System.Net;
    using System.Collections.Generic;

    using ElriFen.WS.Wrapper.Model;
    using ElriFen.Common.Xml;
    using System.Xml;
    using System.Text;


    using WSList = ElriFen.WS.Wrapper.Model.WSList;
    using WSLists = ElriFen.WS.Wrapper.Model.WSLists;
    using WSFolderItem = ElriFen.WS.Wrapper.Model.WSFolderItem;

    public class ListsWrapper : WrapperBase
    {
        #region override properties

        public override string ServiceName
        {
            get { return ListsServiceName; }
        }

        #endregion        
        #region constructor
        public ListsWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        { }

        public ListsWrapper(string username, string password, string domain, string host)
            : base(username, password, domain, host)
        { }
        #endregion

        #region  helpers

        /// <summary>
        /// Get the service of this wrapper.
        /// </summary>
        /// <returns>Web reference service</returns>
        protected Reference.Lists.Lists GetListsService()
        {
            Reference.Lists.Lists service = new Reference.Lists.Lists();
            service.Credentials = Credentials;
            service.Url = ServiceUrl;
            return service;
        }
        #endregion

        public WSLists GetListCollection()
        {
            WSLists wsLists = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode xmlNode = service.GetListCollection();
                    wsLists = XmlSerializerT<WSLists>.Deserialize(xmlNode);                    
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsLists;
        }

        /// <summary>
        /// Returns the list with the specified list name.
        /// </summary>
        /// <param name="listName">
        /// A string that contains GUID, or display name, or URL to the List.
        /// </param>
        /// <returns>
        /// An XML element that has the attributes Title, Direction, Created, Modified, ItemCount. Each of which 
        /// has its own specific definitions. If listName is null, an XML element that only has the attributes Title, 
        /// Description, Version, BaseType, Author, Created, and Modified.
        /// </returns>
        public WSList GetList(string listName)
        {
            WSList wsList = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode listNode = service.GetList(listName);
                    wsList = XmlSerializerT<WSList>.Deserialize(listNode);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsList;
        }


        /// <summary>
        /// Updates, adds, and deletes list items in the specified list. This method is used in the following ways:
        /// Single List Item Actions
        /// -Add: Specify an element with attribute ows_ID=”New”
        /// -Update: Specify an element with attribute ows_ID= [List item’s ID]
        /// -Delete: Specify element with attribute ows_ID= [List item’s ID] and attribute ows_FileRef=”[List item’s URL]”
        /// Multiple List Item Actions
        /// These elements are grouped in a Batch XML element:
        /// Specify the OnError attribute of Batch XML element as “Continue” (Continue List item action if another action 
        /// fail) or “Return (Suspend List item action if another action fail)
        /// If a List Update fails inside a Batch, the failed List Update is identified by index. The value of the index is 
        /// defined by the ordering and ID attributes of the Methods element in the Batch.
        /// </summary>
        /// <param name="listName">
        /// A string that contains GUID, or display name, or URL to the List.
        /// </param>
        /// <param name="updates">
        /// An XML element Batch than contains the element(s) Method in the format described above.
        /// </param>
        /// <returns>A results element that defines the outcome of the updates.</returns>
        public XmlNode UpdateListItems(string listName, WSBatch updates)
        {
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode updatesNode = XmlSerializerT<WSBatch>.SerializeToXmlNode(updates);
                    return service.UpdateListItems(listName, updatesNode);
                }
                catch (Exception ex)
                {                    
                    HandleWebServiceException(ex);
                }
            }
            // Reached only when the call failed and HandleWebServiceException did not throw.
            return null;
        }


        /// <summary>
        /// Adds an attachment to the list item. The total size of the attachment including the file sizes of all 
        /// existing attachments is limited to 10MB (default) or can be configured by the system administrator. 
        /// Only files with extensions that have been registered as safe on the front-end Web server can be 
        /// uploaded as attachments. Attempts to upload other files return an error.
        /// </summary>
        /// <param name="listName">
        /// A string that contains GUID, or display name, or URL to the List.
        /// </param>
        /// <param name="listItemID">
        /// A string that contains a list item ID.
        /// </param>
        /// <param name="fileName">
        /// A string that contains the name of the attachment file. Only the file name portion (without the URL) is necessary.
        /// </param>
        /// <param name="attachment">
        /// A byte array that contains the contents of the attachment file.
        /// </param>
        /// <returns>The URL of the added attachment.</returns>
        public string AddAttachment(string listName, string listItemID, string fileName, byte[] attachment)
        {
            // Stays empty if the service call fails and the handler does not throw.
            string attachmentURL = string.Empty;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    attachmentURL = service.AddAttachment(listName, listItemID, fileName, attachment);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return attachmentURL;
        }


        /// <summary>
        /// Returns the folders directly under the root of the specified list.
        /// </summary>
        public List<WSFolderItem> GetListFolderItems(string listName, string viewName)
        {
            List<WSFolderItem> wsListItem = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    // CAML query
                    XmlDocument xmlDoc = new XmlDocument();
                    // Clearing the resolver stops external entities or DTDs in the loaded XML from
                    // being fetched.
                    xmlDoc.XmlResolver = null;

                    XmlNode queryNode = xmlDoc.CreateNode(XmlNodeType.Element, "Query", "");
                    // Restricts results to items whose FSObjType is 1, i.e. folders; the same
                    // filter is used by the other folder lookups.
                    queryNode.InnerXml = "<Where><Eq><FieldRef Name='FSObjType'></FieldRef><Value Type='Lookup'>1</Value></Eq></Where>";

                    XmlNode viewFieldNode = xmlDoc.CreateNode(XmlNodeType.Element, "ViewFields", "");
                    viewFieldNode.InnerXml = "<FieldRef Name='UniqueId' /><FieldRef Name='Title' /><FieldRef Name='ServerUrl' /><FieldRef Name='EncodedAbsUrl' />";

                    XmlNode optionNode = xmlDoc.CreateNode(XmlNodeType.Element, "QueryOptions", "");
                    // OneLevel returns only the entries directly under the list root, which is
                    // what makes this a top-level folder listing.
                    optionNode.InnerXml = "<ViewAttributes Scope='OneLevel' />";
                    // CAML query

                    XmlNode xmlNode = service.GetListItems(listName, null, queryNode, viewFieldNode, null, optionNode, null);

                    if (null != xmlNode)
                    {
                        // The response wraps rows in a data element; loading its InnerXml makes
                        // that element the document root, so each child node is one row.
                        xmlDoc.LoadXml(xmlNode.InnerXml);
                        wsListItem = new List<WSFolderItem>();
                        WSFolderItem newItem;
                        for (int index = 0; index < xmlDoc.DocumentElement.ChildNodes.Count; index++)
                        {
                            newItem = new WSFolderItem();
                            newItem.Title = GetFolderItemTitle(xmlDoc.DocumentElement.ChildNodes[index]);
                            // A row without ows_UniqueId, ows_EncodedAbsUrl or ows_ServerUrl
                            // throws here and the whole call goes to HandleWebServiceException,
                            // not just that row.
                            newItem.UniqueId = RemoveIDString(xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_UniqueId"].Value);
                            newItem.EncodedAbsUrl = xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_EncodedAbsUrl"].Value;
                            newItem.ServerRelativeUrl = xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_ServerUrl"].Value;
                            wsListItem.Add(newItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsListItem;
        }

        private string GetFolderItemTitle(XmlNode xmlNode)
        {
            string title = string.Empty;
            try
            {
                // get from Title, if this does not work, get the file name
                if (xmlNode.Attributes["ows_Title"] != null)
                {
                    title = xmlNode.Attributes["ows_Title"].Value;
                }
                else
                {
                    // get the file name from server url
                    string serverURL = xmlNode.Attributes["ows_ServerUrl"].Value;
                    if (serverURL.IndexOf("/") > -1)
                    {
                        // Takes the last path segment as the name, e.g. "/sites/a/Docs/Reports"
                        // gives "Reports"; a trailing "/" gives an empty name, which falls back
                        // below.
                        title = serverURL.Substring(serverURL.LastIndexOf("/") + 1);
                    }
                    else
                    {
                        title = serverURL;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (string.IsNullOrEmpty(title))
            {
                // Any failure or empty result yields this fixed placeholder, so the method never
                // returns null or empty.
                title = "CannotGetName";
            }
            return title;
        }

        public string GetListFolderItem(string listName, string viewName, string uniqueId)
        {
            StringBuilder folderURLAndPath = new StringBuilder();
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    // CAML query
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;

                    XmlNode queryNode = xmlDoc.CreateNode(XmlNodeType.Element, "Query", "");
                    queryNode.InnerXml = "<Where><Eq><FieldRef Name='FSObjType'></FieldRef><Value Type='Lookup'>1</Value></Eq></Where>";

                    XmlNode viewFieldNode = xmlDoc.CreateNode(XmlNodeType.Element, "ViewFields", "");
                    viewFieldNode.InnerXml = "<FieldRef Name='UniqueId' /><FieldRef Name='EncodedAbsUrl' />";

                    XmlNode optionNode = xmlDoc.CreateNode(XmlNodeType.Element, "QueryOptions", "");
                    // RecursiveAll searches every depth, so a folder can be found by unique id
                    // wherever it sits in the list.
                    optionNode.InnerXml = "<ViewAttributes Scope='RecursiveAll' />";
                    // CAML query

                    XmlNode resNode = service.GetListItems(listName, null, queryNode, viewFieldNode, null, optionNode, null);

                    if (null != resNode)
                    {
                        // load the all the content to xml, then go through the xml - because the CAML query did not work
                        xmlDoc.LoadXml(resNode.InnerXml);
                        for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++)
                        {
                            // Matches by substring, ignoring case, so the value may still carry
                            // its "id;#" prefix; the first item whose unique id contains uniqueId
                            // wins and the loop stops there.
                            int index = xmlDoc.DocumentElement.ChildNodes[i].Attributes["ows_UniqueId"].Value.IndexOf(uniqueId.ToLower(), StringComparison.OrdinalIgnoreCase);
                            if (index != -1)
                            {
                                string folderURL = xmlDoc.DocumentElement.ChildNodes[i].Attributes["ows_EncodedAbsUrl"].Value;
                                string folderPath = xmlDoc.DocumentElement.ChildNodes[i].Attributes["ows_FileRef"].Value;                                
                                folderURLAndPath.Append(folderURL);
                                // The result is "encodedUrl|/path", so a caller splits on the
                                // first "|"; an empty string means no match.
                                folderURLAndPath.Append("|/");// the character "|" used to split the 2 strings, the character "/" is set to make the ServerURL absolute path
                                // FileRef also comes as "id;#path", so the prefix is stripped
                                // before the path is appended.
                                folderURLAndPath.Append(RemoveIDString(folderPath));
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return folderURLAndPath.ToString();
        }

        public List<WSFolderItem> GetListFolderSubFolders(string listName, string viewName, string subFolderPath)
        {
            List<WSFolderItem> wsListItem = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    // CAML query
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;

                    XmlNode queryNode = xmlDoc.CreateNode(XmlNodeType.Element, "Query", "");
                    queryNode.InnerXml = "<Where><Eq><FieldRef Name='FSObjType'></FieldRef><Value Type='Lookup'>1</Value></Eq></Where>";

                    XmlNode viewFieldNode = xmlDoc.CreateNode(XmlNodeType.Element, "ViewFields", "");
                    viewFieldNode.InnerXml = "<FieldRef Name='UniqueId' /><FieldRef Name='Title' /><FieldRef Name='ServerUrl' /><FieldRef Name='EncodedAbsUrl' /><FieldRef Name='FileDirRef'/>";

                    XmlNode optionNode = xmlDoc.CreateNode(XmlNodeType.Element, "QueryOptions", "");
                    // The path is escaped because it is placed inside InnerXml; characters such as
                    // "&" or "<" would otherwise break parsing or change the query.
                    optionNode.InnerXml = string.Format("<Folder>{0}</Folder>", System.Security.SecurityElement.Escape(subFolderPath));
                    // CAML query

                    XmlNode resNode = service.GetListItems(listName, null, queryNode, viewFieldNode, null, optionNode, null);

                    if (null != resNode)
                    {
                        xmlDoc.LoadXml(resNode.InnerXml);
                        wsListItem = new List<WSFolderItem>();
                        WSFolderItem newItem;
                        for (int index = 0; index < xmlDoc.DocumentElement.ChildNodes.Count; index++)
                        {
                            // Only items whose parent folder path ends with subFolderPath are
                            // kept, which limits the result to direct children of that folder.
                            if (xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_FileDirRef"].Value.EndsWith(subFolderPath))
                            {
                                newItem = new WSFolderItem();
                                newItem.Title = GetFolderItemTitle(xmlDoc.DocumentElement.ChildNodes[index]);
                                newItem.UniqueId = RemoveIDString(xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_UniqueId"].Value);
                                newItem.EncodedAbsUrl = xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_EncodedAbsUrl"].Value;
                                newItem.ServerRelativeUrl = xmlDoc.DocumentElement.ChildNodes[index].Attributes["ows_ServerUrl"].Value;
                                wsListItem.Add(newItem);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsListItem;
        }

        /// <summary>
        /// when trying to get unique id value, we always get a string such as "8;#{B791DC90-5C3F-4FE5-948C-72E5BEE4167C}".
        /// the value before ";#" is id, the value after it is unique id. we want to remove the first part and ";#"
        /// </summary>
        private string RemoveIDString(string attributeString)
        {
            string valueString = attributeString;
            // Only the first ";#" is cut, e.g. "8;#{B791DC90-...}" becomes "{B791DC90-...}"; a
            // string without it is returned unchanged.
            int index = valueString.IndexOf(";#");
            if (index != -1)
            {
                valueString = valueString.Substring(index + ";#".Length);
            }
            return valueString;
        }

        public XmlNode GetListItems(string listName, string viewName, XmlNode query,
        XmlNode viewFields, string rowLimit, XmlNode queryOptions, string webID)
        {
            XmlNode itemNode = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    itemNode = service.GetListItems(listName, viewName, query, viewFields, rowLimit, queryOptions, webID);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return itemNode;
        }

        /// <summary>
        /// Returns the URLs of the attachments of the list item.
        /// </summary>
        /// <param name="listName">
        /// A string that contains GUID, or display name, or URL to the List.
        /// </param>
        /// <param name="listItemID">
        /// A string that contains a list item ID.
        /// </param>
        /// <returns>The list of attachment URLs.</returns>
        public List<string> GetAttachmentCollection(string listName, string listItemID)
        {
            // Starts empty so a failed call returns an empty list rather than null, unless
            // HandleWebServiceException throws.
            List<string> attachmentURLs = new List<string>();
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode xmlNode = service.GetAttachmentCollection(listName, listItemID);
                    attachmentURLs = ParseAttachmentUrl(xmlNode);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return attachmentURLs;
        }

        /// <summary>
        /// Generate the attachment URL string list from an XML node.
        /// </summary>
        private List<string> ParseAttachmentUrl(XmlNode resultNode)
        {
            List<string> urlList = new List<string>();
            // Returns an empty list unless the node is named Attachments and has children; nodes
            // with other names are skipped.
            if (resultNode.Name == "Attachments" && resultNode.HasChildNodes)
            {
                foreach (XmlNode urlNode in resultNode.ChildNodes)
                {
                    if (urlNode.Name == "Attachment")
                    {
                        urlList.Add(urlNode.InnerText);
                    }
                }
            }
            return urlList;
        }


        /// <summary>
        /// Deletes an attachment from the list item.
        /// </summary>
        /// <param name="listName">
        /// A string that contains GUID, or display name, or URL to the List.
        /// </param>
        /// <param name="listItemID">
        /// A string that contains a list item ID.
        /// </param>
        /// <param name="attachmentUrl">
        /// A string that contains the URL of the attachment file on the server.
        /// </param>
        public void DeleteAttachment(string listName, string listItemID, string attachmentUrl)
        {
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    service.DeleteAttachment(listName, listItemID, attachmentUrl);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Checks in a page, which replaces the checked-out page in a document library with another page that is 
        /// stored in a file on the protocol server or a network share accessible to the protocol server.
        /// </summary>
        /// <param name="pageUrl">
        /// A value of type AnonymousString as specified by [MS-WSSOM] that specifies the URL of the page to be checked, as specified in section 1.7.
        /// </param>
        /// <param name="comment">
        /// A value of type AnonymousString as specified in [MS-WSSOM] that describes the check-in.
        /// </param>
        /// <param name="CheckinType">
        /// A value of type CheckinType that specifies the check-in type, as specified in [MS-WSSOM] section 3.1.5.8.
        /// </param>
        public void CheckInFile(string pageUrl, string comment, string CheckinType)
        {
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    service.CheckInFile(pageUrl, comment, CheckinType);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Checks out a page, which replaces a document in a document library with a copy that can be edited.
        /// </summary>
        /// <param name="pageUrl">
        /// A value of type AnonymousString as specified in [MS-WSSOM] that specifies the URL of the page to be checked out.
        /// </param>
        /// <param name="checkoutToLocal">
        /// A value of Boolean as specified in [MS-WSSOM] section 2.2.2.1 that specifies whether the page is copied to the front-end Web server.
        /// </param>
        /// <param name="lastmodified">
        /// A value of type AnonymousString as specified in [MS-WSSOM] that specifies the last modified time of the page.
        /// </param>
        public void CheckOutFile(string pageUrl, string checkoutToLocal, string lastmodified)
        {
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    service.CheckOutFile(pageUrl, checkoutToLocal, lastmodified);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Returns a collection of all content types for this list.
        /// </summary>
        /// <param name="listName">
        /// The display name, GUID, or URL of the list to use. URLs can be relative to the current site or they can be fully qualified.
        /// </param>
        /// <param name="contentTypeId">
        /// The identifier of the content type.
        /// </param>
        /// <returns>
        /// WS model class that represents a collection of all content types for this list.
        /// </returns>
        public WSContentTypes GetListContentTypes(string listName, string contentTypeId)
        {
            WSContentTypes wsContentTypes = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode xmlNode = service.GetListContentTypes(listName, contentTypeId);
                    if (xmlNode != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(xmlNode.OuterXml);

                        wsContentTypes = new WSContentTypes();
                        for (int index = 0; index < xmlDoc.DocumentElement.ChildNodes.Count; index++)
                        {
                            WSContentType newItem = new WSContentType();
                            // Every content type node must carry ID, Name and Description; a
                            // missing one throws and discards the whole collection.
                            newItem.ID = xmlDoc.DocumentElement.ChildNodes[index].Attributes["ID"].Value;
                            newItem.Name = xmlDoc.DocumentElement.ChildNodes[index].Attributes["Name"].Value;
                            newItem.Description = xmlDoc.DocumentElement.ChildNodes[index].Attributes["Description"].Value;

                            // there is an default content type, - Folder
                            if (!String.Equals(newItem.Name, "Folder", StringComparison.OrdinalIgnoreCase))
                            {
                                wsContentTypes.ContentTypes.Add(newItem);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsContentTypes;
        }

        public WSContentType GetListContentType(string listName, string contentTypeId)
        {
            WSContentType wsContentType = null;
            using (Reference.Lists.Lists service = GetListsService())
            {
                try
                {
                    XmlNode xmlNode = service.GetListContentType(listName, contentTypeId);
                    if (xmlNode != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(xmlNode.OuterXml);

                        wsContentType = new WSContentType();
                        // The ID is taken from the argument, not from the response.
                        wsContentType.ID = contentTypeId;
                        wsContentType.Name = xmlDoc.DocumentElement.Attributes["Name"].Value;
                        // Description is optional here, unlike Name, which throws if absent.
                        if (xmlDoc.DocumentElement.HasAttribute("Description"))
                        {
                            wsContentType.Description = xmlDoc.DocumentElement.Attributes["Description"].Value;
                        }

                        // GetElementsByTagName searches all depths, so every Field element under
                        // the content type is considered.
                        foreach (XmlElement xmlElement in xmlDoc.DocumentElement.GetElementsByTagName("Field"))
                        {
                            WSField wsField = ParseContentTypeFields(xmlElement);
                            if (IsFieldValid(wsField))
                            {
                                wsContentType.Fields.Add(wsField);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return wsContentType;
        }

        private bool IsFieldValid(WSField field)
        {
            // Keeps only fields that are visible, writable and of a supported type; a null Type or
            // NotSupported excludes the field.
            return field != null &&
                (!field.Hidden.HasValue || !field.Hidden.Value) &&
                (!field.ReadOnly.HasValue || !field.ReadOnly.Value) &&
                field.Type != null && field.Type != WSType.NotSupported;
        }

        private WSField ParseContentTypeFields(XmlElement fieldElement)
        {
            WSField field = null;
            if (fieldElement != null)
            {
                try
                {
                    field = new WSField();
                    field.Name = fieldElement.Attributes["Name"].Value;// Field name
                    field.DisplayName = fieldElement.Attributes["DisplayName"].Value; // column name

                    // Hidden and ReadOnly are true only for the value "TRUE" in any case; absent
                    // or other values count as false, so both always have a value.
                    field.Hidden = fieldElement.Attributes["Hidden"] != null &&
                        String.Equals(fieldElement.Attributes["Hidden"].Value, "TRUE", StringComparison.OrdinalIgnoreCase);
                    field.ReadOnly = fieldElement.Attributes["ReadOnly"] != null &&
                        String.Equals(fieldElement.Attributes["ReadOnly"].Value, "TRUE", StringComparison.OrdinalIgnoreCase);
                    if (fieldElement.Attributes["Type"] == null)
                    {
                        field.Type = null;
                    }
                    else
                    {
                        field.Type = GetWSType(fieldElement.Attributes["Type"].Value);
                    }
                }
                catch { }
            }
            return field;
        }

        private WSType? GetWSType(string typeString)
        {
            // Matching is case-sensitive; any other type string, including a differently cased
            // one, maps to NotSupported.
            switch (typeString)
            {
                case "Text":
                    return WSType.Text;
                case "DateTime":
                    return WSType.DateTime;
                case "Note":
                    return WSType.Note;
                case "Integer":
                    return WSType.Integer;
                case "URL":
                    return WSType.URL;
                case "Choice":
                    return WSType.Choice;
                case "MultiChoice":
                    return WSType.MultiChoice;
                default:
                    return WSType.NotSupported;
            }
        }

    }
}
