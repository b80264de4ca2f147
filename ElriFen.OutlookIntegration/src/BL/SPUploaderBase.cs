/*
 * Uploads a local file and its field values to a remote list through a list-service wrapper, and
 * records the outcome in a shared UploadResult. Subclasses implement Upload and use these helpers
 * to add or update an item. Each helper builds a one-method batch, sends it through
 * ListService.UpdateListItems, and turns the returned XML or a thrown WSException into failure
 * details on the result. CheckListSettings must run before CheckFieldConstraint, because it fills
 * the length limits, multi-choice field names, time-zone offset and require-checkout flag that the
 * later steps read. OperationData must be set before ListService is first read, because the proxy
 * is built from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;
using System.Xml;
using ElriFen.OutlookIntegration.Model;
using System.Globalization;

namespace ElriFen.OutlookIntegration.BL
{
    public abstract class SPUploaderBase
    {
        #region Worker Methods

        /// <summary>
        /// Uploads the given file and creates an item using the given field values.
        /// </summary>
        /// <param name="tempFile">Path of the local file to upload.</param>
        /// <param name="fileName">File name of the target file.</param>
        /// <param name="fieldValues">Values of the fields to save on the item.</param>
        /// <param name="result">The result of the upload.</param>
        public abstract void Upload(string tempFile, string fileName, List<FieldValueData> fieldValues, UploadResult result);

        #endregion


        #region Members

        /// <summary>
        /// Backing field for ListService; stays null until the property is first read.
        /// </summary>
        private ListsWrapper listsWrapper;

        /// <summary>
        /// WS Service proxy object
        /// </summary>
        protected ListsWrapper ListService
        {
            get
            {
                // The proxy is built once, from the credentials and site URL in OperationData at
                // that moment, so later changes to OperationData do not replace it.
                if (listsWrapper == null)
                    listsWrapper = new ListsWrapper(OperationData.Credentials, OperationData.SiteUrl);
                return listsWrapper;
            }
        }
        /// <summary>
        /// Set in CheckListSettings' finally block, so the list is queried at most once per
        /// instance, even when that query fails.
        /// </summary>
        bool listSettingsChecked = false;

        /// <summary>
        /// True only when the list's RequireCheckout text equals "TRUE", ignoring case; otherwise
        /// false.
        /// </summary>
        bool requireCheckout = false;

        /// <summary>
        /// Taken from the list's regional TimeZone text and used as minutes by
        /// FormatUTCToListTimeZone; it stays 0 when the list has no regional settings or the text
        /// is not an integer.
        /// </summary>
        int timeZoneOffset = 0;

        /// <summary>
        /// Indicates whether the target list has require-checkout option checked.
        /// </summary>
        protected bool LibraryRequireCheckout
        {
            get { return requireCheckout; }
        }

        /// <summary>
        /// CheckListSettings adds names to this list and nothing clears it.
        /// </summary>
        private List<string> multiChoiceFields = new List<string>();
        /// <summary>
        /// List Internal name of Multi Choice fields. Is recevied in CheckingListSettings.
        /// </summary>
        protected List<string> MultiChoiceFields
        {
            get { return multiChoiceFields; }
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Gets or sets the operation data.
        /// </summary>
        /// <value>The operation data.</value>
        public UploadData OperationData { get; set; }

        /// <summary>
        /// Gets or sets the parent logic.
        /// </summary>
        /// <value>The parent logic.</value>
        public UploadLogic ParentLogic { get; set; }


        public ProgressReporter UploadProgressReporter { get; set; }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Parses the item ids from add list item method's result.
        /// </summary>
        /// <param name="resultNode">The result node.</param>
        /// <returns></returns>
        protected List<string> ParseItemIds(XmlNode resultNode)
        {
            // The result is empty when there is no rs:data child or when ItemCount is zero or not
            // a number.
            List<string> fileIds = new List<string>();
            XmlNode resultData = null;
            // Only the first child named "rs:data" is examined; rows under any other data node are
            // ignored.
            resultData = FindChilldNode(resultNode, "rs:data");

            if (resultData != null)
            {
                int cnt = 0;
                // The ItemCount attribute must be present; a value that does not parse leaves cnt
                // at 0, so no ids are collected.
                int.TryParse(resultData.Attributes["ItemCount"].Value, out cnt);

                if (cnt > 0)
                {
                    // Get the Item ID
                    foreach (XmlNode node in resultData.ChildNodes)
                    {
                        // Only z:row children add an id, and each of them must carry an ows_ID
                        // attribute.
                        if (node.Name == "z:row")
                        {
                            string fileId = node.Attributes["ows_ID"].Value;
                            fileIds.Add(fileId);
                        }
                    }
                }
            }
            return fileIds;

        }



        /// <summary>
        /// Finds the child node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns></returns>
        protected XmlNode FindChilldNode(XmlNode parentNode, string nodeName)
        {
            // Only direct children are searched, not deeper descendants. The first child whose
            // qualified name matches exactly, including case, is returned.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == nodeName)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Escapes XML character.
        /// </summary>
        /// <param name="title">String to be processed</param>
        /// <returns>String after translation</returns>
        protected string EscapeXmlChar(string title)
        {
            StringBuilder sb = new StringBuilder(title);
            // Already escaped ampersands are first turned back into "&" so they are not escaped
            // twice; "&amp;" stays "&amp;" rather than becoming "&amp;amp;".
            sb.Replace("&amp;", "&");
            // Ampersands are escaped before the other characters, so the "&" inside entities added
            // later is not escaped again. For example, "a<b & c" becomes "a&lt;b &amp; c".
            sb.Replace("&", "&amp;");
            sb.Replace(">", "&gt;");
            sb.Replace("<", "&lt;");

            #region Good practice to avoid XSS
            sb = sb.Replace("\"", "&quot;");
            #endregion

            return sb.ToString();
        }

        /// <summary>
        /// Fills the result from WS exception.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="wsError">The WS error.</param>
        protected void FillResultFromWSException(UploadResult result, WSException wsError)
        {
            // The result is always marked failed and given the service error text before the error
            // type is mapped.
            result.Success = false;
            result.ErrorMessage = wsError.ErrorString;

            // Each known WSErrorType maps to the UploadFailedReason of the same meaning. A type
            // with no case here throws NotImplementedException instead of leaving FailedReason
            // unchanged.
            switch (wsError.ErrorType)
            {
                case WSErrorType.TargetListNotExist:
                    result.FailedReason = UploadFailedReason.ListNotExist;
                    break;
                case WSErrorType.ConnectFailure:
                    result.FailedReason = UploadFailedReason.ConnectFailure;
                    break;
                case WSErrorType.ConnectTimeOut:
                    result.FailedReason = UploadFailedReason.Timeout;
                    break;
                case WSErrorType.TargetCheckedOut:
                    result.FailedReason = UploadFailedReason.DestinationCheckedOut;
                    break;
                case WSErrorType.FileTypeBlocked:
                    result.FailedReason = UploadFailedReason.FileTypeBlocked;
                    break;
                case WSErrorType.MaximumUploadSizeReached:
                    result.FailedReason = UploadFailedReason.MaximumUploadSizeReached;
                    break;
                case WSErrorType.FileExist:
                    result.FailedReason = UploadFailedReason.FileExist;
                    break;
                case WSErrorType.FileLocked:
                    result.FailedReason = UploadFailedReason.FileLocked;
                    break;
                case WSErrorType.NoEnoughPermission:
                    result.FailedReason = UploadFailedReason.NoEnoughPermission;
                    break;
                case WSErrorType.AttachmentDisabled:
                    result.FailedReason = UploadFailedReason.AttachmentDisabled;
                    break;
                case WSErrorType.Unknown:
                    result.FailedReason = UploadFailedReason.Unknown;
                    break;
                default:
                    throw new NotImplementedException(LocalizedStrings.GetResourceText18());
            }
        }

        /// <summary>
        /// Updates the list item.
        /// </summary>
        /// <param name="listItemId">The list item id.</param>
        /// <param name="fieldValues">The field values.</param>
        protected void UpdateListItem(string listItemId, List<FieldValueData> fieldValues, UploadResult result)
        {
            string itemId = null;
            // Builds a single "Update" method with ID "1". Its first field, ID, selects the list
            // item to change, and the caller's field values follow it.
            WSBatch batch = new WSBatch();
            batch.DateInUtc = "True";
            batch.Methods = new List<WSMethod>();
            
            WSMethod m = new WSMethod();
            m.Cmd = "Update";
            m.ID = "1";
            m.Fields=new List<WSField>();
            m.Fields.Add(new WSField() { Name = "ID", Data = listItemId });

            if (fieldValues != null)
            {
                foreach (FieldValueData fv in fieldValues)
                {
                      // Values are sent exactly as they stand, so CheckFieldConstraint must
                      // already have truncated or reformatted them.
                      m.AddField(fv.FieldInternalName, fv.SourceValue);
                }
            }
            // A content type id takes precedence over a content type name, and at most one of the
            // two is sent.
            if (!string.IsNullOrEmpty(OperationData.TargetContentTypeId))
            {
                m.AddField("ContentTypeId", OperationData.TargetContentTypeId);
            }
            else if (!string.IsNullOrEmpty(OperationData.TargetContentType))
            {
                m.AddField("ContentType", OperationData.TargetContentType);
            }

            batch.Methods.Add(m);

            XmlNode methodResultBlock = null;
            try
            {

                // When an earlier step has already failed, the call is skipped and the result
                // keeps that earlier failure.
                if (result.Success)
                {
                    methodResultBlock = ListService.UpdateListItems(OperationData.TargetListId, batch);

                    // Error codes carried inside the returned XML become a failed result here,
                    // while thrown errors are handled by the catch blocks below.
                    ParseResultForException(methodResultBlock, result,out itemId);
                }
            }
            catch (WSException wsError)
            {
                result.Success = false;
                FillResultFromWSException(result, wsError);
            }
            catch (Exception exp)
            {
                // Any exception other than WSException is recorded as an Unknown failure carrying
                // the exception message.
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = exp.Message;
            }
        }


        /// <summary>
        /// Adds the list item for document or picture library.
        /// </summary>
        /// <param name="fieldValues">The field values.</param>
        /// <returns></returns>
        protected string AddListItem(List<FieldValueData> fieldValues, UploadResult result)
        {
            WSBatch batch = new WSBatch();
            // The folder URL is URL-decoded before it becomes the batch RootFolder, so "%20"
            // becomes a space and the item is created in that folder.
            string fileRootFolder = HttpUtility.UrlDecode(OperationData.TargetFolderFullUrl);
            batch.DateInUtc = "True";
            batch.RootFolder = fileRootFolder;
            batch.Methods = new List<WSMethod>();

            string itemId=null;

            WSMethod m = new WSMethod();
            // A "New" method has no ID field, so the service creates a new item rather than
            // changing an existing one.
            m.Cmd = "New";
            m.ID = "1";
            m.Fields=new List<WSField>();

            if (fieldValues != null)
            {
                foreach (FieldValueData fv in fieldValues)
                {
                        m.AddField(fv.FieldInternalName, fv.SourceValue);
                }
            }
            if (!string.IsNullOrEmpty(OperationData.TargetContentTypeId))
            {
                m.AddField("ContentTypeId", OperationData.TargetContentTypeId);
            }
            else if (!string.IsNullOrEmpty(OperationData.TargetContentType))
            {
                m.AddField("ContentType", OperationData.TargetContentType);
            }
            batch.Methods.Add(m);

            XmlNode methodResultBlock = null;
            try
            {
                if (result.Success)
                {
                    methodResultBlock = ListService.UpdateListItems(OperationData.TargetListId, batch);

                    ParseResultForException(methodResultBlock, result,out itemId);
                    
                }
            }
            catch (WSException wsError)
            {
                result.Success = false;
                FillResultFromWSException(result, wsError);
            }
            catch (Exception exp)
            {
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = exp.Message;
            }

            // Only Unknown failures get a further check. FindFailReason asks DAVHelper about the
            // target folder, and that call receives the result, so it can record a more specific
            // reason.
            if (!result.Success && result.FailedReason == UploadFailedReason.Unknown)
                FindFailReason(result);

            // The out value of ParseResultForException is the new item's ows_ID, so this returns
            // the created item id, or an empty string or null when none was read.
            return itemId;
        }

        /// <summary>
        /// Parses the result for exception.
        /// </summary>
        /// <param name="resultNode">The result node.</param>
        /// <returns></returns>
        private void ParseResultForException(XmlNode resultNode, UploadResult result,out string id)
        {
            // id starts as an empty string, so it stays empty when the response has no z:row.
            string errorCode=string.Empty;
            string errorMessage = string.Empty;
            id = string.Empty;
            if (resultNode != null)
            {
                // Only the first "Result" child is read; any other Result nodes are ignored.
                XmlNode resultData = FindChilldNode(resultNode, "Result");

                if (resultData != null)
                {
                    // If a Result holds repeated ErrorCode, ErrorText or z:row nodes, the last one
                    // of each kind wins.
                    foreach (XmlNode node in resultData.ChildNodes)
                    {
                        if (node.Name == "ErrorCode")
                        {
                            errorCode = node.InnerText;
                        }
                        else if (node.Name == "ErrorText")
                        {
                            errorMessage = node.InnerText;
                        }
                        else if(node.Name=="z:row")
                        {
                            id= node.Attributes["ows_ID"].Value;
                        }
                    }
                
                    // The service's error text is copied even when the code below is then treated
                    // as success.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result.ErrorMessage = errorMessage;
                    }
                    // "-1" and the success code "0x00000000" are ignored here, like an empty code,
                    // and leave the result unchanged.
                    if (!string.IsNullOrEmpty(errorCode) && errorCode != "-1" && errorCode != "0x00000000")
                    {
                        // Three listed codes map to specific failure reasons.
                        if (errorCode == "0x80070005")
                        {
                            result.FailedReason = UploadFailedReason.NoEnoughPermission;
                            result.Success = false;
                        }
                        else if (errorCode == "0x82000006")
                        {
                            result.FailedReason = UploadFailedReason.InvalidFileOrFolderName;
                            result.Success = false;
                        }
                        else if (errorCode == "0x81020015")
                        {
                            result.FailedReason = UploadFailedReason.DestinationInvalid;
                            result.Success = false;
                        }
                        else
                        {
                            // Any other code becomes an Unknown failure, and the raw code is
                            // appended to the message between two resource strings.
                            result.FailedReason = UploadFailedReason.Unknown;
                            result.ErrorMessage = result.ErrorMessage + StringResources2.GetString(-565558427) + errorCode + StringResources2.GetString(-565558627);
                            result.Success = false;
                        }
                    }
                }

            }
            else
            {
                // When no response node came back, the result is recorded as an Unknown failure
                // with a localized message.
                result.Success = false;
                result.FailedReason = UploadFailedReason.Unknown;
                result.ErrorMessage = LocalizedStrings.GetResourceText12();
            }
        }


        /// <summary>
        /// Checks the list settings about required-checkout, and other checks we may use in the future.
        /// </summary>
        protected void CheckListSettings(UploadResult result)
        {
            // After the first call, later calls return at once, even when the first one failed, so
            // only the first result ever carries that failure.
            if (listSettingsChecked)
                return;
            try
            {
                try
                {
                    WSList wsList =ListService.GetList(OperationData.TargetListId);

                    // determine the time zone settings text
                    if (wsList.RegionalSettings != null)
                        int.TryParse(wsList.RegionalSettings.TimeZone, out timeZoneOffset);
                    // determine whether the ttarget list has checkout enabled or not
                    requireCheckout = (string.Compare(wsList.RequireCheckout, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                    // Length limits are rebuilt from scratch on each check.
                    fieldValueLengthDic = new Dictionary<string, int>();
                    foreach (WSField field in wsList.Fields.Fields)
                    {
                        // A positive MaxLength wins. A text field with no MaxLength gets the 255
                        // default instead. Because the branches form one else-if chain, a field
                        // with a positive MaxLength is never added to the multi-choice names.
                        if (field.MaxLength != null && field.MaxLength > 0)
                        {
                            fieldValueLengthDic[field.Name] = field.MaxLength ?? Int32.MaxValue;
                        }
                        else if (field.Type == WSType.Text)//single line of text
                        {
                            fieldValueLengthDic[field.Name] = DefaultSingleLineFieldMaxLength;
                        }
                        else if (field.Type == WSType.MultiChoice)
                        {
                            multiChoiceFields.Add(field.Name);
                        }
                        // Every field of the list, whatever its type, is recorded by internal name
                        // with its display name.
                        internalDisplayNameDic[field.Name] = field.DisplayName;
                    }
                }
                catch (WSException wsError)
                {
                    FillResultFromWSException(result, wsError);
                }
                catch (Exception exp)
                {
                    // Failures that are not WSException are reported as CannotAccessList, with a
                    // localized prefix before the exception message.
                    result.Success = false;
                    result.FailedReason = UploadFailedReason.CannotAccessList;
                    result.ErrorMessage = LocalizedStrings.GetResourceText24() + exp.Message;
                }
            }
            finally
            {
                // The flag is set whether the lookup succeeded, failed, or threw.
                listSettingsChecked = true;
            }

        }

        /// <summary>
        /// Checks if there is a duplicated title in the internal list.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="suffixIndex">Index of the suffix.</param>
        /// <returns>New title with (n) suffix.</returns>
        protected string GetNewTitle(string title, int suffixIndex)
        {
            string suffixFormat = "[{0}]";
            string newSuffix = string.Format(suffixFormat, suffixIndex);
            // The suffix always survives, and the title is trimmed so the total is exactly 255
            // characters. For example, a 253-character title with "[3]" gives 256, which is at
            // least 255, so the first 252 characters plus "[3]" are kept.
            if (title.Length + newSuffix.Length >= DefaultSingleLineFieldMaxLength)
            {
                return title.Substring(0, DefaultSingleLineFieldMaxLength - newSuffix.Length) + newSuffix;
            }
            return title + newSuffix;
        }

        /// <summary>
        /// Maps a field's internal name to its maximum number of characters. It is empty until
        /// CheckListSettings fills it, so nothing is truncated before then.
        /// </summary>
        protected Dictionary<string, int> fieldValueLengthDic = new Dictionary<string, int>();

        /// <summary>
        /// Maps a field's internal name to its display name, as filled in by CheckListSettings.
        /// </summary>
        protected Dictionary<string, string> internalDisplayNameDic = new Dictionary<string, string>();

        /// <summary>
        /// Checks the field constraint.
        /// </summary>
        /// <param name="fieldValues">The field values.</param>
        protected void CheckFieldConstraint(List<FieldValueData> fieldValues, bool converToListTimeZone = false)
        {
            if (fieldValues == null)
                return;
            #region Check String length not beyond limit
            // When both collections are empty, no value is processed at all, and that includes the
            // DateTime conversion.
            if (fieldValueLengthDic.Count > 0 || MultiChoiceFields.Count > 0)
            {
                foreach (FieldValueData fv in fieldValues)
                {
                    // A text value longer than its field's limit is cut to that limit; for
                    // example, 300 characters with a limit of 255 keeps the first 255. SourceValue
                    // must not be null here.
                    if (fv.ValueType == FieldValueType.Text && fieldValueLengthDic.ContainsKey(fv.FieldInternalName))
                    {
                        int strLimitation = fieldValueLengthDic[fv.FieldInternalName];
                        if (fv.SourceValue.Length > strLimitation)
                        {
                            fv.SourceValue = fv.SourceValue.Substring(0, strLimitation);
                        }
                    }
                    else if (fv.ValueType == FieldValueType.Choice)
                    {
                        // Only Category, Importance and Flag values are converted, and only when
                        // the target field is multi-choice. Their type is changed to MultiChoice
                        // and the value is rewritten in ";#" form.
                        if ((fv.SourceItemProperty == OutlookItemProperty.Category || fv.SourceItemProperty == OutlookItemProperty.Importance || fv.SourceItemProperty == OutlookItemProperty.Flag) && MultiChoiceFields.Contains(fv.FieldInternalName))
                        {
                            fv.ValueType = FieldValueType.MultiChoice;
                            fv.SourceValue = this.ParseMulitChiceValue(fv.SourceValue);
                        }
                    }
                    else if (fv.ValueType == FieldValueType.DateTime)
                    {
                        // Dates are shifted to the list's time zone only when the caller asks for
                        // it.
                        if (converToListTimeZone)
                        {
                            fv.SourceValue = this.FormatUTCToListTimeZone(fv.SourceValue);
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Parses the mulit chice value.
        /// </summary>
        /// <param name="multiChoicheString">The sp multi chice string.</param>
        /// <returns></returns>
        private string ParseMulitChiceValue(string multiChoicheString)
        {
            // Null or empty input gives an empty string.
            if (!string.IsNullOrEmpty(multiChoicheString))
            {
                string format = ";#{0}";
                StringBuilder sb = new StringBuilder();
                // Example: "A; B;;C" becomes ";#A;#B;#C;#" once the closing ";#" is added.
                string[] choices = multiChoicheString.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string choice in choices)
                {
                    string curr = choice.Trim();
                    // Each entry is trimmed, and entries that are only whitespace are dropped.
                    if (!string.IsNullOrEmpty(curr))
                    {
                        sb.AppendFormat(format, curr);
                    }
                }
                // Every appended choice adds at least three characters, so a length above 2 means
                // at least one choice was written. Input made only of whitespace therefore returns
                // an empty string without a closing ";#".
                if (sb.Length > 2)
                {
                    sb.Append(";#");
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats the time to utc.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        protected string FormatUTCToListTimeZone(string date)
        {
            // If the text cannot be parsed as a date, it is returned unchanged, because the catch
            // swallows the error.
            string formattedTime = date;
            try
            {
                // Parsing uses the current culture, and ToUniversalTime treats a value of
                // unspecified kind as local time.
                DateTime time = DateTime.Parse(date);
                DateTime utcTime = time.ToUniversalTime();
                int sign=-1;
                // The list offset, in minutes, is subtracted from the UTC time. For example, 12:00
                // UTC with an offset of 60 gives 11:00, written in the invariant culture's
                // "MM/dd/yyyy HH:mm:ss" form.
                formattedTime = utcTime.AddMinutes(sign * timeZoneOffset).ToString(CultureInfo.InvariantCulture);
            }
            catch
            {

            }
            return formattedTime;
        }

        #endregion

        protected void FindFailReason(UploadResult result)
        {
            // ParentLogic must be set. The destination is checked only when BeginMainStep allows
            // the step for this result.
            if (ParentLogic.BeginMainStep(result, UploadProgressState.CheckInFile, false))
            {               
                DAVHelper.DoesDestinationExist(OperationData.TargetFolderFullUrl, result, OperationData.Credentials);
            }
        }
        protected const int MaximunDuplicateNameTryCount = 10;
        /// <summary>
        /// The default limit for text fields with no MaxLength, and the cap GetNewTitle applies to
        /// titles.
        /// </summary>
        protected const int DefaultSingleLineFieldMaxLength = 255;
    }
}
