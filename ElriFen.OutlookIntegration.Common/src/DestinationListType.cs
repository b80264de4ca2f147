/*
 * List template kinds as integer codes, with -1 for an invalid type and 0 for no template. The
 * members are not declared in numeric order.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;
    using System.Xml.Serialization;

    [SerializableAttribute()]
    public enum DestinationListType
    {
        InvalidType = -1,
        NoListTemplate = 0,
        DocumentLibrary = 101,
        Announcements = 104,
        Tasks = 107,
        GenericList = 100,
        PictureLibrary = 109,
        CustomGrid = 120,
        IssueTracking = 1100
    }
}
