/*
 * Integer codes for recipient display kinds and recipient roles.
 */
namespace ElriFen.OutlookIntegration.BL
{
    public enum DisplayTypes
    {
        olUser = 0,
        olDistList = 1,
        olForum = 2,
        olAgent = 3,
        olOrganization = 4,
        olPrivateDistList = 5,
        olRemoteUser = 6,
    }

    public enum RecipientTypes
    {
        /// <summary>
        /// Roles start at 1, so default(RecipientTypes), which is 0, matches no named role.
        /// </summary>
        To = 1,
        CC = 2,
        BCC = 3,
    }
}
