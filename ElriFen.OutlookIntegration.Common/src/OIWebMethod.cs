/*
 * Web service operations by number, with None at 0 and the eight named operations numbered 1 to 8.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum OIWebMethod
    {
        None = 0,
        Test = 1,
        GetDestinationLists = 2,
        RegisterToServer = 3,
        UnregisterFromServer = 4,
        GetClientStatus = 5,
        GetDestinationFields = 6,
        GetDocumentStates = 7,
        UploadDocument = 8
    }
}
