namespace ElriFen.OutlookIntegration.UI
{
    partial class OISettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OISettingsForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageConnections = new System.Windows.Forms.TabPage();
            this.connectionsManagementControl1 = new ConnectionsManagementControl();
            this.tabPageMapping = new System.Windows.Forms.TabPage();
            this.mappingFolderManagementControl1 = new MappingFolderManagementControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblBreadcrumb = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageConnections.SuspendLayout();
            this.tabPageMapping.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageConnections);
            this.tabControl1.Controls.Add(this.tabPageMapping);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageConnections
            // 
            this.tabPageConnections.Controls.Add(this.connectionsManagementControl1);
            resources.ApplyResources(this.tabPageConnections, "tabPageConnections");
            this.tabPageConnections.Name = "tabPageConnections";
            this.tabPageConnections.UseVisualStyleBackColor = true;
            // 
            // connectionsManagementControl1
            // 
            resources.ApplyResources(this.connectionsManagementControl1, "connectionsManagementControl1");
            this.connectionsManagementControl1.Name = "connectionsManagementControl1";
            this.connectionsManagementControl1.OiSettings = null;
            // 
            // tabPageMapping
            // 
            this.tabPageMapping.Controls.Add(this.mappingFolderManagementControl1);
            resources.ApplyResources(this.tabPageMapping, "tabPageMapping");
            this.tabPageMapping.Name = "tabPageMapping";
            this.tabPageMapping.UseVisualStyleBackColor = true;
            // 
            // mappingFolderManagementControl1
            // 
            resources.ApplyResources(this.mappingFolderManagementControl1, "mappingFolderManagementControl1");
            this.mappingFolderManagementControl1.Name = "mappingFolderManagementControl1";
            this.mappingFolderManagementControl1.OiSettings = null;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Controls.Add(this.lblBreadcrumb);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblBreadcrumb
            // 
            resources.ApplyResources(this.lblBreadcrumb, "lblBreadcrumb");
            this.lblBreadcrumb.Name = "lblBreadcrumb";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // OISettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OISettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OISettingsForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageConnections.ResumeLayout(false);
            this.tabPageConnections.PerformLayout();
            this.tabPageMapping.ResumeLayout(false);
            this.tabPageMapping.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageConnections;
        private System.Windows.Forms.TabPage tabPageMapping;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblBreadcrumb;
        private ConnectionsManagementControl connectionsManagementControl1;
        private MappingFolderManagementControl mappingFolderManagementControl1;
    }
}
