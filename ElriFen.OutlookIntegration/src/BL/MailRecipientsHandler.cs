/*
 * Copies the resolved recipients of an Outlook mail into model Recipient objects with name, type
 * and e-mail address, releasing each COM recipient and the collection as it goes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.BL
{
    public class MailRecipientsHandler
    {
        public MailRecipientsHandler()
        { }

        /// <summary>
        /// Returns null for a null mail. Otherwise it returns a list that may be partial: an error
        /// on one recipient skips only that recipient, while an error in the loop itself ends it
        /// and returns the recipients copied so far.
        /// </summary>
        private static List<Recipient> GetRecipients(MailItem mailItem)
        {
            List<Recipient> retVal = null;
            if (mailItem != null)
            {
                Microsoft.Office.Interop.Outlook.Recipients recipients = mailItem.Recipients;
                try
                {
                    retVal = new List<Recipient>();
                    // Outlook collections start at index 1, so the loop runs from 1 to Count
                    // inclusive.
                    for (int i = 1; i <= recipients.Count; i++)
                    {
                        Microsoft.Office.Interop.Outlook.Recipient recipient = recipients[i];
                        if (recipient != null)
                        {
                            // Unresolved recipients are not copied, but they are still released
                            // below.
                            if (recipient.Resolved == true)
                            {
                                try
                                {
                                    Recipient copyRecipient = new Recipient();
                                    copyRecipient.Name = recipient.Name;
                                    // The Outlook recipient type is cast directly, so
                                    // RecipientTypes relies on having the same numeric values.
                                    copyRecipient.RecipientType = (RecipientTypes)recipient.Type;
                                    // Exchange users and lists use their primary SMTP address,
                                    // contact entries use the display name, and SMTP and other
                                    // entries use Address. Any other user type is still added,
                                    // with Email left unset.
                                    switch (recipient.AddressEntry.AddressEntryUserType)
                                    {
                                        case OlAddressEntryUserType.olExchangeUserAddressEntry:
                                            copyRecipient.Email = recipient.AddressEntry.GetExchangeUser().PrimarySmtpAddress;
                                            break;
                                        case OlAddressEntryUserType.olExchangeDistributionListAddressEntry:
                                            copyRecipient.Email = recipient.AddressEntry.GetExchangeDistributionList().PrimarySmtpAddress;
                                            break;
                                        case OlAddressEntryUserType.olOutlookContactAddressEntry:
                                            copyRecipient.Email = recipient.Name;
                                            break;
                                        case OlAddressEntryUserType.olSmtpAddressEntry:
                                            copyRecipient.Email = recipient.Address;
                                            break;
                                        case OlAddressEntryUserType.olOtherAddressEntry:
                                            copyRecipient.Email = recipient.Address;
                                            break;
                                    }

                                    retVal.Add(copyRecipient);
                                }
                                catch (System.Exception)
                                { }
                            }
                            // Every non-null recipient is released after use, whether it was
                            // copied or not.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(recipient);
                            recipient = null;
                        }
                    }
                }
                catch (System.Exception)
                {}
                finally
                {
                    // The collection is released in finally, even after a swallowed error.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(recipients);
                    recipients = null;
                }
            }
            return retVal;
        }
    }
}
