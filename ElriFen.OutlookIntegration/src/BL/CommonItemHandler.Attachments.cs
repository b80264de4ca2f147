using Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.BL
{
    public partial class CommonItemHandler
    {
        /// <summary>
        /// Removes every attachment of the item, the last first, so the indexes still to remove
        /// stay valid.
        /// </summary>
        internal static void RemoveAttachments(dynamic item)
        {
            Attachments attachments = item.Attachments;
            for (int index = attachments.Count; index > 0; index--)
            {
                attachments.Remove(index);
            }
        }

        /// <summary>
        /// The RTF body is read before the attachments are removed and written back afterwards,
        /// so the text of the body stays as it was.
        /// </summary>
        internal static void RemoveAttachmentsKeepRtfBody(dynamic item)
        {
            byte[] rtfBody = item.RTFBody;
            RemoveAttachments(item);
            SetRtfBody(item, rtfBody);
        }

        /// <summary>
        /// The task embedded in a task request carries its own attachments in a rich-text body.
        /// </summary>
        protected void RemoveRTFMailAttachments(TaskItem taskItem)
        {
            RemoveAttachmentsKeepRtfBody(taskItem);
        }
    }
}
