using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// The upload engine. Each item of OperationData is saved to a temp file by its item handler,
    /// its field values are read, and both go to the uploader of the target list type; the source
    /// is removed after a successful upload when RemoveSourceAfterUploading is set. The progress
    /// form runs Upload on a worker thread and may pause or stop it between steps.
    /// </summary>
    public class UploadLogic
    {
        public delegate void ReportProgress(UploadingState state);

        #region Fields

        private ProgressReporter reporter;

        private List<UploadResult> uploadResults = new List<UploadResult>();

        private volatile bool stopRequested;

        private bool paused;

        private bool overrideApplyToAll;

        private OverrideResult overrideResultForAll;

        #endregion

        public UploadLogic()
        {
            reporter = new ProgressReporter(OnReportProgress);
        }

        #region Properties

        /// <summary>
        /// The name given to an item without a subject.
        /// </summary>
        public static string NoSubject
        {
            get { return "No Subject"; }
        }

        public UploadData OperationData { get; set; }

        /// <summary>
        /// True when an item of the last run failed or was cancelled.
        /// </summary>
        public bool HasUploadError { get; private set; }

        /// <summary>
        /// Set by PrepareUploadAgain; the next run clears it.
        /// </summary>
        public bool UploadAgain { get; set; }

        /// <summary>
        /// One result per item of the last run, in the order of the items.
        /// </summary>
        public List<UploadResult> UploadResults
        {
            get { return uploadResults; }
        }

        /// <summary>
        /// The window that owns the override prompt; a prompt asked on another thread is shown on
        /// this window's thread.
        /// </summary>
        public Control PromptOwner { get; set; }

        public bool IsPaused
        {
            get { return paused; }
        }

        /// <summary>
        /// Raised on the upload thread; with no handler nothing is reported.
        /// </summary>
        public event ReportProgress ProgressChanged;

        #endregion

        #region Upload

        /// <summary>
        /// Uploads every item of OperationData and records one result per item.
        /// </summary>
        public void Upload()
        {
            IList items = OperationData.ItemsToUpload;
            uploadResults = new List<UploadResult>();
            stopRequested = false;
            overrideApplyToAll = false;
            UploadAgain = false;
            reporter.Disabled = ProgressChanged == null;
            reporter.TotalItemCount = items == null ? 0 : items.Count;

            for (int i = 0; i < reporter.TotalItemCount; i++)
            {
                UploadResult result = new UploadResult();
                result.ItemToUpload = items[i];
                result.Success = true;
                uploadResults.Add(result);
                if (stopRequested)
                {
                    SetUserCancel(result);
                }
                else
                {
                    UploadItem(items[i], i + 1, result);
                }
            }
            HasUploadError = uploadResults.Exists(r => !r.Success);
        }

        /// <summary>
        /// The failed and cancelled items become the items of the next run.
        /// </summary>
        public void PrepareUploadAgain()
        {
            ArrayList failedItems = new ArrayList();
            foreach (UploadResult result in uploadResults)
            {
                if (!result.Success)
                {
                    failedItems.Add(result.ItemToUpload);
                }
            }
            OperationData.ItemsToUpload = failedItems;
            UploadAgain = true;
        }

        private void UploadItem(object item, int itemIndex, UploadResult result)
        {
            string tempFile = null;
            try
            {
                IOutlookItemHandler handler = OutlookItemHandlerFactory.CreateItemHandler(item);
                result.ItemName = handler.DisplayName;
                reporter.ReportMainProgress(itemIndex, result.ItemName);
                string fileName = OIUtility.SanitizeFileName(handler.GetFileName(OperationData.UploadFileFormat));
                result.ItemName = fileName;

                if (BeginMainStep(result, UploadProgressState.SaveLocalFile))
                {
                    tempFile = Path.GetTempFileName();
                    handler.SaveAs(tempFile, OperationData.UploadFileFormat, OperationData.IncludeAttachment);
                }
                // Without a metadata mapping no field is set.
                List<FieldValueData> fieldValues = null;
                if (BeginMainStep(result, UploadProgressState.ReadItemInfo) && OperationData.FieldInfo != null)
                {
                    fieldValues = handler.ReadFieldData(OperationData.FieldInfo);
                }

                if (result.Success)
                {
                    SPUploaderBase uploader = SPUploaderFactory.CreateUploader(OperationData.TargetListType, OperationData, this);
                    uploader.UploadProgressReporter = reporter;
                    uploader.Upload(tempFile, fileName, fieldValues, result);
                }
                // A move removes the source only once its copy is on the server.
                if (result.Success && OperationData.RemoveSourceAfterUploading)
                {
                    handler.DeleteItem();
                }
            }
            catch (UploadFailedException ex)
            {
                result.Success = false;
                result.FailedReason = ex.FailedReason;
                result.ErrorMessage = ex.Message;
                result.ErrorDetail = ex.ToString();
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = ex.Message;
                result.ErrorDetail = ex.ToString();
            }
            finally
            {
                try
                {
                    if (tempFile != null)
                    {
                        File.Delete(tempFile);
                    }
                }
                catch { }
            }
        }

        #endregion

        #region Steps

        /// <summary>
        /// Begins a step of the current item: waits while the upload is paused and reports the
        /// step. After Stop it returns false and marks a still successful result as cancelled,
        /// unless cannotStop is set (the WebDAV fallback finishes the upload step it belongs to).
        /// Whether an earlier failure ends the item is left to the uploader.
        /// </summary>
        public bool BeginMainStep(UploadResult result, UploadProgressState state, bool cannotStop = false)
        {
            WaitWhilePaused();
            if (stopRequested && !cannotStop)
            {
                SetUserCancel(result);
                return false;
            }
            reporter.CurrentUploadState = state;
            reporter.ReportSubProgress(state);
            return true;
        }

        /// <summary>
        /// Begins a part of the main step under way (attachment, check-in, fields of an uploaded
        /// file). It finishes what that step started, so Stop takes effect only at the next main
        /// step: it waits while the upload is paused, reports the progress and returns true.
        /// </summary>
        public bool BeginSubStep(UploadResult result, UploadProgressState state, bool cannotStop = false)
        {
            WaitWhilePaused();
            reporter.ReportSubProgress(state);
            return true;
        }

        /// <summary>
        /// Asks how to handle a name that exists already; an answer given with "apply to all"
        /// stands for the rest of the run.
        /// </summary>
        public OverrideResult GetOverrideConfirmResult(string name)
        {
            if (overrideApplyToAll)
            {
                return overrideResultForAll;
            }
            OverrideResult answer = OverrideResult.Cancel;
            MethodInvoker ask = delegate
            {
                using (OverrideConfirmForm confirmForm = new OverrideConfirmForm())
                {
                    confirmForm.FileName = name;
                    confirmForm.ShowDialog(PromptOwner);
                    answer = confirmForm.Result;
                    if (confirmForm.ApplyToAll)
                    {
                        overrideApplyToAll = true;
                        overrideResultForAll = answer;
                    }
                }
            };
            if (PromptOwner != null && PromptOwner.InvokeRequired)
            {
                PromptOwner.Invoke(ask);
            }
            else
            {
                ask();
            }
            return answer;
        }

        /// <summary>
        /// A fatal failure would recur under any other name, so the uploaders do not try the next
        /// numbered name after it.
        /// </summary>
        public bool IsUploadFatalError(UploadFailedReason reason)
        {
            switch (reason)
            {
                case UploadFailedReason.UserCancel:
                case UploadFailedReason.ConnectFailure:
                case UploadFailedReason.Timeout:
                case UploadFailedReason.ListNotExist:
                case UploadFailedReason.CannotAccessList:
                case UploadFailedReason.NoEnoughPermission:
                case UploadFailedReason.PossNoEnoughPermission:
                case UploadFailedReason.FileTypeBlocked:
                case UploadFailedReason.MaximumUploadSizeReached:
                case UploadFailedReason.AttachmentDisabled:
                case UploadFailedReason.DestinationInvalid:
                case UploadFailedReason.InvalidUrl:
                case UploadFailedReason.SourceInvalid:
                case UploadFailedReason.InvalidFileOrFolderName:
                case UploadFailedReason.TargetListNotSupport:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Pause and stop

        /// <summary>
        /// Pause, Resume and Stop are called on the progress form's thread: Pause takes the
        /// reporter's PauseLocker, which holds the upload at its next step until Resume or Stop
        /// releases it.
        /// </summary>
        public void Pause()
        {
            if (!paused)
            {
                Monitor.Enter(reporter.PauseLocker);
                paused = true;
            }
        }

        public void Resume()
        {
            if (paused)
            {
                paused = false;
                Monitor.Exit(reporter.PauseLocker);
            }
        }

        /// <summary>
        /// The item under way stops at its next main step; the items after it are not uploaded.
        /// </summary>
        public void Stop()
        {
            stopRequested = true;
            Resume();
        }

        private void WaitWhilePaused()
        {
            lock (reporter.PauseLocker)
            {
            }
        }

        private static void SetUserCancel(UploadResult result)
        {
            if (result.Success)
            {
                result.Success = false;
                result.FailedReason = UploadFailedReason.UserCancel;
            }
        }

        private void OnReportProgress(UploadingState state)
        {
            ReportProgress handler = ProgressChanged;
            if (handler != null)
            {
                handler(state);
            }
        }

        #endregion
    }
}
