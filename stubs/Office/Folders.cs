// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): stores, folders and the items collections, in memory.
// A store added with AddStoreEx is backed by a file the stand-in creates; its folders live in memory.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using stdole;

namespace Microsoft.Office.Interop.Outlook
{
    public class Stores : OutlookCollection<Store>
    {
        internal Stores()
        {
        }

        protected override string KeyOf(Store member)
        {
            return member.DisplayName;
        }
    }

    public class Store
    {
        private readonly NameSpace session;
        private readonly string filePath;
        /// <summary>
        /// The ID is a fresh random value on each run, so it never matches the one Outlook gives
        /// the same store.
        /// </summary>
        private readonly string storeId = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly MAPIFolder root;
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> defaultFolders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal Store(NameSpace session, string rootName, string filePath)
        {
            this.session = session;
            this.filePath = filePath;
            root = new Folder(this, null, rootName, OlItemType.olMailItem);
        }

        public NameSpace Session
        {
            get { return session; }
        }

        /// <summary>The name of the root folder, as Outlook shows a data file.</summary>
        public string DisplayName
        {
            get { return root.Name; }
        }

        /// <summary>The data file's path; empty for the mailbox.</summary>
        public string FilePath
        {
            get { return filePath; }
        }

        public string StoreID
        {
            get { return storeId; }
        }

        public MAPIFolder GetRootFolder()
        {
            return root;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            MAPIFolder folder;
            if (!defaultFolders.TryGetValue(FolderType, out folder))
            {
                throw OutlookCollection<Store>.NotFound();
            }
            return folder;
        }

        internal void AddDefaultFolder(OlDefaultFolders kind)
        {
            string name = kind == OlDefaultFolders.olFolderDeletedItems ? "Deleted Items"
                : kind == OlDefaultFolders.olFolderSentMail ? "Sent Items" : kind.ToString().Substring("olFolder".Length);
            defaultFolders[kind] = root.Folders.Add(name, kind);
        }

        internal MAPIFolder DeletedItems
        {
            get
            {
                MAPIFolder folder;
                defaultFolders.TryGetValue(OlDefaultFolders.olFolderDeletedItems, out folder);
                return folder;
            }
        }
    }

    public class MAPIFolder
    {
        private readonly Store store;
        private readonly string entryId = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly Folders folders;
        private readonly Items items;
        private readonly OlItemType defaultItemType;
        private MAPIFolder parent;
        private StdPicture customIcon;

        internal MAPIFolder(Store store, MAPIFolder parent, string name, OlItemType defaultItemType)
        {
            this.store = store;
            this.parent = parent;
            this.defaultItemType = defaultItemType;
            Name = name;
            folders = new Folders(this);
            items = new Items(this);
        }

        public string Name { get; set; }

        public string EntryID
        {
            get { return entryId; }
        }

        public string StoreID
        {
            get { return store.StoreID; }
        }

        public Store Store
        {
            get { return store; }
        }

        /// <summary>The parent folder; the session for a store's root folder.</summary>
        public object Parent
        {
            get { return parent != null ? (object)parent : store.Session; }
        }

        /// <summary>"\\Store\Folder\Sub", as Outlook writes it.</summary>
        public string FolderPath
        {
            get { return parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name; }
        }

        public OlItemType DefaultItemType
        {
            get { return defaultItemType; }
        }

        public Folders Folders
        {
            get { return folders; }
        }

        public Items Items
        {
            get { return items; }
        }

        public string WebViewURL { get; set; }

        public bool WebViewOn { get; set; }

        /// <summary>
        /// The picture is only kept and nothing shows it; Outlook draws it beside the folder in the
        /// navigation pane and refuses it for default folders.
        /// </summary>
        public void SetCustomIcon(StdPicture Picture)
        {
            customIcon = Picture;
        }

        /// <summary>Moves the folder, with its items and sub-folders, under the destination.</summary>
        public void MoveTo(MAPIFolder DestinationFolder)
        {
            // Outlook can move a folder into another store; here a destination in another store
            // throws, as does the folder itself or one inside it.
            if (DestinationFolder.store != store || Find(DestinationFolder.EntryID) != null)
            {
                throw new COMException("Cannot move the folder.");
            }
            DestinationFolder.folders.Insert(this);
            parent = DestinationFolder;
        }

        /// <summary>Removes the folder, with its items and sub-folders, from its store.</summary>
        public void Delete()
        {
            if (parent == null)
            {
                throw new COMException("A root folder cannot be deleted.");
            }
            parent.folders.RemoveMember(this);
        }

        internal MAPIFolder Find(string folderEntryId)
        {
            if (entryId == folderEntryId)
            {
                return this;
            }
            foreach (MAPIFolder folder in folders)
            {
                MAPIFolder found = folder.Find(folderEntryId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>Every folder object the stand-in hands out is a Folder.</summary>
    public class Folder : MAPIFolder
    {
        internal Folder(Store store, MAPIFolder parent, string name, OlItemType defaultItemType)
            : base(store, parent, name, defaultItemType)
        {
        }
    }

    public class Folders : OutlookCollection<MAPIFolder>
    {
        private readonly MAPIFolder owner;

        internal Folders(MAPIFolder owner)
        {
            this.owner = owner;
        }

        protected override string KeyOf(MAPIFolder member)
        {
            return member.Name;
        }

        /// <summary>A new sub-folder; Type is the OlDefaultFolders kind whose items it holds (default: the parent's). Throws on a name in use.</summary>
        public MAPIFolder Add(string Name, [Optional] object Type)
        {
            OlItemType itemType = owner.DefaultItemType;
            if (Given(Type))
            {
                // A kind other than calendar, contacts, journal, notes or tasks gives a mail
                // folder here; Outlook accepts only those, drafts and inbox, and raises an error
                // for the rest.
                switch ((OlDefaultFolders)Convert.ToInt32(Type))
                {
                    case OlDefaultFolders.olFolderCalendar: itemType = OlItemType.olAppointmentItem; break;
                    case OlDefaultFolders.olFolderContacts: itemType = OlItemType.olContactItem; break;
                    case OlDefaultFolders.olFolderJournal: itemType = OlItemType.olJournalItem; break;
                    case OlDefaultFolders.olFolderNotes: itemType = OlItemType.olNoteItem; break;
                    case OlDefaultFolders.olFolderTasks: itemType = OlItemType.olTaskItem; break;
                    default: itemType = OlItemType.olMailItem; break;
                }
            }
            Folder folder = new Folder(owner.Store, owner, Name, itemType);
            Insert(folder);
            return folder;
        }

        /// <summary>Removes the sub-folder at the 1-based position.</summary>
        public void Remove(int Index)
        {
            RemoveMember(this[Index]);
        }

        internal void Insert(MAPIFolder folder)
        {
            lock (list)
            {
                if (list.Exists(member => string.Equals(member.Name, folder.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new COMException("Cannot create the folder: a folder named " + folder.Name + " exists.");
                }
                MAPIFolder oldParent = folder.Parent as MAPIFolder;
                if (oldParent != null)
                {
                    oldParent.Folders.RemoveMember(folder);
                }
                list.Add(folder);
            }
        }
    }

    public class Items : OutlookCollection<object>
    {
        private readonly MAPIFolder folder;

        internal Items(MAPIFolder folder)
        {
            this.folder = folder;
        }

        /// <summary>The last item added, or null for an empty folder.</summary>
        public object GetLast()
        {
            // Order here is the order of adding; Outlook's Items keep no set order until Sort is
            // called, so its GetLast need not give the newest item.
            lock (list) { return list.Count == 0 ? null : list[list.Count - 1]; }
        }

        internal void Put(OutlookItem item)
        {
            AddMember(item);
            item.folder = folder;
        }

        internal void Take(OutlookItem item)
        {
            RemoveMember(item);
            item.folder = null;
        }
    }
}
