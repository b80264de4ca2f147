namespace ElriFen.OutlookIntegration.UI
{
    partial class LicenseForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label labIntroduction;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnUnRegister;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.ListView lsvLicense;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ColumnHeader colSession;
        private System.Windows.Forms.ColumnHeader colLicense;
        private LoadingBarControl loadingbar;
        private System.Windows.Forms.FlowLayoutPanel flpButtons;
        private System.Windows.Forms.ToolTip toolTip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.labIntroduction = new System.Windows.Forms.Label();
            this.labTitle = new System.Windows.Forms.Label();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnUnRegister = new System.Windows.Forms.Button();
            this.btnDetail = new System.Windows.Forms.Button();
            this.lsvLicense = new System.Windows.Forms.ListView();
            this.colSession = new System.Windows.Forms.ColumnHeader();
            this.colLicense = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.loadingbar = new LoadingBarControl();
            this.pnlHeader.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Controls.Add(this.labIntroduction);
            this.pnlHeader.Controls.Add(this.labTitle);
            resources.ApplyResources(this.pnlHeader, StringResources2.GetString(-565555077));
            this.pnlHeader.Name = StringResources2.GetString(-565555077);
            // 
            // labIntroduction
            // 
            resources.ApplyResources(this.labIntroduction, StringResources2.GetString(-565556960));
            this.labIntroduction.Name = StringResources2.GetString(-565556960);
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, StringResources2.GetString(-565555358));
            this.labTitle.Name = StringResources2.GetString(-565555358);
            // 
            // btnRegister
            // 
            resources.ApplyResources(this.btnRegister, StringResources2.GetString(-565571901));
            this.btnRegister.Name = StringResources2.GetString(-565571901);
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnUnRegister
            // 
            resources.ApplyResources(this.btnUnRegister, StringResources2.GetString(-565571852));
            this.btnUnRegister.Name = StringResources2.GetString(-565571852);
            this.btnUnRegister.UseVisualStyleBackColor = true;
            this.btnUnRegister.Click += new System.EventHandler(this.btnUnRegister_Click);
            // 
            // btnDetail
            // 
            resources.ApplyResources(this.btnDetail, StringResources2.GetString(-565572065));
            this.btnDetail.Name = StringResources2.GetString(-565572065);
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // lsvLicense
            // 
            resources.ApplyResources(this.lsvLicense, StringResources2.GetString(-565572084));
            this.lsvLicense.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSession,
            this.colLicense});
            this.lsvLicense.FullRowSelect = true;
            this.lsvLicense.MultiSelect = false;
            this.lsvLicense.Name = StringResources2.GetString(-565572084);
            this.lsvLicense.UseCompatibleStateImageBehavior = false;
            this.lsvLicense.View = System.Windows.Forms.View.Details;
            this.lsvLicense.SelectedIndexChanged += new System.EventHandler(this.lvSites_SelectedIndexChanged);
            this.lsvLicense.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoListView_MouseMove);
            // 
            // colSession
            // 
            resources.ApplyResources(this.colSession, StringResources2.GetString(-565572042));
            // 
            // colLicense
            // 
            resources.ApplyResources(this.colLicense, StringResources2.GetString(-565572007));
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, StringResources2.GetString(-565555497));
            this.btnClose.Name = StringResources2.GetString(-565555497);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // flpButtons
            // 
            this.flpButtons.Controls.Add(this.btnRegister);
            this.flpButtons.Controls.Add(this.btnUnRegister);
            this.flpButtons.Controls.Add(this.btnDetail);
            resources.ApplyResources(this.flpButtons, StringResources2.GetString(-565546524));
            this.flpButtons.Name = StringResources2.GetString(-565546524);
            // 
            // loadingbar
            // 
            this.loadingbar.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.loadingbar, StringResources2.GetString(-565555260));
            this.loadingbar.ForeColor = System.Drawing.Color.Transparent;
            this.loadingbar.MaximumSize = new System.Drawing.Size(32, 32);
            this.loadingbar.MinimumSize = new System.Drawing.Size(32, 32);
            this.loadingbar.Name = StringResources2.GetString(-565555260);
            // 
            // LicenseForm
            // 
            resources.ApplyResources(this, StringResources2.GetString(-565555740));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.flpButtons);
            this.Controls.Add(this.loadingbar);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lsvLicense);
            this.Controls.Add(this.pnlHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources2.GetString(-565572020);
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LicenseForm_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.flpButtons.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
