// Stand-in for SharePoint's fields and content types: SPField and its Text/Note/Choice kinds, SPFieldCollection,
// SPContentType, SPContentTypeId (hex ids; a child id starts with its parent's) and the built-in ids.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// The numbers match SharePoint's, but kinds such as Lookup (7), Currency (10) and URL (11) are
    /// left out.
    /// </summary>
    public enum SPFieldType
    {
        Invalid = 0,
        Integer = 1,
        Text = 2,
        Note = 3,
        DateTime = 4,
        Counter = 5,
        Choice = 6,
        Boolean = 8,
        Number = 9,
        Computed = 12,
        File = 18,
        Attachments = 19,
        User = 20,
        ContentTypeId = 25
    }

    public class SPField
    {
        internal SPField(SPList list, string internalName, string title, SPFieldType type)
        {
            ParentList = list;
            InternalName = internalName;
            Title = title;
            Type = type;
        }

        public SPList ParentList { get; private set; }

        public string InternalName { get; private set; }

        public string Title { get; set; }

        public SPFieldType Type { get; private set; }

        public string TypeAsString
        {
            get { return Type.ToString(); }
        }

        public bool Required { get; set; }

        public bool Hidden { get; set; }

        public bool ReadOnlyField { get; set; }

        /// <summary>
        /// This stub has an empty body, so changes to a field take effect at once without being
        /// saved; SharePoint's Update writes the changes to the content database.
        /// </summary>
        public void Update()
        {
        }

        internal static SPField Create(SPList list, string internalName, string title, SPFieldType type)
        {
            switch (type)
            {
                case SPFieldType.Text:
                    return new SPFieldText(list, internalName, title);
                case SPFieldType.Note:
                    return new SPFieldMultiLineText(list, internalName, title);
                case SPFieldType.Choice:
                    return new SPFieldChoice(list, internalName, title);
                default:
                    return new SPField(list, internalName, title, type);
            }
        }
    }

    public class SPFieldText : SPField
    {
        internal SPFieldText(SPList list, string internalName, string title)
            : base(list, internalName, title, SPFieldType.Text)
        {
            MaxLength = 255;
        }

        public int MaxLength { get; set; }
    }

    public class SPFieldMultiLineText : SPField
    {
        internal SPFieldMultiLineText(SPList list, string internalName, string title)
            : base(list, internalName, title, SPFieldType.Note)
        {
        }

        public bool UnlimitedLengthInDocumentLibrary { get; set; }
    }

    public class SPFieldChoice : SPField
    {
        private readonly StringCollection choices = new StringCollection();

        internal SPFieldChoice(SPList list, string internalName, string title)
            : base(list, internalName, title, SPFieldType.Choice)
        {
        }

        public StringCollection Choices
        {
            get { return choices; }
        }
    }

    /// <summary>The fields of a list or of a content type.</summary>
    public class SPFieldCollection : IEnumerable<SPField>
    {
        private readonly SPList list;
        private readonly List<SPField> fields;

        internal SPFieldCollection(SPList list, List<SPField> fields)
        {
            this.list = list;
            this.fields = fields;
        }

        public bool ContainsField(string strDisplayName)
        {
            return Find(strDisplayName) != null;
        }

        /// <summary>A field by display name or internal name; throws when there is none.</summary>
        public SPField GetField(string strName)
        {
            SPField field = Find(strName);
            if (field == null)
            {
                throw new ArgumentException("Field " + strName + " does not exist. Value does not fall within the expected range.");
            }
            return field;
        }

        public SPField GetFieldByInternalName(string strName)
        {
            SPField field = fields.Find(f => f.InternalName == strName);
            if (field == null)
            {
                throw new ArgumentException("Field " + strName + " does not exist. Value does not fall within the expected range.");
            }
            return field;
        }

        /// <summary>Adds a field to the list and its content types; returns its internal name.</summary>
        public string Add(string strDisplayName, SPFieldType type, bool bRequired)
        {
            return Add(strDisplayName, type, bRequired, false, null);
        }

        public string Add(string strDisplayName, SPFieldType type, bool bRequired, bool bCompactName, StringCollection choices)
        {
            // bCompactName is ignored and the encoded name is never shortened; SharePoint cuts
            // encoded internal names to 32 characters.
            string baseName = EncodeName(strDisplayName);
            string internalName = baseName;
            for (int index = 0; fields.Exists(f => f.InternalName == internalName); index++)
            {
                internalName = baseName + index;
            }
            SPField field = SPField.Create(list, internalName, strDisplayName, type);
            field.Required = bRequired;
            if (choices != null && field is SPFieldChoice)
            {
                foreach (string choice in choices)
                {
                    ((SPFieldChoice)field).Choices.Add(choice);
                }
            }
            list.AddField(field);
            return internalName;
        }

        private SPField Find(string name)
        {
            return fields.Find(f => f.InternalName == name) ?? fields.Find(f => f.Title == name);
        }

        /// <summary>Letters, digits and '_' stay; any other character becomes _xHHHH_ (a space gives _x0020_).</summary>
        private static string EncodeName(string displayName)
        {
            StringBuilder name = new StringBuilder();
            foreach (char character in displayName)
            {
                if (char.IsLetterOrDigit(character) || character == '_')
                {
                    name.Append(character);
                }
                else
                {
                    name.AppendFormat("_x{0:x4}_", (int)character);
                }
            }
            return name.ToString();
        }

        public IEnumerator<SPField> GetEnumerator()
        {
            return new List<SPField>(fields).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPContentTypeId
    {
        private static readonly Regex Format = new Regex("^0x([0-9A-Fa-f]{2})+$");
        private readonly string id;

        public SPContentTypeId(string id)
        {
            if (id == null || !Format.IsMatch(id))
            {
                throw new ArgumentException("The content type id '" + id + "' is not valid.");
            }
            this.id = id.ToUpperInvariant().Replace("0X", "0x");
        }

        public bool IsChildOf(SPContentTypeId id)
        {
            return this.id.StartsWith(id.id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A list content type's id: the parent's, "00" and a GUID.</summary>
        internal SPContentTypeId Child()
        {
            return new SPContentTypeId(id + "00" + Guid.NewGuid().ToString("N"));
        }

        public override string ToString()
        {
            return id;
        }

        public override bool Equals(object obj)
        {
            return obj is SPContentTypeId && ((SPContentTypeId)obj).id == id;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }

    public static class SPBuiltInContentTypeId
    {
        public static readonly SPContentTypeId Folder = new SPContentTypeId("0x0120");
    }

    public class SPContentType
    {
        internal readonly List<SPField> FieldList;

        internal SPContentType(SPContentTypeId id, string name, List<SPField> fields)
        {
            Id = id;
            Name = name;
            Description = string.Empty;
            FieldList = fields;
        }

        public SPContentTypeId Id { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool ReadOnly { get; set; }

        public SPFieldCollection Fields
        {
            get { return new SPFieldCollection(null, FieldList); }
        }
    }

    public class SPContentTypeCollection : IEnumerable<SPContentType>
    {
        private readonly List<SPContentType> contentTypes;

        internal SPContentTypeCollection(List<SPContentType> contentTypes)
        {
            this.contentTypes = contentTypes;
        }

        public IEnumerator<SPContentType> GetEnumerator()
        {
            return new List<SPContentType>(contentTypes).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
