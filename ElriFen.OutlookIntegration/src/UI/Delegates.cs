/*
 * Parameterless void callback signatures, so handlers get no data about the load or setting
 * change.
 */
namespace ElriFen.OutlookIntegration.UI
{
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Outlook;
    using ElriFen.OutlookIntegration.BL;

    public delegate void OnMetadataLoadCompleted();
    public delegate void OnMetadataLoading();
    public delegate void SettingChangeHandler();
}
