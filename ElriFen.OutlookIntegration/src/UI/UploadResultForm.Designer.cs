namespace ElriFen.OutlookIntegration.UI
{
    partial class UploadResultForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView listViewResults;
        private System.Windows.Forms.ColumnHeader columnItem;
        private System.Windows.Forms.ColumnHeader columnReason;
        private System.Windows.Forms.ColumnHeader columnMessage;
        private System.Windows.Forms.Button btnUploadAgain;
        private System.Windows.Forms.Button btnClose;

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
            this.listViewResults = new System.Windows.Forms.ListView();
            this.columnItem = new System.Windows.Forms.ColumnHeader();
            this.columnReason = new System.Windows.Forms.ColumnHeader();
            this.columnMessage = new System.Windows.Forms.ColumnHeader();
            this.btnUploadAgain = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewResults
            // 
            this.listViewResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnItem, this.columnReason, this.columnMessage });
            this.listViewResults.FullRowSelect = true;
            this.listViewResults.Location = new System.Drawing.Point(12, 12);
            this.listViewResults.Name = "listViewResults";
            this.listViewResults.ShowItemToolTips = true;
            this.listViewResults.Size = new System.Drawing.Size(476, 200);
            this.listViewResults.View = System.Windows.Forms.View.Details;
            this.columnItem.Text = "Item";
            this.columnItem.Width = 180;
            this.columnReason.Text = "Reason";
            this.columnReason.Width = 120;
            this.columnMessage.Text = "Message";
            this.columnMessage.Width = 170;
            // 
            // btnUploadAgain
            // 
            this.btnUploadAgain.Location = new System.Drawing.Point(302, 224);
            this.btnUploadAgain.Name = "btnUploadAgain";
            this.btnUploadAgain.Size = new System.Drawing.Size(105, 23);
            this.btnUploadAgain.Text = "Upload again";
            this.btnUploadAgain.UseVisualStyleBackColor = true;
            this.btnUploadAgain.Click += new System.EventHandler(this.btnUploadAgain_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(413, 224);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UploadResultForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(500, 259);
            this.Controls.Add(this.listViewResults);
            this.Controls.Add(this.btnUploadAgain);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadResultForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upload result";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.UploadResultForm_Load);
            this.ResumeLayout(false);
        }
    }
}
