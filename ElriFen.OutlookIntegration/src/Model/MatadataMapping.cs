/*
 * Holds the destination content type choice and an ordered list of FieldMappingPair entries, and
 * maps an Outlook item property to the mapped field's internal name, display name or value type.
 * Each lookup walks FieldMapping from the start and returns from the first pair whose ItemProperty
 * equals the argument, falling back to an empty string or FieldValueType.Others when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace ElriFen.OutlookIntegration.Model
{
    public class MatadataMapping
    {

        /// <summary>
        /// Starts as an empty list so lookups on a new instance fall through to their fallbacks;
        /// the lookups enumerate it directly, so it must be non-null.
        /// </summary>
        private List<FieldMappingPair> _fieldMapping = new List<FieldMappingPair>();

        [XmlAttribute]
        public string ContentTypeName
        {
            get { return _contentTypeName; }
            set { _contentTypeName = value; }
        }
        private string _contentTypeName;

        /// <summary>
        /// Destination content type
        /// </summary>
        [XmlAttribute]
        public string ContentTypeID
        {
            get { return _contentTypeID; }
            set { _contentTypeID = value; }
        }
        private string _contentTypeID;

        [XmlAttribute]
        public bool IsDefaultContentType
        {
            get { return _isDefaultContentType; }
            set { _isDefaultContentType = value; }
        }
        private bool _isDefaultContentType;

        /// <summary>
        /// Mapping pair
        /// </summary>
        public List<FieldMappingPair> FieldMapping
        {
            get 
            {
                return _fieldMapping; 
            }
            set
            {
                _fieldMapping = value;
            }
        }

        /// <summary>
        /// Get mapping internal field name from outlook item property
        /// </summary>
        /// <param name="outlookItemProperty"></param>
        /// <returns></returns>
        public string GetMappingFieldInternalName(OutlookItemProperty outlookItemProperty)
        {
            // First match wins: if the list holds two pairs for the same property, with internal
            // names A then B, this returns A.
            foreach (FieldMappingPair mappingItem in this.FieldMapping)
            {
                if (mappingItem.ItemProperty == outlookItemProperty)
                {
                    return mappingItem.InternalName;
                }
            }
            // No match gives String.Empty rather than null, though a matching pair whose
            // InternalName is null still returns null.
            return String.Empty;
        }

        /// <summary>
        /// Get mapping display name from outlook item property
        /// </summary>
        /// <param name="outlookItemProperty"></param>
        /// <returns></returns>
        public string GetMappingFieldDisplayName(OutlookItemProperty outlookItemProperty)
        {
            foreach (FieldMappingPair mappingItem in this.FieldMapping)
            {
                if (mappingItem.ItemProperty == outlookItemProperty)
                {
                    return mappingItem.DisplayName;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Get mapping field type from outlook item property
        /// </summary>
        /// <param name="outlookItemProperty"></param>
        /// <returns></returns>
        public FieldValueType  GetMappingFieldType(OutlookItemProperty outlookItemProperty)
        {
            foreach (FieldMappingPair mappingItem in this.FieldMapping)
            {
                if (mappingItem.ItemProperty == outlookItemProperty)
                {
                    return mappingItem.ValueType;
                }
            }
            // Others is also returned for a matching pair whose ValueType is Others, so this value
            // alone does not show whether a mapping exists.
            return FieldValueType.Others;
        }
    }
}
