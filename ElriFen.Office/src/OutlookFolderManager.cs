using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;

namespace ElriFen.Office
{
    #region types

    /// <summary>
    /// Manages the outlook root folder
    /// </summary>
    public class OutlookFolderManager
    {
        Application application = null;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="application">the outlook application object</param>
        public OutlookFolderManager(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// get the specified outlook folder by entry ID and store ID.
        /// </summary>
        /// <param name="folderEntryID">folder entry ID</param>
        /// <param name="folderStoreID">folder store ID</param>
        /// <returns>the specified folder object or NULL if it doesn't exist</returns>
        public Folder GetFolder(string folderEntryID, string folderStoreID)
        {
            Folder currentFolder = null;
            try
            {
                // Unknown or malformed IDs make GetFolderFromID throw. Every failure, and any
                // result that is not a Folder, gives null.
                currentFolder = application.Session.GetFolderFromID(
                    folderEntryID, folderStoreID) as Microsoft.Office.Interop.Outlook.Folder;
            }
            catch (System.Exception)
            {
                currentFolder = null;
            }
            return currentFolder;
        }

        /// <summary>
        /// Create a folder on root store named as $root folder. And clear all sub folders in it.
        /// </summary>
        /// <param name="defaultStoreRootFolder">the deafult root store object</param>
        /// <param name="folderName">folder name</param>
        /// <returns>the created outlook folder</returns>
        public Folder CreateOutlookFolder(Folder defaultStoreRootFolder, string folderName)
        {
            Folder folder = null;
            Folders folders = defaultStoreRootFolder.Folders;
            // The indexer throws when no subfolder has this name, and the catch then creates one.
            // An existing folder is reused with its subfolders removed; its items are kept.
            try
            {
                //Use existing folder
                folder = folders[folderName] as Folder;
                //If existing folder, will remove all sub folders
                ClearSubFolder(folder);
            }
            catch (System.Exception)
            {
                // Created as a mail folder, taking its type from the Inbox.
                folder = folders.Add(folderName,
                    OlDefaultFolders.olFolderInbox) as Folder;
            }

            //release the outlook object
            if (folders != null && Marshal.IsComObject(folders))
            {
                // Only the Folders collection is released; the returned folder stays live for the
                // caller.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);
                folders = null;
            }

            return folder;
        }

        /// <summary>
        /// Create a Sub folder of specified outlook folder
        /// </summary>
        /// <param name="name">name of the  outlook folder</param>
        /// <param name="parentFolder">the outlook folder to add sub folder</param>
        /// <returns></returns>
        public Folder CreateSubFolder(string name, Folder parentFolder)
        {
            Folder subFolder = null;

            // Returns null both for a null parent and for a failed add, such as a duplicate name,
            // so callers must check.
            if (parentFolder != null)
            {
                //Create sub folder
                try
                {
                    subFolder =
                        parentFolder.Folders.Add(name,
                        OlDefaultFolders.olFolderInbox) as Folder;
                }
                catch
                {
                    //Create folder fail. Don't process with the subsequent work
                }
            }

            return subFolder;
        }

        /// <summary>
        /// Remove all the sub folders of the specified outlook folder.
        /// </summary>
        /// <param name="parentFolder">the outlook folder to clear</param>
        public void ClearSubFolder(Folder parentFolder)
        {
            if (null != parentFolder)
            {
                Folders folders = parentFolder.Folders;
                // Folders is 1-based. Removing the last entry on each pass keeps the remaining
                // indexes valid: with 3 subfolders, indexes 3, 2 and 1 are removed in turn.
                while (folders.Count > 0)
                {
                    folders.Remove(folders.Count);
                }

                //release the outlook object
                if (Marshal.IsComObject(folders)) System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);
                folders = null;
            }
        }

        /// <summary>
        /// delete the specified outlook $root folder, by move it into the deleted items.
        /// </summary>
        /// <param name="folder">the folder to be deleted</param>
        public void DeleteOutlookFolderPermanently(Folder folder)
        {
            //Find the 'Deleted Items' folder in all root folders,
            try
            {
                // Takes the deleted-items folder of the folder's own store. Any failure, including
                // a null folder, reaches the caller.
                Folder deletedItems = null;

                foreach (Store store in application.Session.Stores)
                {
                    if (store.StoreID.Equals(folder.StoreID))
                    {
                        deletedItems = store.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems) as Folder;
                        break;
                    }
                }
                if (null != deletedItems)
                {
                    // A folder already directly under deleted items is only removed. Any other
                    // folder is moved there first, so the removal below happens inside it.
                    if ((folder.Parent as Folder).EntryID.Equals(deletedItems.EntryID))
                    {
                        this.DeleteOutlookFolderInDeletedItems(folder, deletedItems.Folders);
                    }
                    else
                    {
                        folder.MoveTo(deletedItems);
                        //delete the items in the folder in deleted items.
                        this.DeleteOutlookFolderInDeletedItems(folder, deletedItems.Folders);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clean the specified outlook folder by delete all the items in it.
        /// </summary>
        /// <param name="folder">the folder to be cleaned</param>
        public static void CleanFolderItems(Folder folder)
        {
            // Items are copied to a list first, because deleting while enumerating the live Items
            // collection shifts it and skips entries.
            List<object> items = new List<object>();
            foreach (object it in folder.Items)
            {
                items.Add(it);
            }

            foreach (object item in items)
            {
                if (item is DocumentItem)
                {
                    DocumentItem doc = item as DocumentItem;
                    doc.Delete();
                }
                else if (item is MailItem)
                {
                    MailItem mail = item as MailItem;
                    mail.Delete();
                }
                else
                {
                    // Other item types are deleted through reflection. The first one with no
                    // Delete throws, and the items before it stay deleted.
                    if (!DeleteOutlookItem(item))
                    {
                        throw new System.Exception("some unknown item type found during cleaning.");
                    }
                }
            }
        }

        private static bool DeleteOutlookItem(object item)
        {
            Type type = GetTypeFromAssembly(item);
            if (type != null)
            {
                MethodInfo methodInfo = type.GetMethod("Delete");
                if (methodInfo != null)
                {
                    methodInfo.Invoke(item, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans every type of the Outlook interop assembly for one the COM object implements. The
        /// first with a Delete method wins. If none has one, the last matching type is returned and
        /// DeleteOutlookItem reports false. A FileNotFoundException ends the scan with whatever was
        /// found so far.
        /// </summary>
        private static Type GetTypeFromAssembly(object item)
        {
            Type unknown = null;
            try
            {
                Assembly ass = typeof(Microsoft.Office.Interop.Outlook.MailItem).Assembly;
                Type[] types = ass.GetTypes();

                foreach (Type type in types)
                {
                    if (type.IsInstanceOfType(item))
                    {
                        MethodInfo methodInfo = type.GetMethod("Delete");
                        if (methodInfo != null)
                        {
                            return type;
                        }
                        else
                        {
                            unknown = type;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return unknown;
        }

        private void DeleteOutlookFolderInDeletedItems(Folder folder, Folders folders)
        {
            // 1-based. Removes only the first folder whose EntryID matches, then stops.
            for (int i = 1; i <= folders.Count; i++)
            {
                if (folders[i].EntryID.Equals(folder.EntryID))
                {
                    folders.Remove(i);
                    return;
                }
            }
        }
    }

    #endregion
}
