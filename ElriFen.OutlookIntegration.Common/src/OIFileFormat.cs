/*
 * File formats with explicit values, from Msg at 0 to MHtml at 4.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum OIFileFormat
    {
        Msg = 0,
        Html = 1,
        Txt = 2,
        Doc = 3,
        MHtml = 4
    }
}
