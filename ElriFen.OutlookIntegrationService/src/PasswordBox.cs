using System;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Collections.Specialized;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Encrypt the input text to show * ,but remain text mask in LoadPostData 
    /// </summary>
    public class PasswordBox : TextBox
    {
        /// <summary>
        /// Get hide field id for real Textbox
        /// </summary>
        private string PasswordFieldClientID
        {
            get { return String.Format("{0}_Value", this.ClientID); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PasswordBox()
            : base()
        {
            this.TextMode = TextBoxMode.Password;
        }

        /// <summary>
        /// Load handle
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Load incomming post data；add handle for store raw password value
        /// </summary>
        /// <param name="postDataKey"></param>
        /// <param name="postCollection"></param>
        /// <returns></returns>
        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            //First, Get the asteriks
            string asteriks = postCollection[postDataKey];

            //Now, Get the password
            string rawPassword = postCollection[this.PasswordFieldClientID];

            //String *****
            string allAsterisks = string.Empty.PadLeft(asteriks.Length, '*');

            //If the posted value is all asterisks, the password is not changed
            if (asteriks == allAsterisks)
            {
                //Keep the raw value; OnPreRender registers it into the form again.
                rawPassword = OISUtility.DecryptData(rawPassword);
                this.Text = rawPassword;                
                return false;
            }

            //OnPreRender encrypts the new password into the form, to remain it in client.
            return base.LoadPostData(postDataKey, postCollection);
        }

        /// <summary>
        /// Password display handle in textbox text
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            //Register the encrypted text into the hidden field, also the Text set during a postback
            string encrypt = OISUtility.EncryptData(Text);
            this.Page.ClientScript.RegisterHiddenField(this.PasswordFieldClientID, encrypt);

            Attributes["onfocus"] = "JaldaZa_ADAdministration_PasswordBox_OnFocus(this)";
            Attributes["onblur"] = "JaldaZa_ADAdministration_PasswordBox_OnBlur(this)";           
            Attributes["value"] = this.GetMask(Text);

            Type passwordPageType = this.GetType();
            string passwordPageName = "ElriFen.ADAdministration.PasswordBox";
            StringBuilder passwordScript = new StringBuilder();
            passwordScript.Append(@"
<script type=""text/javascript"" language=""javascript"">");
            passwordScript.Append(@"
  JaldaZa_ADAdministration_PasswordBox_OnFocus = function(passwordBox){
      var text = passwordBox.value;
      var isAllAsterisk = true;
      for(var i = 0; i < text.length; i++){
          if(text.substring(i, i+1) != ""*""){
              isAllAsterisk = false;
          }
      }
      if(isAllAsterisk){
          passwordBox.setAttribute(""mask"",text);
          passwordBox.value = """";
      }
  }
  JaldaZa_ADAdministration_PasswordBox_OnBlur = function(passwordBox){
      var mask = passwordBox.getAttribute(""mask"");
      if(mask && passwordBox.value.Trim() == """"){
          passwordBox.value = mask;
      }
  }
  String.prototype.Trim = function(){
      return this.replace(/(^\s*)|(\s*$)/g, """");
  }
</script>");
            if (!Page.ClientScript.IsStartupScriptRegistered(passwordPageType, passwordPageName))
            {
                Page.ClientScript.RegisterStartupScript(passwordPageType, passwordPageName, passwordScript.ToString());
            }
        }

        /// <summary>
        /// Remain mask as input text
        /// </summary>
        /// <param name="value">text in inputbox</param>
        /// <returns></returns>
        private string GetMask(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder maskBuilder = new StringBuilder();
            for (int inx = 0; inx < value.Length; inx++)
            {
                maskBuilder.Append("*");
            }

            return maskBuilder.ToString();

        }
    }      
}
