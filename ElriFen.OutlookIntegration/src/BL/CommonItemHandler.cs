/*
 * Wraps one Outlook COM item, held late-bound, so it can be uploaded: it gives a display name and
 * file name, saves the item to a local file, reads mapped field values and deletes the item.
 * SaveAs maps the requested format to an Outlook save type. When an MSG save must leave
 * attachments out and the item has some, it goes through SaveMailWithoutAttachment. That method
 * saves a temporary copy, reopens it as a shared item, strips the attachments, saves that copy to
 * the target path and then removes the temporary file. Failures come back as UploadFailedException
 * carrying a reason code, and per-field read errors in ReadFieldData are swallowed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;
using System.Net.Mail;
using ElriFen.OutlookIntegration.BL;
using System.IO;
using System.Runtime.InteropServices;

namespace ElriFen.OutlookIntegration.BL
{
    public partial class CommonItemHandler : IOutlookItemHandler
    {
        /// <summary>
        /// Late-bound reference to the wrapped item; every member reads through it, so a property
        /// the item's type lacks fails only at run time.
        /// </summary>
        protected dynamic outlookItem;
        /// <summary>
        /// Format of the intermediate copy written by SaveMailWithoutAttachment, regardless of the
        /// format finally requested.
        /// </summary>
        protected Microsoft.Office.Interop.Outlook.OlSaveAsType interFileType = Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode;

        public CommonItemHandler(Object item)
        {
            this.outlookItem = item;
        }

        /// <summary>
        /// True only for the twelve interop item interfaces listed; any other object, including
        /// null, gives false.
        /// </summary>
        public static Boolean IsSupport(Object item)
        {
            if (item is MailItem || item is AppointmentItem || item is ContactItem || item is DistListItem ||
                item is JournalItem || item is MeetingItem || item is NoteItem || item is PostItem || item is ReportItem ||
                item is RemoteItem || item is SharingItem || item is TaskItem)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always throws; turns a failed property read into an upload failure with reason
        /// ItemTypeNotSupport.
        /// </summary>
        private void InvalidItemTypeExceoption()
        {
            UploadFailedException exception = new UploadFailedException(LocalizedStrings.GetResourceText21());
            exception.FailedReason = UploadFailedReason.ItemTypeNotSupport;
            throw exception;
        }
        public string DisplayName
        {
            get
            {
                string subject = null;
                // Any exception reading Subject, such as the item type lacking that property, is
                // reported as an unsupported item type.
                try
                {
                    subject = outlookItem.Subject;
                }
                catch
                {
                    InvalidItemTypeExceoption();
                }
                // A whitespace-only subject such as "   " counts as empty and yields the NoSubject
                // placeholder, so names built from it are never blank.
                if (String.IsNullOrEmpty(subject) || String.IsNullOrEmpty(subject.Trim()))
                {
                    return UploadLogic.NoSubject;
                }
                return subject;
            }
        }
        public virtual void SaveAs(String tempFile, FileFormat fileFormat, bool includeAttachment)
        {
            try
            {
                OlSaveAsType saveType = OIUtility.GetSaveType(fileFormat);
                // Attachments are stripped only for the two MSG save types; for any other format
                // includeAttachment false has no effect here. HasAttachments returns false when
                // the read fails, so such items take the direct save.
                if ((saveType == OlSaveAsType.olMSG || saveType == OlSaveAsType.olMSGUnicode) && (!includeAttachment) && HasAttachments(outlookItem))
                {
                    this.SaveMailWithoutAttachment(tempFile, saveType);
                }
                else
                {
                    outlookItem.SaveAs(tempFile, saveType);
                }

            }
            catch (UploadFailedException)
            {
                // Rethrown unchanged so a reason already set, such as FailedToRemoveAttachment, is
                // not replaced by CannotSaveLocalFile.
                throw;
            }
            catch (System.Exception ex)
            {
                UploadFailedException exception = new UploadFailedException(LocalizedStrings.GetResourceText13(), ex);
                exception.FailedReason = UploadFailedReason.CannotSaveLocalFile;
                throw exception;
            }
        }
        /// <summary>
        /// Yields one entry per mapping pair, in mapping order; a property that throws or returns
        /// null contributes an empty string, so the list length always equals the mapping count.
        /// </summary>
        public List<ElriFen.OutlookIntegration.Model.FieldValueData> ReadFieldData(ElriFen.OutlookIntegration.Model.MatadataMapping fieldSettings)
        {
            List<ElriFen.OutlookIntegration.Model.FieldValueData> valueList =
                new List<ElriFen.OutlookIntegration.Model.FieldValueData>();
            foreach (FieldMappingPair itemField in fieldSettings.FieldMapping)
            {
                String value = null;
                try
                {
                    value = this.GetPropertyValue(itemField.ItemProperty, itemField.ValueType);
                }
                catch
                {
                }

                valueList.Add(new FieldValueData
                {
                    SourceValue = value ?? String.Empty,
                    SourceItemProperty = itemField.ItemProperty,
                    FieldInternalName = itemField.InternalName,
                    ValueType = itemField.ValueType
                });
            }
            return valueList;
        }

        public void DeleteItem()
        {
            try
            {
                // Any failure to delete is ignored, so the caller gets no signal that the item
                // still exists.
                outlookItem.Delete();
            }
            catch { }
        }

        public void CleanSource()
        {
            try
            {
                // Same body as DeleteItem: the item is deleted and errors are ignored.
                outlookItem.Delete();
            }
            catch { }
        }

        public virtual string GetFileName(FileFormat fileFormat)
        {
            // For example, subject "Report" with an extension of ".msg" gives "Report.msg"; the
            // subject is used as is.
            return this.DisplayName + OIUtility.GetFileExtension(fileFormat);
        }

        /// <summary>
        /// False both when the collection is empty and when the item has no Attachments property or
        /// reading it throws.
        /// </summary>
        internal static bool HasAttachments(dynamic instance)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Attachments attachs = instance.Attachments;
                return attachs.Count > 0;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Properties without a case here leave result null, which ReadFieldData turns into an
        /// empty string. Unlike DisplayName, a whitespace-only subject is returned unchanged.
        /// </summary>
        protected virtual string GetPropertyValue(OutlookItemProperty outlookItemProperty, FieldValueType targetType)
        {
            String result = null;
            switch (outlookItemProperty)
            {
                case OutlookItemProperty.Subject:
                    String subject = outlookItem.Subject;
                    if (String.IsNullOrEmpty(subject))
                    {
                        result = UploadLogic.NoSubject;
                    }
                    else
                    {
                        result = subject;
                    }
                    break;
                // With a sender address, display name N and address A give "N A"; with no address
                // the result is just the sender name.
                case OutlookItemProperty.From:
                    String fromMailName = ItemHandlerUtility.GetSenderEmailAddess(outlookItem);
                    if (String.IsNullOrEmpty(fromMailName))
                    {
                        result = outlookItem.SenderName;
                    }
                    else
                    {
                        String fromDisplayName = outlookItem.SenderName;
                        result = String.Format("{0} {1}", fromDisplayName, fromMailName);
                    }
                    break;
                case OutlookItemProperty.To:
                    result = outlookItem.To;
                    break;
                case OutlookItemProperty.CC:
                    result = outlookItem.CC;
                    break;
                case OutlookItemProperty.SentOn:
                    // The cast throws when SentOn is not a DateTime; ReadFieldData catches that
                    // and stores an empty value.
                    DateTime tmpTime = (DateTime)outlookItem.SentOn;
                    // DateTime target fields use the shared formatter; other targets get the short
                    // date and short time in the current culture, joined by a space.
                    if (targetType == FieldValueType.DateTime)
                    {
                        result = ItemHandlerUtility.FormatDateTimeValue(tmpTime);
                    }
                    else
                    {
                        result = String.Format("{0} {1}", tmpTime.ToShortDateString(), tmpTime.ToShortTimeString());
                    }
                    break;
                case OutlookItemProperty.Importance:
                    // The importance value is cast to OlImportance before the utility turns it
                    // into text.
                    OlImportance importance = (OlImportance)outlookItem.Importance;
                    result = ItemHandlerUtility.GetImportanceString(importance);
                    break;
                case OutlookItemProperty.Flag:
                    result = ItemHandlerUtility.GetFlagRequest(outlookItem);
                    break;
                case OutlookItemProperty.Category:
                    result = outlookItem.Categories;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Works on a saved copy, so the original item keeps its attachments.
        /// </summary>
        protected virtual void SaveMailWithoutAttachment(String tempFile, OlSaveAsType saveType)
        {
            NameSpace ns = OfficeIntegration.GetAddIn().Application.GetNamespace("MAPI");
            // GetTempFileName creates an empty file; that file is deleted and ".msg" is appended
            // so the copy has an extension OpenSharedItem can open.
            String tmpFile = Path.GetTempFileName();
            if (File.Exists(tmpFile))
            {
                File.Delete(tmpFile);
            }
            tmpFile = tmpFile + ".msg";
            // The intermediate copy is always saved with interFileType; saveType applies only to
            // the final file.
            outlookItem.SaveAs(tmpFile, interFileType);

            if (File.Exists(tmpFile))
            {
                dynamic mail = null;
                try
                {
                    mail = ns.OpenSharedItem(tmpFile);
                    if (mail != null)
                    {
                        // Types whose RTF body can be written keep it through
                        // RemoveAttachmentsKeepRtfBody; the rest use RemoveAttachments.
                        if (!SupportsRtfBody(mail))
                        {
                            RemoveAttachments(mail);
                        }
                        else
                        {
                            RemoveAttachmentsKeepRtfBody(mail);
                        }
                        // Writes the stripped copy to the requested path and format, then closes
                        // it and discards further changes.
                        mail.SaveAs(tempFile, saveType);
                        mail.Close(OlInspectorClose.olDiscard);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while opening, stripping or saving the copy is reported as
                    // FailedToRemoveAttachment.
                    UploadFailedException exception = new UploadFailedException(LocalizedStrings.GetResourceText25(), ex);
                    exception.FailedReason = UploadFailedReason.FailedToRemoveAttachment;
                    throw exception;
                }
                finally
                {
                    // Releasing the COM reference and forcing collection, with finalizers run in
                    // between, lets the shared item let go of the temporary file before the delete
                    // below.
                    if (mail != null && Marshal.IsComObject(mail))
                    {
                        Marshal.ReleaseComObject(mail);
                        mail = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                    try
                    {
                        // A failed cleanup of the temporary file is ignored and does not hide the
                        // result.
                        File.Delete(tmpFile);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// MailItem and any unlisted type fall through to false. PostItem and SharingItem count
        /// only when their current body format is rich text.
        /// </summary>
        internal static bool SupportsRtfBody(object item)
        {
            if (item is NoteItem || item is ReportItem || item is RemoteItem || item is JournalItem)
            {
                return false;
            }
            if (item is MobileItem)
            {
                return false;
            }
            if (item is PostItem || item is SharingItem)
            {
                // BodyFormat is read late-bound, and the value is cast to OlBodyFormat for the
                // comparison.
                var body = ((dynamic)item).BodyFormat;
                return (OlBodyFormat)body == OlBodyFormat.olFormatRichText;
            }
            if (item is AppointmentItem || item is ContactItem || item is DistListItem || item is MeetingItem || item is TaskItem
                || item is TaskRequestItem || item is TaskRequestAcceptItem || item is TaskRequestDeclineItem || item is TaskRequestUpdateItem)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assigns RTFBody through the matching interop interface, checked in order; an item of any
        /// unlisted type, MailItem included, is left unchanged without an error.
        /// </summary>
        internal static void SetRtfBody(dynamic item, byte[] value)
        {
            if (item is PostItem)
            {
                var mail = item as PostItem;
                mail.RTFBody = value;
                return;
            }
            if (item is SharingItem)
            {
                var mail = item as SharingItem;
                mail.RTFBody = value;
                return;
            }

            if (item is AppointmentItem)
            {
                var i = item as AppointmentItem;
                i.RTFBody = value;
                return;
            }
            if (item is ContactItem)
            {
                var i = item as ContactItem;
                i.RTFBody = value;
                return;
            }
            if (item is DistListItem)
            {
                var i = item as DistListItem;
                i.RTFBody = value;
                return;
            }
            if (item is MeetingItem)
            {
                var i = item as MeetingItem;
                i.RTFBody = value;
                return;
            }
            if (item is TaskItem)
            {
                var i = item as TaskItem;
                i.RTFBody = value;
                return;
            }
            if (item is TaskRequestItem)
            {
                var i = item as TaskRequestItem;
                i.RTFBody = value;
                return;
            }
            if (item is TaskRequestAcceptItem)
            {
                var i = item as TaskRequestAcceptItem;
                i.RTFBody = value;
                return;
            }
            if (item is TaskRequestDeclineItem)
            {
                var i = item as TaskRequestDeclineItem;
                i.RTFBody = value;
                return;
            }
            if (item is TaskRequestUpdateItem)
            {
                var i = item as TaskRequestUpdateItem;
                i.RTFBody = value;
                return;
            }
        }
    }
}
