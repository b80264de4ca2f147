/*
 * Chooses a handler for an Outlook object by testing its runtime type in a fixed order: mail item,
 * attachment, document, mobile item, then the task-request and common handlers through their own
 * IsSupport checks. The first match wins, so an object accepted by more than one test gets the
 * earliest handler. An object that matches none raises UploadFailedException with
 * ItemTypeNotSupport.
 */
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.BL
{
    public class OutlookItemHandlerFactory
    {
        public OutlookItemHandlerFactory()
        {
        }

        public static IOutlookItemHandler CreateItemHandler(object item)
        {
            if (item is MailItem)
            {
                return new MailItemHandler(item as MailItem);
            }
            if (item is Attachment)
            {
                return new AttachmentHandler(item as Attachment);
            }
            if (item is DocumentItem)
            {
                return new DocumentItemHandler(item as DocumentItem);
            }
            if (item is MobileItem)
            {
                return new MobileItemHandler(item as MobileItem);
            }
            if (TaskRequestTypesItemHandler.IsSupport(item))
            {
                return new TaskRequestTypesItemHandler(item);
            }
            // Tested last, so any object that an earlier test also accepts goes to that earlier
            // handler instead.
            if (CommonItemHandler.IsSupport(item))
            {
                return new CommonItemHandler(item);
            }
            throw new UploadFailedException(LocalizedStrings.GetResourceText21())
            {
                FailedReason = UploadFailedReason.ItemTypeNotSupport
            };
        }
    }
}
