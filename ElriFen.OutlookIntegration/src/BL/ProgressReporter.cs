/*
 * Turns per-item and per-stage upload events into one overall percentage and passes an
 * UploadingState to the callback given at construction. ReportMainProgress with an index and name
 * starts item N of TotalItemCount and resets the stage. ReportSubProgress then adds the stage's
 * integer value inside that item's 100-point share. TotalItemCount must be set to a non-zero value
 * before either item-level call, since both divide by it. Each callback runs while holding
 * PauseLocker, so holding that lock elsewhere holds back reporting.
 */
using ElriFen.OutlookIntegration.Model;
using System;

namespace ElriFen.OutlookIntegration.BL
{
    public class ProgressReporter
    {
        /// <summary>
        /// Locked around every callback; it is exposed and replaceable as PauseLocker, so a thread
        /// that holds it keeps all reports waiting until it lets go.
        /// </summary>
        private object objLocker = new object();

        private UploadLogic.ReportProgress reportProgressHandler;

        /// <summary>
        /// Highest stage value reported for the current item; it is reset to 0 when a new item
        /// starts, so stages within one item only move progress forward.
        /// </summary>
        private int currentSubIndex;

        private bool bDisabled;

        private int totalItemCount;

        private int currentItemIndex;

        private string currentItemDisplayName;

        private UploadProgressState uploadState;

        public object PauseLocker
        {
            get
            {
                return objLocker;
            }
            set
            {
                objLocker = value;
            }
        }

        public bool Disabled
        {
            get
            {
                return bDisabled;
            }
            set
            {
                bDisabled = value;
            }
        }

        public int TotalItemCount
        {
            get
            {
                return totalItemCount;
            }
            set
            {
                totalItemCount = value;
            }
        }

        public int CurrentItemIndex
        {
            get
            {
                return currentItemIndex;
            }
            set
            {
                currentItemIndex = value;
            }
        }

        public string CurrentItemDisplayName
        {
            get
            {
                return currentItemDisplayName;
            }
            set
            {
                currentItemDisplayName = value;
            }
        }

        public UploadProgressState CurrentUploadState
        {
            get
            {
                return uploadState;
            }
            set
            {
                uploadState = value;
            }
        }

        /// <summary>
        /// True once the last item is being uploaded and its stage has reached 90 or more, e.g.
        /// item 3 of 3 with stage 90.
        /// </summary>
        public bool CannotStop
        {
            get
            {
                return currentItemIndex == totalItemCount && currentSubIndex >= 90;
            }
        }

        public ProgressReporter(UploadLogic.ReportProgress reportProgressHandler)
        {
            this.reportProgressHandler = reportProgressHandler;
        }

        /// <summary>
        /// Changes only the state and reports 0 progress; the item index and stage are left as they
        /// were.
        /// </summary>
        public void ReportMainProgress(UploadProgressState mainState)
        {
            CurrentUploadState = mainState;
            ReportCurrentProgress(0);
        }

        public void ReportMainProgress(int currentItemIndex, string displayName)
        {
            CurrentItemIndex = currentItemIndex;
            CurrentItemDisplayName = displayName;
            // Progress at the start of an item counts only the finished items: item 3 of 4 gives
            // (3 - 1) * 100 / 4 = 50.
            int progress = (CurrentItemIndex - 1) * 100 / TotalItemCount;
            currentSubIndex = 0;
            CurrentUploadState = UploadProgressState.BeginUpload;
            ReportCurrentProgress(progress);
        }

        public void ReportSubProgress(UploadProgressState subState)
        {
            // A repeated or lower stage value is ignored, so stages may arrive out of order
            // without moving the bar back.
            if (currentSubIndex < (int)subState)
            {
                currentSubIndex = (int)subState;
                // Integer division rounds down: item 2 of 4 at stage 50 gives (100 + 50) / 4 = 37.
                int progress = ((CurrentItemIndex - 1) * 100 + currentSubIndex) / TotalItemCount;
                ReportCurrentProgress(progress);
            }
        }

        private void ReportCurrentProgress(int progress)
        {
            lock (objLocker)
            {
                // With no callback or while Disabled nothing is sent, but the index, name and
                // state set by the callers are still kept.
                if (reportProgressHandler != null && !Disabled)
                {
                    UploadingState uploadingState = new UploadingState();
                    uploadingState.Progress = progress;
                    uploadingState.Subject = CurrentItemDisplayName;
                    uploadingState.UploadingMessage = string.Format(LocalizedStrings.GetResourceText26(), CurrentItemIndex, TotalItemCount);
                    uploadingState.UploadState = CurrentUploadState;
                    uploadingState.CannotStop = CannotStop;
                    reportProgressHandler(uploadingState);
                }
            }
        }
    }
}
