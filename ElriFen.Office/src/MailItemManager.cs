/*
 * Static helpers over Outlook interop objects: they collect mail items from an explorer selection,
 * read a mail's search key, find the SMTP address of a sender and of each recipient, and decide
 * whether an attachment is inline. For Exchange senders, the sender address is resolved as a
 * recipient on a temporary mail item so that the Exchange user's primary SMTP address can be read.
 * IsInlineAttachment reads MAPI properties through GetMAPIProperty, which maps each MapiProperty
 * value to its DASL tag with GetDaslPropertyTag. No state is shared between calls, and the methods
 * need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ElriFen.Office
{
    /// <summary>
    /// This class focus on MailItem manipulation.
    /// </summary>
    public class MailItemManager
    {
        /// <summary>
        /// Get MailItems from Outlook Selection object
        /// </summary>
        /// <param name="selection">the outlook explorer selection.</param>
        /// <returns>the selected mail items</returns>
        /// 
        public static List<MailItem> GetMailItemFromSelection(Selection selection)
        {
            // The result holds only mail items, in selection order. An empty selection gives an
            // empty list.
            List<MailItem> mailItems = new List<MailItem>();
            // Outlook collections are indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= selection.Count; i++)
            {
                // The "as" cast yields null for selected items that are not mail items, and those
                // are skipped.
                MailItem mailItem = selection[i] as MailItem;
                if (mailItem != null)
                {
                    mailItems.Add(mailItem);
                }
            }
            return mailItems;
        }

        /// <summary>
        /// Get the search key for the specified mail item.
        /// </summary>
        /// <param name="mail">the mail item to get search key</param>
        /// <returns></returns>
        public static string GetPRSearchKey(MailItem mail)
        {
            //http://schemas.microsoft.com/mapi/proptag/0x300B0102
            object property = mail.PropertyAccessor.GetProperty(
                "http://schemas.microsoft.com/mapi/proptag/0x300B0102");
            // BinaryToString turns the binary value from GetProperty into a string. Failures from
            // either call reach the caller.
            return mail.PropertyAccessor.BinaryToString(
                property);
        }

        #region Sender/Address

        /// <summary>
        /// get the sender email address (SNTP) of the outlook mail item
        /// </summary>
        /// <param name="mailItem">the outlook mail item</param>
        /// <returns>the sender email address</returns>
        public static string GetSenderEmailAddress(MailItem mailItem)
        {
            // Stays empty when SenderEmailType is null or is neither SMTP nor EX.
            String senderAddress = String.Empty;

            if (mailItem.SenderEmailType != null)
            {
                // Both type checks ignore case, so "smtp" and "SMTP" take the same branch.
                if (mailItem.SenderEmailType.Equals("SMTP", StringComparison.OrdinalIgnoreCase))
                {
                    senderAddress = mailItem.SenderEmailAddress;
                }
                else if (mailItem.SenderEmailType.Equals("EX", StringComparison.OrdinalIgnoreCase))
                {
                    // These start as null so the finally block can tell which COM objects were
                    // actually obtained before a failure.
                    MailItem tempMail = null;
                    Recipients recipients = null;
                    Recipient recipient = null;
                    try
                    {
                        // The temporary mail item only hosts a recipient built from the Exchange
                        // sender address. Resolving that recipient gives access to its
                        // AddressEntry and Exchange user.
                        tempMail = mailItem.Application.CreateItem(OlItemType.olMailItem)
                          as MailItem;

                        recipients = tempMail.Recipients;
                        recipient = recipients.Add(mailItem.SenderEmailAddress);
                        recipients.ResolveAll();

                        // A failure anywhere in this chain, including a null at any step, is
                        // caught below.
                        senderAddress = recipient.AddressEntry.GetExchangeUser().PrimarySmtpAddress;
                    }
                    catch
                    {
                        // The original exception is replaced by this generic one, so its details
                        // are lost. The finally block still releases whatever was created.
                        throw new System.Exception("Cannot resolve recipient.");
                    }
                    finally
                    {
                        // Released in reverse order of creation, each only if it was obtained as a COM object.
                        if (recipient != null && Marshal.IsComObject(recipient))
                        {
                            Marshal.ReleaseComObject(recipient);
                            recipient = null;
                        }
                        if (recipients != null && Marshal.IsComObject(recipients))
                        {
                            Marshal.ReleaseComObject(recipients);
                            recipients = null;
                        }
                        if (tempMail != null && Marshal.IsComObject(tempMail))
                        {
                            Marshal.ReleaseComObject(tempMail);
                            tempMail = null;
                        }
                    }
                }
            }

            return senderAddress;
        }

        /// <summary>
        /// Get mail recipients
        /// </summary>
        /// <param name="mailItem"></param>
        /// <returns></returns>
        public static List<String> GetMailRecipients(MailItem mailItem)
        {
            // Gets one entry per resolved recipient. Unresolved or null recipients are skipped, so
            // the list can be shorter than Recipients.Count.
            List<String> recipients = new List<string>();

            Outlook.Recipients mailrecipients = mailItem.Recipients;

            for (int i = 1; i <= mailrecipients.Count; i++)
            {
                // Indexing is 1-based, as with other Outlook collections.
                Outlook.Recipient recipient = mailrecipients[i];

                if (recipient != null && recipient.Resolved)
                {
                    string email = String.Empty;

                    // Only distribution-list, Exchange-user, other, Outlook-contact and SMTP
                    // entries set a value. Every other type leaves the empty string.
                    switch (recipient.AddressEntry.AddressEntryUserType)
                    {
                        case Outlook.OlAddressEntryUserType.olExchangeAgentAddressEntry:
                            //http://office.microsoft.com/en-us/outlook/HA011494351033.aspx
                            break;
                        case Outlook.OlAddressEntryUserType.olExchangeDistributionListAddressEntry:
                            try
                            {
                                // Any exception here is swallowed, which leaves the entry empty.
                                email = recipient.AddressEntry.GetExchangeDistributionList().PrimarySmtpAddress;
                            }
                            catch
                            {
                            }
                            break;
                        case Outlook.OlAddressEntryUserType.olExchangeOrganizationAddressEntry:
                            //do nothing
                            break;
                        case Outlook.OlAddressEntryUserType.olExchangePublicFolderAddressEntry:
                            //do nothing
                            break;
                        case Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry:
                            //do nothing
                            break;
                        case Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry:
                            try
                            {
                                email = recipient.AddressEntry.GetExchangeUser().PrimarySmtpAddress;
                            }
                            catch { 
                            }
                            break;
                        case Outlook.OlAddressEntryUserType.olLdapAddressEntry:
                            //do nothing
                            break;
                        case Outlook.OlAddressEntryUserType.olOtherAddressEntry:
                            email = recipient.Address;
                            break;
                        case Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry:
                            // For contact entries the display name is used, not an address.
                            email = recipient.Name;
                            break;
                        case Outlook.OlAddressEntryUserType.olOutlookDistributionListAddressEntry:
                            //do nothing
                            break;
                        case Outlook.OlAddressEntryUserType.olSmtpAddressEntry:
                            email = recipient.Address;
                            break;
                        default:
                            //do nothing
                            break;
                    }

                    // Empty strings are added as well, so callers must filter them out themselves.
                    recipients.Add(email);
                }
            }

            return recipients;
        }

        #endregion

        #region Attachment Analyze

        /// <summary>
        /// Whether attachment is inline attachment
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public static bool IsInlineAttachment(
            Outlook.Attachment attachment)
        {
            //if attachment.Type == OlAttachmentType.olOLE
            //We'll treat it as an embedded attachment for first release.
            if (attachment.Type == Outlook.OlAttachmentType.olOLE)
            {
                // OLE attachments count as inline without reading any property.
                return true;
            }
            //Check whether the PR_ATTACH_CONTENT_ID is not null.
            //These properties only exist on an attachment that is 
            //embedded or linked to an item, not on an attachment of another type.
            //http://msdn.microsoft.com/en-us/library/bb446132.aspx
            string contentID = GetMAPIProperty(attachment,
                MapiProperty.PR_ATTACH_CONTENT_ID);
            // The MIME tag is read here but is only used in the final content-location check.
            string contentType = GetMAPIProperty(attachment,
                MapiProperty.PR_ATTACH_MIME_TAG);

            // GetMAPIProperty returns null when a read fails and empty when the value is null, so
            // IsNullOrEmpty treats both as having no content ID.
            if (!String.IsNullOrEmpty(contentID))
            {
                return true;
            }

            //Attachments referenced by the HTML body are inline attachment
            //http://msdn.microsoft.com/en-us/library/bb446116.aspx
            string attachFlags = GetMAPIProperty(attachment,
                MapiProperty.PR_ATTACH_FLAGS);

            // This compares the string form of the integer flags against "4" exactly. A flags
            // value with other bits also set, such as 5, does not match.
            if (attachFlags == "4")
            {
                return true;
            }

            //Check wheter there is alink to an attachment with the file:/// protocol. 
            string attachmentContentLocation = GetMAPIProperty(attachment,
                MapiProperty.PR_ATTACH_CONTENT_LOCATION);

            // A content location alone is not enough. The MIME tag must also be present for the
            // attachment to count as inline.
            if (!String.IsNullOrEmpty(attachmentContentLocation) &&
                !String.IsNullOrEmpty(contentType))
            {
                return true;
            }  

            // Reached only when none of the four checks matched.
            return false;
        }

        //http://msdn.microsoft.com/zh-cn/library/ff869564.aspx
        public static string GetMAPIProperty(Outlook.Attachment attachment,
            MapiProperty property)
        {
            try
            {
                // An unmapped enum value makes GetDaslPropertyTag throw ArgumentException. The
                // catch below turns that into a null result, just as it does for a failed read.
                string daslProp = GetDaslPropertyTag(property);
                object propertyValue = attachment.PropertyAccessor.GetProperty(daslProp);

                // There are three outcomes: the value's string form, empty for a null value, or
                // null on any exception. Callers must handle both empty and null.
                return propertyValue != null ? propertyValue.ToString() : String.Empty;
            }
            catch
            {
                return null;
            }
        }

        //http://msdn.microsoft.com/zh-cn/library/cc765571.aspx
        private static string GetDaslPropertyTag(MapiProperty property)
        {
            string prop = String.Empty;
            // Maps each of the seven listed MapiProperty values to a fixed DASL proptag string for
            // use with PropertyAccessor.GetProperty.
            switch (property)
            {
                case MapiProperty.PR_ATTACH_CONTENT_ID:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x3712001F";
                    break;
                case MapiProperty.PR_ATTACH_MIME_TAG:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x370E001E";
                    break;
                case MapiProperty.PR_ATTACH_FLAGS:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x37140003";
                    break;
                case MapiProperty.PR_ATTACH_CONTENT_LOCATION:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x3713001E";
                    break;
                case MapiProperty.PR_ATTACHMENT_HIDDEN:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
                    break;
                case MapiProperty.PR_ATTACHMENT_LINKID:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x7FFA0003";
                    break;
                case MapiProperty.PR_ATTACHMENT_FLAGS:
                    prop = "http://schemas.microsoft.com/mapi/proptag/0x7FFD0003";
                    break;
                default:
                    // Any other enum value ends here. GetMAPIProperty catches this exception, so
                    // callers never see it.
                    throw new ArgumentException("property");
            }
            return prop;
        }
        #endregion
    }
}
