using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using System.Threading;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// this class handle the process of uploading
    /// </summary>
    public class OIProcessManager
    {
        private Microsoft.Office.Interop.Outlook.Application outlook;

        /// <summary>
        /// Guards the double-checked test of isProcessing so that only one upload, on a background
        /// thread or on the caller's thread, can start at a time.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Volatile so the unlocked first check sees the clear made at the end of another thread's
        /// upload.
        /// </summary>
        private volatile bool isProcessing = false;

        private Thread uploadThread;
        
        /// <summary>
        /// listen the mapping folders for new added items
        /// </summary>
        private MappingFolderListener listener;

        private object lockCheck = new object();

        public OIProcessManager(Microsoft.Office.Interop.Outlook.Application outlook)
        {
            this.outlook = outlook;
            listener = new MappingFolderListener(outlook);        
        }

        public void StartScaningFolder()
        {
            listener.StartListen();
        }

        //trigger by quick upload the items
        public void ProcessUpload(string mappingFolderName, string folderEntryID, IEnumerable itemsToUpload,bool? removeSourceItem=null)
        {
            if (string.IsNullOrEmpty(folderEntryID) && string.IsNullOrEmpty(mappingFolderName))
            {
                throw new ArgumentException(LabelResources.LabelText075());
            }
            

            if (!isProcessing)
            {
                lock (syncRoot)
                {
                    // Second check under the lock: another caller may have set the flag between
                    // the first check and taking the lock.
                    if (!isProcessing)
                    {
                        isProcessing = true;
                        // The listener is paused before any items are read, so it does not react
                        // to mapped folders while this upload runs; it is only restarted after the
                        // upload returns.
                        listener.PauseListen();

                        // The upload runs on its own thread so the caller returns at once; the
                        // dialogs shown by DoProcessUpload are then owned by this thread.
                        uploadThread = new Thread(()=>
                        {
                            try
                            {
                                // The items are copied into a list on the worker thread, so a lazy
                                // enumerable is not read until the thread runs.
                                var outlookItems = GetOutlookItem(itemsToUpload); 

                                DoProcessUpload(mappingFolderName, folderEntryID, outlookItems, removeSourceItem);
                            }
                            catch (System.Exception ex)
                            {
                                // An exception left on this thread would end the host process.
                                MessageBox.Show(ex.Message, LabelResources.LabelText096(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            finally
                            {
                                listener.StartListen();
                                // Cleared last, after listening restarts, also when DoProcessUpload
                                // throws.
                                isProcessing = false;
                            }
                        });
                        uploadThread.Start();
                    }
                }
            }
            else
            {
                // Reached only when the unlocked check finds an upload already running; a call
                // that loses the race inside the lock returns without this message.
                MessageBox.Show(LabelResources.LabelText077(), LabelResources.LabelText108(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// handle the process
        /// </summary>
        internal void UploadSelectedItems(string folderEntryID,Items items)
        {
            if (string.IsNullOrEmpty(folderEntryID))
            {
                throw new ArgumentException(LabelResources.LabelText075());
            }
            if (!isProcessing)
            {
                lock (syncRoot)
                {
                    if (!isProcessing)
                    {
                        isProcessing = true;
                        try
                        {
                            //stop listner
                            listener.PauseListen();

                            IList itemsToUpload = GetOutlookItem(items);
                            // Passing false, not null, means the RemoveSourceAfterUploading value from
                            // BuildUploadData is always overridden to false here.
                            // Only the items that reached SharePoint are removed; after a cancelled
                            // upload, a failed licence check, a missing mapping or a failed upload the
                            // others stay in the mapping folder.
                            DeleteItemReference(DoProcessUpload(null, folderEntryID, itemsToUpload,false));
                        }
                        finally
                        {
                            // The dialogs leave their window context on this timer thread, where a later
                            // call waiting on a web request would wait for that window for ever.
                            SynchronizationContext.SetSynchronizationContext(null);
                            //start listen
                            listener.StartListen();

                            isProcessing = false;
                        }
                    }
                }
            }
            else
            {
                 MessageBox.Show(LabelResources.LabelText077(), LabelResources.LabelText108(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        //Convert the outlookItem to List<object>
        private List<object> GetOutlookItem(IEnumerable items)
        {
            List<object> outlookItems = new List<object>();

            if (items != null)
            {
                //get the only the SelectedItems from ItemsToUpload
                IEnumerator enumerator = items.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    outlookItems.Add(enumerator.Current);
                }
            }
            return outlookItems;
        }


        /// <summary>
        /// do the process of uploading using dataconverter and uploadService
        /// </summary>
        /// <returns>The items uploaded, over every run.</returns>
        static IList DoProcessUpload(string mappingFolderName, string folderEntryID, IList itemsToUpload, bool? removeSourceItem)
        {
            UploadLogic uploader = new UploadLogic();
            List<object> uploadedItems = new List<object>();

            if (itemsToUpload != null && itemsToUpload.Count != 0)
            {
                SiteSettings siteSetting = null;
                MappingFolderSettings mappingFolder = null;

                //Get connection and mapping folder with specific ID
                if (!OIUtility.TryGetMappingSettings(mappingFolderName, folderEntryID, out siteSetting, out mappingFolder))
                {
                    MessageBox.Show(LabelResources.LabelText076(), LabelResources.LabelText096(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return uploadedItems;
                }

                // Only Registered and Trial connections may upload; every other status is reported
                // by ShowClientStatus.
                ClientStatus cstatus = ClientContext.Current.LicenseChecker.GetConnectionRegisterStatus(siteSetting);
                switch (cstatus)
                {
                    case ClientStatus.Registered:
                    case ClientStatus.Trial:
                        if (mappingFolder.ReconfirmDestination)
                        {
                            //Popup the Upload Form to wait for the confirmation
                            UploadForm confirmForm = new UploadForm(uploader) { CurrentConnection = siteSetting, CurrentMappingFolder = mappingFolder, ItemsToUpload = itemsToUpload, RemoveSourceItem = removeSourceItem };
                            if (DialogResult.OK != confirmForm.ShowDialog())
                            {
                                //the user cancel the upload in the UploadForm.
                                return uploadedItems;
                            }
                        }
                        else
                        {
                            //if not popup UploadForm , will detech the operation data by coding.
                            UploadData operationData = OIUtility.BuildUploadData(siteSetting, mappingFolder, itemsToUpload);
                            // A null removeSourceItem keeps the value chosen by BuildUploadData;
                            // only an explicit true or false overrides it.
                            if (removeSourceItem.HasValue)
                            {
                                operationData.RemoveSourceAfterUploading = removeSourceItem.Value;
                            }
                            uploader.OperationData = operationData;
                        }
                        // The progress dialog is shown again while the uploader asks for another
                        // try, and the result dialog appears only after a pass with errors.
                        do
                        {
                            //Check the output items to ensure tell the user automatically if a item fall into fail or partial success easily.
                            UploadProgressForm progressForm = new UploadProgressForm(uploader);
                            progressForm.ShowDialog();
                            uploader.UploadResults.ForEach(r => { if (r.Success) uploadedItems.Add(r.ItemToUpload); });

                            if (uploader.HasUploadError)
                            {
                                //popup out the Upload Result Form
                                UploadResultForm resultForm = new UploadResultForm(uploader);
                                resultForm.ShowDialog();
                            }
                        } while (uploader.UploadAgain);//if want to upload again,need to Restart Upload if user wants.
                        break;
                    default:
                        //show prompt message
                        ShowClientStatus(cstatus);
                        break;
                }
            }
            else
            {
                MessageBox.Show(LabelResources.LabelText073(), LabelResources.LabelText074(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return uploadedItems;
        }

        /// <summary>
        /// After uploaded,we need release the Items by move it into the deleted of outlook.
        /// </summary>
        /// <param name="itemsToUpload"></param>
        private void DeleteItemReference(IEnumerable itemsToUpload) {
            try
            {
                var outlookItems = GetOutlookItem(itemsToUpload); 
                MAPIFolder delFolder = this.outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);

                // Each item is moved on its own, and its failure is swallowed so the rest are
                // still moved.
                outlookItems.ForEach(o =>
                {
                    try
                    {
                        dynamic item = o;
                        // Move returns the item as it now is in Deleted Items; a method is called
                        // on it by name through late binding.
                        object lastItem = item.Move(delFolder);
                        lastItem.GetType().InvokeMember(StringResources2.GetString(-565558752), System.Reflection.BindingFlags.InvokeMethod, null, lastItem, null);
                    }
                    catch { }
                });
            }
            catch { }
        }

        /// <summary>
        /// InvalidLicense and TrialExpired share one message; any status not listed here, including
        /// a Registered or Trial value, gets the general message.
        /// </summary>
        static void ShowClientStatus(ClientStatus clientStatus)
        {
            string errorMsg = string.Empty;
            if (clientStatus == ClientStatus.Unregistered)
            {
                errorMsg = LabelResources.LabelText063();
            }
            else if (clientStatus == ClientStatus.Blocked)
            {
                errorMsg = LabelResources.LabelText060();
            }
            else if (clientStatus == ClientStatus.Error)
            {
                errorMsg = LabelResources.LabelText062();
            }
            else if (clientStatus == ClientStatus.InvalidLicense)
            {
                errorMsg = LabelResources.LabelText061();
            }
            else if (clientStatus == ClientStatus.TrialExpired)
            {
                errorMsg = LabelResources.LabelText061();
            }
            else
            {
                errorMsg = LabelResources.LabelText064();
            }

            MessageBox.Show(errorMsg, LabelResources.LabelText065(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Set while a licence check thread runs, so that only one check runs at a time;
        /// CheckClientStatus clears it when finished.
        /// </summary>
        private volatile bool isCheckerd = false;
        

        public void InitializeClientStatusCheck()
        {
            if (!isCheckerd)
            {
                lock (lockCheck)
                {
                    // Rechecked under lockCheck so two callers that both passed the first test do
                    // not each start a thread.
                    if (!isCheckerd)
                    {
                        isCheckerd = true;
                        Thread thread = new Thread(CheckClientStatus);
                        thread.Start();
                    }
                }
            }
        }

        void CheckClientStatus()
        {
            ClientContext.Current.LicenseChecker.CheckLicenseForAllConnections();
            // Not reached if the check throws, in which case no later check can start.
            isCheckerd = false;
        }
    }
}
