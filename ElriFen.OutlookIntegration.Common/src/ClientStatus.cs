/*
 * States a client can be in, each with a fixed integer value from 0 to 4.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum ClientStatus
    {
        Initial = 0,
        Active = 1,
        Deactive = 2,
        Removed = 3,
        Unregistered = 4,
    }
}
