/*
 * Uploads a local file into a document library folder through a copy web service, and falls back
 * to a WebDAV upload when that call fails for an unknown reason. Upload runs its steps in order:
 * check list settings, test whether the name already exists in the target folder, settle a name
 * clash by numbering, cancelling or overwriting, then hand off to UploadWithoutOverride. That
 * method may check the file out, sends the bytes with field values, applies content type and
 * fields through a list item update when needed, and checks the file in again. Every step writes
 * into the shared UploadResult, and each runs only when ParentLogic.BeginMainStep or BeginSubStep
 * returns true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElriFen.OutlookIntegration.Model;
using System.IO;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Reference.Copy;
using System.Xml;
using System.Web;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Keeps one copy-service client for its whole lifetime and relies on inherited members such as
    /// ListService, internalDisplayNameDic, LibraryRequireCheckout and the result-filling helpers.
    /// </summary>
    sealed class CopyUploader : SPUploaderBase
    {
        internal CopyUploader(UploadData opData)
        {
            // OperationData must be set first, because the client below is built from its
            // credentials and site URL.
            this.OperationData = opData;
            copyClient = new CopyWrapper(OperationData.Credentials, OperationData.SiteUrl);
        }

        /// <summary>
        /// Created once in the constructor and reused for every CopyIntoItems call made by this
        /// instance.
        /// </summary>
        CopyWrapper copyClient;
        public override void Upload(string localFilePath, string fileName, List<FieldValueData> metadataCollection, UploadResult result)
        {
            bool specifyContentType = false;
            // Stays false when the existence check is skipped, so a skipped check leads to a plain
            // upload under the original name.
            bool itemExist = false;

            if (ParentLogic.BeginMainStep(result, UploadProgressState.CheckListSetting, false))
            {
                CheckListSettings(result);
            }
            if (ParentLogic.BeginMainStep(result, UploadProgressState.CheckItemExistance, false))
            {
                itemExist = CheckItemExist(fileName, OperationData.TargetRelativeFolderPath, result);
            }

            if (ParentLogic.BeginMainStep(result, UploadProgressState.InvalidState, false))
            {
                //Change Name
                if (itemExist)
                {
                    OverrideResult overrideResult = ParentLogic.GetOverrideConfirmResult(fileName);
                    if (overrideResult == OverrideResult.ChangeName)
                    {
                        // Numbering starts at 2, so the first alternative name is built from the
                        // original name and 2, the next from 3, and so on.
                        int i = 2;
                        int failCountInChangeName = 0;
                        string newFileName = fileName;
                        // Ends once a free name has been uploaded, or once any step leaves
                        // result.Success false.
                        while (itemExist && result.Success)
                        {
                            if (ParentLogic.BeginMainStep(result, UploadProgressState.CheckNewNameExistance, false))
                            {
                                newFileName = OIUtility.BuildNumberedFileName(fileName, (i++));
                                itemExist = CheckItemExist(newFileName, OperationData.TargetRelativeFolderPath, result);
                            }

                            if (!itemExist)//not exist
                            {
                                if (ParentLogic.BeginMainStep(result, UploadProgressState.UploadWithNewName, false))
                                {
                                    UploadWithoutOverride(localFilePath, newFileName, metadataCollection, LibraryRequireCheckout, specifyContentType, result);
                                    // Counts only upload attempts, not name checks. For example,
                                    // with a limit of 3, failed uploads number 1 to 3 are retried
                                    // under the next number, and a fourth failure ends the loop.
                                    failCountInChangeName++;

                                    // A fatal failure, or one past the limit, is left in result
                                    // and stops the loop, because result.Success stays false.
                                    if (!result.Success && failCountInChangeName <= MaximunDuplicateNameTryCount && !this.ParentLogic.IsUploadFatalError(result.FailedReason))
                                    {
                                        result.Success = true;
                                        itemExist = true;//Here trickily treat itemExist as changle for execution, do not use itemExist anymore
                                        //SP will prompt problem again and again, so, the attempt is limited.
                                        result.FailedReason = UploadFailedReason.Unspecified;
                                        result.ErrorMessage = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                    else if (overrideResult == OverrideResult.Cancel)
                    {
                        result.Success = false;
                        result.FailedReason = UploadFailedReason.FileExist;
                        result.ErrorMessage = LocalizedStrings.GetResourceText17();
                    }
                    else
                    {
                        // The overwrite branch is the only path that sets specifyContentType,
                        // which later allows a checkout of the existing file before it is
                        // replaced.
                        specifyContentType = true;
                        UploadWithoutOverride(localFilePath, fileName, metadataCollection, LibraryRequireCheckout, specifyContentType, result);
                    }
                }
                else
                {
                    UploadWithoutOverride(localFilePath, fileName, metadataCollection, LibraryRequireCheckout, specifyContentType, result);
                }
            }


            // Only failures still marked Unknown after every step are passed to FindFailReason, so
            // a more specific reason set earlier is kept.
            if (result.Success == false && result.FailedReason == UploadFailedReason.Unknown)
            {
                FindFailReason(result);
            }
        }


        /// <summary>
        /// Despite the parameter name, callers pass a plain file name, which is appended to the
        /// target folder URL to form the destination.
        /// </summary>
        private void UploadWithoutOverride(string localFilePath, string itemServerRelativeUrl, List<FieldValueData> metadataCollection, bool checkoutFlag, bool specifyContentType, UploadResult result)
        {
            ////////////
            //4. Check the Metadata
            ////////////
            CheckFieldConstraint(metadataCollection, false);

            
            result.ItemName = itemServerRelativeUrl;

            ////////////
            //5.1 Upload item
            ////////////

            FieldInformation[] copyFieldInfos = null;
            List<FieldInformation> fieldInfos = new List<FieldInformation>();
            bool specifyTypeKindOfDateTime = false;
            if (metadataCollection != null)
            {
                foreach (var d in metadataCollection)
                {
                    // A field missing from internalDisplayNameDic is sent with an empty display
                    // name instead of throwing.
                    string displayName = internalDisplayNameDic.ContainsKey(d.FieldInternalName) ? internalDisplayNameDic[d.FieldInternalName] : string.Empty;
                    fieldInfos.Add(new FieldInformation()
                    {
                        DisplayName = displayName,
                        InternalName = d.FieldInternalName,
                        Value = d.SourceValue,
                        Type = MapTypeToCopyWrapper(d.ValueType),
                    });
                    if (d.ValueType == FieldValueType.DateTime)
                    {
                        // Any DateTime value sets this flag, which later forces a separate list
                        // item update after the copy call.
                        specifyTypeKindOfDateTime = true;
                    }
                }
            }
            copyFieldInfos = fieldInfos.ToArray();


            ////////////
            //5.1.1 Check Out
            ////////////
            CopyResult[] copyResult = null;
            string encodedItemUrl;
            // The destination URL is the folder's full URL, a separator string from resources, and
            // the file name, and it is used for checkout, copy, WebDAV and check-in alike.
            encodedItemUrl = OperationData.TargetFolderFullUrl + StringResources2.GetString(-565555793) + itemServerRelativeUrl;
            try
            {
                if (ParentLogic.BeginMainStep(result, UploadProgressState.CheckOutFile, false))
                {
                    // A checkout happens only when the library requires checkout and an existing
                    // file is being overwritten. A new file is never checked out here.
                    if (checkoutFlag)
                    {
                        if (specifyContentType)
                        {
                            ListService.CheckOutFile(encodedItemUrl, StringResources2.GetString(-565557146), string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A checkout failure is recorded in result, and BeginMainStep then decides whether
                // the upload still runs.
                HandleError(result, ex);
            }

            
            bool finishUploadByWebDAV = false;
            try
            {
                ////////////
                //5.1 Upload By Web Service
                ////////////
                if (ParentLogic.BeginMainStep(result, UploadProgressState.UploadItem, false))
                {
                    // The whole file is read into memory, because CopyIntoItems takes the content
                    // as a single byte array.
                    byte[] bytes = File.ReadAllBytes(localFilePath);

                    // One destination URL is sent, so FillResultFromCopyResult expects exactly one
                    // CopyResult back.
                    copyClient.CopyIntoItems(StringResources2.GetString(-565554485), new string[] { encodedItemUrl }, copyFieldInfos, bytes, out copyResult);

                    FillResultFromCopyResult(result, copyResult);
                }
                
            }
            catch(Exception ex)
            {
                // A non-service exception, including the ArgumentNullException thrown for a
                // missing or odd-sized result, is recorded as Unknown, which enables the WebDAV
                // fallback below.
                HandleError(result, ex);
            }
            finally
            {
                ////////////
                //5.1 Upload By WebDAV
                ////////////
                if (!result.Success && result.FailedReason == UploadFailedReason.Unknown && ParentLogic.BeginMainStep(result, UploadProgressState.UploadItembyDAV, true))
                {
                    UploadByWebDAV(encodedItemUrl, localFilePath, result);
                    if (ParentLogic.BeginSubStep(result, UploadProgressState.SetContentTypeAndField, false))
                    {
                        // The WebDAV path carries no field values, so fields and content type are
                        // always applied afterwards, and the flag below keeps them from being
                        // applied a second time.
                        UpdateListItemByName(itemServerRelativeUrl, metadataCollection, result);
                        finishUploadByWebDAV = true;
                    }
                }

            }

            if (ParentLogic.BeginSubStep(result, UploadProgressState.SetContentTypeAndField, false) && finishUploadByWebDAV == false)
            {
                // Field values already travel with CopyIntoItems, so a second update is made only
                // when a content type must be set or a DateTime field is present.
                if (OperationData.SpecifyContentType || specifyTypeKindOfDateTime)
                {
                    UpdateListItemByName(itemServerRelativeUrl, metadataCollection, result);
                }
            }

            // A library that requires checkout keeps an uploaded file checked out to the uploader
            // until it is checked in (as a major version).
            if (checkoutFlag && result.Success && ParentLogic.BeginSubStep(result, UploadProgressState.CheckInFile, false))
            {
                try
                {
                    ListService.CheckInFile(encodedItemUrl, string.Empty, "1");
                }
                catch (Exception ex)
                {
                    HandleError(result, ex);
                }
            }
        }

        private void UpdateListItemByName(string itemServerRelativeUrl, List<FieldValueData> metadataCollection, UploadResult result)
        {
            ////////////
            //5.2 Update Content Type
            ////////////
            string nodeItemId = "";
            // The item is found by name inside the target folder. A failed lookup returns null and
            // records the error in result.
            nodeItemId = GetItemIdUsingWS(itemServerRelativeUrl, OperationData.TargetRelativeFolderPath, result);
            // When no id is found, nothing is updated, and any lookup error is left in result.
            if (!string.IsNullOrEmpty(nodeItemId))
            {
                UpdateListItem(nodeItemId, metadataCollection, result);
            }
        }

        private FieldType MapTypeToCopyWrapper(FieldValueType value)
        {
            // The five matching kinds map one to one. Any other value type is sent as Text.
            switch (value)
            {
                case FieldValueType.Text:
                    return FieldType.Text;
                case FieldValueType.DateTime:
                    return FieldType.DateTime;
                case FieldValueType.Note:
                    return FieldType.Note;
                case FieldValueType.Choice:
                    return FieldType.Choice;
                case FieldValueType.MultiChoice:
                    return FieldType.MultiChoice;
                default:
                    return FieldType.Text;
            }
        }

        private void HandleError(UploadResult result, Exception ex)
        {
            // Service exceptions are translated by FillResultFromWSException. Every other
            // exception becomes an Unknown failure carrying the exception message.
            if (ex is WSException)
            {
                FillResultFromWSException(result, ex as WSException);
            }
            else
            {
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = ex.Message;
            }
        }
        
        private string GetAltFileName(string fileName, int i)
        {
            // Path.GetExtension keeps the leading dot. For example, "report.docx" with i = 2
            // passes "report", 2 and ".docx" to a format string taken from resources.
            string fileExtension = Path.GetExtension(fileName);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            return string.Format(StringResources2.GetString(-565554493), fileNameWithoutExtension, i, fileExtension);
        }

        bool CheckItemExist(string fileName, string targetRelativeFolderPath, UploadResult result)
        {
            // A new lists client is created on each call, built from the same credentials and site
            // URL as the copy client.
            ListsWrapper listClient = new ListsWrapper(OperationData.Credentials, OperationData.SiteUrl);

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode orderByNode = doc.CreateNode(XmlNodeType.Element, "OrderBy", string.Empty);
                orderByNode.InnerXml = string.Format("<FieldRef Name='LinkFilename' Ascending='FALSE' />", EscapeXmlChar(fileName));

                XmlNode queryOptionsNode = doc.CreateNode(XmlNodeType.Element, "QueryOptions", string.Empty);
                // The Folder query option limits the search to the target folder, so a file with
                // the same name in another folder does not count as a clash.
                queryOptionsNode.InnerXml = string.Format("<Folder>{0}</Folder>", EscapeXmlChar(targetRelativeFolderPath));

                XmlNode queryNode = doc.CreateNode(XmlNodeType.Element, "Query", string.Empty);
                // The query compares the file name with the one passed in, within the target folder
                // only, and the value is XML-escaped before being inserted.
                queryNode.InnerXml = string.Format("<Where><Eq><FieldRef Name='FileLeafRef' /><Value Type='Text'>{0}</Value></Eq></Where>", EscapeXmlChar(fileName));

                XmlNode items = listClient.GetListItems(OperationData.TargetListId, string.Empty, queryNode, null, "", queryOptionsNode, string.Empty);
                int rowCount = GetResultCount(items);
                // Any non-zero ItemCount counts as a clash. A count of 1 and a count of 3 both
                // return true.
                return (rowCount == 0) ? false : true;
            }
            catch (WSException wsex)
            {
                FillResultFromWSException(result, wsex);
            }
            catch (Exception ex)
            {
                // After an exception, result.Success becomes false, which also ends the rename
                // loop in Upload.
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = ex.Message;
            }

            // Also reached after a service exception, so "not found" and "check failed" look the
            // same to the caller, and only result tells them apart.
            return false;
        }

        /// <summary>
        /// Runs the same name query as CheckItemExist, but returns an item id instead of a count.
        /// </summary>
        private string GetItemIdUsingWS(string fileName, string targetRelativeFolderPath, UploadResult result)
        {
            ListsWrapper listClient = new ListsWrapper(OperationData.Credentials, OperationData.SiteUrl);

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode orderByNode = doc.CreateNode(XmlNodeType.Element, "OrderBy", string.Empty);
                orderByNode.InnerXml = string.Format(@"<FieldRef Name='LinkFilename' Ascending='FALSE' />", EscapeXmlChar(fileName));

                XmlNode queryOptionsNode = doc.CreateNode(XmlNodeType.Element, "QueryOptions", string.Empty);
                queryOptionsNode.InnerXml = string.Format("<Folder>{0}</Folder>", EscapeXmlChar(targetRelativeFolderPath));

                XmlNode queryNode = doc.CreateNode(XmlNodeType.Element, "Query", string.Empty);
                queryNode.InnerXml = string.Format("<Where><Eq><FieldRef Name='FileLeafRef' /><Value Type='Text'>{0}</Value></Eq></Where>", EscapeXmlChar(fileName));

                XmlNode items = listClient.GetListItems(OperationData.TargetListId, string.Empty, queryNode, null, "", queryOptionsNode, string.Empty);
                List<string> fileIds = ParseItemIds(items);

                if (fileIds.Count > 0)
                {
                    // When several ids come back, the first one in the parsed order is used.
                    return fileIds[0];
                }
            }
            catch (WSException wsex)
            {
                FillResultFromWSException(result, wsex);
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = ex.Message;
            }

            return null;
        }

        private int GetResultCount(XmlNode xml)
        {
            int rowCount = 0;
            XmlNode root = FindChilldNode(xml, "rs:data");
            if (root != null)
            {
                // A non-numeric ItemCount leaves rowCount at 0. A missing ItemCount attribute
                // throws instead, and CheckItemExist records that as an Unknown failure.
                int.TryParse(root.Attributes["ItemCount"].Value, out rowCount);
            }
            return rowCount;
        }

        void FillResultFromCopyResult(UploadResult result, CopyResult[] cr)
        {
            if (cr == null)
            {
                throw new ArgumentNullException(LocalizedStrings.GetResourceText19());
            }
            // Exactly one result is accepted. A null array or any other length throws, and the
            // caller records that as an Unknown failure.
            if (cr.Length == 1)
            {
                CopyResult r0 = cr[0];

                result.Success = r0.ErrorCode == CopyErrorCode.Success;
                result.DestinationUrl = r0.DestinationUrl;
                // This relies on each CopyErrorCode name also existing in UploadFailedReason. For
                // example, Success parses to UploadFailedReason.Success, while a name with no
                // match throws ArgumentException.
                result.FailedReason = (UploadFailedReason)Enum.Parse(typeof(UploadFailedReason), r0.ErrorCode.ToString());
                result.ErrorMessage = r0.ErrorMessage;
                // Certain Unknown messages are reclassified as likely permission problems. That
                // change also stops the WebDAV fallback, which runs only for Unknown failures.
                if (r0.ErrorCode == CopyErrorCode.Unknown)
                {
                    //CAML query not supported using from a host header
                    //The list does not exist.FALSE;At least one file or folder in the specified 
                    //path did not complete the copy operation.;
                    if (r0.ErrorMessage.Contains("CAML query not supported using from a host header"))
                    {
                        result.FailedReason = UploadFailedReason.PossNoEnoughPermission;
                    }
                    else if (r0.ErrorMessage.Contains("The list does not exist.FALSE"))
                    {
                        // Only the combination of both messages is reclassified. "The list does
                        // not exist" on its own stays Unknown.
                        if (r0.ErrorMessage.Contains("At least one file or folder in the specified path did not complete the copy operation."))
                        {
                            result.FailedReason = UploadFailedReason.PossNoEnoughPermission;
                        }
                    }
                    
                }
            }
            else
            {
                throw new ArgumentNullException(LocalizedStrings.GetResourceText19());
            }
        }

        void UploadByWebDAV(string encodedItemUrl, string localFilePath, UploadResult result)
        {
            try
            {
                string response = DAVHelper.UploadFile(encodedItemUrl, localFilePath, OperationData.Credentials);


                // Only a "success" response counts as success; any other response or exception
                // leaves result unchanged, so the earlier failure stays recorded.
                if (response == "success")
                {
                    // Setting Success here lets the field update step that follows the WebDAV
                    // upload go ahead.
                    result.FailedReason = UploadFailedReason.Success;
                    result.ErrorMessage = string.Empty;
                    result.Success = true;
                }

            }
            catch
            {

            }
        }

    }
}
