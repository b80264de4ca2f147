/*
 * Pairs one Outlook item property with a SharePoint field's internal name, display name and value
 * type; MatadataMapping's lookups scan a list of these by ItemProperty and return one of the other
 * three properties from the first matching pair.
 */
using System;

namespace ElriFen.OutlookIntegration.Model
{
    public class FieldMappingPair
    {
        /// <summary>
        /// Outlook item property 
        /// </summary>
        public OutlookItemProperty ItemProperty
        {
            get { return _itemProperty; }
            set { _itemProperty = value; }
        }
        private OutlookItemProperty _itemProperty;

        /// <summary>
        /// SharePoint internal field name
        /// </summary>
        public string InternalName
        {
            get { return _internalName; }
            set { _internalName = value; }
        }
        /// <summary>
        /// Stored as given with no check, so a null or empty InternalName is returned unchanged by
        /// a lookup that matches this pair.
        /// </summary>
        private string _internalName;

        /// <summary>
        /// SharePoint display name
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        private string _displayName;

        /// <summary>
        /// Value type
        /// </summary>
        public FieldValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }
        private FieldValueType _valueType;
    }
}
