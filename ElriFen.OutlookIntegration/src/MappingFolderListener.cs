/*
 * Polls Outlook mapping folders every 500 ms and passes the items of the first non-empty folder to
 * the add-in's process manager for upload. Each timer tick goes through OnQueueTime_Elapsed, which
 * lets only one validation pass run at a time by using flagCheck and a lock. ValidationTimer then
 * checks the pause flag and finds a folder with GetMappingFolders. It then either consumes a
 * pending clean request, uploads the items, or forces a garbage collection when nothing is
 * waiting. StartListen, PauseListen and CleanFolderAndRestartListener switch the timer and the
 * pause and clean flags, and each pass writes its timings to Trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.UI;

namespace ElriFen.OutlookIntegration
{
    public class MappingFolderListener
    {
        private volatile bool flagCheck;
        private bool flagDeleteFolder;
        private readonly object flagLock = new object();
        private bool flagPause;
        private readonly Dictionary<string, MAPIFolder> mappingFolders = new Dictionary<string, MAPIFolder>();
        private readonly Application outlook;
        private readonly Timer queueTime;
        /// <summary>
        /// Start of the span being timed: WatchValTimeElapse resets it, and WriteTimeElapsed with
        /// showTimeSpan reports the milliseconds since then.
        /// </summary>
        private DateTime validationTimestamp = DateTime.Now;

        public MappingFolderListener(Application outlook)
        {
            this.outlook = outlook;
            // No SynchronizingObject is set, so Elapsed is raised on thread-pool threads;
            // AutoReset keeps the timer firing, so ticks can overlap when a pass runs long.
            queueTime = new Timer(500.0);
            queueTime.Elapsed += OnQueueTime_Elapsed;
            queueTime.AutoReset = true;
        }

        public void StartListen()
        {
            // Returns early only when the timer is running and not paused; a paused listener is
            // enabled again and unpaused.
            if (queueTime.Enabled && !flagPause)
                return;
            queueTime.Enabled = true;
            flagPause = false;
        }

        public void PauseListen()
        {
            queueTime.Enabled = false;
            flagPause = true;
        }

        public void CleanFolderAndRestartListener()
        {
            // The next pass still scans the folders but skips uploading once, and then clears this
            // flag.
            flagDeleteFolder = true;
            queueTime.Enabled = true;
            flagPause = false;
        }

        private void OnQueueTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The unlocked read of the volatile flag avoids waiting on the lock while a pass is
            // running; the second check inside the lock covers two ticks that pass the first check
            // together.
            if (flagCheck)
            {
                Trace.WriteLine("Thread Listener busy!");
            }
            else
            {
                lock (flagLock)
                {
                    if (flagCheck)
                    {
                        Trace.WriteLine("Thread Listener busy!");
                    }
                    else
                    {
                        flagCheck = true;
                        try
                        {
                            ValidationTimer();
                        }
                        finally
                        {
                            // Cleared also when ValidationTimer throws, so later ticks still run.
                            flagCheck = false;
                        }
                    }
                }
            }
        }

        private void ValidationTimer()
        {
            // The flag is checked here too because a tick that was already raised can still run
            // after PauseListen disables the timer.
            if (flagPause)
            {
                Trace.WriteLine("Validation Paused!");
                return;
            }
            WriteTimeElapsed("Validation Started");
            WatchValTimeElapse();
            Items submitedFolderItems = null;
            String folderEntryId = null;
            var totalCount = GetMappingFolders(out folderEntryId, out submitedFolderItems);
            WriteTimeElapsed("Check Duration", true);

            if (flagDeleteFolder)
            {
                WriteTimeElapsed("Cleaning Folder");
                flagDeleteFolder = false;
            }
            else
            {
                if (totalCount > 0)
                {
                    WriteTimeElapsed(string.Format("Processing {0} Mail Item(s)", totalCount));
                    OfficeIntegration.GetAddIn().ProcessManager.UploadSelectedItems(folderEntryId, submitedFolderItems);
                }
                else
                {
                    WatchValTimeElapse();
                    // Runs only on idle passes where totalCount is 0; the time it takes is traced
                    // as "GC:Collect".
                    GC.Collect(2, GCCollectionMode.Forced);
                    WriteTimeElapsed("GC:Collect", true);
                }
            }
        }

        /// <summary>
        /// Walks ClientContext.Current.MappingFolderEntryIDs in order and returns the item count,
        /// Items and EntryID of the first folder that has items, so later folders wait for a later
        /// pass. Returns 0 with both outputs null when the list is null or empty, or when no folder
        /// has items.
        /// </summary>
        private int GetMappingFolders(out String folderEntryId, out Items folderItems)
        {
            folderItems = null;
            folderEntryId = null;
            if (ClientContext.Current.MappingFolderEntryIDs != null)
            {
                foreach (var mappingEntryID in ClientContext.Current.MappingFolderEntryIDs)
                {
                    MAPIFolder mappingFolder = null;
                    if (mappingFolders.ContainsKey(mappingEntryID))
                    {
                        mappingFolder = mappingFolders[mappingEntryID];
                    }
                    else
                    {
                        try
                        {
                            // A failed lookup is swallowed, so an entry ID that cannot be resolved
                            // is skipped and the scan goes on.
                            mappingFolder = outlook.Session.GetFolderFromID(mappingEntryID, Type.Missing);
                        }
                        catch
                        {
                        }
                    }
                    if (mappingFolder != null && mappingFolder.Items.Count > 0)
                    {
                        folderItems = mappingFolder.Items;
                        folderEntryId = mappingFolder.EntryID;
                        return mappingFolder.Items.Count;
                    }
                }
            }
            return 0;
        }

        private void WatchValTimeElapse()
        {
            validationTimestamp = DateTime.Now;
        }

        private void WriteTimeElapsed(String content, Boolean showTimeSpan = false)
        {
            var timeSpan = string.Empty;
            if (showTimeSpan)
            {
                // If the timestamp was reset 250 ms earlier, "Check Duration" is written as "Check
                // Duration250": the text and the number are joined with no separator.
                timeSpan = DateTime.Now.Subtract(validationTimestamp).TotalMilliseconds.ToString();
            }
            Trace.WriteLine(content + timeSpan);
        }
    }
}
