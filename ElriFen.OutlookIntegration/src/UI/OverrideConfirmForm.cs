/*
 * Builds a fixed modal dialog that asks what to do about one name conflict and records the answer.
 * On Load the label text is built from FileName, so setting FileName later has no visible effect.
 * Each button stores an OverrideResult and sets DialogResult, which closes the modal form.
 * Override and change name both return OK, while cancel returns Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Asks how to handle an upload whose file name already exists. Set FileName before showing the
    /// form. After it closes, read Result and ApplyToAll.
    /// </summary>
    public class OverrideConfirmForm : Form
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private Button btnChangeName;
        private Label lbContent;
        private Button btnCancel;
        private Button btnOverride;
        private CheckBox ckApplyToAll;
        private Panel panel1;
        private string fileName;
        /// <summary>
        /// Only the button handlers set this. If the form closes another way, Result keeps its
        /// previous value, which is the enum default for a new form.
        /// </summary>
        private OverrideResult result;

        #endregion

        public OverrideConfirmForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so it stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources reads each control's sizes, positions and texts from the resource file,
        /// using the control name as the key.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverrideConfirmForm));
            this.btnChangeName = new System.Windows.Forms.Button();
            this.lbContent = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOverride = new System.Windows.Forms.Button();
            this.ckApplyToAll = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChangeName
            // 
            resources.ApplyResources(this.btnChangeName, "btnChangeName");
            this.btnChangeName.Name = "btnChangeName";
            this.btnChangeName.UseVisualStyleBackColor = true;
            this.btnChangeName.Click += new System.EventHandler(this.btnChangeName_Click);
            // 
            // lbContent
            // 
            this.lbContent.AutoEllipsis = true;
            resources.ApplyResources(this.lbContent, "lbContent");
            this.lbContent.MaximumSize = new System.Drawing.Size(400, 54);
            this.lbContent.Name = "lbContent";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOverride
            // 
            resources.ApplyResources(this.btnOverride, "btnOverride");
            this.btnOverride.Name = "btnOverride";
            this.btnOverride.UseVisualStyleBackColor = true;
            this.btnOverride.Click += new System.EventHandler(this.btnOverride_Click);
            // 
            // ckApplyToAll
            // 
            resources.ApplyResources(this.ckApplyToAll, "ckApplyToAll");
            this.ckApplyToAll.Name = "ckApplyToAll";
            this.ckApplyToAll.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.lbContent);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // OverrideConfirmForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ckApplyToAll);
            this.Controls.Add(this.btnOverride);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnChangeName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverrideConfirmForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OverrideConfirmForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Properties

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public OverrideResult Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Reads the check box directly, so the value stays available after the dialog closes, as
        /// long as the form is not disposed.
        /// </summary>
        public bool ApplyToAll
        {
            get { return ckApplyToAll.Checked; }
        }

        #endregion

        #region WinForm events

        private void OverrideConfirmForm_Load(object sender, EventArgs e)
        {
            this.LoadLabelText();
        }

        /// <summary>
        /// The resource text is a format string with the file name as placeholder {0}. The label
        /// keeps its maximum size and shows an ellipsis when the name is too long.
        /// </summary>
        private void LoadLabelText()
        {
            lbContent.Text = String.Format(LabelResources.LabelText059(), this.FileName);
        }
        #endregion

        #region buttons events

        private void btnOverride_Click(object sender, EventArgs e)
        {
            this.Result = OverrideResult.Override;
            // Setting DialogResult closes the modal form and becomes the return value of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void btnChangeName_Click(object sender, EventArgs e)
        {
            // Change name also returns OK, so callers must read Result to tell it apart from
            // override.
            this.Result = OverrideResult.ChangeName;
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Result = OverrideResult.Cancel;
            // Only this button returns Cancel, so the return value of ShowDialog alone identifies
            // a cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion



    }
}
