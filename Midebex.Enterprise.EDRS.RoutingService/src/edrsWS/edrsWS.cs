namespace Midebex.Enterprise.EDRS.RoutingService.edrsWS
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "doSubmitRequestSoap11", Namespace = "http://edrsRequest.edrs.ea.midebex.com/")]
    public class doSubmitRequestService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback resubmitOperationCompleted;
        private System.Threading.SendOrPostCallback EdrsOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        public doSubmitRequestService()
        {
            Url = "http://edrs-host.example:80/EDRS/EDRS/edrsService.wsdl";
            if (IsLocalFileSystemWebService(Url))
            {
                UseDefaultCredentials = true;
                useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if ((((IsLocalFileSystemWebService(base.Url) == true) 
                            && (useDefaultCredentialsSetExplicitly == false)) 
                            && (IsLocalFileSystemWebService(value) == false)))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event resubmitCompletedEventHandler resubmitCompleted;

        public event EdrsCompletedEventHandler EdrsCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ResubmitResponse", Namespace = "http://midebex.com/ea/edrs/resubmit")]
        public ResubmitResponse resubmit([System.Xml.Serialization.XmlElementAttribute(Namespace = "http://midebex.com/ea/edrs/resubmit")] ResubmitRequest ResubmitRequest)
        {
            object[] results = this.Invoke("resubmit", new object[] {
                        ResubmitRequest});
            return ((ResubmitResponse)(results[0]));
        }

        public System.IAsyncResult Beginresubmit(ResubmitRequest ResubmitRequest, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("resubmit", new object[] {
                        ResubmitRequest}, callback, asyncState);
        }

        public ResubmitResponse Endresubmit(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResubmitResponse)(results[0]));
        }

        public void resubmitAsync(ResubmitRequest ResubmitRequest)
        {
            this.resubmitAsync(ResubmitRequest, null);
        }

        public void resubmitAsync(ResubmitRequest ResubmitRequest, object userState)
        {
            if ((this.resubmitOperationCompleted == null))
            {
                this.resubmitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnresubmitOperationCompleted);
            }
            this.InvokeAsync("resubmit", new object[] {
                        ResubmitRequest}, this.resubmitOperationCompleted, userState);
        }

        private void OnresubmitOperationCompleted(object arg)
        {
            if ((this.resubmitCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resubmitCompleted(this, new resubmitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("Response", Namespace = "http://stpaulmidebex.com/ea/edrs")]
        public RequestResponse Edrs([System.Xml.Serialization.XmlElementAttribute(Namespace = "http://stpaulmidebex.com/ea/edrs")] Request Request)
        {
            object[] results = this.Invoke("Edrs", new object[] {
                        Request});
            return ((RequestResponse)(results[0]));
        }

        public System.IAsyncResult BeginEdrs(Request Request, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("Edrs", new object[] {
                        Request}, callback, asyncState);
        }

        public RequestResponse EndEdrs(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((RequestResponse)(results[0]));
        }

        public void EdrsAsync(Request Request)
        {
            this.EdrsAsync(Request, null);
        }

        public void EdrsAsync(Request Request, object userState)
        {
            if ((this.EdrsOperationCompleted == null))
            {
                this.EdrsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEdrsOperationCompleted);
            }
            this.InvokeAsync("Edrs", new object[] {
                        Request}, this.EdrsOperationCompleted, userState);
        }

        private void OnEdrsOperationCompleted(object arg)
        {
            if ((this.EdrsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EdrsCompleted(this, new EdrsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if (((url == null) 
                        || (url == String.Empty)))
            {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (String.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return true;
            }
            return false;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1015")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://midebex.com/ea/edrs/resubmit")]
    public class ResubmitRequest
    {      
        private string detailIDField;
        private string userNameField;
        private string actionField;
        private string payloadField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DetailID
        {
            get
            {
                return this.detailIDField;
            }
            set
            {
                this.detailIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UserName
        {
            get
            {
                return this.userNameField;
            }
            set
            {
                this.userNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Payload
        {
            get
            {
                return this.payloadField;
            }
            set
            {
                this.payloadField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1015")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://stpaulmidebex.com/ea/edrs")]
    public class RequestResponse
    {
        private string responseStringField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResponseString
        {
            get
            {
                return this.responseStringField;
            }
            set
            {
                this.responseStringField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1015")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://stpaulmidebex.com/ea/edrs")]
    public class Request
    {
        private string requestStringField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestString
        {
            get
            {
                return this.requestStringField;
            }
            set
            {
                this.requestStringField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1015")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://midebex.com/ea/edrs/resubmit")]
    public class ResubmitResponse
    {
        private string userIDField;
        private string errorMessageField;
        private string errorCodeField;
        private string exceptionMessageField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UserID
        {
            get
            {
                return this.userIDField;
            }
            set
            {
                this.userIDField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ErrorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                this.errorCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ExceptionMessage
        {
            get
            {
                return this.exceptionMessageField;
            }
            set
            {
                this.exceptionMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void resubmitCompletedEventHandler(object sender, resubmitCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class resubmitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        internal resubmitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ResubmitResponse Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ResubmitResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void EdrsCompletedEventHandler(object sender, EdrsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EdrsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        internal EdrsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RequestResponse Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RequestResponse)(this.results[0]));
            }
        }
    }
}
