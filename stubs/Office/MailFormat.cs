// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the stand-in's item file format, a MIME message as in
// .eml files (read and written with MimeKit). Besides the usual headers it reads and writes:
//   X-Outlook-Message-Class   the item's message class (IPM.Note when absent)
//   X-Outlook-Sender-Address  the Exchange address of a sender whose SenderEmailType is "EX"; on reading, the
//                             sender (From name and SMTP address) joins the global address list as an Exchange user
//   Keywords, X-Message-Flag  categories and flag request
// Attachments are the message's non-body parts; an attached message (message/rfc822) is an embedded item.
using System;
using System.IO;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    internal static class MailFormat
    {
        private const string ClassHeader = "X-Outlook-Message-Class";
        private const string SenderHeader = "X-Outlook-Sender-Address";
        private const string FlagHeader = "X-Message-Flag";

        internal static OutlookItem Read(NameSpace session, string path)
        {
            return FromMime(session, MimeMessage.Load(path));
        }

        internal static void Write(OutlookItem item, string path)
        {
            ToMime(item).WriteTo(path);
        }

        private static OutlookItem FromMime(NameSpace session, MimeMessage message)
        {
            OutlookItem item = OutlookItem.Create(message.Headers[ClassHeader] ?? "IPM.Note", session.Application);
            item.Subject = message.Subject;
            if (message.Headers.Contains(HeaderId.Date))
            {
                item.SentOn = message.Date.LocalDateTime;
            }
            MailboxAddress from = null;
            foreach (MailboxAddress mailbox in message.From.Mailboxes)
            {
                from = from ?? mailbox;
            }
            string exchangeAddress = message.Headers[SenderHeader];
            if (from != null)
            {
                item.SenderName = string.IsNullOrEmpty(from.Name) ? from.Address : from.Name;
                item.SenderEmailType = exchangeAddress != null ? "EX" : "SMTP";
                item.SenderEmailAddress = exchangeAddress ?? from.Address;
                AddressEntries book = session.GetGlobalAddressList().AddressEntries;
                if (exchangeAddress != null && from.Address.Contains("@") && !Known(book, exchangeAddress))
                {
                    // Outlook's global address list comes from the Exchange server and does not
                    // grow when an item is read; here an unknown Exchange sender with an SMTP
                    // address is added to it.
                    book.Add(new ExchangeUser(item.SenderName, exchangeAddress, from.Address));
                }
            }
            AddRecipients(item, message.To, OlMailRecipientType.olTo);
            AddRecipients(item, message.Cc, OlMailRecipientType.olCC);
            AddRecipients(item, message.Bcc, OlMailRecipientType.olBCC);
            item.Importance = message.Importance == MessageImportance.High ? OlImportance.olImportanceHigh
                : message.Importance == MessageImportance.Low ? OlImportance.olImportanceLow : OlImportance.olImportanceNormal;
            item.Categories = message.Headers[HeaderId.Keywords];
            item.FlagRequest = message.Headers[FlagHeader];
            item.Body = message.TextBody;
            item.HTMLBody = message.HtmlBody;
            if (message.MessageId != null)
            {
                // Outlook keeps its own binary search key for an item; here the key becomes the
                // UTF-8 bytes of the Message-ID, so items read from files of one message share it.
                item.PropertyAccessor.Set(PropertyAccessor.SearchKey, System.Text.Encoding.UTF8.GetBytes(message.MessageId));
            }
            foreach (MimeEntity entity in message.BodyParts)
            {
                AddAttachment(session, item, entity);
            }
            return item;
        }

        private static bool Known(AddressEntries book, string address)
        {
            foreach (AddressEntry entry in book)
            {
                if (entry.Matches(address))
                {
                    return true;
                }
            }
            return false;
        }

        private static void AddRecipients(OutlookItem item, InternetAddressList addresses, OlMailRecipientType type)
        {
            foreach (MailboxAddress mailbox in addresses.Mailboxes)
            {
                Recipient recipient = new Recipient(item.Session, string.IsNullOrEmpty(mailbox.Name) ? mailbox.Address : mailbox.Name, mailbox.Address, (int)type);
                item.Recipients.AddMember(recipient);
                recipient.Resolve();
            }
        }

        private static void AddAttachment(NameSpace session, OutlookItem item, MimeEntity entity)
        {
            MessagePart embedded = entity as MessagePart;
            MimePart part = entity as MimePart;
            TextPart text = entity as TextPart;
            if (embedded != null)
            {
                OutlookItem inner = FromMime(session, embedded.Message);
                item.Attachments.AddMember(new Attachment(item, OlAttachmentType.olEmbeddeditem, null, inner.Subject, null, inner));
            }
            else if (part != null && (part.IsAttachment || text == null || !(text.IsPlain || text.IsHtml)))
            {
                MemoryStream data = new MemoryStream();
                part.Content.DecodeTo(data);
                string name = part.FileName ?? part.ContentId ?? "attachment";
                Attachment attachment = new Attachment(item, OlAttachmentType.olByValue, part.FileName, name, data.ToArray(), null);
                attachment.PropertyAccessor.Set(PropertyAccessor.AttachMimeTag, part.ContentType.MimeType);
                // 4 (ATT_MHTML_REF): the HTML body refers to the part by its content id.
                attachment.PropertyAccessor.Set(PropertyAccessor.AttachFlags, part.ContentId != null && item.HTMLBody != null
                    && item.HTMLBody.IndexOf("cid:" + part.ContentId, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                if (part.ContentId != null)
                {
                    attachment.PropertyAccessor.Set(PropertyAccessor.AttachContentId, part.ContentId);
                }
                if (part.ContentLocation != null)
                {
                    attachment.PropertyAccessor.Set(PropertyAccessor.AttachContentLocation, part.ContentLocation.ToString());
                }
                item.Attachments.AddMember(attachment);
            }
        }

        private static MimeMessage ToMime(OutlookItem item)
        {
            MimeMessage message = new MimeMessage();
            message.Headers.Add(ClassHeader, item.MessageClass);
            message.Subject = item.Subject ?? string.Empty;
            if (item.SentOn != OutlookItem.Never)
            {
                message.Date = item.SentOn;
            }
            else
            {
                message.Headers.Remove(HeaderId.Date);
            }
            if (item.SenderEmailAddress != null)
            {
                string address = item.SenderEmailAddress;
                if (item.SenderEmailType == "EX")
                {
                    message.Headers.Add(SenderHeader, address);
                    foreach (AddressEntry entry in item.Session.GetGlobalAddressList().AddressEntries)
                    {
                        address = entry.Matches(item.SenderEmailAddress) ? entry.SmtpAddress : address;
                    }
                }
                message.From.Add(new MailboxAddress(item.SenderName, address));
            }
            foreach (Recipient recipient in item.Recipients)
            {
                string address = recipient.AddressEntry != null ? recipient.AddressEntry.SmtpAddress : recipient.Address;
                InternetAddressList list = recipient.Type == (int)OlMailRecipientType.olCC ? message.Cc
                    : recipient.Type == (int)OlMailRecipientType.olBCC ? message.Bcc : message.To;
                list.Add(new MailboxAddress(recipient.Name, address));
            }
            message.Importance = item.Importance == OlImportance.olImportanceHigh ? MessageImportance.High
                : item.Importance == OlImportance.olImportanceLow ? MessageImportance.Low : MessageImportance.Normal;
            if (!string.IsNullOrEmpty(item.Categories))
            {
                message.Headers.Add(HeaderId.Keywords, item.Categories);
            }
            if (!string.IsNullOrEmpty(item.FlagRequest))
            {
                message.Headers.Add(FlagHeader, item.FlagRequest);
            }
            BodyBuilder body = new BodyBuilder { TextBody = item.Body, HtmlBody = item.HTMLBody };
            foreach (Attachment attachment in item.Attachments)
            {
                if (attachment.Item != null)
                {
                    body.Attachments.Add(new MessagePart { Message = ToMime(attachment.Item) });
                    continue;
                }
                string mimeTag = attachment.PropertyAccessor.Find(PropertyAccessor.AttachMimeTag) as string;
                string name = attachment.FileName ?? attachment.DisplayName;
                byte[] data = attachment.Data ?? new byte[0];
                MimeEntity part = mimeTag != null ? body.Attachments.Add(name, data, ContentType.Parse(mimeTag)) : body.Attachments.Add(name, data);
                part.ContentId = attachment.PropertyAccessor.Find(PropertyAccessor.AttachContentId) as string;
            }
            message.Body = body.ToMessageBody();
            return message;
        }
    }
}
