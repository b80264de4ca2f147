/*
 * Error kinds with fixed values, from None at 0 to FileIsBlocked at 10.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum SoapExceptionErrorType
    {
        None = 0,
        UserNotFound = 1,
        FeatureDeactivated = 2,
        InvalidDestination = 3,
        DestinationDeactivated = 4,
        NoPermission = 5,
        ClientNotFound = 6,
        InvalidLicense = 7,
        ClientDeactivated = 8,
        FileExceedMaxiumSize = 9,
        FileIsBlocked = 10
    }
}
