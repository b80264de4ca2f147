using Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.BL
{
    public partial class MailItemHandler
    {
        /// <summary>
        /// A rich-text body holds the attachments in its text, so it is read first and written
        /// back once they are removed.
        /// </summary>
        private void RemoveDescriptionLine(MailItem mail)
        {
            object rtfBody = mail.RTFBody;
            CommonItemHandler.RemoveAttachments(mail);
            mail.RTFBody = rtfBody;
        }

        /// <summary>
        /// HTML and plain bodies (Outlook 2010) list the attachments apart from the text, so
        /// removing them leaves the body as it is.
        /// </summary>
        private void RemoveDescriptionLineOffice2010(MailItem mail)
        {
            CommonItemHandler.RemoveAttachments(mail);
        }
    }
}
