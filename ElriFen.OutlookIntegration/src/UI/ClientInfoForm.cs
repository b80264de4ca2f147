/*
 * Shows a fixed dialog with two read-only, borderless text boxes for a computer name and a client
 * code, and a close button that is also the form's cancel button. On load each box is filled from
 * ClientInfo when a caller has set it, and from OIUtility otherwise. ClientInfo must therefore be
 * assigned before the form is shown for its values to appear.
 */
namespace ElriFen.OutlookIntegration.UI
{
    using ElriFen.OutlookIntegration.Model;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class ClientInfoForm : Form
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private TextBox tbComputerName;
        private Label label4;
        private TextBox tbAliasName;
        private Button btnClose;
        private ClientInfo clientInfo;

        public ClientInfoForm()
        {
            this.InitializeComponent();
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
        /// Creates the controls and takes their text, size and position from the form's resource
        /// file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ClientInfoForm));
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbComputerName = new TextBox();
            this.label4 = new Label();
            this.tbAliasName = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.tbComputerName.BackColor = SystemColors.Control;
            this.tbComputerName.BorderStyle = BorderStyle.None;
            manager.ApplyResources(this.tbComputerName, "tbComputerName");
            this.tbComputerName.Name = "tbComputerName";
            this.tbComputerName.ReadOnly = true;
            manager.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.tbAliasName.BackColor = SystemColors.Control;
            this.tbAliasName.BorderStyle = BorderStyle.None;
            manager.ApplyResources(this.tbAliasName, "tbAliasName");
            this.tbAliasName.Name = "tbAliasName";
            this.tbAliasName.ReadOnly = true;
            this.btnClose.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnClose;
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.tbAliasName);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.tbComputerName);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ClientInfoForm";
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.ClientInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void ClientInfoForm_Load(object sender, EventArgs e)
        {
            // Both lines test the same null condition with the branches written in opposite order,
            // so both values come from the same source.
            this.tbComputerName.Text = (this.ClientInfo == null) ? OIUtility.GetComputerName() : this.ClientInfo.ComputerName;
            this.tbAliasName.Text = (this.ClientInfo != null) ? this.ClientInfo.ClientCode : OIUtility.GetClientCode();
        }

        public ClientInfo ClientInfo
        {
            get
            {
                return this.clientInfo;
            }
            set
            {
                this.clientInfo = value;
            }
        }
    }
}
