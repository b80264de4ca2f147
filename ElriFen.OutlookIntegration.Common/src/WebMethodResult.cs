/*
 * Outcome of a web method call, with 0 for Success and 1 for Failure.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum WebMethodResult
    {
        Success = 0,
        Failure = 1,
    }
}
