/*
 * Checks OutlookFolderManager against the folders and stores of an Application: creating a folder
 * or subfolder only once, finding a folder by entry id within one store, deleting a folder for
 * good by passing it through Deleted Items, and emptying a folder of every kind of item.
 * CleanFolderItems is static; the other calls go through an instance bound to the Application.
 */
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.Office.Tests
{
    public class OutlookFolderManagerTests
    {
        [Fact]
        public void CreateOutlookFolderCreatesTheFolderOnceThenReusesItWithoutItsSubFolders()
        {
            Application outlook = Mailbox.With("From: ann@example.test\nSubject: Kept\n\nText\n");
            OutlookFolderManager manager = new OutlookFolderManager(outlook);
            Folder root = (Folder)outlook.Session.DefaultStore.GetRootFolder();

            Folder created = manager.CreateOutlookFolder(root, "Archive");
            // CreateSubFolder returns null both when the name already exists under the parent and
            // when the parent is null.
            Assert.NotNull(manager.CreateSubFolder("2019", created));
            Assert.Null(manager.CreateSubFolder("2019", created));
            Assert.Null(manager.CreateSubFolder("2020", null));
            // Moving the Inbox mail into the folder lets the reuse below show that its items are
            // kept.
            Mailbox.Inbox(outlook, 1).Move(created);

            // Asking for the same name again returns the existing folder, same entry id, still
            // holding the moved mail while the subfolder made above is gone.
            Folder reused = manager.CreateOutlookFolder(root, "Archive");

            Assert.Equal(created.EntryID, reused.EntryID);
            Assert.Equal(0, reused.Folders.Count);
            Assert.Equal(1, reused.Items.Count);
            Assert.Equal(OlItemType.olMailItem, reused.DefaultItemType);
        }

        [Fact]
        public void GetFolderLooksTheFolderUpInTheGivenStoreOnly()
        {
            Application outlook = new Application(null);
            string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".pst");
            // AddStoreEx creates a Unicode PST at the path and adds it as the second store after
            // the default one.
            outlook.Session.AddStoreEx(path, OlStoreType.olStoreUnicode);
            Store pst = outlook.Session.Stores[2];
            OutlookFolderManager manager = new OutlookFolderManager(outlook);
            Folder mapped = manager.CreateSubFolder("Mapped", (Folder)pst.GetRootFolder());

            Assert.True(File.Exists(path));
            Assert.Equal(path, pst.FilePath);
            Assert.Same(mapped, manager.GetFolder(mapped.EntryID, pst.StoreID));
            // The right entry id under the default store's id gives null, as does an unknown entry
            // id under the right store.
            Assert.Null(manager.GetFolder(mapped.EntryID, outlook.Session.DefaultStore.StoreID));
            Assert.Null(manager.GetFolder("unknown", pst.StoreID));
        }

        [Fact]
        public void DeleteOutlookFolderPermanentlyRemovesTheFolderThroughDeletedItems()
        {
            Application outlook = new Application(null);
            OutlookFolderManager manager = new OutlookFolderManager(outlook);
            MAPIFolder root = outlook.Session.DefaultStore.GetRootFolder();
            MAPIFolder deletedItems = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            // One folder under the root and one already inside Deleted Items cover both ways a
            // permanent deletion can start.
            Folder outside = manager.CreateSubFolder("Outside", (Folder)root);
            Folder inBin = manager.CreateSubFolder("Binned", (Folder)deletedItems);
            int rootFolders = root.Folders.Count;

            manager.DeleteOutlookFolderPermanently(outside);
            manager.DeleteOutlookFolderPermanently(inBin);

            // The root loses only the first folder and Deleted Items ends with no folders, so
            // neither deletion leaves a copy in the bin.
            Assert.Equal(rootFolders - 1, root.Folders.Count);
            Assert.Equal(0, deletedItems.Folders.Count);
        }

        [Fact]
        public void CleanFolderItemsDeletesMailDocumentsAndOtherItems()
        {
            // Three items told apart by message class: a note, a Word document and a task.
            Application outlook = Mailbox.With("X-Outlook-Message-Class: IPM.Note\n\n", "X-Outlook-Message-Class: IPM.Document.Word.Document.12\n\n",
                "X-Outlook-Message-Class: IPM.Task\n\n");
            MAPIFolder folder = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);

            OutlookFolderManager.CleanFolderItems((Folder)folder);

            Assert.Equal(0, folder.Items.Count);
            // All three end up in Deleted Items, so cleaning moves the items there rather than
            // destroying them.
            Assert.Equal(3, outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems).Items.Count);
        }
    }
}
