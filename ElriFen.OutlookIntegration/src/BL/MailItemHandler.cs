/*
 * Wraps one Outlook mail item for upload: it builds the file name from the subject, saves the mail
 * to a temporary file in the chosen format, reads mapped mail properties as field values and
 * deletes the source mail. For MSG formats without attachments, SaveAs goes through
 * SaveWithoutAttachment, which edits a temporary copy so the mail in Outlook is left unchanged.
 * Errors leave SaveAs as UploadFailedException, with a reason that tells a failed local save apart
 * from a failed attachment removal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;
using Exception = System.Exception;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Represent email item.
    /// </summary>
    public partial class MailItemHandler : IOutlookItemHandler
    {
        /// <summary>
        /// The wrapped Outlook mail; it is set once in the constructor, and every member reads or
        /// acts on it.
        /// </summary>
        private MailItem currentItem;

        /// <summary>
        /// Initializes a new instance of the MailItemHandler class.
        /// </summary>
        /// <param name="mail">Mail item.</param>
        public MailItemHandler(MailItem mail)
        {
            currentItem = mail;
        }

        /// <summary>
        /// Gets the name of the mail.
        /// </summary>
        /// <value>The name.</value>
        public string DisplayName
        {
            get
            {
                var subject = currentItem.Subject;
                // A null or empty subject is replaced here, as GetItemProperty also does.
                if (string.IsNullOrEmpty(subject))
                    subject = UploadLogic.NoSubject;

                return subject;
            }
        }

        /// <summary>
        /// Gets file name with specified format.
        /// </summary>
        /// <param name="fileFormat">File format.</param>
        /// <returns>File name.</returns>
        public string GetFileName(FileFormat fileFormat)
        {
            // The name is the display name plus whatever extension OIUtility.GetFileExtension
            // gives for the format, so a mail with no subject is still named from
            // UploadLogic.NoSubject.
            return DisplayName + OIUtility.GetFileExtension(fileFormat);
        }

        /// <summary>
        /// Save mail item file.
        /// </summary>
        /// <param name="tempFile">Temp file.</param>
        /// <param name="fileFormat">File format.</param>
        /// <param name="includeAttachment">Whether include attachment.</param>
        public void SaveAs(string tempFile, FileFormat fileFormat, bool includeAttachment)
        {
            try
            {
                OlSaveAsType saveType = OIUtility.GetSaveType(fileFormat);
                // Only the two MSG save types can drop attachments; for any other format
                // includeAttachment is ignored and the mail is saved as it is.
                if (saveType == OlSaveAsType.olMSG || saveType == OlSaveAsType.olMSGUnicode)
                {
                    if (!includeAttachment)
                    {
                        SaveWithoutAttachment(tempFile, saveType);
                        return;
                    }
                }

                // Reached for formats other than MSG, or for MSG when attachments are kept.
                currentItem.SaveAs(tempFile, saveType);
            }
            catch (UploadFailedException)
            {
                // An UploadFailedException from SaveWithoutAttachment passes through unchanged, so
                // the catch below does not replace its FailedToRemoveAttachment reason.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error becomes a CannotSaveLocalFile failure that carries the original
                // exception.
                throw new UploadFailedException(LocalizedStrings.GetResourceText13(), ex)
                {
                    FailedReason = UploadFailedReason.CannotSaveLocalFile
                };
            }
        }

        /// <summary>
        /// Reads field value data from item file.
        /// </summary>
        /// <param name="fieldSettings">Field settings.</param>
        /// <returns>Field value data collection.</returns>
        public List<FieldValueData> ReadFieldData(MatadataMapping fieldSettings)
        {
            // One entry per mapping pair, in mapping order; a null property value is stored as an
            // empty string.
            List<FieldValueData> retVal = new List<FieldValueData>();
            foreach (FieldMappingPair pair in fieldSettings.FieldMapping)
            {
                string currentValue = GetItemProperty(pair.ItemProperty, pair.ValueType);
                retVal.Add(new FieldValueData
                {
                    SourceValue = currentValue == null ? string.Empty : currentValue,
                    SourceItemProperty = pair.ItemProperty,
                    FieldInternalName = pair.InternalName,
                    ValueType = pair.ValueType
                });
            }
            return retVal;
        }

        /// <summary>
        /// Deletes item.
        /// </summary>
        public void DeleteItem()
        {
            currentItem.Delete();
        }

        /// <summary>
        /// Clean source files by deleting the mail item.
        /// </summary>
        public void CleanSource()
        {
            // Cleaning the source means deleting the mail item itself.
            DeleteItem();
        }

        #region private method

        /// <summary>
        /// Save file with no attachment.
        /// </summary>
        /// <param name="tempFile">Temp file.</param>
        /// <param name="saveType">Save type.</param>
        private void SaveWithoutAttachment(string tempFile, OlSaveAsType saveType)
        {
            // This namespace is used below to open the saved copy as a separate shared item.
            Microsoft.Office.Interop.Outlook.NameSpace space = OfficeIntegration.GetAddIn().Application.GetNamespace(StringResources2.GetString(-565552943));
            // GetTempFileName creates an empty file to reserve a unique name; that file is deleted
            // and a suffix from StringResources2 is appended, so the copy is written to a fresh
            // path.
            string sharedTempFile = System.IO.Path.GetTempFileName();
            if (System.IO.File.Exists(sharedTempFile))
            {
                System.IO.File.Delete(sharedTempFile);
            }
            sharedTempFile = sharedTempFile + StringResources2.GetString(-565552948);
            // The original is always saved as Unicode MSG here, whatever saveType was asked for;
            // only the opened copy is edited afterwards.
            currentItem.SaveAs(sharedTempFile, OlSaveAsType.olMSGUnicode);

            // If no intermediate file was written, nothing is written to tempFile and no exception
            // is raised.
            if (File.Exists(sharedTempFile))
            {
                object sharedMailItem = null;
                try
                {
                    sharedMailItem = space.OpenSharedItem(sharedTempFile);
                    // If the opened item is not a mail item, tempFile is not written.
                    _MailItem copyMail = sharedMailItem as _MailItem;
                    if (copyMail != null)
                    {
                        // The branch depends on the original mail's body format: rich text uses
                        // RemoveDescriptionLine, and every other format uses
                        // RemoveDescriptionLineOffice2010.
                        if (currentItem.BodyFormat == OlBodyFormat.olFormatRichText)
                        {
                            RemoveDescriptionLine(copyMail as MailItem);
                        }
                        else
                        {
                            RemoveDescriptionLineOffice2010(copyMail as MailItem);
                        }

                        // The edited copy is saved in the requested type, then closed with
                        // discard, so the edits are not written back to the intermediate file.
                        copyMail.SaveAs(tempFile, saveType);
                        copyMail.Close(OlInspectorClose.olDiscard);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while opening, editing or saving the copy is reported as a
                    // failure to remove attachments, with the original error as its cause.
                    throw new UploadFailedException(LocalizedStrings.GetResourceText25(), ex)
                    {
                        FailedReason = UploadFailedReason.FailedToRemoveAttachment
                    };
                }
                finally
                {
                    // The COM reference is released and collections are forced, so the shared item
                    // no longer holds the intermediate file when it is deleted below.
                    if (sharedMailItem != null && System.Runtime.InteropServices.Marshal.IsComObject(sharedMailItem))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(sharedMailItem);
                        sharedMailItem = null;
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        System.GC.Collect();
                    }
                    // A failed delete is ignored, so it neither hides an earlier exception nor
                    // fails a save that worked.
                    try
                    {
                        System.IO.File.Delete(sharedTempFile);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Gets property value of item.
        /// </summary>
        /// <param name="property">The property of item.</param>
        /// <param name="valueType">The target field type.</param>
        /// <returns>property value.</returns>
        private string GetItemProperty(OutlookItemProperty property, FieldValueType valueType)
        {
            // Properties not handled in the switch return null, which ReadFieldData turns into an
            // empty string.
            string currentValue = null;
            switch (property)
            {
                case OutlookItemProperty.Subject:
                    if (string.IsNullOrEmpty(currentItem.Subject))
                        currentValue = UploadLogic.NoSubject;
                    else
                        currentValue = currentItem.Subject;
                    break;
                case OutlookItemProperty.From:
                    // With a sender address, the name and address are joined by a format string
                    // from StringResources2; without one, only the sender name is used.
                    string eAddress = ItemHandlerUtility.GetSenderEmailAddess(currentItem);
                    if (!string.IsNullOrEmpty(eAddress))
                    {
                        currentValue = string.Format(StringResources2.GetString(-565552996), currentItem.SenderName, eAddress);
                    }
                    else
                    {
                        currentValue = currentItem.SenderName;
                    }
                    break;
                case OutlookItemProperty.To:
                    currentValue = currentItem.To;
                    break;
                case OutlookItemProperty.CC:
                    currentValue = currentItem.CC;
                    break;
                case OutlookItemProperty.SentOn:
                    // DateTime fields use ItemHandlerUtility's format; other field types get the
                    // short date and short time joined by the same format string used for From.
                    if (valueType == FieldValueType.DateTime)
                    {
                        currentValue = ItemHandlerUtility.FormatDateTimeValue(currentItem.SentOn);
                    }
                    else
                    {
                        currentValue = string.Format(StringResources2.GetString(-565552996), currentItem.SentOn.ToShortDateString(),
                            currentItem.SentOn.ToShortTimeString());
                    }
                    break;
                case OutlookItemProperty.Importance:
                    currentValue = ItemHandlerUtility.GetImportanceString(currentItem.Importance);
                    break;
                case OutlookItemProperty.Flag:
                    currentValue = currentItem.FlagRequest;
                    break;
                case OutlookItemProperty.Category:
                    currentValue = currentItem.Categories;
                    break;
            }
            return currentValue;
        }

        #endregion

    }
}
