/*
 * Saves Outlook task request, accept, decline and update items to a file after editing the task
 * embedded in them. The item is first saved to a temporary .msg file and reopened as a shared
 * item. Its first attachment is extracted to a second temporary .msg, opened as a task, passed to
 * RemoveRTFMailAttachments and saved. That task then replaces the original attachment before the
 * request is saved to the target file. Once the first temporary copy exists, any failure becomes
 * an UploadFailedException, and the COM object and both temporary files are released.
 */
using System;
using System.IO;
using Outlook = Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;
using System.Runtime.InteropServices;

namespace ElriFen.OutlookIntegration.BL
{
    public class TaskRequestTypesItemHandler : CommonItemHandler
    {
        public TaskRequestTypesItemHandler(object item)
            : base(item)
        {
        }

        /// <summary>
        /// True for the four task request item types, which are the types the late-bound code below
        /// is written for.
        /// </summary>
        public static bool IsSupport(object item)
        {
            return item is Outlook.TaskRequestAcceptItem ||
            item is Outlook.TaskRequestDeclineItem ||
            item is Outlook.TaskRequestItem ||
            item is Outlook.TaskRequestUpdateItem;
        }

        protected override void SaveMailWithoutAttachment(string tempFile, Outlook.OlSaveAsType saveType)
        {
            SaveMailWithoutAttachment_TaskItem(tempFile, saveType);
        }

        private void SaveMailWithoutAttachment_TaskItem(string fileName, Outlook.OlSaveAsType saveType)
        {
            Outlook.NameSpace mapiNamespace = OfficeIntegration.GetAddIn().Application.GetNamespace("MAPI");

            // GetTempFileName creates an empty file; it is deleted so that only its name is kept
            // as the base for the .msg path.
            string tempMsgFile = Path.GetTempFileName();
            string tempAttachmentFile = null;

            while (File.Exists(tempMsgFile))
            {
                File.Delete(tempMsgFile);
            }

            tempMsgFile = tempMsgFile + ".msg";

            outlookItem.SaveAs(tempMsgFile, interFileType);

            // If the save produced no file, nothing is written to fileName and no exception is
            // raised.
            if (File.Exists(tempMsgFile))
            {
                dynamic taskRequestItem = null;
                try
                {
                    // Late-bound, so request, accept, decline and update items are all edited and
                    // saved to the requested file.
                    taskRequestItem = mapiNamespace.OpenSharedItem(tempMsgFile);
                    if (taskRequestItem != null)
                    {
                        // Outlook collections are 1-based, so this is the first attachment, which
                        // the code treats as the embedded task.
                        Outlook.Attachment attachment = taskRequestItem.Attachments[1];
                        tempAttachmentFile = Path.GetTempFileName();

                        if (File.Exists(tempAttachmentFile)) File.Delete(tempAttachmentFile);
                        tempAttachmentFile = tempAttachmentFile + ".msg";

                        attachment.SaveAsFile(tempAttachmentFile);

                        // The type is read before the attachment is removed so the replacement can
                        // be added with the same type.
                        Outlook.OlAttachmentType attachmentType = attachment.Type;

                        if (File.Exists(tempAttachmentFile))
                        {
                            Outlook.TaskItem attachmentAsTaskItem = mapiNamespace.OpenSharedItem(tempAttachmentFile) as Outlook.TaskItem;
                            // Remove attachment from the rtf type mail
                            RemoveRTFMailAttachments(attachmentAsTaskItem);

                            //change the attachment save the attachment back to the inspector item 
                            attachmentAsTaskItem.Save();

                            // The original attachment is removed before the edited task is added,
                            // so the item does not end up with both copies.
                            taskRequestItem.Attachments.Remove(1);

                            taskRequestItem.Attachments.Add(attachmentAsTaskItem, attachmentType, 0);
                        }
                        taskRequestItem.SaveAs(fileName, saveType);

                        taskRequestItem.Close(Outlook.OlInspectorClose.olDiscard);
                    }
                }
                catch (Exception err)
                {
                    // Every failure in the block is reported as FailedToRemoveAttachment, with the
                    // original exception kept as the inner exception.
                    var uploadFailException = new UploadFailedException(LocalizedStrings.GetResourceText25(), err);
                    uploadFailException.FailedReason = UploadFailedReason.FailedToRemoveAttachment;
                    throw uploadFailException;
                }
                finally
                {
                    // The release and the two collections run before the deletes below, so
                    // leftover COM wrappers are finalized before the temporary files are removed.
                    if (taskRequestItem != null && Marshal.IsComObject(taskRequestItem))
                    {
                        Marshal.ReleaseComObject(taskRequestItem);
                        taskRequestItem = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }

                    try
                    {
                        File.Delete(tempMsgFile);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // If no attachment was extracted, this path is still null; the resulting
                        // exception is swallowed like any other delete failure.
                        File.Delete(tempAttachmentFile);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
