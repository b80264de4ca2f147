namespace ElriFen.OutlookIntegration.UI
{
    using ElriFen.OutlookIntegration.BL;
    using ElriFen.OutlookIntegration.Model;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class SiteSettingsForm
    {
        private IContainer components = null;
        private GroupBox authenticationGroupBox;
        private RadioButton specifyAccountRadioButton;
        private RadioButton windowsAuthRadioButton;
        private Label passwordLabel;
        private Panel accountPanel;
        private TextBox userNameTextBox;
        private TextBox passwordTextBox;
        private Button cancelButton;
        private GroupBox serverGroupBox;
        private TextBox siteUrlTextBox;
        private Label siteUrlLabel;
        private Button okButton;
        private Button testSettingsButton;
        private Label siteUrlRequiredLabel;
        private Label passwordRequiredLabel;
        private Label userNameRequiredLabel;
        private Label userNameLabel;
        private LoadingBarControl loadingBar;
        private Label siteUrlHintLabel;
        private GroupBox separatorGroupBox;
        private ElriFen.OutlookIntegration.Model.SiteSettings siteSettings = null;
        private bool isFirstValidation = true;
        private bool isEditMode = false;
        private bool isLoginValid = false;
        private string lastErrorMessage = string.Empty;
        private BackgroundWorker serviceCaller = null;

        public SiteSettingsForm()
        {
            this.InitializeComponent();
        }

        public SiteSettingsForm(SiteSettings siteSettings)
            : this()
        {
            this.siteSettings = siteSettings;
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteSettingsForm));
            this.authenticationGroupBox = new System.Windows.Forms.GroupBox();
            this.specifyAccountRadioButton = new System.Windows.Forms.RadioButton();
            this.accountPanel = new System.Windows.Forms.Panel();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.passwordRequiredLabel = new System.Windows.Forms.Label();
            this.userNameRequiredLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.windowsAuthRadioButton = new System.Windows.Forms.RadioButton();
            this.serverGroupBox = new System.Windows.Forms.GroupBox();
            this.siteUrlHintLabel = new System.Windows.Forms.Label();
            this.siteUrlRequiredLabel = new System.Windows.Forms.Label();
            this.siteUrlTextBox = new System.Windows.Forms.TextBox();
            this.siteUrlLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.testSettingsButton = new System.Windows.Forms.Button();
            this.separatorGroupBox = new System.Windows.Forms.GroupBox();
            this.loadingBar = new LoadingBarControl();
            this.authenticationGroupBox.SuspendLayout();
            this.accountPanel.SuspendLayout();
            this.serverGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // authenticationGroupBox
            // 
            this.authenticationGroupBox.Controls.Add(this.specifyAccountRadioButton);
            this.authenticationGroupBox.Controls.Add(this.accountPanel);
            this.authenticationGroupBox.Controls.Add(this.windowsAuthRadioButton);
            resources.ApplyResources(this.authenticationGroupBox, "groupBox2");
            this.authenticationGroupBox.Name = "groupBox2";
            this.authenticationGroupBox.TabStop = false;
            // 
            // specifyAccountRadioButton
            // 
            resources.ApplyResources(this.specifyAccountRadioButton, "radioButton1");
            this.specifyAccountRadioButton.Name = "radioButton1";
            this.specifyAccountRadioButton.TabStop = true;
            this.specifyAccountRadioButton.UseVisualStyleBackColor = true;
            this.specifyAccountRadioButton.CheckedChanged += new System.EventHandler(this.SpecifyAccountRadioButton_CheckedChanged);
            // 
            // accountPanel
            // 
            this.accountPanel.Controls.Add(this.loadingBar);
            this.accountPanel.Controls.Add(this.userNameLabel);
            this.accountPanel.Controls.Add(this.passwordRequiredLabel);
            this.accountPanel.Controls.Add(this.userNameRequiredLabel);
            this.accountPanel.Controls.Add(this.userNameTextBox);
            this.accountPanel.Controls.Add(this.passwordTextBox);
            this.accountPanel.Controls.Add(this.passwordLabel);
            resources.ApplyResources(this.accountPanel, "m");
            this.accountPanel.Name = "m";
            // 
            // userNameLabel
            // 
            resources.ApplyResources(this.userNameLabel, "r");
            this.userNameLabel.Name = "r";
            // 
            // passwordRequiredLabel
            // 
            this.passwordRequiredLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.passwordRequiredLabel, "p");
            this.passwordRequiredLabel.Name = "p";
            // 
            // userNameRequiredLabel
            // 
            this.userNameRequiredLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.userNameRequiredLabel, "q");
            this.userNameRequiredLabel.Name = "q";
            // 
            // userNameTextBox
            // 
            resources.ApplyResources(this.userNameTextBox, "go");
            this.userNameTextBox.Name = "go";
            this.userNameTextBox.Enter += new System.EventHandler(this.UserNameTextBox_Enter);
            this.userNameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UserNameTextBox_KeyUp);
            this.userNameTextBox.Leave += new System.EventHandler(this.UserNameTextBox_Leave);
            // 
            // passwordTextBox
            // 
            resources.ApplyResources(this.passwordTextBox, "gp");
            this.passwordTextBox.Name = "gp";
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Enter += new System.EventHandler(this.PasswordTextBox_Enter);
            this.passwordTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PasswordTextBox_KeyUp);
            this.passwordTextBox.Leave += new System.EventHandler(this.PasswordTextBox_Leave);
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "gn");
            this.passwordLabel.Name = "gn";
            // 
            // windowsAuthRadioButton
            // 
            resources.ApplyResources(this.windowsAuthRadioButton, "gm");
            this.windowsAuthRadioButton.Checked = true;
            this.windowsAuthRadioButton.Name = "gm";
            this.windowsAuthRadioButton.TabStop = true;
            this.windowsAuthRadioButton.UseVisualStyleBackColor = true;
            this.windowsAuthRadioButton.CheckedChanged += new System.EventHandler(this.WindowsAuthRadioButton_CheckedChanged);
            // 
            // serverGroupBox
            // 
            this.serverGroupBox.Controls.Add(this.siteUrlHintLabel);
            this.serverGroupBox.Controls.Add(this.siteUrlRequiredLabel);
            this.serverGroupBox.Controls.Add(this.siteUrlTextBox);
            this.serverGroupBox.Controls.Add(this.siteUrlLabel);
            resources.ApplyResources(this.serverGroupBox, "gq");
            this.serverGroupBox.Name = "gq";
            this.serverGroupBox.TabStop = false;
            // 
            // siteUrlHintLabel
            // 
            resources.ApplyResources(this.siteUrlHintLabel, "t");
            this.siteUrlHintLabel.Name = "t";
            // 
            // siteUrlRequiredLabel
            // 
            this.siteUrlRequiredLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.siteUrlRequiredLabel, "o");
            this.siteUrlRequiredLabel.Name = "o";
            // 
            // siteUrlTextBox
            // 
            this.siteUrlTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.siteUrlTextBox, "gr");
            this.siteUrlTextBox.Name = "gr";
            this.siteUrlTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SiteUrlTextBox_KeyUp);
            this.siteUrlTextBox.Leave += new System.EventHandler(this.SiteUrlTextBox_Leave);
            // 
            // siteUrlLabel
            // 
            resources.ApplyResources(this.siteUrlLabel, "gs");
            this.siteUrlLabel.Name = "gs";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "gt");
            this.okButton.Name = "gt";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "l");
            this.cancelButton.Name = "l";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // testSettingsButton
            // 
            resources.ApplyResources(this.testSettingsButton, "n");
            this.testSettingsButton.BackColor = System.Drawing.SystemColors.Control;
            this.testSettingsButton.Name = "n";
            this.testSettingsButton.UseVisualStyleBackColor = true;
            this.testSettingsButton.Click += new System.EventHandler(this.TestSettingsButton_Click);
            // 
            // separatorGroupBox
            // 
            resources.ApplyResources(this.separatorGroupBox, "u");
            this.separatorGroupBox.Name = "u";
            this.separatorGroupBox.TabStop = false;
            // 
            // loadingBar
            // 
            resources.ApplyResources(this.loadingBar, "s");
            this.loadingBar.BackColor = System.Drawing.Color.Transparent;
            this.loadingBar.ForeColor = System.Drawing.SystemColors.Control;
            this.loadingBar.MaximumSize = new System.Drawing.Size(32, 32);
            this.loadingBar.MinimumSize = new System.Drawing.Size(32, 32);
            this.loadingBar.Name = "s";
            this.loadingBar.TabStop = false;
            // 
            // SiteSettingsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.separatorGroupBox);
            this.Controls.Add(this.authenticationGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.serverGroupBox);
            this.Controls.Add(this.testSettingsButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SiteSettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SiteSettingsForm_Load);
            this.authenticationGroupBox.ResumeLayout(false);
            this.authenticationGroupBox.PerformLayout();
            this.accountPanel.ResumeLayout(false);
            this.accountPanel.PerformLayout();
            this.serverGroupBox.ResumeLayout(false);
            this.serverGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private bool ValidateInputs()
        {
            return ValidateSiteUrl() && ValidateUserName() && ValidatePassword();
        }

        public System.ComponentModel.BackgroundWorker ServiceCaller
        {
            get
            {
                if (serviceCaller == null)
                {
                    serviceCaller = new System.ComponentModel.BackgroundWorker();
                    serviceCaller.WorkerSupportsCancellation = true;
                    serviceCaller.DoWork += new DoWorkEventHandler(this.ServiceCaller_DoWork);
                    serviceCaller.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ServiceCaller_RunWorkerCompleted);
                 }

               return serviceCaller;
            }
        }

        private void UpdateControlStates()
        {
            accountPanel.Enabled = specifyAccountRadioButton.Checked;
            siteUrlTextBox.ReadOnly = IsEditMode;
            siteUrlTextBox.BorderStyle = IsEditMode ? BorderStyle.None : BorderStyle.FixedSingle;
            siteUrlHintLabel.Text = IsEditMode ? string.Empty : siteUrlHintLabel.Text;
            this.ValidateAfterFirstChange();
        }

        private void ApplySettings()
        {
            var siteUrl = this.NormalizeSiteUrl(siteUrlTextBox.Text);
            this.siteSettings.SiteUrl = OIUtility.EncodeUrlChars(siteUrl);
            this.siteSettings.SpecifyAccount = specifyAccountRadioButton.Checked;
            this.siteSettings.Username = userNameTextBox.Text;
            this.siteSettings.Password = passwordTextBox.Text;
        }

        private string NormalizeSiteUrl(string url)
        {
            string returnValue = url.ToLower().Trim();
            if (returnValue.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var body = returnValue.Substring(8);
                if (body.IndexOf("/") > -1)
                {
                    body = body.Replace("//", "/");
                    returnValue = string.Format("https://{0}", body);
                }
            }
            else if (returnValue.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                var body = returnValue.Substring(7);
                if (body.IndexOf("/") > -1)
                {
                    body = body.Replace("//", "/");
                    returnValue = string.Format("http://{0}", body);
                }
            }
            return returnValue;
        }

        private void LoadSettings()
        {
            if (this.siteSettings != null)
            {
                this.siteUrlTextBox.Text = this.siteSettings.SiteUrl;
                specifyAccountRadioButton.Checked = this.siteSettings.SpecifyAccount;
                windowsAuthRadioButton.Checked = !this.siteSettings.SpecifyAccount;
                userNameTextBox.Text = this.siteSettings.Username;
                passwordTextBox.Text = this.siteSettings.Password;
                if (!IsEditMode)
                {
                    this.siteUrlTextBox.Select();
                }
                else
                {
                    this.siteUrlTextBox.TabStop = false;
                }
            }

            this.UpdateControlStates();
        }

        private void LocalizeControls()
        {
            this.Name = StringResources.StringResource104();
            serverGroupBox.Text = StringResources.StringResource118();
            siteUrlLabel.Text = StringResources.StringResource115();
            siteUrlHintLabel.Text = StringResources.StringResource113();
            authenticationGroupBox.Text = StringResources.StringResource102();
            windowsAuthRadioButton.Text = StringResources.StringResource109();
            specifyAccountRadioButton.Text = StringResources.StringResource116();
            userNameLabel.Text = StringResources.StringResource119();
            passwordLabel.Text = StringResources.StringResource111();
            testSettingsButton.Text = StringResources.StringResource117();
            okButton.Text = StringResources.StringResource110();
            this.cancelButton.Text = StringResources.StringResource103();
            siteUrlRequiredLabel.Text = StringResources.StringResource114();
            userNameRequiredLabel.Text = StringResources.StringResource112();
            passwordRequiredLabel.Text = StringResources.StringResource112();
        }

        private void SiteSettingsForm_Load(object sender, EventArgs e)
        {
            this.LoadSettings();
        }

        private void ServiceCaller_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.loadingBar.Visible = false;
            this.SetInputsEnabled(true);
            
            if (!this.Visible) return;

            if (e.Result is Exception)
            {
                var exception = e.Result as Exception;
                MessageBox.Show(exception.Message, LabelResources.LabelText067(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if(this.isLoginValid)
            {
                MessageBox.Show(LabelResources.LabelText068(), LabelResources.LabelText069(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(lastErrorMessage, LabelResources.LabelText067(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void ServiceCaller_DoWork(object sender, DoWorkEventArgs e)
        {
            var loginLogic = new LoginLogic();
            try
            {
                this.isLoginValid = loginLogic.IsLoginValidAsync(this.siteSettings);
                this.lastErrorMessage = loginLogic.LastErrorMsg;

                if (this.isLoginValid && this.siteSettings.Version == SharePointVersion.Unknown)
                {
                    OIUtility.DetectSharePointVersion(this.siteSettings);
                }

                // Fetch the farm id when it is not known yet
                if (this.isLoginValid && string.IsNullOrEmpty(this.siteSettings.FarmId))
                {
                    var registrationLogic = new RegistrationLogic();
                    this.siteSettings.FarmId = registrationLogic.GetFarmId(this.siteSettings);
                }
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        private void TestSettingsButton_Click(object sender, EventArgs e)
        {
            if (!this.ValidateInputs()) return;
            if (this.ServiceCaller.IsBusy) return;
            
            this.ApplySettings();
            loadingBar.Visible = true;

            this.SetInputsEnabled(false);

            this.ServiceCaller.RunWorkerAsync();
        }

        private void SetInputsEnabled(bool enabled)
        {
            siteUrlTextBox.Enabled = enabled;
            windowsAuthRadioButton.Enabled = enabled;
            specifyAccountRadioButton.Enabled = enabled;
            if (specifyAccountRadioButton.Checked)
            {
                userNameTextBox.Enabled = enabled;
                passwordTextBox.Enabled = enabled;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.ServiceCaller.CancelAsync();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (!this.ValidateInputs())
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
            }
            this.ApplySettings();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.ServiceCaller.CancelAsync();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void WindowsAuthRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateControlStates();
        }

        private void SpecifyAccountRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateControlStates();
        }

        private void ValidateAfterFirstChange()
        {
            if (this.isFirstValidation) 
            {
                isFirstValidation = false;
                return;
            }

            ValidateSiteUrl();
            ValidateUserName();
            ValidatePassword();
        }

        private bool ValidateSiteUrl()
        {
            var returnValue = true;
            if (string.IsNullOrEmpty(siteUrlTextBox.Text.Trim())
                ||
                !(siteUrlTextBox.Text.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || siteUrlTextBox.Text.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                siteUrlRequiredLabel.Visible = true;
                returnValue = false;
            }
            else
            {
                siteUrlRequiredLabel.Visible = false;
            }
            return returnValue;
        }

        private bool ValidateUserName()
        {
            var returnValue = true;
            if (specifyAccountRadioButton.Checked)
            {
                if (string.IsNullOrEmpty(this.userNameTextBox.Text.Trim()))
                {
                    userNameRequiredLabel.Visible = true;
                    returnValue = false;
                }
                else
                {
                    userNameRequiredLabel.Visible = false;
                }
            }
            else
            {
                userNameRequiredLabel.Visible = false;
            }
            return returnValue;
        }

        private bool ValidatePassword()
        {
            var returnValue = true;
            if (specifyAccountRadioButton.Checked)
            {
                if (string.IsNullOrEmpty(this.passwordTextBox.Text.Trim()))
                {
                    passwordRequiredLabel.Visible = true;
                    returnValue = false;
                }
                else
                {
                    passwordRequiredLabel.Visible = false;
                }
            }
            else
            {
                passwordRequiredLabel.Visible = false;
            }

            return returnValue;
        }

        private void SiteUrlTextBox_Leave(object sender, EventArgs e)
        {
            this.ValidateSiteUrl();
        }

        private void UserNameTextBox_Enter(object sender, EventArgs e)
        {
            this.ValidateUserName();
        }

        private void UserNameTextBox_Leave(object sender, EventArgs e)
        {
            this.ValidateUserName();
        }

        private void PasswordTextBox_Enter(object sender, EventArgs e)
        {
            this.ValidatePassword();
        }

        private void PasswordTextBox_Leave(object sender, EventArgs e)
        {
            this.ValidatePassword();
        }

        private void SiteUrlTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.ValidateSiteUrl();
        }

        private void UserNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.ValidateUserName();
        }

        private void PasswordTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.ValidatePassword();
        }
    }
}
