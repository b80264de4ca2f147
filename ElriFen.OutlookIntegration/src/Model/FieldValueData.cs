using System;

namespace ElriFen.OutlookIntegration.Model
{
    /// <summary>
    /// Data model to keep field value info
    /// </summary>
    public class FieldValueData
    {
        /// <summary>
        /// Outlook item property 
        /// </summary>
        public OutlookItemProperty SourceItemProperty
        {
            // The source property's value is kept as a string, and ValueType tells how the library
            // field should treat it.
            get { return _itemProperty; }
            set { _itemProperty = value; }
        }
        private OutlookItemProperty _itemProperty;
        /// <summary>
        /// The value read from the mail item, before it is converted for the field.
        /// </summary>
        public string SourceValue
        {
            get { return _sourceValue; }
            set { _sourceValue = value; }
        }
        private string _sourceValue;


        /// <summary>
        /// SharePoint internal field name
        /// </summary>
        public string FieldInternalName
        {
            get { return _fieldInternalName; }
            set { _fieldInternalName = value; }
        }
        private string _fieldInternalName;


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
