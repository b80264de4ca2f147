/*
 * Exposes the edit-mode flag, which is read when the form loads and when the authentication choice
 * changes, to make the site URL read-only, borderless and without its hint.
 */
namespace ElriFen.OutlookIntegration.UI
{
    using ElriFen.OutlookIntegration.BL;
    using ElriFen.OutlookIntegration.Model;
    using System.Windows.Forms;

    public partial class SiteSettingsForm : Form
    {
        public bool IsEditMode
        {
            get
            {
                return isEditMode;
            }
            set
            {
                // Only stores the flag, so the controls keep their state until the next load or
                // radio button change.
                isEditMode = value;
            }
        }
    }
}
