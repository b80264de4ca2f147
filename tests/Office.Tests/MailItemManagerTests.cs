/*
 * Exercises MailItemManager against Outlook Application objects whose Inbox is filled from .eml
 * texts through Mailbox.With, or that start empty when built with a null folder. Each fact builds
 * its own Application, so no state crosses between tests. The cases cover reading the sender
 * address of SMTP and Exchange senders, mapping resolved and unresolved recipients to addresses,
 * filtering a selection down to mail items, and telling inline attachments from ordinary ones
 * through MAPI properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.Office.Tests
{
    public class MailItemManagerTests
    {
        /// <summary>
        /// A plain SMTP message with no Exchange header, so its sender type is expected to be SMTP
        /// and GetSenderEmailAddress returns the From address unchanged.
        /// </summary>
        const string SmtpMail = "From: Ann Example <ann@example.test>\nTo: bob@contoso.test\nSubject: From outside\n\nHello\n";
        /// <summary>
        /// The X-Outlook-Sender-Address header gives this message an Exchange distinguished name as
        /// sender address, so the sender type reads EX and the SMTP address of the From line has to
        /// be recovered by resolving that name.
        /// </summary>
        const string ExchangeMail = "From: Bob Builder <bob@contoso.test>\n" +
            "X-Outlook-Sender-Address: /o=Contoso/ou=Exchange Administrative Group/cn=Recipients/cn=bob\n" +
            "To: ann@example.test\nSubject: From inside\n\nHi\n";

        [Fact]
        public void SenderAddressIsTheSmtpAddressForBothSmtpAndExchangeSenders()
        {
            // Messages land in the Inbox in argument order, and Items is 1-based, so index 1 is
            // the SMTP mail and index 2 the Exchange one.
            Application outlook = Mailbox.With(SmtpMail, ExchangeMail);
            MailItem smtp = Mailbox.Inbox(outlook, 1);
            MailItem exchange = Mailbox.Inbox(outlook, 2);

            Assert.Equal("SMTP", smtp.SenderEmailType);
            Assert.Equal("ann@example.test", MailItemManager.GetSenderEmailAddress(smtp));
            Assert.Equal("EX", exchange.SenderEmailType);
            // SenderEmailAddress itself stays the distinguished name; only GetSenderEmailAddress
            // turns it into the SMTP address.
            Assert.StartsWith("/o=Contoso", exchange.SenderEmailAddress);
            Assert.Equal("bob@contoso.test", MailItemManager.GetSenderEmailAddress(exchange));
            // The mail created to resolve the Exchange address is never saved anywhere.
            Assert.Equal(0, outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts).Items.Count);
        }

        [Fact]
        public void ExchangeSenderOutsideTheAddressBookCannotBeResolvedAndUnsentMailHasNoSender()
        {
            // A null folder gives an Application with empty default folders, and a newly created
            // item has no sender yet.
            Application outlook = new Application(null);
            MailItem mail = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            // An unsent mail with no sender yields an empty string rather than an exception.
            Assert.Equal(string.Empty, MailItemManager.GetSenderEmailAddress(mail));

            // Type EX with a distinguished name that no address book entry holds makes resolution
            // fail, and GetSenderEmailAddress reports that as a plain System.Exception with the
            // message checked below.
            mail.SenderEmailType = "EX";
            mail.SenderEmailAddress = "/o=Contoso/cn=Recipients/cn=gone";
            System.Exception error = Assert.Throws<System.Exception>(() => MailItemManager.GetSenderEmailAddress(mail));
            Assert.Equal("Cannot resolve recipient.", error.Message);
        }

        [Fact]
        public void RecipientAddressesFollowTheAddressEntryTypeAndSkipUnresolvedOnes()
        {
            Application outlook = new Application(null);
            AddressEntries book = outlook.Session.GetGlobalAddressList().AddressEntries;
            // The book gets one Exchange user, one distribution list, one Outlook contact and one
            // LDAP entry, so each address entry type is met once.
            book.Add(new ExchangeUser("Bob Builder", "/o=Contoso/cn=Recipients/cn=bob", "bob@contoso.test"));
            book.Add(new ExchangeDistributionList("Sales Team", "/o=Contoso/cn=Recipients/cn=sales", "sales@contoso.test"));
            book.Add(new AddressEntry(OlAddressEntryUserType.olOutlookContactAddressEntry, "Carol Contact", "carol@home.test"));
            book.Add(new AddressEntry(OlAddressEntryUserType.olLdapAddressEntry, "Lee Directory", "lee@ldap.test"));
            MailItem mail = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            // Six names: an address matching the Exchange user, the list name, an address found in
            // no entry, a name matching nothing, the contact and the LDAP entry.
            foreach (string name in new[] { "bob@contoso.test", "Sales Team", "dave@example.test", "Nobody", "Carol Contact", "Lee Directory" })
            {
                mail.Recipients.Add(name);
            }
            // ResolveAll returns false because one name cannot be resolved, while the other
            // recipients keep their resolution.
            Assert.False(mail.Recipients.ResolveAll());

            List<string> addresses = MailItemManager.GetMailRecipients(mail);

            // Traced: the user and the list give their SMTP addresses, the bare address gives
            // itself, the contact gives its name, the unresolved name is skipped and the LDAP
            // entry gives an empty string, so six recipients yield five entries.
            Assert.Equal(new[] { "bob@contoso.test", "sales@contoso.test", "dave@example.test", "Carol Contact", "" }, addresses);
        }

        [Fact]
        public void SelectionYieldsOnlyTheMailItems()
        {
            Application outlook = Mailbox.With(SmtpMail,
                "From: ann@example.test\nX-Outlook-Message-Class: IPM.Schedule.Meeting.Request\nSubject: Meet\n\nAt noon\n");
            Explorer explorer = outlook.ActiveExplorer();
            // Both Inbox items go into the selection; the second is a meeting request by its
            // message class.
            foreach (object item in explorer.CurrentFolder.Items)
            {
                explorer.AddToSelection(item);
            }

            List<MailItem> mails = MailItemManager.GetMailItemFromSelection(explorer.Selection);

            // The selection still holds both items; only the returned list drops the meeting
            // request.
            Assert.Equal(2, explorer.Selection.Count);
            Assert.Equal("From outside", Assert.Single(mails).Subject);
        }

        [Fact]
        public void InlineAttachmentsAreOleOnesAndThoseTheBodyRefersTo()
        {
            // The logo sits in a multipart/related part whose Content-ID the HTML body refers to
            // by cid:, while the PDF is an ordinary part with Content-Disposition attachment.
            Application outlook = Mailbox.With("From: ann@example.test\nSubject: Report\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"outer\"\n\n--outer\n" +
                "Content-Type: multipart/related; boundary=\"inner\"\n\n--inner\nContent-Type: text/html\n\n" +
                "<p><img src=\"cid:logo@example.test\"></p>\n--inner\nContent-Type: image/png\nContent-ID: <logo@example.test>\n" +
                "Content-Transfer-Encoding: base64\n\niVBORw0KGgo=\n--inner--\n--outer\n" +
                "Content-Type: application/pdf; name=\"report.pdf\"\nContent-Disposition: attachment; filename=\"report.pdf\"\n" +
                "Content-Transfer-Encoding: base64\n\nJVBERi0xLjQK\n--outer--\n");
            MailItem mail = Mailbox.Inbox(outlook, 1);
            Attachment logo = mail.Attachments[1];
            Attachment report = mail.Attachments[2];

            // The logo counts as inline because the body refers to its content id; the report is
            // neither an OLE attachment nor referenced.
            Assert.True(MailItemManager.IsInlineAttachment(logo));
            Assert.False(MailItemManager.IsInlineAttachment(report));
            // GetMAPIProperty gives the MIME tag taken from the part's headers, and null for a
            // property the attachment does not carry.
            Assert.Equal("application/pdf", MailItemManager.GetMAPIProperty(report, MapiProperty.PR_ATTACH_MIME_TAG));
            Assert.Null(MailItemManager.GetMAPIProperty(report, MapiProperty.PR_ATTACHMENT_HIDDEN));
        }
    }
}
