// Stand-in for SharePoint's lists: SPList, SPDocumentLibrary, items, folders, files, views and SPQuery (a CAML
// subset: Where with And, Or, Eq, Neq, Contains, BeginsWith over FieldRef/Value; other elements are ignored).
// Items are held in memory; an item's Update/SystemUpdate fires the list's ItemAdding/ItemUpdating receivers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    public enum SPListTemplateType
    {
        GenericList = 100,
        DocumentLibrary = 101,
        Announcements = 104,
        Tasks = 107,
        PictureLibrary = 109,
        WebPartCatalog = 113,
        ListTemplateCatalog = 114,
        CustomGrid = 120,
        IssueTracking = 1100
    }

    public enum SPFileSystemObjectType
    {
        File = 0,
        Folder = 1
    }

    public enum SPFileLevel
    {
        Published = 1,
        Draft = 2,
        Checkout = 255
    }

    public enum SPModerationStatusType
    {
        Approved = 0,
        Pending = 2,
        Draft = 3
    }

    public enum SPCheckinType
    {
        MinorCheckIn = 0,
        MajorCheckIn = 1
    }

    public enum DraftVisibilityType
    {
        Reader = 0,
        Author = 1,
        Approver = 2
    }

    public class SPListCollection : IEnumerable<SPList>
    {
        private readonly SPWeb web;
        private readonly List<SPList> lists = new List<SPList>();

        internal SPListCollection(SPWeb web)
        {
            this.web = web;
        }

        public int Count
        {
            get { return lists.Count; }
        }

        public SPList this[Guid uniqueID]
        {
            get
            {
                foreach (SPList list in lists)
                {
                    if (list.ID == uniqueID)
                    {
                        return list;
                    }
                }
                throw new SPException("List does not exist.");
            }
        }

        /// <summary>
        /// The fetchMetadata argument is ignored, so this is the same lookup as the Guid indexer.
        /// In SharePoint the flag decides whether the list's metadata is fetched along with it.
        /// </summary>
        public SPList GetList(Guid uniqueID, bool fetchMetadata)
        {
            return this[uniqueID];
        }

        /// <summary>Creates a list; libraries live at "{title}", other lists at "Lists/{title}".</summary>
        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            bool library = templateType == SPListTemplateType.DocumentLibrary || templateType == SPListTemplateType.PictureLibrary;
            return Create(title, description, templateType, library ? title : "Lists/" + title).ID;
        }

        internal SPList Create(string title, string description, SPListTemplateType templateType, string url)
        {
            string serverRelativeUrl = SPUrl.Combine(web.ServerRelativeUrl, url);
            foreach (SPList existing in lists)
            {
                if (string.Equals(existing.RootFolder.ServerRelativeUrl, serverRelativeUrl, StringComparison.OrdinalIgnoreCase))
                {
                    throw new SPException("A list, survey, discussion board, or document library with the specified title already exists.");
                }
            }
            bool library = templateType == SPListTemplateType.DocumentLibrary || templateType == SPListTemplateType.PictureLibrary
                || templateType == SPListTemplateType.WebPartCatalog || templateType == SPListTemplateType.ListTemplateCatalog;
            SPList list = library ? new SPDocumentLibrary(web, title, description, templateType, url) : new SPList(web, title, description, templateType, url);
            lists.Add(list);
            return list;
        }

        public IEnumerator<SPList> GetEnumerator()
        {
            return new List<SPList>(lists).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPList
    {
        private readonly SPWeb web;
        private readonly SPFolder rootFolder;
        private readonly List<SPField> fields = new List<SPField>();
        private readonly List<SPContentType> contentTypes = new List<SPContentType>();
        private readonly List<SPView> views = new List<SPView>();
        private readonly SPEventReceiverDefinitionCollection eventReceivers;
        private SPRoleAssignmentCollection roleAssignments;
        internal readonly List<SPItemRow> Rows = new List<SPItemRow>();
        internal int LastItemId;

        internal SPList(SPWeb web, string title, string description, SPListTemplateType templateType, string url)
        {
            this.web = web;
            ID = Guid.NewGuid();
            Title = title;
            Description = description;
            BaseTemplate = templateType;
            bool library = this is SPDocumentLibrary;
            EnableAttachments = !library;
            ImageUrl = library ? "/_layouts/images/itdl.png" : "/_layouts/images/itgen.png";
            rootFolder = new SPFolder(this, null, url.Substring(url.LastIndexOf('/') + 1), null, SPUrl.Combine(web.ServerRelativeUrl, url));
            eventReceivers = new SPEventReceiverDefinitionCollection(this);

            AddField(new SPField(this, "ID", "ID", SPFieldType.Counter) { ReadOnlyField = true });
            AddField(new SPField(this, "ContentTypeId", "Content Type ID", SPFieldType.ContentTypeId) { Hidden = true });
            if (library)
            {
                AddField(new SPField(this, "FileLeafRef", "Name", SPFieldType.File));
            }
            AddField(new SPFieldText(this, "Title", "Title"));
            AddField(new SPField(this, "Created", "Created", SPFieldType.DateTime) { ReadOnlyField = true });
            AddField(new SPField(this, "Modified", "Modified", SPFieldType.DateTime) { ReadOnlyField = true });
            AddField(new SPField(this, "Author", "Created By", SPFieldType.User) { ReadOnlyField = true });
            AddField(new SPField(this, "Editor", "Modified By", SPFieldType.User) { ReadOnlyField = true });
            if (!library)
            {
                AddField(new SPField(this, "Attachments", "Attachments", SPFieldType.Attachments));
            }

            SPContentTypeId main = new SPContentTypeId(library ? "0x0101" : "0x01");
            contentTypes.Add(new SPContentType(main.Child(), library ? "Document" : "Item", fields.FindAll(f => f.InternalName == "Title" || f.InternalName == "FileLeafRef")));
            contentTypes.Add(new SPContentType(SPBuiltInContentTypeId.Folder.Child(), "Folder", fields.FindAll(f => f.InternalName == "Title")));

            SPView view = new SPView(rootFolder.Url + (library ? "/Forms/AllItems.aspx" : "/AllItems.aspx"));
            view.ViewFields.Add(GetField(library ? "FileLeafRef" : "Title"));
            views.Add(view);
            new SPLimitedWebPartManager(web.GetPage(SPUrl.Combine(web.ServerRelativeUrl, view.Url))).AddWebPart(new ListViewWebPart(), "Main", 0);
        }

        public Guid ID { get; private set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public SPListTemplateType BaseTemplate { get; private set; }

        public string ImageUrl { get; set; }

        public bool NoCrawl { get; set; }

        public bool EnableAttachments { get; set; }

        public bool EnableVersioning { get; set; }

        public bool ContentTypesEnabled { get; set; }

        public DraftVisibilityType DraftVersionVisibility { get; set; }

        public SPWeb ParentWeb
        {
            get { return web; }
        }

        public SPFolder RootFolder
        {
            get { return rootFolder; }
        }

        public SPFieldCollection Fields
        {
            get { return new SPFieldCollection(this, fields); }
        }

        public SPContentTypeCollection ContentTypes
        {
            get { return new SPContentTypeCollection(contentTypes); }
        }

        public SPViewCollection Views
        {
            get { return new SPViewCollection(views); }
        }

        public SPView DefaultView
        {
            get { return views[0]; }
        }

        public string DefaultViewUrl
        {
            get { return SPUrl.Combine(web.ServerRelativeUrl, DefaultView.Url); }
        }

        public SPEventReceiverDefinitionCollection EventReceivers
        {
            get { return eventReceivers; }
        }

        public int ItemCount
        {
            get { return Rows.Count; }
        }

        /// <summary>Every item that is not a folder, in any folder.</summary>
        public SPListItemCollection Items
        {
            get { return new SPListItemCollection(this, Rows.FindAll(r => r.Folder == null)); }
        }

        public SPListItemCollection Folders
        {
            get { return new SPListItemCollection(this, Rows.FindAll(r => r.Folder != null)); }
        }

        /// <summary>The list's own assignments once inheritance is broken, else its web's.</summary>
        public SPRoleAssignmentCollection RoleAssignments
        {
            get { return roleAssignments ?? web.RoleAssignments; }
        }

        public void BreakRoleInheritance(bool copyRoleAssignments)
        {
            if (roleAssignments == null)
            {
                roleAssignments = new SPRoleAssignmentCollection();
                if (copyRoleAssignments)
                {
                    roleAssignments.AddRange(web.RoleAssignments);
                }
            }
        }

        public bool DoesUserHavePermissions(SPBasePermissions permissionMask)
        {
            return SPPermissions.Has(web.Site, RoleAssignments, SPSecurity.CurrentLoginName, permissionMask);
        }

        public bool DoesUserHavePermissions(SPUser user, SPBasePermissions permissionMask)
        {
            return user != null && SPPermissions.Has(web.Site, RoleAssignments, user.LoginName, permissionMask);
        }

        /// <summary>The items of the root folder (files and folders) that the query's Where matches.</summary>
        public SPListItemCollection GetItems(SPQuery query)
        {
            List<SPItemRow> matched = new List<SPItemRow>();
            foreach (SPItemRow row in Rows)
            {
                if (row.Parent == rootFolder && query.Matches(new SPListItem(this, row)))
                {
                    matched.Add(row);
                }
            }
            return new SPListItemCollection(this, matched);
        }

        public SPListItem GetItemById(int id)
        {
            return Items.GetItemById(id);
        }

        /// <summary>
        /// The body is empty in this stub. Changes to list properties such as Title,
        /// EnableVersioning or ContentTypesEnabled take effect as soon as they are set. SharePoint
        /// holds them until this Update commits them to the content database.
        /// </summary>
        public void Update()
        {
        }

        internal SPField FindField(string name)
        {
            SPField byTitle = null;
            foreach (SPField field in fields)
            {
                if (field.InternalName == name)
                {
                    return field;
                }
                if (byTitle == null && field.Title == name)
                {
                    byTitle = field;
                }
            }
            return byTitle;
        }

        internal SPField GetField(string name)
        {
            SPField field = FindField(name);
            if (field == null)
            {
                throw new ArgumentException("Field " + name + " does not exist. Value does not fall within the expected range.");
            }
            return field;
        }

        internal void AddField(SPField field)
        {
            fields.Add(field);
            foreach (SPContentType contentType in contentTypes)
            {
                if (!contentType.Id.IsChildOf(SPBuiltInContentTypeId.Folder))
                {
                    contentType.FieldList.Add(field);
                }
            }
        }

        internal SPContentTypeId DefaultContentTypeId(bool folder)
        {
            return contentTypes[folder ? 1 : 0].Id;
        }

        internal void DeleteRow(SPItemRow row)
        {
            Rows.Remove(row);
            if (row.File != null)
            {
                row.Parent.FileList.Remove(row.File);
            }
            if (row.Folder != null)
            {
                row.Parent.SubFolderList.Remove(row.Folder);
            }
        }

        /// <summary>Runs the receivers registered for the event; a cancel makes the write fail.</summary>
        internal void FireItemEvent(SPEventReceiverType type, SPItemRow row, Hashtable afterProperties)
        {
            foreach (SPEventReceiverDefinition definition in eventReceivers)
            {
                if (definition.Type != type)
                {
                    continue;
                }
                SPItemEventReceiver receiver = (SPItemEventReceiver)SPFeatureDefinition.CreateInstance(definition.Assembly, definition.Class);
                SPItemEventProperties properties = new SPItemEventProperties(this, row == null ? null : new SPListItem(this, row), afterProperties);
                if (type == SPEventReceiverType.ItemAdding)
                {
                    receiver.ItemAdding(properties);
                }
                else
                {
                    receiver.ItemUpdating(properties);
                }
                if (properties.Cancel)
                {
                    throw new SPException(properties.ErrorMessage);
                }
            }
        }
    }

    public class SPDocumentLibrary : SPList
    {
        internal SPDocumentLibrary(SPWeb web, string title, string description, SPListTemplateType templateType, string url)
            : base(web, title, description, templateType, url)
        {
        }
    }

    /// <summary>The stored state of one item; SPListItem objects are views of it.</summary>
    internal class SPItemRow
    {
        public int Id;
        public readonly Hashtable Values = new Hashtable();
        public readonly Hashtable Properties = new Hashtable();
        public readonly List<Hashtable> Versions = new List<Hashtable>();
        public readonly SPAttachmentCollection Attachments = new SPAttachmentCollection();
        public SPFolder Parent;
        public SPFile File;
        public SPFolder Folder;
        public SPFileLevel Level = SPFileLevel.Published;
        public SPUser CheckedOutBy;
        public readonly Guid UniqueId = Guid.NewGuid();
        public SPModerationInformation Moderation;
    }

    public class SPModerationInformation
    {
        public SPModerationStatusType Status { get; set; }
    }

    public class SPAttachmentCollection : IEnumerable<string>
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public int Count
        {
            get { return files.Count; }
        }

        /// <summary>
        /// The attachment is stored in memory at once, and Delete below removes one at once too.
        /// SharePoint stages attachment adds and deletes on the item and commits them only when the
        /// item's Update runs.
        /// </summary>
        public void Add(string leafName, byte[] data)
        {
            if (files.ContainsKey(leafName))
            {
                throw new SPException("A file with the name " + leafName + " already exists.");
            }
            files[leafName] = data;
        }

        /// <summary>The attachment's content, which SharePoint serves as a file of the item's attachment folder.</summary>
        public byte[] OpenBinary(string leafName)
        {
            byte[] data;
            return files.TryGetValue(leafName, out data) ? data : null;
        }

        public void Delete(string leafName)
        {
            if (!files.Remove(leafName))
            {
                throw new SPException("The attachment " + leafName + " does not exist.");
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return new List<string>(files.Keys).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPListItem
    {
        private readonly SPList list;
        private readonly SPItemRow row;
        private readonly Hashtable changes = new Hashtable();

        internal SPListItem(SPList list, SPItemRow row)
        {
            this.list = list;
            this.row = row;
        }

        public int ID
        {
            get { return row.Id; }
        }

        public string Title
        {
            get { return this["Title"] as string; }
        }

        /// <summary>The file or folder name, else the title.</summary>
        public string Name
        {
            get { return row.File != null ? row.File.Name : row.Folder != null ? row.Folder.Name : Title; }
        }

        public SPList ParentList
        {
            get { return list; }
        }

        public SPWeb Web
        {
            get { return list.ParentWeb; }
        }

        public SPFieldCollection Fields
        {
            get { return list.Fields; }
        }

        public Hashtable Properties
        {
            get { return row.Properties; }
        }

        public SPFile File
        {
            get { return row.File; }
        }

        public SPFolder Folder
        {
            get { return row.Folder; }
        }

        public Guid UniqueId
        {
            get { return row.Folder != null ? row.Folder.UniqueId : row.UniqueId; }
        }

        /// <summary>The URL relative to the web: the file's, the folder's, or "{folder}/{ID}_.000" for an item.</summary>
        public string Url
        {
            get { return row.File != null ? row.File.Url : row.Folder != null ? row.Folder.Url : row.Parent.Url + "/" + row.Id + "_.000"; }
        }

        public SPAttachmentCollection Attachments
        {
            get { return row.Attachments; }
        }

        public SPFileLevel Level
        {
            get { return row.Level; }
        }

        /// <summary>Null when the list has no content approval.</summary>
        public SPModerationInformation ModerationInformation
        {
            get { return row.Moderation; }
        }

        public SPListItemVersionCollection Versions
        {
            get { return new SPListItemVersionCollection(list, row.Versions); }
        }

        /// <summary>A field value by internal name or display name; a value set here is stored by Update.</summary>
        public object this[string fieldName]
        {
            get
            {
                string key = list.GetField(fieldName).InternalName;
                if (key == "ID")
                {
                    return row.Id;
                }
                return changes.ContainsKey(key) ? changes[key] : row.Values[key];
            }
            set
            {
                changes[list.GetField(fieldName).InternalName] = value;
            }
        }

        /// <summary>
        /// This stub returns the raw stored value converted with Convert.ToString. SharePoint
        /// returns the field's display text instead, such as a date in the web's regional format or
        /// the text of a lookup or user value.
        /// </summary>
        public string GetFormattedValue(string fieldName)
        {
            return Convert.ToString(this[fieldName]);
        }

        public bool DoesUserHavePermissions(SPBasePermissions permissionMask)
        {
            return list.DoesUserHavePermissions(permissionMask);
        }

        public bool DoesUserHavePermissions(SPUser user, SPBasePermissions permissionMask)
        {
            return list.DoesUserHavePermissions(user, permissionMask);
        }

        public void Update()
        {
            Save(false);
        }

        /// <summary>
        /// The incrementListItemVersion argument is ignored. Save then adds a version whenever the
        /// list's EnableVersioning is set, as Update does. SharePoint's SystemUpdate(false) keeps
        /// the current version rather than creating a new one.
        /// </summary>
        public void SystemUpdate(bool incrementListItemVersion)
        {
            Save(true);
        }

        /// <summary>
        /// Stores the changed values. ItemAdding (new item) or ItemUpdating receives the changed values as
        /// AfterProperties and the stored item as ListItem; a cancel throws SPException and stores nothing.
        /// </summary>
        internal void Save(bool systemUpdate)
        {
            bool isNew = row.Id == 0;
            list.FireItemEvent(isNew ? SPEventReceiverType.ItemAdding : SPEventReceiverType.ItemUpdating, isNew ? null : row, new Hashtable(changes));
            foreach (DictionaryEntry change in changes)
            {
                row.Values[change.Key] = change.Value;
            }
            changes.Clear();
            SPUser user = list.ParentWeb.CurrentUser;
            string editor = user == null ? string.Empty : user.ID + ";#" + user.Name;
            if (isNew)
            {
                row.Id = ++list.LastItemId;
                row.Values["Created"] = DateTime.Now;
                row.Values["Author"] = editor;
                list.Rows.Add(row);
            }
            if (isNew || !systemUpdate)
            {
                row.Values["Modified"] = DateTime.Now;
                row.Values["Editor"] = editor;
            }
            Hashtable version = new Hashtable(row.Values);
            if (list.EnableVersioning || row.Versions.Count == 0)
            {
                row.Versions.Insert(0, version);
            }
            else
            {
                row.Versions[0] = version;
            }
        }

        internal static SPListItem CreateNew(SPList list, SPFolder parent, bool folder)
        {
            SPItemRow row = new SPItemRow();
            row.Parent = parent;
            SPListItem item = new SPListItem(list, row);
            item.changes["ContentTypeId"] = list.DefaultContentTypeId(folder);
            return item;
        }

        internal SPItemRow Row
        {
            get { return row; }
        }
    }

    public class SPListItemCollection : IEnumerable<SPListItem>
    {
        private readonly SPList list;
        private readonly List<SPListItem> items = new List<SPListItem>();

        internal SPListItemCollection(SPList list, List<SPItemRow> rows)
        {
            this.list = list;
            foreach (SPItemRow row in rows)
            {
                items.Add(new SPListItem(list, row));
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public SPListItem this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>A new item in the root folder, stored by its Update.</summary>
        public SPListItem Add()
        {
            return SPListItem.CreateNew(list, list.RootFolder, false);
        }

        /// <summary>A new item in the folder at the URL, stored by its Update.</summary>
        public SPListItem Add(string folderUrl, SPFileSystemObjectType underlyingObjectType)
        {
            SPFolder folder = list.RootFolder.Find(list.ParentWeb.ToServerRelative(folderUrl));
            if (folder == null)
            {
                throw new SPException("The folder " + folderUrl + " does not exist in the list.");
            }
            return SPListItem.CreateNew(list, folder, underlyingObjectType == SPFileSystemObjectType.Folder);
        }

        public SPListItem GetItemById(int id)
        {
            foreach (SPListItem item in items)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
        }

        public void Delete(int iIndex)
        {
            list.DeleteRow(items[iIndex].Row);
            items.RemoveAt(iIndex);
        }

        public void DeleteItemById(int id)
        {
            SPListItem item = GetItemById(id);
            list.DeleteRow(item.Row);
            items.Remove(item);
        }

        /// <summary>One column per field, named by internal name; null when there are no items.</summary>
        public DataTable GetDataTable()
        {
            if (items.Count == 0)
            {
                return null;
            }
            DataTable table = new DataTable();
            foreach (SPField field in list.Fields)
            {
                table.Columns.Add(field.InternalName, typeof(object));
            }
            foreach (SPListItem item in items)
            {
                DataRow dataRow = table.NewRow();
                foreach (SPField field in list.Fields)
                {
                    dataRow[field.InternalName] = item[field.InternalName] ?? DBNull.Value;
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        public IEnumerator<SPListItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPListItemVersion
    {
        private readonly SPList list;
        private readonly Hashtable values;

        internal SPListItemVersion(SPList list, Hashtable values)
        {
            this.list = list;
            this.values = values;
        }

        public object this[string fieldName]
        {
            get { return values[list.GetField(fieldName).InternalName]; }
        }
    }

    /// <summary>The versions of an item, newest first.</summary>
    public class SPListItemVersionCollection
    {
        private readonly SPList list;
        private readonly List<Hashtable> versions;

        internal SPListItemVersionCollection(SPList list, List<Hashtable> versions)
        {
            this.list = list;
            this.versions = versions;
        }

        public int Count
        {
            get { return versions.Count; }
        }

        public SPListItemVersion this[int index]
        {
            get { return new SPListItemVersion(list, versions[index]); }
        }
    }

    public class SPQuery
    {
        public string Query { get; set; }

        /// <summary>Accepted; every field of the matched items stays readable.</summary>
        public string ViewFields { get; set; }

        internal bool Matches(SPListItem item)
        {
            if (string.IsNullOrEmpty(Query))
            {
                return true;
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml("<Query>" + Query + "</Query>");
            XmlElement where = document.DocumentElement["Where"];
            XmlElement condition = where == null ? null : FirstElement(where);
            return condition == null || Evaluate(condition, item);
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

        private static bool Evaluate(XmlElement condition, SPListItem item)
        {
            if (condition.Name == "And" || condition.Name == "Or")
            {
                // This stub folds any number of child conditions into And or Or, including one or
                // none. With no child elements, And gives true and Or gives false. CAML And and Or
                // take exactly two child conditions.
                bool any = false, all = true;
                foreach (XmlNode child in condition.ChildNodes)
                {
                    if (child is XmlElement)
                    {
                        bool result = Evaluate((XmlElement)child, item);
                        any |= result;
                        all &= result;
                    }
                }
                return condition.Name == "And" ? all : any;
            }
            XmlElement fieldRef = condition["FieldRef"];
            XmlElement value = condition["Value"];
            if (fieldRef == null || value == null)
            {
                throw new SPException("One or more field types are not installed properly: " + condition.OuterXml);
            }
            string actual = item.ParentList.FindField(fieldRef.GetAttribute("Name")) == null ? null : Convert.ToString(item[fieldRef.GetAttribute("Name")]);
            string expected = value.InnerText;
            switch (condition.Name)
            {
                case "Eq":
                    return string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
                case "Neq":
                    return !string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
                case "Contains":
                    return actual != null && actual.IndexOf(expected, StringComparison.OrdinalIgnoreCase) >= 0;
                case "BeginsWith":
                    return actual != null && actual.StartsWith(expected, StringComparison.OrdinalIgnoreCase);
                default:
                    throw new SPException("Unsupported query element " + condition.Name + ".");
            }
        }
    }

    public class SPView
    {
        private readonly SPViewFieldCollection viewFields = new SPViewFieldCollection();

        internal SPView(string url)
        {
            ID = Guid.NewGuid();
            Url = url;
        }

        public Guid ID { get; private set; }

        /// <summary>The view page URL relative to the web.</summary>
        public string Url { get; private set; }

        public SPViewFieldCollection ViewFields
        {
            get { return viewFields; }
        }

        /// <summary>
        /// The body is empty in this stub. Changes to ViewFields apply as soon as they are made. In
        /// SharePoint they are kept only once this Update commits the view.
        /// </summary>
        public void Update()
        {
        }
    }

    /// <summary>The internal names of the fields a view shows.</summary>
    public class SPViewFieldCollection : IEnumerable<string>
    {
        private readonly List<string> names = new List<string>();

        public void Add(SPField field)
        {
            names.Add(field.InternalName);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return names.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPViewCollection : IEnumerable<SPView>
    {
        private readonly List<SPView> views;

        internal SPViewCollection(List<SPView> views)
        {
            this.views = views;
        }

        public SPView this[Guid guid]
        {
            get
            {
                SPView view = views.Find(v => v.ID == guid);
                if (view == null)
                {
                    throw new ArgumentException("The view does not exist.");
                }
                return view;
            }
        }

        public IEnumerator<SPView> GetEnumerator()
        {
            return views.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFolder
    {
        private readonly SPWeb web;
        private readonly SPList list;
        private readonly SPFolder parent;
        private readonly string serverRelativeUrl;
        private readonly SPItemRow row;
        private readonly Hashtable properties = new Hashtable();
        internal readonly List<SPFile> FileList = new List<SPFile>();
        internal readonly List<SPFolder> SubFolderList = new List<SPFolder>();

        internal SPFolder(SPList list, SPFolder parent, string name, SPItemRow row, string serverRelativeUrl = null)
        {
            this.list = list;
            this.web = list.ParentWeb;
            this.parent = parent;
            this.row = row;
            Name = name;
            UniqueId = Guid.NewGuid();
            this.serverRelativeUrl = parent == null ? serverRelativeUrl : SPUrl.Combine(parent.ServerRelativeUrl, name);
            Exists = true;
        }

        /// <summary>A folder that does not exist.</summary>
        internal SPFolder(SPWeb web, string serverRelativeUrl)
        {
            this.web = web;
            this.serverRelativeUrl = serverRelativeUrl;
            Name = serverRelativeUrl.Substring(serverRelativeUrl.LastIndexOf('/') + 1);
        }

        public bool Exists { get; private set; }

        public string Name { get; private set; }

        public Guid UniqueId { get; private set; }

        public string ServerRelativeUrl
        {
            get { return serverRelativeUrl; }
        }

        /// <summary>The folder URL relative to its web.</summary>
        public string Url
        {
            get { return ServerRelativeUrl.Substring(web.ServerRelativeUrl.TrimEnd('/').Length + 1); }
        }

        public SPFolder ParentFolder
        {
            get { return parent; }
        }

        /// <summary>The folder's list item; null for a list's root folder.</summary>
        public SPListItem Item
        {
            get { return row == null ? null : new SPListItem(list, row); }
        }

        public Hashtable Properties
        {
            get { return properties; }
        }

        public SPFileCollection Files
        {
            get { return new SPFileCollection(this); }
        }

        public SPFolderCollection SubFolders
        {
            get { return new SPFolderCollection(this); }
        }

        internal SPList List
        {
            get { return list; }
        }

        /// <summary>
        /// The body is empty in this stub. Entries put into Properties are kept in memory at once.
        /// SharePoint saves a folder's property changes only when this Update runs.
        /// </summary>
        public void Update()
        {
        }

        internal SPFolder Find(string path)
        {
            if (string.Equals(ServerRelativeUrl, path, StringComparison.OrdinalIgnoreCase))
            {
                return this;
            }
            foreach (SPFolder folder in SubFolderList)
            {
                SPFolder found = SPUrl.IsUnder(path, folder.ServerRelativeUrl) ? folder.Find(path) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class SPFolderCollection : IEnumerable<SPFolder>
    {
        private readonly SPFolder folder;

        internal SPFolderCollection(SPFolder folder)
        {
            this.folder = folder;
        }

        public int Count
        {
            get { return folder.SubFolderList.Count; }
        }

        /// <summary>Creates a subfolder with its list item.</summary>
        public SPFolder Add(string strUrl)
        {
            string name = strUrl.TrimEnd('/').Substring(strUrl.TrimEnd('/').LastIndexOf('/') + 1);
            SPListItem item = SPListItem.CreateNew(folder.List, folder, true);
            SPFolder created = new SPFolder(folder.List, folder, name, item.Row);
            item.Row.Folder = created;
            item["Title"] = name;
            item.Update();
            folder.SubFolderList.Add(created);
            return created;
        }

        public IEnumerator<SPFolder> GetEnumerator()
        {
            return new List<SPFolder>(folder.SubFolderList).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPFile
    {
        private readonly SPFolder folder;
        private readonly SPItemRow row;

        internal SPFile(SPFolder folder, string name, SPItemRow row)
        {
            this.folder = folder;
            this.row = row;
            Name = name;
        }

        public string Name { get; private set; }

        public string ServerRelativeUrl
        {
            get { return SPUrl.Combine(folder.ServerRelativeUrl, Name); }
        }

        /// <summary>The file URL relative to its web.</summary>
        public string Url
        {
            get { return folder.Url + "/" + Name; }
        }

        public SPListItem Item
        {
            get { return new SPListItem(folder.List, row); }
        }

        /// <summary>The user who checked the file out, else null.</summary>
        public SPUser CheckedOutBy
        {
            get { return row.CheckedOutBy; }
        }

        public void CheckOut()
        {
            if (row.CheckedOutBy != null)
            {
                throw new SPException("The file \"" + ServerRelativeUrl + "\" is checked out for editing by " + row.CheckedOutBy.Name + ".");
            }
            row.CheckedOutBy = folder.List.ParentWeb.CurrentUser;
            row.Level = SPFileLevel.Checkout;
        }

        internal byte[] Content { get; set; }

        public byte[] OpenBinary()
        {
            return (byte[])Content.Clone();
        }

        public void CheckIn(string comment, SPCheckinType checkinType)
        {
            row.CheckedOutBy = null;
            row.Level = checkinType == SPCheckinType.MinorCheckIn ? SPFileLevel.Draft : SPFileLevel.Published;
        }

        public void Publish(string comment)
        {
            row.Level = SPFileLevel.Published;
        }

        public void Approve(string comment)
        {
            if (row.Moderation != null)
            {
                row.Moderation.Status = SPModerationStatusType.Approved;
            }
        }
    }

    public class SPFileCollection : IEnumerable<SPFile>
    {
        private readonly SPFolder folder;

        internal SPFileCollection(SPFolder folder)
        {
            this.folder = folder;
        }

        /// <summary>Adds a file (or replaces it when overwrite is set) with its list item.</summary>
        public SPFile Add(string urlOfFile, byte[] file, bool overwrite)
        {
            string name = urlOfFile.Substring(urlOfFile.LastIndexOf('/') + 1);
            SPFile existing = folder.FileList.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                if (!overwrite)
                {
                    throw new SPException("A file with the name " + existing.ServerRelativeUrl + " already exists.");
                }
                existing.Item.Update();
                existing.Content = (byte[])file.Clone();
                return existing;
            }
            SPListItem item = SPListItem.CreateNew(folder.List, folder, false);
            SPFile created = new SPFile(folder, name, item.Row);
            created.Content = (byte[])file.Clone();
            item.Row.File = created;
            item["FileLeafRef"] = name;
            item.Update();
            folder.FileList.Add(created);
            return created;
        }

        public IEnumerator<SPFile> GetEnumerator()
        {
            return new List<SPFile>(folder.FileList).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
