/*
 * Routes Outlook add-in UI requests. The constructor gets a UI component for the given Outlook
 * application from a factory, and building, refreshing, the ribbon definition and ribbon loading
 * are all passed on to that component. The settings, about and license windows are shown modally.
 * A field holds each open form, so a repeat request activates that window instead of opening
 * another, and the field is cleared when the dialog closes. Settings can also be opened on a
 * separate thread, with focus requests sent back to the form's thread through Invoke.
 */
using System;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.UI;
using System.Drawing;
using System.Threading;

namespace ElriFen.OutlookIntegration.UI
{
    public class OIUIManager
    {
        public OIUIManager(Outlook.Application outlook)
        {
            if (outlook == null)
                throw new ArgumentNullException("outlook");
            // The component is created from the same Outlook instance stored below; the null check
            // above is the only validation of it.
            component = OIComponentFactory.CreateOIComponent(outlook);
            this.outlook = outlook;
        }
        Microsoft.Office.Interop.Outlook.Application outlook;
        /// <summary>
        /// Volatile because it is read without the lock in the double-checked tests; it is non-null
        /// only while the settings dialog is open.
        /// </summary>
        volatile OISettingsForm generalSettingsForm;
        AboutInfoForm aboutForm;
        LicenseForm licenseForm;
        OIComponentsBase component;
        object lockerObj = new object();
        Thread thSettings;

        public bool IsOutlook2007
        {
            // Compares only the major-version prefix of the reported version string.
            get { return outlook.Version.StartsWith("12."); }
        }

        public Microsoft.Office.Interop.Outlook.Application Outlook
        {
            get { return outlook; }
            set { outlook = value; }
        }

        public OIFolderManager FolderComponent
        {
            get { return component.FolderManager; }
        }

        public void BuildUIComponents()
        {
            component.BuildComponent();
        }

        public void RefreshUI()
        {
            component.Refresh();
        }

        public void ShowGeneralSettingsForm()
        {
            ShowForm();
        }

        private void ShowForm()
        {
            // The outer test skips the lock when a form is already open; the inner test stops two
            // callers that both saw null from creating two forms.
            if (generalSettingsForm == null)
            {
                lock (lockerObj)
                {
                    if (generalSettingsForm == null)
                    {
                        generalSettingsForm = new OISettingsForm();
                        generalSettingsForm.ShowDialog();
                        // Clearing the field after ShowDialog returns lets the next call create a
                        // fresh form.
                        generalSettingsForm = null;
                    }
                }
            }
            else if (!generalSettingsForm.ContainsFocus)
            {
                generalSettingsForm.Activate();
            }
        }

        private void ShowFormWithThread()
        {
            if (generalSettingsForm == null)
            {
                lock (lockerObj)
                {
                    if (generalSettingsForm == null)
                    {
                        // The dialog runs on its own thread, so this returns at once;
                        // ShowFormDialog clears the field when the dialog closes.
                        ThreadStart ts = new ThreadStart(ShowFormDialog);
                        thSettings = new Thread(ts);
                        thSettings.Start();
                    }
                    else
                    {
                        JustifyGeneralForm();
                    }
                }
            }
            else
            {
                JustifyGeneralForm();
            }
        }

        private void JustifyGeneralForm()
        {
            MethodInvoker method = new MethodInvoker(FocusSetting);
            if (generalSettingsForm != null)
            {
                // Invoke runs FocusSetting on the thread that owns the form, which Windows Forms
                // requires for control access.
                generalSettingsForm.Invoke(method);
            }
        }

        public void JustifyFormLocation(Form form)
        {
            int screenLeft = outlook.ActiveExplorer().Left;
            int screenWidth = outlook.ActiveExplorer().Width;
            int screenTop = outlook.ActiveExplorer().Top;
            int screenHeight = outlook.ActiveExplorer().Height;
            // Centers the form over the active explorer with integer division; for example, Left
            // 100, Width 1200 and form width 400 give x = 100 + 600 - 200 = 500.
            form.Location = new Point(screenLeft + screenWidth / 2 - form.Width / 2, screenTop + screenHeight / 2 - form.Height / 2);
        }

        private void ShowFormDialog()
        {
            generalSettingsForm = new OISettingsForm();
            generalSettingsForm.ShowDialog();
            generalSettingsForm = null;
        }

        private void FocusSetting()
        {
            // The checks are repeated because the form may close between the Invoke call and this
            // method running.
            if (generalSettingsForm != null)
            {
                if (!generalSettingsForm.IsDisposed)
                {
                    if (generalSettingsForm.Visible && !generalSettingsForm.ContainsFocus)
                    {
                        generalSettingsForm.Activate();
                    }
                }
            }
        }

        public void ShowAboutForm()
        {
            // Same single-instance pattern as the settings form, but without a lock.
            if (aboutForm == null)
            {
                aboutForm = new AboutInfoForm();
                aboutForm.ShowDialog();
                aboutForm = null;
            }
            else if (!aboutForm.ContainsFocus)
            {
                aboutForm.Activate();
            }
        }

        public void ShowLicenseForm()
        {
            // Same single-instance pattern as the about form.
            if (licenseForm == null)
            {
                licenseForm = new LicenseForm();
                licenseForm.ShowDialog();
                licenseForm = null;
            }
            else if (!licenseForm.ContainsFocus)
            {
                licenseForm.Activate();
            }
        }

        internal Microsoft.Office.Core.IRibbonExtensibility GetRibbonExtensibility()
        {
            return component.GetRibbonDefination();
        }

        internal void InitializeRibbon(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            component.LoadRibbonUI(ribbonUI);
        }
    }
}
