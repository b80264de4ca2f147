/*
 * License kinds with fixed values, from Invalid at 0 to Official at 4.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public enum LicenseCategory
    {
        Invalid = 0,
        Trial = 1,
        PO = 2,
        NFR = 3,
        Official = 4

    }
}
