using Microsoft.Office.Interop.Outlook;
using System;
using ElriFen.OutlookIntegration.Model;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Process Outlook Item Attachment
    /// </summary>
    public class AttachmentHandler : IOutlookItemHandler
    {
        /// <summary>
        /// Attachemnt
        /// </summary>
        private Attachment m_attachment;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attachment"></param>
        public AttachmentHandler(Attachment attachment) 
        { 
            // The handler wraps this attachment without copying it; every member reads or changes
            // it directly.
            this.m_attachment = attachment; 
        }

        /// <summary>
        /// A string representing the attachment's display name. 
        /// </summary>
        public string DisplayName
        {
            get { return this.m_attachment.DisplayName; }
        }

        /// <summary>
        /// Save a attachemnt to a temp file
        /// </summary>
        /// <param name="tempFile"></param>
        /// <param name="fileFormat"></param>
        public void SaveAs(string tempFile, FileFormat fileFormat, bool includeAttachment)
        {
            // Both format arguments are ignored; the attachment is always written as it is stored.
            this.m_attachment.SaveAsFile(tempFile);
        }

        /// <summary>
        /// Read field data from settings maped
        /// </summary>
        /// <param name="fieldSettings"></param>
        /// <returns></returns>
        public List<FieldValueData> ReadFieldData(MatadataMapping fieldSettings)
        {
            List<FieldValueData> fields = new List<FieldValueData>();

            foreach (FieldMappingPair pair in fieldSettings.FieldMapping)
            {
                // Only pairs whose ItemProperty is the default value produce a field; every mapped
                // property is skipped.
                if (pair.ItemProperty != default(OutlookItemProperty))
                    continue;

                FieldValueData field = new FieldValueData();
                // Each produced field takes the attachment's display name as its source value.
                field.SourceValue = this.DisplayName;
                field.SourceItemProperty = pair.ItemProperty;
                field.FieldInternalName = pair.InternalName;
                field.ValueType = pair.ValueType;

                fields.Add(field);
            }

            return fields;
        }

        /// <summary>
        /// Delete the attachemnt
        /// </summary>
        public void DeleteItem()
        {
            this.m_attachment.Delete();
        }

        /// <summary>
        /// Clean temp data
        /// </summary>
        public void CleanSource()
        { 
        
        }

        /// <summary>
        /// Get attachment file name
        /// </summary>
        /// <param name="fileFormat"></param>
        /// <returns></returns>
        public string GetFileName(FileFormat fileFormat)
        {
            // Embedded OLE objects use the display name, and other types fall back to it when
            // FileName is null or empty.
            if (this.m_attachment.Type == OlAttachmentType.olOLE)
            {
                return this.DisplayName;
            }
            else if (!String.IsNullOrEmpty(this.m_attachment.FileName))
            {
                return this.m_attachment.FileName;
            }
            else
            {
                return this.DisplayName;
            }
        }
    }
}
