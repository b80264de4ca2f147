/*
 * Turns Outlook item data into plain strings: importance into localized text, date-times into UTC
 * timestamps, senders into e-mail addresses and a flag request into text. The two sender lookups
 * follow one path. With no address type, they fall back to the sending account or the stored
 * address. One resource-named type returns the stored address as is, and "EX" senders are resolved
 * through a temporary draft's recipient list to the directory user's primary SMTP address. COM
 * objects taken along that path are released in the finally block whether or not resolution
 * succeeds.
 */
using System;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using System.Web;


namespace ElriFen.OutlookIntegration.BL
{
    public class ItemHandlerUtility
    {

        /// <summary>
        /// Maps each of the three known importance levels to a resource text; any other value gets
        /// the same text as normal importance.
        /// </summary>
        public static string GetImportanceString(OlImportance olImportance)
        {
            switch (olImportance)
            {
                case OlImportance.olImportanceHigh:
                    return LocalizedStrings.GetResourceText08();
                case OlImportance.olImportanceNormal:
                    return LocalizedStrings.GetResourceText10();
                case OlImportance.olImportanceLow:
                    return LocalizedStrings.GetResourceText09();
                default:
                    return LocalizedStrings.GetResourceText10();
            }
        }

        /// <summary>
        /// Converts to UTC before formatting, so a Local value of 14:30:05 at UTC+02:00 becomes
        /// 12:30:05 followed by a literal Z. A value already marked Utc is left as is, and an
        /// Unspecified value is treated as local.
        /// </summary>
        public static string FormatDateTimeValue(DateTime dateTime)
        {
            return dateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        /// <summary>
        /// Returns an empty string rather than null on every path. This includes sender types that
        /// match no branch and any failure while resolving an "EX" address.
        /// </summary>
        public static string GetSenderEmailAddess(MailItem mailItem)
        {
            string senderEmail = string.Empty;
            // With no address type, the SMTP address of the sending account is preferred; the
            // stored sender address is used only when no account is set.
            if (mailItem.SenderEmailType == null)
            {
                senderEmail = mailItem.SendUsingAccount == null ? mailItem.SenderEmailAddress : mailItem.SendUsingAccount.SmtpAddress;
            }
            else if (mailItem.SenderEmailType.Equals(StringResources2.GetString(-565551370)))
            {
                senderEmail = mailItem.SenderEmailAddress;
            }
            else if (mailItem.SenderEmailType.Equals("EX"))
            {
                _MailItem newMailItem = null;
                Recipients oRecipients = null;
                Microsoft.Office.Interop.Outlook.Recipient oRecip = null;
                AddressEntry oEntry = null;
                ExchangeUser oUser = null;
                //Creating a dummy MailItem to get email address
                try
                {
                    // The sender address is added as a recipient on a throwaway draft so Outlook
                    // can resolve it. GetExchangeUser yields null for entries that are not
                    // Exchange users, which makes the next line throw. The empty catch then leaves
                    // the result empty.
                    newMailItem = mailItem.Application.CreateItem(OlItemType.olMailItem) as _MailItem;
                    oRecipients = newMailItem.Recipients;
                    oRecip = oRecipients.Add(mailItem.SenderEmailAddress);
                    // Resolution must happen before AddressEntry is read, so the entry comes from
                    // the address book rather than from the unresolved recipient text.
                    oRecipients.ResolveAll();
                    oEntry = oRecip.AddressEntry;
                    oUser = oEntry.GetExchangeUser();
                    senderEmail = oUser.PrimarySmtpAddress;
                }
                catch { }
                finally
                {
                    // Release order is directory user, address entry, recipient, then collection,
                    // then draft, innermost first, so each COM reference is dropped before the
                    // object that handed it out; the draft is never saved or shown.
                    if (oUser != null && System.Runtime.InteropServices.Marshal.IsComObject(oUser))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oUser);
                    }
                    if (oEntry != null && System.Runtime.InteropServices.Marshal.IsComObject(oEntry))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oEntry);
                    }
                    if (oRecip != null && System.Runtime.InteropServices.Marshal.IsComObject(oRecip))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecip);
                        oRecip = null;
                    }
                    if (oRecipients != null && System.Runtime.InteropServices.Marshal.IsComObject(oRecipients))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecipients);
                        oRecipients = null;
                    }
                    if (newMailItem != null && System.Runtime.InteropServices.Marshal.IsComObject(newMailItem))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(newMailItem);
                        newMailItem = null;
                    }
                }
            }

            return senderEmail ?? string.Empty;
        }

        /// <summary>
        /// Does the same lookup as the MailItem overload, but every member access on the item is
        /// bound at runtime, so any item exposing these properties can be passed. SenderEmailType
        /// is read outside the try, so an item lacking it makes the call throw to the caller.
        /// </summary>
        public static string GetSenderEmailAddess(dynamic outlookItem)
        {
            string senderEmail = string.Empty;
            if (outlookItem.SenderEmailType == null)
            {
                if (outlookItem.SendUsingAccount != null)
                    senderEmail = outlookItem.SendUsingAccount.SmtpAddress;
                else
                    senderEmail = outlookItem.SenderEmailAddress;
            }
            else if (outlookItem.SenderEmailType.Equals(StringResources2.GetString(-565551370)))
            {
                senderEmail = outlookItem.SenderEmailAddress;
            }
            else if (outlookItem.SenderEmailType.Equals("EX"))
            {
                _MailItem newMailItem = null;
                Recipients oRecipients = null;
                Microsoft.Office.Interop.Outlook.Recipient oRecip = null;
                AddressEntry oEntry = null;
                ExchangeUser oUser = null;
                //Creating a dummy  to get email address
                try
                {
                    // CreateItem's result is dynamic here. If it is not a _MailItem, the as cast
                    // yields null, the next line fails, and the empty catch absorbs the failure.
                    newMailItem = outlookItem.Application.CreateItem(OlItemType.olMailItem) as _MailItem;
                    oRecipients = newMailItem.Recipients;
                    oRecip = oRecipients.Add(outlookItem.SenderEmailAddress);
                    oRecipients.ResolveAll();
                    oEntry = oRecip.AddressEntry;
                    oUser = oEntry.GetExchangeUser();
                    senderEmail = oUser.PrimarySmtpAddress;
                }
                catch { }
                finally
                {
                    if (oUser != null && System.Runtime.InteropServices.Marshal.IsComObject(oUser))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oUser);
                    }
                    if (oEntry != null && System.Runtime.InteropServices.Marshal.IsComObject(oEntry))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oEntry);
                    }
                    if (oRecip != null && System.Runtime.InteropServices.Marshal.IsComObject(oRecip))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecip);
                        oRecip = null;
                    }
                    if (oRecipients != null && System.Runtime.InteropServices.Marshal.IsComObject(oRecipients))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecipients);
                        oRecipients = null;
                    }
                    if (newMailItem != null && System.Runtime.InteropServices.Marshal.IsComObject(newMailItem))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(newMailItem);
                        newMailItem = null;
                    }
                }
            }
            return senderEmail ?? string.Empty;
        }

        /// <summary>
        /// Returns the item's flag request text. The result is an empty string when the late-bound
        /// read and the reflection fallback both throw.
        /// </summary>
        public static string GetFlagRequest(dynamic outlookItem)
        {
            string result = string.Empty;
            try
            {
                result = outlookItem.FlagRequest;
            }
            catch
            {
                // Runs only when the late-bound FlagRequest read throws. Reflection reads a
                // property from the item, then calls a method on that object with one string
                // argument.
                try
                {
                    object itemObject = outlookItem;
                    object accessor = itemObject.GetType().InvokeMember(StringResources2.GetString(-565552724),
                        System.Reflection.BindingFlags.GetProperty,
                        null, itemObject, null);
                    object propertyValue = accessor.GetType().InvokeMember(StringResources2.GetString(-565552706),
                        System.Reflection.BindingFlags.InvokeMethod,
                        null, accessor, new object[] { StringResources2.GetString(-565552681) });
                    // A null value becomes an empty string; any other value is turned into text
                    // with ToString.
                    result = propertyValue != null ? propertyValue.ToString() : string.Empty;
                }
                catch { }
            }

            return result;
        }
    }
}
