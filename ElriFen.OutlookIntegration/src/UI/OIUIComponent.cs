using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using MsOutlook = Microsoft.Office.Interop.Outlook;
namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// The UI components of Outlook Integration
    /// </summary>
    public abstract class OIUIComponent
    {
        protected MsOutlook.Application outlook;
        /// <summary>
        /// Builds the component.
        /// </summary>
        public abstract void BuildComponent();

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public abstract void Refresh();
        /// <summary>
        /// Initializes a new instance of the <see cref="OIUIComponent"/> class.
        /// </summary>
        /// <param name="outlook">The outlook.</param>
        public OIUIComponent(Microsoft.Office.Interop.Outlook.Application outlook)
        {
            this.outlook = outlook;
        }
    }
}
