using System;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.UI;

namespace ElriFen.OutlookIntegration
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// The add-in Outlook loads: it owns the UI and process managers, hands Outlook the ribbon, and
    /// starts the folders, the drop-folder listener and the licence check.
    /// </summary>
    public class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        public ThisAddIn()
        {
            this.Startup += new EventHandler(ThisAddIn_Startup);
            this.Shutdown += new EventHandler(ThisAddIn_Shutdown);
            OfficeIntegration.AddIn = this;
        }

        public OIUIManager UIComponentManager { get; private set; }

        public OIProcessManager ProcessManager { get; private set; }

        /// <summary>
        /// Outlook asks for the ribbon before Startup, so the UI manager is created here.
        /// </summary>
        protected override Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            EnsureManagers();
            return UIComponentManager.GetRibbonExtensibility();
        }

        private void EnsureManagers()
        {
            if (UIComponentManager == null)
            {
                UIComponentManager = new OIUIManager(this.Application);
            }
            if (ProcessManager == null)
            {
                ProcessManager = new OIProcessManager(this.Application);
            }
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            // Old settings are converted before anything reads the settings.
            ConfigFileConvertor.UpgradeOldVersionConfigSettings();
            EnsureManagers();
            UIComponentManager.BuildUIComponents();
            UIComponentManager.RefreshUI();
            ProcessManager.StartScaningFolder();
            ProcessManager.InitializeClientStatusCheck();
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            ClientContext.Current.PersistSettingIfNeed();
        }
    }

    /// <summary>
    /// Gives the add-in's code the running add-in.
    /// </summary>
    public static class OfficeIntegration
    {
        internal static ThisAddIn AddIn;

        public static ThisAddIn GetAddIn()
        {
            return AddIn;
        }
    }
}
