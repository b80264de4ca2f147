/*
 * Display kinds with implicit values, numbered from 0 in the order declared.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum DisplayTypes
    {
        olUser,
        olDistList,
        olForum,
        olAgent,
        olOrganization,
        olPrivateDistList,
        olRemoteUser
    }
}
