/*
 * Enums shared across the model: SharePoint versions, upload outcomes and progress steps, list
 * kinds, item properties, tree node kinds, name clash choices, save formats, field kinds and
 * client or server status codes. Most members have implicit values that follow declaration order.
 */
namespace ElriFen.OutlookIntegration.Model
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    public enum SharePointVersion
    { 
        /// <summary>
        /// XmlSerializer writes and reads these members as the strings "0", "12" and "14" instead
        /// of their names, while their numeric values stay 0, 1 and 2.
        /// </summary>
        [XmlEnum("0")]
        Unknown,
        [XmlEnum("12")]
        SharePoint2007,
        [XmlEnum("14")]
        SharePoint2010
    };

    /// <summary>
    /// Unspecified holds 0, the default, so an unset reason is not Success, which is 1.
    /// </summary>
    public enum UploadFailedReason
    {
        Unspecified,
        Success,
        DestinationInvalid,
        DestinationMWS,
        SourceInvalid,
        DestinationCheckedOut,
        InvalidUrl,
        Unknown,
        UserCancel,
        CannotSaveLocalFile,
        ItemTypeNotSupport,
        ListNotExist,
        ConnectFailure,
        Timeout,
        FileTypeBlocked,
        MaximumUploadSizeReached,
        FileExist,
        FileLocked,
        NoEnoughPermission,
        PossNoEnoughPermission,
        CannotAccessList,
        AttachmentDisabled,
        ChangeNameItemExist,
        InvalidFileOrFolderName,
        TargetListNotSupport,
        FailedToRemoveAttachment, 
    }

    public enum SPListType
    {
        DocumentLibrary = 0,
        CustomList = 1,
        Unknown = 2,
    }

    /// <summary>
    /// The first seven members take 0 to 6; later values are set by hand and do not rise in order,
    /// since AddOrUpadateListItem at 90 follows CheckInFile at 99.
    /// </summary>
    public enum UploadProgressState
    {
        InvalidState,
        ResetLogicState,
        CalculateItemInfo,
        BeginUpload,
        Pausing,
        Stopping,
        Finished,
        SaveLocalFile = 30,
        ReadItemInfo = 40,
        CheckListSetting = 50,
        CheckItemExistance = 70,
        ItemRenameAndAddItemLoop = 80,
        CheckNewNameExistance = 91,
        UploadWithNewName = 92,
        CheckOutFile = 93,
        /// <summary>
        /// UploadItem and RemoveAttachment both equal 95, so a comparison cannot tell them apart, a
        /// switch cannot list both as cases, and ToString may give either name.
        /// </summary>
        UploadItem = 95,
        UploadItembyDAV = 97,
        SetContentTypeAndField = 98,
        CheckInFile = 99,
        AddOrUpadateListItem = 90,
        RemoveAttachment = 95,
        /// <summary>
        /// CheckInFile, AddAttachment and FindFailedReason all equal 99, with the same limits as
        /// the pair at 95.
        /// </summary>
        AddAttachment = 99,
        FindFailedReason = 99,
    }

    public enum OutlookItemProperty
    {
        Subject,
        From,
        To,
        CC, 
        SentOn,
        Importance,
        Flag,
        Category,
    }

    public enum TreeNodeType
    {
        Invalid,
        Web,
        List,
        Folder,
        loading,
    }

    public enum OverrideResult
    {
        Cancel,
        Override,
        ChangeName
    }

    /// <summary>
    /// Values run from TXT at 0 to MHTML at 10 in declaration order, so inserting or reordering
    /// members changes any stored number.
    /// </summary>
    public enum FileFormat
    {
        TXT,
        RTF,
        Template,
        MSG,
        Doc,
        HTML,
        VCard,
        VCal,
        ICal,
        MSGUnicode,
        MHTML,
    }

    public enum SupportedListType
    {
        NotSupportedList = 0,
        CustomList = 100,
        DocumentLibrary = 101,
        AnnouncementsList = 104,
        ContactsList = 105,
        TasksList = 107,
        PictureLibrary = 109,
        GanttTasksList = 150,
        AgendaList = 201,
        ReportLibrary = 433,
        AssetLibrary = 851,
        IssuesTrackingList = 1100,
    }

    public enum FieldValueType
    {
        Text,
        DateTime,
        YesNo,
        Note,
        Choice,
        MultiChoice,
        Others,
    }

    public enum ClientStatus
    {
        Initial,
        Registered,
        Unregistered,
        Blocked,
        Error,
        InvalidLicense,
        Trial,
        TrialExpired
    }

    public enum OIServerErrorCode
    { 
        NoError,
        LicenseInvalid,
        ExceedLicenseNumber,
        WrongServerVersion,
        NoDataListConfig,
        UnknownError,
        ServerDown,
        Trial,
        RegisterFailed,
        UnregisterFailed,
        ServerNotInstall
    }
}
