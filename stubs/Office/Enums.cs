// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the enumerations the add-in and its helpers use.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5,
        olPostItem = 6, olDistributionListItem = 7, olMobileItemSMS = 11, olMobileItemMMS = 12
    }

    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9,
        olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16
    }

    /// <summary>
    /// Like several enumerations here, this one holds only part of Outlook's: olStoreDefault and
    /// olStoreANSI are not declared.
    /// </summary>
    public enum OlStoreType { olStoreUnicode = 2 }

    public enum OlSaveAsType
    {
        olTXT = 0, olRTF = 1, olMSG = 3, olDoc = 4, olHTML = 5, olMSGUnicode = 9, olMHTML = 10
    }

    public enum OlAttachmentType { olByValue = 1, olEmbeddeditem = 5, olOLE = 6 }

    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }

    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }

    public enum OlInspectorClose { olDiscard = 1 }

    /// <summary>Recipient.Type holds one of these as an int.</summary>
    public enum OlMailRecipientType { olTo = 1, olCC = 2, olBCC = 3 }

    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry = 0, olExchangeDistributionListAddressEntry = 1, olExchangePublicFolderAddressEntry = 2,
        olExchangeAgentAddressEntry = 3, olExchangeOrganizationAddressEntry = 4, olExchangeRemoteUserAddressEntry = 5,
        olOutlookContactAddressEntry = 10, olOutlookDistributionListAddressEntry = 11, olLdapAddressEntry = 20,
        olSmtpAddressEntry = 30, olOtherAddressEntry = 40
    }
}
