namespace ElriFen.OutlookIntegration.UI
{
    partial class MetadataMappingControl
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelContentType;
        private System.Windows.Forms.ComboBox comboBoxContentType;
        private System.Windows.Forms.Label labelStatus;

        /// <summary>
        /// One field list per Outlook item property, in the order of itemProperties.
        /// </summary>
        private System.Windows.Forms.ComboBox[] fieldBoxes;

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
            this.labelContentType = new System.Windows.Forms.Label();
            this.comboBoxContentType = new System.Windows.Forms.ComboBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.metadataLoader = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelContentType
            // 
            this.labelContentType.Location = new System.Drawing.Point(3, 6);
            this.labelContentType.Name = "labelContentType";
            this.labelContentType.Size = new System.Drawing.Size(110, 18);
            this.labelContentType.Text = "Content type";
            // 
            // comboBoxContentType
            // 
            this.comboBoxContentType.DisplayMember = "Name";
            this.comboBoxContentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContentType.Location = new System.Drawing.Point(119, 3);
            this.comboBoxContentType.Name = "comboBoxContentType";
            this.comboBoxContentType.Size = new System.Drawing.Size(230, 21);
            this.comboBoxContentType.SelectedIndexChanged += new System.EventHandler(this.comboBoxContentType_SelectedIndexChanged);
            this.Controls.Add(this.labelContentType);
            this.Controls.Add(this.comboBoxContentType);
            // 
            // one label and field list per item property
            // 
            this.fieldBoxes = new System.Windows.Forms.ComboBox[itemProperties.Length];
            for (int i = 0; i < itemProperties.Length; i++)
            {
                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                label.Location = new System.Drawing.Point(3, 36 + 27 * i);
                label.Name = "label" + itemProperties[i];
                label.Size = new System.Drawing.Size(110, 18);
                label.Text = itemProperties[i].ToString();
                this.fieldBoxes[i] = new System.Windows.Forms.ComboBox();
                this.fieldBoxes[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.fieldBoxes[i].Location = new System.Drawing.Point(119, 33 + 27 * i);
                this.fieldBoxes[i].Name = "comboBox" + itemProperties[i];
                this.fieldBoxes[i].Size = new System.Drawing.Size(230, 21);
                this.Controls.Add(label);
                this.Controls.Add(this.fieldBoxes[i]);
            }
            // 
            // labelStatus
            // 
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.ForeColor = System.Drawing.Color.Red;
            this.labelStatus.Location = new System.Drawing.Point(3, 36 + 27 * itemProperties.Length);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(346, 18);
            this.Controls.Add(this.labelStatus);
            // 
            // metadataLoader
            // 
            this.metadataLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.metadataLoader_DoWork);
            this.metadataLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.metadataLoader_RunWorkerCompleted);
            // 
            // MetadataMappingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MetadataMappingControl";
            this.Size = new System.Drawing.Size(355, 60 + 27 * itemProperties.Length);
            this.ResumeLayout(false);
        }
    }
}
