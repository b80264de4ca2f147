// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the application, its MAPI session, the explorer and
// inspector windows and their selections, in memory. A host builds it from a folder of .eml files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        private readonly NameSpace session;
        private readonly Explorer explorer;

        /// <summary>
        /// Outlook whose Inbox holds every *.eml file of the folder (by file name), read as OpenSharedItem reads
        /// them (none without a folder); the explorer shows the Inbox.
        /// </summary>
        public Application(string mailFolderPath)
        {
            Version = "14.0.0.0";
            session = new NameSpace(this);
            MAPIFolder inbox = session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            if (!string.IsNullOrEmpty(mailFolderPath))
            {
                string[] files = Directory.GetFiles(mailFolderPath, "*.eml");
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    ((OutlookItem)session.OpenSharedItem(file)).Move(inbox);
                }
            }
            explorer = new Explorer(this, inbox);
        }

        /// <summary>"14.0.0.0" (Outlook 2010); a host may set "12.0.0.0" to be Outlook 2007.</summary>
        public string Version { get; set; }

        public NameSpace Session
        {
            get { return session; }
        }

        /// <summary>Only "MAPI" is a namespace type; any other throws, as in Outlook.</summary>
        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The namespace type is not supported: " + Type, "Type");
            }
            return session;
        }

        public Explorer ActiveExplorer()
        {
            return explorer;
        }

        /// <summary>The active item window: null, since no item window is opened here.</summary>
        public Inspector ActiveInspector()
        {
            return null;
        }

        /// <summary>A new, unsaved item in no folder.</summary>
        public object CreateItem(OlItemType ItemType)
        {
            return OutlookItem.Create(OutlookItem.ClassOf(ItemType), this);
        }
    }

    public class NameSpace
    {
        private readonly Application application;
        private readonly Stores stores = new Stores();
        private readonly AddressList globalAddressList = new AddressList();

        internal NameSpace(Application application)
        {
            this.application = application;
            Store mailbox = new Store(this, "Mailbox", string.Empty);
            foreach (OlDefaultFolders kind in new OlDefaultFolders[] { OlDefaultFolders.olFolderDeletedItems,
                OlDefaultFolders.olFolderInbox, OlDefaultFolders.olFolderOutbox, OlDefaultFolders.olFolderSentMail,
                OlDefaultFolders.olFolderDrafts, OlDefaultFolders.olFolderCalendar, OlDefaultFolders.olFolderContacts,
                OlDefaultFolders.olFolderJournal, OlDefaultFolders.olFolderNotes, OlDefaultFolders.olFolderTasks })
            {
                mailbox.AddDefaultFolder(kind);
            }
            stores.AddMember(mailbox);
        }

        public Application Application
        {
            get { return application; }
        }

        public Stores Stores
        {
            get { return stores; }
        }

        /// <summary>The mailbox store, the first one.</summary>
        public Store DefaultStore
        {
            get { return stores[1]; }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return DefaultStore.GetDefaultFolder(FolderType);
        }

        /// <summary>The folder with this entry ID, in the store with the given store ID if one is given; throws if none.</summary>
        public MAPIFolder GetFolderFromID(string EntryIDFolder, [Optional] object EntryIDStore)
        {
            foreach (Store store in stores)
            {
                if (!OutlookCollection<Store>.Given(EntryIDStore) || string.Equals(store.StoreID, EntryIDStore as string))
                {
                    MAPIFolder folder = store.GetRootFolder().Find(EntryIDFolder);
                    if (folder != null)
                    {
                        return folder;
                    }
                }
            }
            throw OutlookCollection<Store>.NotFound();
        }

        /// <summary>Reads an item file in the stand-in's format (a MIME message, as .eml files are) into a new item in no folder.</summary>
        public object OpenSharedItem(string Path)
        {
            return MailFormat.Read(this, Path);
        }

        /// <summary>
        /// Opens the data file at the path as a store, creating the file if it does not exist; a new store's root
        /// folder holds "Deleted Items". Nothing happens if the file is open already.
        /// </summary>
        public void AddStoreEx(object Store, OlStoreType Type)
        {
            string path = (string)Store;
            foreach (Store open in stores)
            {
                if (string.Equals(open.FilePath, path, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
            if (!File.Exists(path))
            {
                File.WriteAllText(path, "Outlook data file (" + Type + "), kept in memory by the Outlook stand-in." + Environment.NewLine);
            }
            Store store = new Store(this, "Outlook Data File", path);
            store.AddDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            stores.AddMember(store);
        }

        /// <summary>The address book that recipients resolve against.</summary>
        public AddressList GetGlobalAddressList()
        {
            return globalAddressList;
        }
    }

    public class Explorer
    {
        private readonly Application application;
        private readonly CommandBars commandBars = new CommandBars();
        private readonly List<object> selection = new List<object>();
        private MAPIFolder currentFolder;

        internal Explorer(Application application, MAPIFolder folder)
        {
            this.application = application;
            currentFolder = folder;
            AttachmentSelection = new AttachmentSelection();
            Left = 0;
            Top = 0;
            Width = 1024;
            Height = 768;
        }

        public Application Application
        {
            get { return application; }
        }

        public CommandBars CommandBars
        {
            get { return commandBars; }
        }

        /// <summary>Setting it clears the selection.</summary>
        public MAPIFolder CurrentFolder
        {
            get { return currentFolder; }
            set
            {
                currentFolder = value;
                ClearSelection();
            }
        }

        public void SelectFolder(MAPIFolder Folder)
        {
            CurrentFolder = Folder;
        }

        /// <summary>A snapshot of the selected items.</summary>
        public Selection Selection
        {
            get { lock (selection) { return new Selection(selection); } }
        }

        /// <summary>The attachments selected in the reading pane; the host sets it.</summary>
        public AttachmentSelection AttachmentSelection { get; set; }

        public void AddToSelection(object Item)
        {
            lock (selection)
            {
                if (!selection.Contains(Item))
                {
                    selection.Add(Item);
                }
            }
        }

        public void ClearSelection()
        {
            lock (selection) { selection.Clear(); }
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>The window of one item.</summary>
    public class Inspector
    {
        /// <summary>The attachments selected in the window; the host sets it.</summary>
        public AttachmentSelection AttachmentSelection { get; set; }
    }

    public class Selection : OutlookCollection<object>
    {
        internal Selection(IEnumerable<object> items)
        {
            list.AddRange(items);
        }
    }

    public class AttachmentSelection : OutlookCollection<Attachment>
    {
        public AttachmentSelection(params Attachment[] attachments)
        {
            list.AddRange(attachments);
        }
    }

    /// <summary>A mail account; an item's SendUsingAccount.</summary>
    public class Account
    {
        public string SmtpAddress { get; private set; }
    }
}
