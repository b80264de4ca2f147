/*
 * Wraps an Outlook document item so it can be handled through the IOutlookItemHandler interface:
 * it can be named, exported, mapped to metadata fields and deleted. The display name, the file
 * name and the one mapped field value are all taken from the item's Subject. Export writes the
 * item's first attachment rather than the item itself.
 */
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.BL
{
    public class DocumentItemHandler : IOutlookItemHandler
    {
        /// <summary>
        /// Set once by the constructor; every member reads from this item.
        /// </summary>
        DocumentItem documentItem;
        public DocumentItemHandler(DocumentItem document)
        {
            this.documentItem = document;
        }
        #region IOutlookItemHandler
        public string DisplayName
        {
            get { return documentItem.Subject; }
        }
        public void SaveAs(string tempFile, FileFormat fileFormat, bool includeAttachment)
        {
            if (documentItem.Attachments.Count > 0)
            {
                // Outlook Interop collections start at index 1, so this is the first attachment;
                // an item without attachments leaves tempFile unwritten.
                var attachment = documentItem.Attachments[1];
                attachment.SaveAsFile(tempFile);
            }
        }
        public System.Collections.Generic.List<ElriFen.OutlookIntegration.Model.FieldValueData> ReadFieldData(ElriFen.OutlookIntegration.Model.MatadataMapping fieldSettings)
        {
            List<FieldValueData> metadataValues = new List<FieldValueData>();
            foreach (FieldMappingPair field in fieldSettings.FieldMapping)
            {
                // Only a mapping whose ItemProperty is Subject takes the title; the break after
                // the first such mapping means at most one field is filled, and an empty result
                // when none match.
                if (field.ItemProperty != OutlookItemProperty.Subject) continue;

                FieldValueData fieldValueData = new FieldValueData();
                fieldValueData.SourceValue = this.DisplayName;
                fieldValueData.SourceItemProperty = field.ItemProperty;
                fieldValueData.FieldInternalName = field.InternalName;
                fieldValueData.ValueType = field.ValueType;
                metadataValues.Add(fieldValueData);
                break;
            }

            return metadataValues;
        }
        public void DeleteItem()
        {
            this.documentItem.Delete();
        }

        public void CleanSource()
        { }

        public string GetFileName(FileFormat fileFormat)
        {
            // The Subject is returned exactly as it is, with no extension or change based on
            // fileFormat.
            return this.documentItem.Subject;
        }
        #endregion
    }
}
