namespace ElriFen.WS.Wrapper.SharePointService {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="OIServiceSoap", Namespace="http://tempuri.org/")]
    public class OIService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetCurrentFarmUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetClientStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterToServerOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnregisterFromServerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDestinationListsOperationCompleted;
        
        /// <remarks/>
        public OIService() {
            this.Url = "http://localhost/_layouts/ElriFen.OutlookIntegrationService/OIService.asmx";
        }
        
        /// <remarks/>
        public event GetCurrentFarmUrlCompletedEventHandler GetCurrentFarmUrlCompleted;
        
        /// <remarks/>
        public event GetClientStatusCompletedEventHandler GetClientStatusCompleted;
        
        /// <remarks/>
        public event RegisterToServerCompletedEventHandler RegisterToServerCompleted;
        
        /// <remarks/>
        public event UnregisterFromServerCompletedEventHandler UnregisterFromServerCompleted;
        
        /// <remarks/>
        public event GetDestinationListsCompletedEventHandler GetDestinationListsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCurrentFarmUrl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCurrentFarmUrl(string siteUrl) {
            object[] results = this.Invoke("GetCurrentFarmUrl", new object[] {
                        siteUrl});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCurrentFarmUrl(string siteUrl, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCurrentFarmUrl", new object[] {
                        siteUrl}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetCurrentFarmUrl(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetCurrentFarmUrlAsync(string siteUrl) {
            this.GetCurrentFarmUrlAsync(siteUrl, null);
        }
        
        /// <remarks/>
        public void GetCurrentFarmUrlAsync(string siteUrl, object userState) {
            if ((this.GetCurrentFarmUrlOperationCompleted == null)) {
                this.GetCurrentFarmUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCurrentFarmUrlOperationCompleted);
            }
            this.InvokeAsync("GetCurrentFarmUrl", new object[] {
                        siteUrl}, this.GetCurrentFarmUrlOperationCompleted, userState);
        }
        
        private void OnGetCurrentFarmUrlOperationCompleted(object arg) {
            if ((this.GetCurrentFarmUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCurrentFarmUrlCompleted(this, new GetCurrentFarmUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetClientStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetClientStatus(string clientInfo) {
            object[] results = this.Invoke("GetClientStatus", new object[] {
                        clientInfo});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetClientStatus(string clientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientStatus", new object[] {
                        clientInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetClientStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetClientStatusAsync(string clientInfo) {
            this.GetClientStatusAsync(clientInfo, null);
        }
        
        /// <remarks/>
        public void GetClientStatusAsync(string clientInfo, object userState) {
            if ((this.GetClientStatusOperationCompleted == null)) {
                this.GetClientStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientStatusOperationCompleted);
            }
            this.InvokeAsync("GetClientStatus", new object[] {
                        clientInfo}, this.GetClientStatusOperationCompleted, userState);
        }
        
        private void OnGetClientStatusOperationCompleted(object arg) {
            if ((this.GetClientStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientStatusCompleted(this, new GetClientStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegisterToServer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegisterToServer(string clientInfo) {
            object[] results = this.Invoke("RegisterToServer", new object[] {
                        clientInfo});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterToServer(string clientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterToServer", new object[] {
                        clientInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndRegisterToServer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void RegisterToServerAsync(string clientInfo) {
            this.RegisterToServerAsync(clientInfo, null);
        }
        
        /// <remarks/>
        public void RegisterToServerAsync(string clientInfo, object userState) {
            if ((this.RegisterToServerOperationCompleted == null)) {
                this.RegisterToServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterToServerOperationCompleted);
            }
            this.InvokeAsync("RegisterToServer", new object[] {
                        clientInfo}, this.RegisterToServerOperationCompleted, userState);
        }
        
        private void OnRegisterToServerOperationCompleted(object arg) {
            if ((this.RegisterToServerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterToServerCompleted(this, new RegisterToServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UnregisterFromServer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UnregisterFromServer(string clientInfo) {
            object[] results = this.Invoke("UnregisterFromServer", new object[] {
                        clientInfo});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUnregisterFromServer(string clientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnregisterFromServer", new object[] {
                        clientInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndUnregisterFromServer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void UnregisterFromServerAsync(string clientInfo) {
            this.UnregisterFromServerAsync(clientInfo, null);
        }
        
        /// <remarks/>
        public void UnregisterFromServerAsync(string clientInfo, object userState) {
            if ((this.UnregisterFromServerOperationCompleted == null)) {
                this.UnregisterFromServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnregisterFromServerOperationCompleted);
            }
            this.InvokeAsync("UnregisterFromServer", new object[] {
                        clientInfo}, this.UnregisterFromServerOperationCompleted, userState);
        }
        
        private void OnUnregisterFromServerOperationCompleted(object arg) {
            if ((this.UnregisterFromServerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnregisterFromServerCompleted(this, new UnregisterFromServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDestinationLists", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDestinationLists(string siteUrl, string clientCode) {
            object[] results = this.Invoke("GetDestinationLists", new object[] {
                        siteUrl,
                        clientCode});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDestinationLists(string siteUrl, string clientCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDestinationLists", new object[] {
                        siteUrl,
                        clientCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDestinationLists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDestinationListsAsync(string siteUrl, string clientCode) {
            this.GetDestinationListsAsync(siteUrl, clientCode, null);
        }
        
        /// <remarks/>
        public void GetDestinationListsAsync(string siteUrl, string clientCode, object userState) {
            if ((this.GetDestinationListsOperationCompleted == null)) {
                this.GetDestinationListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDestinationListsOperationCompleted);
            }
            this.InvokeAsync("GetDestinationLists", new object[] {
                        siteUrl,
                        clientCode}, this.GetDestinationListsOperationCompleted, userState);
        }
        
        private void OnGetDestinationListsOperationCompleted(object arg) {
            if ((this.GetDestinationListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDestinationListsCompleted(this, new GetDestinationListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetCurrentFarmUrlCompletedEventHandler(object sender, GetCurrentFarmUrlCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetCurrentFarmUrlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetCurrentFarmUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetClientStatusCompletedEventHandler(object sender, GetClientStatusCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetClientStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetClientStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void RegisterToServerCompletedEventHandler(object sender, RegisterToServerCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RegisterToServerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RegisterToServerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void UnregisterFromServerCompletedEventHandler(object sender, UnregisterFromServerCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UnregisterFromServerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UnregisterFromServerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetDestinationListsCompletedEventHandler(object sender, GetDestinationListsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDestinationListsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetDestinationListsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
