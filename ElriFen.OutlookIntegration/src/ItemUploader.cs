/*
 * Uploads a saved mail file to a SharePoint list as an attachment on a list item. Upload checks
 * list settings and field constraints, then looks for an item whose subject field matches and that
 * already holds an attachment with the mail's file name. It then overwrites that item, retries
 * under new titles, cancels, or adds a fresh item, depending on the override choice. Each step is
 * gated by ParentLogic progress steps. Every helper records failures in the shared UploadResult,
 * and later helpers stop once Success is false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using System.IO;
using System.Xml;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;

/// <summary>
/// Upload outlook email to SharePoint
/// </summary>
internal sealed class ItemUploader : SPUploaderBase
{
    internal ItemUploader(UploadData uploadData)
    {
        // Holds the list id, site URL, credentials and target folder that every helper below
        // reads.
        this.OperationData = uploadData;
    }

    /// <summary>
    /// Delegates directly to the list-item path. The mail is stored as an attachment on a list
    /// item, not as a document.
    /// </summary>
    public override void Upload(string filePath, string emailSubject, List<ElriFen.OutlookIntegration.Model.FieldValueData> fieldValues, UploadResult uploadResult)
    {
        this.UploadAsListItemInternal(filePath, emailSubject, fieldValues, uploadResult);
    }


    #region Internal

    /// <summary>
    /// Only the field whose SourceItemProperty is Subject is used for the duplicate check. If there
    /// is no such field, or fieldValues is null, itemExist stays false and a new item is always
    /// added.
    /// </summary>
    private void UploadAsListItemInternal(string filePath, string emailSubject, List<FieldValueData> fieldValues, UploadResult uploadResult)
    {
        string itemID = string.Empty;
        bool itemExist = false;
        string checkinFieldName = string.Empty;
        string checkinSourceValue = string.Empty;

        // check list setting
        if (ParentLogic.BeginMainStep(uploadResult, UploadProgressState.CheckListSetting))
        {
            this.CheckListSettings(uploadResult);
            // field constraint
            this.CheckFieldConstraint(fieldValues);
        }

        // check the item is exist or not
        FieldValueData fileValue = null;
        if (fieldValues != null)
        {
            fileValue = fieldValues.Find(x => x.SourceItemProperty == OutlookItemProperty.Subject);

            if (fileValue != null)
            {
                checkinFieldName = fileValue.FieldInternalName;
                checkinSourceValue = fileValue.SourceValue;

                if (ParentLogic.BeginMainStep(uploadResult, UploadProgressState.CheckItemExistance))
                {
                    itemExist = this.GetExistItemId(fileValue.FieldInternalName, fileValue.SourceValue, OperationData.TargetRelativeFolderPath, emailSubject, uploadResult, out itemID);
                }
            }
        }

        if (itemExist)
        {
            // The returned choice drives the branches below. Any value other than Override,
            // ChangeName or Cancel throws.
            OverrideResult overrideResult = ParentLogic.GetOverrideConfirmResult(checkinSourceValue);

            if (overrideResult == OverrideResult.Override)
            {
                // The order matters here: fields are updated first, then the old attachment with
                // the same file name is deleted, and only then is the new file attached. Cleanup
                // is off because the item existed before this upload and must not be deleted if
                // attaching fails.
                if (ParentLogic.BeginMainStep(uploadResult, UploadProgressState.AddOrUpadateListItem))
                {
                    // update properties
                    this.UpdateListItem(itemID, fieldValues, uploadResult);
                    // for override, delete target email attachment if any.
                    this.DeleteTargetEmailIfAny(itemID, emailSubject, uploadResult);
                    // check in document
                    this.UploadAttachment(itemID, filePath, emailSubject, uploadResult, false);
                }
            }
            else if (overrideResult == OverrideResult.ChangeName)
            {
                // checkPointer starts at 2 and rises by one per probe, so candidate titles are
                // built from 2, 3, 4 and so on. allTries counts only upload attempts, not probes.
                const int maxTryTimes = 10;
                int checkPointer = 2;
                int allTries = 0;

                string newTitle = checkinSourceValue;
                // The loop ends when a free title is uploaded successfully, or when Success
                // becomes false and is not reset.
                while (itemExist && uploadResult.Success)
                {
                    if (ParentLogic.BeginMainStep(uploadResult, UploadProgressState.CheckNewNameExistance))
                    {
                        newTitle = GetNewTitle(checkinSourceValue, checkPointer++);

                        itemExist = this.GetExistItemId(checkinFieldName, newTitle, OperationData.TargetRelativeFolderPath, emailSubject, uploadResult, out itemID);
                    }

                    // new title is avaliable, do upload
                    if (!itemExist && ParentLogic.BeginMainStep(uploadResult, UploadProgressState.UploadWithNewName))
                    {
                        // fileValue is the same object held in fieldValues, so this changes the
                        // subject value that AddListItem writes.
                        fileValue.SourceValue = newTitle;

                        itemID = this.AddListItem(fieldValues, uploadResult);
                        this.UploadAttachment(itemID, filePath, emailSubject, uploadResult, true);

                        allTries++;
                        // A failed upload that is not fatal is retried with the next title while
                        // allTries is at most 10. For example, a failure on the 11th upload leaves
                        // allTries at 11, so the failure stands and the loop exits.
                        if (!uploadResult.Success && allTries <= maxTryTimes && !ParentLogic.IsUploadFatalError(uploadResult.FailedReason))
                        {
                            uploadResult.Success = true;
                            itemExist = true;
                            uploadResult.FailedReason = UploadFailedReason.Unspecified;
                            uploadResult.ErrorMessage = string.Empty;
                        }
                    }
                }
            }
            else if (overrideResult == OverrideResult.Cancel)
            {
                // Cancel is reported as a FileExist failure rather than an exception.
                uploadResult.Success = false;
                uploadResult.FailedReason = UploadFailedReason.FileExist;
                uploadResult.ErrorMessage = LocalizedStrings.GetResourceText02();
            }
            else
            {
                throw new ArgumentException(LocalizedStrings.GetResourceText20());
            }

        }
        else
        {
            // With cleanup on, a new item is deleted again if its attachment cannot be added.
            if (ParentLogic.BeginMainStep(uploadResult, UploadProgressState.AddOrUpadateListItem))
            {
                itemID = this.AddListItem(fieldValues, uploadResult);
                // check in document
                this.UploadAttachment(itemID, filePath, emailSubject, uploadResult, true);
            }
        }
    }

    /// <summary>
    /// Returns the first candidate item that already carries this mail as an attachment. Once a
    /// check fails, IsExistEmail returns false for every remaining candidate, so the result is
    /// false and the failure stays in uploadResult.
    /// </summary>
    private bool GetExistItemId(string fieldName, string fieldValue, string targetFolder, string emailSubject, UploadResult uploadResult, out string existItemId)
    {
        existItemId = string.Empty;

        List<string> existItemIds = this.GetExistItemIds(fieldName, fieldValue, targetFolder, uploadResult);
        if (uploadResult.Success && existItemIds.Count > 0)
        {
            foreach (string id in existItemIds)
            {
                if (this.IsExistEmail(id, emailSubject, uploadResult))
                {
                    existItemId = id;
                    return true;
                }
            }
        }

        return false;

    }

    /// <summary>
    /// An earlier failure short-circuits to false. A service error also returns false but marks the
    /// upload as failed, so callers must check uploadResult.Success and not only the return value.
    /// </summary>
    private bool IsExistEmail(string existItemId, string emailSubject, UploadResult uploadResult)
    {
        try
        {
            if (!uploadResult.Success)
            {
                return false;
            }

            List<string> attachments = ListService.GetAttachmentCollection(OperationData.TargetListId, existItemId);

            foreach (string attachment in attachments)
            {
                // An item counts as holding this mail only when an attachment URL ends with "/"
                // followed by the mail's file name; an item that matches the subject field but has
                // no such attachment is ignored.
                if (attachment.EndsWith("/" + emailSubject))
                {
                    return true;
                }
            }
        }
        catch (WSException ex)
        {
            uploadResult.Success = false;
            FillResultFromWSException(uploadResult, ex);
        }
        catch (Exception ex)
        {
            uploadResult.Success = false;
            uploadResult.FailedReason = UploadFailedReason.Unknown;
            uploadResult.ErrorMessage = ex.Message;
        }
        return false;
    }

    /// <summary>
    /// Removes every attachment on the item whose URL ends with "/" plus the mail's file name, so
    /// that UploadAttachment can add the new copy under the same name.
    /// </summary>
    private void DeleteTargetEmailIfAny(string itemID, string emailSubject, UploadResult uploadResult)
    {
        if (ParentLogic.BeginSubStep(uploadResult, UploadProgressState.UploadItem))
        {
            try
            {
                if (uploadResult.Success)
                {
                    List<string> attachments = ListService.GetAttachmentCollection(OperationData.TargetListId, itemID);

                    foreach (string attachment in attachments)
                    {
                        if (attachment.EndsWith("/" + emailSubject))
                        {
                            ListService.DeleteAttachment(OperationData.TargetListId, itemID, attachment);
                        }
                    }
                }
            }
            catch (WSException ex)
            {
                uploadResult.Success = false;
                FillResultFromWSException(uploadResult, ex);
            }
            catch (Exception ex)
            {
                uploadResult.Success = false;
                uploadResult.FailedReason = UploadFailedReason.Unknown;
                uploadResult.ErrorMessage = ex.Message;
            }
        }
    }

    /// <summary>
    /// Nothing is sent when an earlier step failed or when itemId is empty, for example when
    /// AddListItem produced no id. The file is read whole into memory and attached under the name
    /// emailSubject.
    /// </summary>
    private void UploadAttachment(string itemId, string filePath, string emailSubject, UploadResult uploadResult, bool needCleannup)
    {
        if (ParentLogic.BeginSubStep(uploadResult, UploadProgressState.CheckInFile))
        {
            try
            {
                if (uploadResult.Success && !string.IsNullOrEmpty(itemId))
                {
                    byte[] binaryValue = File.ReadAllBytes(filePath);
                    ListService.AddAttachment(OperationData.TargetListId, itemId, emailSubject, binaryValue);
                }
            }
            catch (WSException ex)
            {
                // In this branch Success is not set here, so the failure state comes from
                // FillResultFromWSException.
                FillResultFromWSException(uploadResult, ex);
                if (needCleannup)
                {
                    // clean up newly created item
                    DeleteNewlyCreatedItem(itemId);
                }
            }
            catch (Exception ex)
            {
                uploadResult.Success = false;
                uploadResult.FailedReason = UploadFailedReason.Unknown;
                uploadResult.ErrorMessage = ex.Message;
                if (needCleannup)
                {
                    // clean up newly created item
                    DeleteNewlyCreatedItem(itemId);
                }
            }
        }
    }

    /// <summary>
    /// Sends a one-command batch that deletes the item by ID within the target folder. Any error is
    /// swallowed, so the original failure already in uploadResult is left unchanged.
    /// </summary>
    private void DeleteNewlyCreatedItem(string itemId)
    {
        if (!string.IsNullOrEmpty(itemId))
        {
            try
            {
                ListsWrapper listWs = new ListsWrapper(this.OperationData.Credentials, this.OperationData.SiteUrl);
                WSBatch wsBatch = new WSBatch();
                wsBatch.RootFolder = this.OperationData.TargetFolderFullUrl;
                wsBatch.Methods = new List<WSMethod>();
                WSMethod method = new WSMethod();
                method.Cmd = "Delete";
                method.ID = "0";
                method.Fields = new List<WSField>();
                method.Fields.Add(new WSField() { Name = "ID", Data = itemId });
                wsBatch.Methods.Add(method);
                listWs.UpdateListItems(this.OperationData.TargetListId, wsBatch);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Returns the href attribute of the "Form" child of the "bin" child, or null when either node
    /// is missing.
    /// </summary>
    private string FindBinDataFromXml(XmlNode xmlNode)
    {
        XmlNode bin = FindChilldNode(xmlNode, "bin");
        if (bin != null)
        {
            XmlNode form = FindChilldNode(bin, "Form");

            if (form != null)
            {
                return form.Attributes["href"].Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Queries the target list for items whose given field equals fieldValue, limited to
    /// targetFolder. Both values are escaped before being placed into the query XML. On any error
    /// the failure is recorded and the list returned is empty, or holds whatever was found before
    /// the error.
    /// </summary>
    private List<string> GetExistItemIds(string fieldName, string fieldValue, string targetFolder, UploadResult uploadResult)
    {
        List<string> itemIds = new List<string>();
        ListsWrapper listWs = new ListsWrapper(this.OperationData.Credentials, this.OperationData.SiteUrl);
        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode query = xmlDoc.CreateNode(XmlNodeType.Element, StringResources2.GetString(-565558691), string.Empty);
            query.InnerXml = string.Format(StringResources2.GetString(-565558711), fieldName, EscapeXmlChar(fieldValue));
            XmlNode viewFields = xmlDoc.CreateNode(XmlNodeType.Element, StringResources2.GetString(-565551637), string.Empty);
            viewFields.InnerXml = StringResources2.GetString(-565551848);
            XmlNode queryOptions = xmlDoc.CreateNode(XmlNodeType.Element, StringResources2.GetString(-565551333), string.Empty);
            queryOptions.InnerXml = string.Format(StringResources2.GetString(-565551346), EscapeXmlChar(targetFolder));
            // The query, view fields and query options are passed as separate XML nodes. The empty
            // strings leave the view name and web id unset.
            XmlNode result = listWs.GetListItems(this.OperationData.TargetListId, string.Empty, query, viewFields, StringResources2.GetString(-565551423), queryOptions, string.Empty);
            itemIds = ParseItemIds(result);
        }
        catch (WSException ex)
        {
            FillResultFromWSException(uploadResult, ex);
        }
        catch (Exception ex)
        {
            uploadResult.Success = false;
            uploadResult.FailedReason = UploadFailedReason.Unknown;
            uploadResult.ErrorMessage = ex.Message;
        }
        return itemIds;
    }

    #endregion
}
