namespace ElriFen.OutlookIntegration.UI
{
    partial class UploadForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btn_Upload;
        private System.Windows.Forms.TreeView treeView_Destination;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label label_Path;
        private System.Windows.Forms.GroupBox groupBox;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadForm));
            this.btn_Upload = new System.Windows.Forms.Button();
            this.treeView_Destination = new System.Windows.Forms.TreeView();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.label_Path = new System.Windows.Forms.Label();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // btn_Upload
            // 
            resources.ApplyResources(this.btn_Upload, StringResources2.GetString(-565555810));
            this.btn_Upload.Name = StringResources2.GetString(-565555810);
            this.btn_Upload.UseVisualStyleBackColor = true;
            this.btn_Upload.Click += new System.EventHandler(this.btn_Upload_Click);
            // 
            // treeView_Destination
            // 
            resources.ApplyResources(this.treeView_Destination, StringResources2.GetString(-565555827));
            this.treeView_Destination.HideSelection = false;
            this.treeView_Destination.Name = StringResources2.GetString(-565555827);
            this.treeView_Destination.PathSeparator = StringResources2.GetString(-565555793);
            this.treeView_Destination.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_Destination_AfterExpand);
            this.treeView_Destination.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_Destination_BeforeSelect);
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, StringResources2.GetString(-565555801));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Name = StringResources2.GetString(-565555801);
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // label_Path
            // 
            resources.ApplyResources(this.label_Path, StringResources2.GetString(-565555764));
            this.label_Path.Name = StringResources2.GetString(-565555764);
            // 
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, StringResources2.GetString(-565555726));
            this.groupBox.Name = StringResources2.GetString(-565555726);
            this.groupBox.TabStop = false;
            // 
            // UploadForm
            // 
            this.AcceptButton = this.btn_Upload;
            resources.ApplyResources(this, StringResources2.GetString(-565555740));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.label_Path);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.treeView_Destination);
            this.Controls.Add(this.btn_Upload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = StringResources2.GetString(-565555952);
            this.TopMost = true;
            this.Load += new System.EventHandler(this.UploadForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
