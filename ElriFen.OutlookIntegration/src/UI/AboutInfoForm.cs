/*
 * Shows an About dialog whose controls and texts are built from the form's resources in
 * InitializeComponent, run by the constructor. On Load, the solution label is overwritten with
 * Version, which joins the product name with a label chosen by process bitness, and the add-in's
 * UI manager then places the form. Clicking the link starts PluginIdentity.AboutUrl through the
 * shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace ElriFen.OutlookIntegration.UI
{
    public class AboutInfoForm : Form
    {
        private IContainer components;
        private Button cmdOK;
        private Label lblVersion;
        private LinkLabel linkCoCWebsite;
        private Label lblSolutionName;
        private Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        public AboutInfoForm()
        {
            this.InitializeComponent();
        }

        private void AboutInfoForm_Load(object sender, System.EventArgs e)
        {
            this.InitializeControls();
            // Runs on Load, once the controls exist, so the manager can place the form on screen.
            OfficeIntegration.GetAddIn().UIComponentManager.JustifyFormLocation(this);
        }

        private void InitializeControls()
        {
            // Runs after InitializeComponent, so this replaces any text that ApplyResources gave
            // the label.
            this.lblSolutionName.Text = this.Version;
        }

        /// <summary>
        /// Get Ribbon version by checking OS Version
        /// </summary>
        private string GetVersionRibbon()
        {
            string ribbonVer = string.Empty;
            // The label is chosen by process bitness, not by operating system bitness, so 32-bit
            // Outlook on 64-bit Windows gets the 32-bit text.
            if (Environment.Is64BitProcess)
            {
                ribbonVer = LabelResources.LabelText107();
            }
            else
            {
                ribbonVer = LabelResources.LabelText106();
            }
            return ribbonVer;
        }

        public string Version
        {
            get
            {
                // The format string comes from resources and takes the target key as {0} and the
                // ribbon label as {1}.
                return string.Format(Resources.SolutionResources.AboutFormProductName, PluginIdentity.ProductName, GetVersionRibbon());
            }
        }

        private void linkCoCWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start opens the alias key with the shell's default handler.
            Process.Start(PluginIdentity.AboutUrl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources looks up each control's resources by the name passed in, so those strings
        /// must match the resource keys. cmdOK has DialogResult.Cancel and is both AcceptButton and
        /// CancelButton, so when the form is shown modally, Enter and Escape both close it with
        /// Cancel. Layout stays suspended on the panel and form until every control is added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutInfoForm));
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblVersion = new System.Windows.Forms.Label();
            this.linkCoCWebsite = new System.Windows.Forms.LinkLabel();
            this.lblSolutionName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = false;
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Name = "lblVersion";
            // 
            // linkCoCWebsite
            // 
            resources.ApplyResources(this.linkCoCWebsite, "linkCoCWebsite");
            this.linkCoCWebsite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkCoCWebsite.Name = "linkCoCWebsite";
            this.linkCoCWebsite.TabStop = true;
            this.linkCoCWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCoCWebsite_LinkClicked);
            // 
            // lblSolutionName
            // 
            this.lblSolutionName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblSolutionName, "lblSolutionName");
            this.lblSolutionName.Name = "lblSolutionName";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblVersion);
            this.panel1.Controls.Add(this.lblSolutionName);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // AboutInfoForm
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.cmdOK;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkCoCWebsite);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutInfoForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AboutInfoForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
