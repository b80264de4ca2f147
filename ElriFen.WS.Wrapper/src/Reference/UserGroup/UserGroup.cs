namespace ElriFen.WS.Wrapper.Reference.UserGroup {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserGroupSoap", Namespace="http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class UserGroup : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetRolesAndPermissionsForCurrentUserOperationCompleted;
        
        /// <remarks/>
        public UserGroup() {
            this.Url = "http://localhost/_vti_bin/usergroup.asmx";
        }
        
        /// <remarks/>
        public event GetRolesAndPermissionsForCurrentUserCompletedEventHandler GetRolesAndPermissionsForCurrentUserCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/sharepoint/soap/directory/GetRolesAndPermissionsForCurrentUser", RequestNamespace="http://schemas.microsoft.com/sharepoint/soap/directory/", ResponseNamespace="http://schemas.microsoft.com/sharepoint/soap/directory/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetRolesAndPermissionsForCurrentUser() {
            object[] results = this.Invoke("GetRolesAndPermissionsForCurrentUser", new object[0]);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRolesAndPermissionsForCurrentUser(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRolesAndPermissionsForCurrentUser", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlNode EndGetRolesAndPermissionsForCurrentUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public void GetRolesAndPermissionsForCurrentUserAsync() {
            this.GetRolesAndPermissionsForCurrentUserAsync(null);
        }
        
        /// <remarks/>
        public void GetRolesAndPermissionsForCurrentUserAsync(object userState) {
            if ((this.GetRolesAndPermissionsForCurrentUserOperationCompleted == null)) {
                this.GetRolesAndPermissionsForCurrentUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRolesAndPermissionsForCurrentUserOperationCompleted);
            }
            this.InvokeAsync("GetRolesAndPermissionsForCurrentUser", new object[0], this.GetRolesAndPermissionsForCurrentUserOperationCompleted, userState);
        }
        
        private void OnGetRolesAndPermissionsForCurrentUserOperationCompleted(object arg) {
            if ((this.GetRolesAndPermissionsForCurrentUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRolesAndPermissionsForCurrentUserCompleted(this, new GetRolesAndPermissionsForCurrentUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetRolesAndPermissionsForCurrentUserCompletedEventHandler(object sender, GetRolesAndPermissionsForCurrentUserCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetRolesAndPermissionsForCurrentUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetRolesAndPermissionsForCurrentUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.Xml.XmlNode Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }
}
