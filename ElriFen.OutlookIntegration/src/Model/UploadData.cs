/*
 * Holds plain data for an upload: UploadData gathers the credentials, site, target list and
 * folder, the items to send and the options for one upload run; UploadingState carries a progress
 * snapshot; UploadResult records the outcome for one item. Each property simply reads or writes
 * its own backing field, with no validation or side effects. The exceptions are
 * SpecifyContentType, TargetContentTypeId and TargetContentType, which have no setters and are
 * worked out from FieldInfo each time they are read.
 */
using System;
using System.Net;
using System.Collections.Generic;
using ElriFen.WS.Wrapper.SharePointService;
using ElriFen.WS.Wrapper;
using System.Collections;

namespace ElriFen.OutlookIntegration.Model
{
    /// <summary>
    /// Settings for one upload, filled in through setters. Fields start as null, false or the
    /// enum's default value, and nothing checks that required values were set before use.
    /// </summary>
    public class UploadData
    {
        /// <summary>
        /// Stored exactly as assigned, with no copy or null check.
        /// </summary>
        private ICredentials _credentials = null;
        public ICredentials Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                _credentials = value;
            }
        }

        private string _siteUrl = null;
        public string SiteUrl
        {
            get
            {
                return _siteUrl;
            }
            set
            {
                _siteUrl = value;
            }
        }

        /// <summary>
        /// Until it is set, this holds the default value of SupportedListType.
        /// </summary>
        private SupportedListType _targetListType;
        public SupportedListType TargetListType
        {
            get
            {
                return _targetListType;
            }
            set
            {
                _targetListType = value;
            }
        }

        /// <summary>
        /// The list ID and the list name are stored separately; setting one does not update or
        /// check the other.
        /// </summary>
        private string _targetListId = null;
        public string TargetListId
        {
            get
            {
                return _targetListId;
            }
            set
            {
                _targetListId = value;
            }
        }

        private string _targetListName = null;
        public string TargetListName
        {
            get
            {
                return _targetListName;
            }
            set
            {
                _targetListName = value;
            }
        }

        /// <summary>
        /// The relative path and the full URL below are independent fields, and neither is derived
        /// from the other or from SiteUrl.
        /// </summary>
        private string _targetRelativeFolderPath = null;
        public string TargetRelativeFolderPath
        {
            get
            {
                return _targetRelativeFolderPath;
            }
            set
            {
                _targetRelativeFolderPath = value;
            }
        }

        private string _targetFolderFullUrl;
        public string TargetFolderFullUrl
        {
            get
            {
                return _targetFolderFullUrl;
            }
            set
            {
                _targetFolderFullUrl = value;
            }
        }

        /// <summary>
        /// Derived from FieldInfo on every read. It is false when FieldInfo is null; otherwise it
        /// is the inverse of IsDefaultContentType. For example, a mapping with IsDefaultContentType
        /// false gives true here.
        /// </summary>
        public bool SpecifyContentType
        {
            get
            {
                return FieldInfo == null ? false : !FieldInfo.IsDefaultContentType;
            }
        }

        /// <summary>
        /// Returns null when FieldInfo is null. It is not cached, so assigning a new FieldInfo
        /// changes the value at once.
        /// </summary>
        public string TargetContentTypeId
        {
            get
            {
                return FieldInfo == null ? null : FieldInfo.ContentTypeID;
            }
        }

        /// <summary>
        /// Follows the same null rule as TargetContentTypeId, reading ContentTypeName instead.
        /// </summary>
        public string TargetContentType
        {
            get
            {
                return FieldInfo == null ? null : FieldInfo.ContentTypeName;
            }
        }

        /// <summary>
        /// A non-generic IList, so any element type is accepted and items come back as object. It
        /// stays null until assigned.
        /// </summary>
        private System.Collections.IList _itemsToUpload = null;
        public System.Collections.IList ItemsToUpload
        {
            get
            {
                return _itemsToUpload;
            }
            set
            {
                _itemsToUpload = value;
            }
        }

        private FileFormat _uploadFileFormat;
        public FileFormat UploadFileFormat
        {
            get
            {
                return _uploadFileFormat;
            }
            set
            {
                _uploadFileFormat = value;
            }
        }

        /// <summary>
        /// False by default, so attachments are not requested unless a caller sets this.
        /// </summary>
        private bool _includeAttachment = false;
        public bool IncludeAttachment
        {
            get
            {
                return _includeAttachment;
            }
            set
            {
                _includeAttachment = value;
            }
        }

        /// <summary>
        /// The single source for the three computed content-type properties above. Replacing it, or
        /// setting it to null, changes all three together.
        /// </summary>
        private MatadataMapping _fieldInfo = null;
        public MatadataMapping FieldInfo
        {
            get
            {
                return _fieldInfo;
            }
            set
            {
                _fieldInfo = value;
            }
        }

        /// <summary>
        /// False by default; nothing in this class acts on the flag itself.
        /// </summary>
        private Boolean _removeSourceAfterUploading = false;
        public Boolean RemoveSourceAfterUploading
        {
            get
            {
                return _removeSourceAfterUploading;
            }
            set
            {
                _removeSourceAfterUploading = value;
            }
        }
    }

    /// <summary>
    /// A mutable progress snapshot. Progress is a plain int with no range check, so any value,
    /// including a negative one, is stored as given.
    /// </summary>
    public class UploadingState
    {
        private int _progress;
        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
            }
        }

        private string _subject;
        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }

        private string _uploadingMessage;
        public string UploadingMessage
        {
            get
            {
                return _uploadingMessage;
            }
            set
            {
                _uploadingMessage = value;
            }
        }

        private UploadProgressState _uploadState;
        public UploadProgressState UploadState
        {
            get
            {
                return _uploadState;
            }
            set
            {
                _uploadState = value;
            }
        }

        /// <summary>
        /// A flag stored alongside the state. Nothing here links it to UploadState.
        /// </summary>
        private bool _cannotStop;
        public bool CannotStop
        {
            get
            {
                return _cannotStop;
            }
            set
            {
                _cannotStop = value;
            }
        }
    }

    /// <summary>
    /// The outcome of uploading one item. Success and FailedReason are set independently, so
    /// nothing here makes them agree.
    /// </summary>
    public class UploadResult
    {
        private Boolean _success;
        public Boolean Success
        {
            get
            {
                return _success;
            }
            set
            {
                _success = value;
            }
        }

        private UploadFailedReason _uploadFailedReason;
        public UploadFailedReason FailedReason
        {
            get
            {
                return _uploadFailedReason;
            }
            set
            {
                _uploadFailedReason = value;
            }
        }


        /// <summary>
        /// Typed as object, to match the untyped entries of UploadData.ItemsToUpload.
        /// </summary>
        private object _oItemToUpload;
        public object ItemToUpload
        {
            get
            {
                return _oItemToUpload;
            }
            set
            {
                _oItemToUpload = value;
            }
        }

        private string _destinationUrl;
        public string DestinationUrl
        {
            get
            {
                return _destinationUrl;
            }
            set
            {
                _destinationUrl = value;
            }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// The name is stored separately from ItemToUpload and is not derived from it.
        /// </summary>
        private string _oItemName;
        public string ItemName
        {
            get
            {
                return _oItemName;
            }
            set
            {
                _oItemName = value;
            }
        }

        /// <summary>
        /// Kept apart from ErrorMessage; either one may be set without the other.
        /// </summary>
        private string _errorDetail;
        public string ErrorDetail
        {
            get
            {
                return _errorDetail;
            }
            set
            {
                _errorDetail = value;
            }
        }
    }
}
