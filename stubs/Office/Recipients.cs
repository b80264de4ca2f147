// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): recipients and the address book they resolve against
// (Exchange users and distribution lists, SMTP addresses), attachments, and MAPI properties read by schema name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class Recipients : OutlookCollection<Recipient>
    {
        private readonly OutlookItem item;

        internal Recipients(OutlookItem item)
        {
            this.item = item;
        }

        /// <summary>A To recipient for the name or address, not yet resolved.</summary>
        public Recipient Add(string Name)
        {
            Recipient recipient = new Recipient(item.Session, Name, Name, (int)OlMailRecipientType.olTo);
            AddMember(recipient);
            return recipient;
        }

        /// <summary>Resolves every recipient; true when all resolved.</summary>
        public bool ResolveAll()
        {
            bool all = true;
            foreach (Recipient recipient in this)
            {
                all &= recipient.Resolve();
            }
            return all;
        }

        internal string NamesOf(OlMailRecipientType type)
        {
            List<string> names = new List<string>();
            foreach (Recipient recipient in this)
            {
                if (recipient.Type == (int)type)
                {
                    names.Add(recipient.Name);
                }
            }
            return string.Join("; ", names.ToArray());
        }
    }

    public class Recipient
    {
        private readonly NameSpace session;
        private readonly string address;

        internal Recipient(NameSpace session, string name, string address, int type)
        {
            this.session = session;
            this.address = address;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        /// <summary>The resolved entry's address (an Exchange address for Exchange entries), else the text given.</summary>
        public string Address
        {
            get { return AddressEntry != null ? AddressEntry.Address : address; }
        }

        public AddressEntry AddressEntry { get; private set; }
        public bool Resolved { get; private set; }

        /// <summary>An OlMailRecipientType value: 1 To, 2 CC, 3 BCC.</summary>
        public int Type { get; set; }

        /// <summary>
        /// Looks the text up in the global address list (by address, primary SMTP address or name); failing that, text
        /// holding an "@" resolves to an SMTP entry. Anything else stays unresolved.
        /// </summary>
        public bool Resolve()
        {
            foreach (AddressEntry entry in session.GetGlobalAddressList().AddressEntries)
            {
                if (entry.Matches(address) || entry.Matches(Name))
                {
                    AddressEntry = entry;
                    break;
                }
            }
            if (AddressEntry == null && address.Contains("@"))
            {
                AddressEntry = new AddressEntry(OlAddressEntryUserType.olSmtpAddressEntry, Name, address);
            }
            if (AddressEntry != null)
            {
                Name = AddressEntry.Name;
            }
            Resolved = AddressEntry != null;
            return Resolved;
        }
    }

    public class AddressList
    {
        private readonly AddressEntries addressEntries = new AddressEntries();

        internal AddressList()
        {
        }

        public AddressEntries AddressEntries
        {
            get { return addressEntries; }
        }
    }

    public class AddressEntries : OutlookCollection<AddressEntry>
    {
        internal AddressEntries()
        {
        }

        protected override string KeyOf(AddressEntry member)
        {
            return member.Name;
        }

        /// <summary>Puts an entry (an ExchangeUser, ExchangeDistributionList or other AddressEntry) into the address book.</summary>
        public AddressEntry Add(AddressEntry Entry)
        {
            AddMember(Entry);
            return Entry;
        }
    }

    public class AddressEntry
    {
        public AddressEntry(OlAddressEntryUserType userType, string name, string address)
        {
            AddressEntryUserType = userType;
            Name = name;
            Address = address;
        }

        public OlAddressEntryUserType AddressEntryUserType { get; private set; }
        public string Name { get; private set; }

        /// <summary>The Exchange (X.500) address of an Exchange entry; the e-mail address of others.</summary>
        public string Address { get; private set; }

        /// <summary>The Exchange user of this entry; null for any other entry.</summary>
        public ExchangeUser GetExchangeUser()
        {
            return this as ExchangeUser;
        }

        /// <summary>The distribution list of this entry; null for any other entry.</summary>
        public ExchangeDistributionList GetExchangeDistributionList()
        {
            return this as ExchangeDistributionList;
        }

        internal virtual string SmtpAddress
        {
            get { return Address; }
        }

        internal bool Matches(string text)
        {
            return !string.IsNullOrEmpty(text) && (string.Equals(text, Address, StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, SmtpAddress, StringComparison.OrdinalIgnoreCase) || string.Equals(text, Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class ExchangeUser : AddressEntry
    {
        public ExchangeUser(string name, string address, string primarySmtpAddress)
            : base(OlAddressEntryUserType.olExchangeUserAddressEntry, name, address)
        {
            PrimarySmtpAddress = primarySmtpAddress;
        }

        public string PrimarySmtpAddress { get; private set; }

        internal override string SmtpAddress
        {
            get { return PrimarySmtpAddress; }
        }
    }

    public class ExchangeDistributionList : AddressEntry
    {
        public ExchangeDistributionList(string name, string address, string primarySmtpAddress)
            : base(OlAddressEntryUserType.olExchangeDistributionListAddressEntry, name, address)
        {
            PrimarySmtpAddress = primarySmtpAddress;
        }

        public string PrimarySmtpAddress { get; private set; }

        internal override string SmtpAddress
        {
            get { return PrimarySmtpAddress; }
        }
    }

    public class Attachments : OutlookCollection<Attachment>
    {
        private readonly OutlookItem item;

        internal Attachments(OutlookItem item)
        {
            this.item = item;
        }

        /// <summary>Attaches a file (Source a path) or an item (Source an item, embedded). Position is not kept.</summary>
        public Attachment Add(object Source, [Optional] object Type, [Optional] object Position, [Optional] object DisplayName)
        {
            OutlookItem embedded = Source as OutlookItem;
            Attachment attachment;
            if (embedded != null)
            {
                attachment = new Attachment(item, OlAttachmentType.olEmbeddeditem, null, embedded.Subject, null, embedded);
            }
            else
            {
                string path = (string)Source;
                attachment = new Attachment(item, OlAttachmentType.olByValue, System.IO.Path.GetFileName(path), System.IO.Path.GetFileName(path), File.ReadAllBytes(path), null);
            }
            if (DisplayName is string)
            {
                attachment.DisplayName = (string)DisplayName;
            }
            AddMember(attachment);
            return attachment;
        }

        public void Remove(int Index)
        {
            RemoveMember(this[Index]);
        }
    }

    public class Attachment
    {
        private readonly OutlookItem parent;
        private readonly byte[] data;
        private readonly PropertyAccessor propertyAccessor = new PropertyAccessor();

        /// <summary>A file attachment holds data; an embedded one holds the item.</summary>
        internal Attachment(OutlookItem parent, OlAttachmentType type, string fileName, string displayName, byte[] data, OutlookItem item)
        {
            this.parent = parent;
            this.data = data;
            Type = type;
            FileName = fileName;
            DisplayName = displayName;
            Item = item;
        }

        public OlAttachmentType Type { get; private set; }
        public string FileName { get; private set; }
        public string DisplayName { get; set; }

        internal OutlookItem Item { get; private set; }

        internal byte[] Data
        {
            get { return data; }
        }

        public PropertyAccessor PropertyAccessor
        {
            get { return propertyAccessor; }
        }

        /// <summary>Writes the file's content, or an embedded item in the stand-in's format.</summary>
        public void SaveAsFile(string Path)
        {
            if (Item != null)
            {
                MailFormat.Write(Item, Path);
            }
            else
            {
                File.WriteAllBytes(Path, data ?? new byte[0]);
            }
        }

        public void Delete()
        {
            parent.Attachments.RemoveMember(this);
        }
    }

    /// <summary>MAPI properties of an item or attachment, by their proptag schema names; an unknown one throws.</summary>
    public class PropertyAccessor
    {
        internal const string SearchKey = "http://schemas.microsoft.com/mapi/proptag/0x300B0102";
        internal const string AttachContentId = "http://schemas.microsoft.com/mapi/proptag/0x3712001F";
        internal const string AttachMimeTag = "http://schemas.microsoft.com/mapi/proptag/0x370E001E";
        internal const string AttachFlags = "http://schemas.microsoft.com/mapi/proptag/0x37140003";
        internal const string AttachContentLocation = "http://schemas.microsoft.com/mapi/proptag/0x3713001E";

        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal PropertyAccessor()
        {
        }

        public object GetProperty(string SchemaName)
        {
            object value = Find(SchemaName);
            if (value == null)
            {
                throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
            }
            return value;
        }

        /// <summary>The bytes as upper-case hexadecimal text.</summary>
        public string BinaryToString(object Value)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in (byte[])Value)
            {
                text.Append(b.ToString("X2"));
            }
            return text.ToString();
        }

        internal object Find(string schemaName)
        {
            object value;
            values.TryGetValue(schemaName, out value);
            return value;
        }

        internal void Set(string schemaName, object value)
        {
            values[schemaName] = value;
        }
    }
}
