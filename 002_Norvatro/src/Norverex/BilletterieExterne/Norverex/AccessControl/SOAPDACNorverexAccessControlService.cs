namespace Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SOAPDACnorverexAccessControlBinding", Namespace="https://ssl.norverex.com/wssoap/")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACprice))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACnorverexSeat))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACcountry))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACnorverexPaymentMethod))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACnorverexTransaction))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACzone))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACnorverexTicketDuplicate))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACnorverexTicket))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACpartnerTicket))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACsaleChannel))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACdate))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDACevent))]
    public class SOAPDACnorverexAccessControlService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback getLastResultCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLastResultMessageOperationCompleted;
        
        private System.Threading.SendOrPostCallback connectOperationCompleted;
        
        private System.Threading.SendOrPostCallback disconnectOperationCompleted;
        
        private System.Threading.SendOrPostCallback isSessionConnectedOperationCompleted;
        
        private System.Threading.SendOrPostCallback getCountryListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getEventListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDateListByIdListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDateListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getEventListByIdListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSaleChannelByIdListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPriceListOperationCompleted;
        
        private System.Threading.SendOrPostCallback savePartnerTicketListOperationCompleted;
        
        private System.Threading.SendOrPostCallback cancelPartnerTicketOperationCompleted;
        
        private System.Threading.SendOrPostCallback cancelPartnerTicketByRepOperationCompleted;
        
        private System.Threading.SendOrPostCallback deletePartnerTicketOperationCompleted;
        
        private System.Threading.SendOrPostCallback deletePartnerTicketByRepOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPartnerTicketListByBarcodeListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPartnerTicketListByDateListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNorverexTicketListByDateListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNorverexUserListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeletedNorverexTicketListByDateListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNorverexTicketListOperationCompleted;
        
        private System.Threading.SendOrPostCallback scanTicketOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNorverexTransactionListByDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeletedNorverexTransactionListByDateOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        /// <remarks/>
        public SOAPDACnorverexAccessControlService() {
            this.Url = global::Norvatro.Norverex.BilletterieExterne.Properties.Settings.Default.Norvatro_Norverex_BilletterieExterne_Norverex_AccessControl_SOAPDACnorverexAccessControlService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public event getLastResultCodeCompletedEventHandler getLastResultCodeCompleted;
        
        /// <remarks/>
        public event getLastResultMessageCompletedEventHandler getLastResultMessageCompleted;
        
        /// <remarks/>
        public event connectCompletedEventHandler connectCompleted;
        
        /// <remarks/>
        public event disconnectCompletedEventHandler disconnectCompleted;
        
        /// <remarks/>
        public event isSessionConnectedCompletedEventHandler isSessionConnectedCompleted;
        
        /// <remarks/>
        public event getCountryListCompletedEventHandler getCountryListCompleted;
        
        /// <remarks/>
        public event getEventListCompletedEventHandler getEventListCompleted;
        
        /// <remarks/>
        public event getDateListByIdListCompletedEventHandler getDateListByIdListCompleted;
        
        /// <remarks/>
        public event getDateListCompletedEventHandler getDateListCompleted;
        
        /// <remarks/>
        public event getEventListByIdListCompletedEventHandler getEventListByIdListCompleted;
        
        /// <remarks/>
        public event getSaleChannelByIdListCompletedEventHandler getSaleChannelByIdListCompleted;
        
        /// <remarks/>
        public event getPriceListCompletedEventHandler getPriceListCompleted;
        
        /// <remarks/>
        public event savePartnerTicketListCompletedEventHandler savePartnerTicketListCompleted;
        
        /// <remarks/>
        public event cancelPartnerTicketCompletedEventHandler cancelPartnerTicketCompleted;
        
        /// <remarks/>
        public event cancelPartnerTicketByRepCompletedEventHandler cancelPartnerTicketByRepCompleted;
        
        /// <remarks/>
        public event deletePartnerTicketCompletedEventHandler deletePartnerTicketCompleted;
        
        /// <remarks/>
        public event deletePartnerTicketByRepCompletedEventHandler deletePartnerTicketByRepCompleted;
        
        /// <remarks/>
        public event getPartnerTicketListByBarcodeListCompletedEventHandler getPartnerTicketListByBarcodeListCompleted;
        
        /// <remarks/>
        public event getPartnerTicketListByDateListCompletedEventHandler getPartnerTicketListByDateListCompleted;
        
        /// <remarks/>
        public event getNorverexTicketListByDateListCompletedEventHandler getNorverexTicketListByDateListCompleted;
        
        /// <remarks/>
        public event getNorverexUserListCompletedEventHandler getNorverexUserListCompleted;
        
        /// <remarks/>
        public event getDeletedNorverexTicketListByDateListCompletedEventHandler getDeletedNorverexTicketListByDateListCompleted;
        
        /// <remarks/>
        public event getNorverexTicketListCompletedEventHandler getNorverexTicketListCompleted;
        
        /// <remarks/>
        public event scanTicketCompletedEventHandler scanTicketCompleted;
        
        /// <remarks/>
        public event getNorverexTransactionListByDateCompletedEventHandler getNorverexTransactionListByDateCompleted;
        
        /// <remarks/>
        public event getDeletedNorverexTransactionListByDateCompletedEventHandler getDeletedNorverexTransactionListByDateCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getLastResultCo" +
            "de", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string getLastResultCode(string sessionId) {
            object[] results = this.Invoke("getLastResultCode", new object[] {
                        sessionId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLastResultCodeAsync(string sessionId) {
            this.getLastResultCodeAsync(sessionId, null);
        }
        
        /// <remarks/>
        public void getLastResultCodeAsync(string sessionId, object userState) {
            if ((this.getLastResultCodeOperationCompleted == null)) {
                this.getLastResultCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastResultCodeOperationCompleted);
            }
            this.InvokeAsync("getLastResultCode", new object[] {
                        sessionId}, this.getLastResultCodeOperationCompleted, userState);
        }
        
        private void OngetLastResultCodeOperationCompleted(object arg) {
            if ((this.getLastResultCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastResultCodeCompleted(this, new getLastResultCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getLastResultMe" +
            "ssage", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string getLastResultMessage(string sessionId) {
            object[] results = this.Invoke("getLastResultMessage", new object[] {
                        sessionId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLastResultMessageAsync(string sessionId) {
            this.getLastResultMessageAsync(sessionId, null);
        }
        
        /// <remarks/>
        public void getLastResultMessageAsync(string sessionId, object userState) {
            if ((this.getLastResultMessageOperationCompleted == null)) {
                this.getLastResultMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastResultMessageOperationCompleted);
            }
            this.InvokeAsync("getLastResultMessage", new object[] {
                        sessionId}, this.getLastResultMessageOperationCompleted, userState);
        }
        
        private void OngetLastResultMessageOperationCompleted(object arg) {
            if ((this.getLastResultMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastResultMessageCompleted(this, new getLastResultMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#connect", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string connect(string login, string password) {
            object[] results = this.Invoke("connect", new object[] {
                        login,
                        password});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void connectAsync(string login, string password) {
            this.connectAsync(login, password, null);
        }
        
        /// <remarks/>
        public void connectAsync(string login, string password, object userState) {
            if ((this.connectOperationCompleted == null)) {
                this.connectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconnectOperationCompleted);
            }
            this.InvokeAsync("connect", new object[] {
                        login,
                        password}, this.connectOperationCompleted, userState);
        }
        
        private void OnconnectOperationCompleted(object arg) {
            if ((this.connectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.connectCompleted(this, new connectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#disconnect", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string disconnect(string sessionId) {
            object[] results = this.Invoke("disconnect", new object[] {
                        sessionId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void disconnectAsync(string sessionId) {
            this.disconnectAsync(sessionId, null);
        }
        
        /// <remarks/>
        public void disconnectAsync(string sessionId, object userState) {
            if ((this.disconnectOperationCompleted == null)) {
                this.disconnectOperationCompleted = new System.Threading.SendOrPostCallback(this.OndisconnectOperationCompleted);
            }
            this.InvokeAsync("disconnect", new object[] {
                        sessionId}, this.disconnectOperationCompleted, userState);
        }
        
        private void OndisconnectOperationCompleted(object arg) {
            if ((this.disconnectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.disconnectCompleted(this, new disconnectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#isSessionConne" +
            "cted", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool isSessionConnected(string sessionId) {
            object[] results = this.Invoke("isSessionConnected", new object[] {
                        sessionId});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void isSessionConnectedAsync(string sessionId) {
            this.isSessionConnectedAsync(sessionId, null);
        }
        
        /// <remarks/>
        public void isSessionConnectedAsync(string sessionId, object userState) {
            if ((this.isSessionConnectedOperationCompleted == null)) {
                this.isSessionConnectedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisSessionConnectedOperationCompleted);
            }
            this.InvokeAsync("isSessionConnected", new object[] {
                        sessionId}, this.isSessionConnectedOperationCompleted, userState);
        }
        
        private void OnisSessionConnectedOperationCompleted(object arg) {
            if ((this.isSessionConnectedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isSessionConnectedCompleted(this, new isSessionConnectedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getCountryLis" +
            "t", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACcountry[] getCountryList(string sessionId) {
            object[] results = this.Invoke("getCountryList", new object[] {
                        sessionId});
            return ((SOAPDACcountry[])(results[0]));
        }
        
        /// <remarks/>
        public void getCountryListAsync(string sessionId) {
            this.getCountryListAsync(sessionId, null);
        }
        
        /// <remarks/>
        public void getCountryListAsync(string sessionId, object userState) {
            if ((this.getCountryListOperationCompleted == null)) {
                this.getCountryListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetCountryListOperationCompleted);
            }
            this.InvokeAsync("getCountryList", new object[] {
                        sessionId}, this.getCountryListOperationCompleted, userState);
        }
        
        private void OngetCountryListOperationCompleted(object arg) {
            if ((this.getCountryListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getCountryListCompleted(this, new getCountryListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getEventLis" +
            "t", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACevent[] getEventList(string sessionId, int actionPurpose, int maxNumber, int offset) {
            object[] results = this.Invoke("getEventList", new object[] {
                        sessionId,
                        actionPurpose,
                        maxNumber,
                        offset});
            return ((SOAPDACevent[])(results[0]));
        }
        
        /// <remarks/>
        public void getEventListAsync(string sessionId, int actionPurpose, int maxNumber, int offset) {
            this.getEventListAsync(sessionId, actionPurpose, maxNumber, offset, null);
        }
        
        /// <remarks/>
        public void getEventListAsync(string sessionId, int actionPurpose, int maxNumber, int offset, object userState) {
            if ((this.getEventListOperationCompleted == null)) {
                this.getEventListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEventListOperationCompleted);
            }
            this.InvokeAsync("getEventList", new object[] {
                        sessionId,
                        actionPurpose,
                        maxNumber,
                        offset}, this.getEventListOperationCompleted, userState);
        }
        
        private void OngetEventListOperationCompleted(object arg) {
            if ((this.getEventListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEventListCompleted(this, new getEventListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getDateListB" +
            "yIdList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACdate[] getDateListByIdList(string sessionId, int[] dateIdList) {
            object[] results = this.Invoke("getDateListByIdList", new object[] {
                        sessionId,
                        dateIdList});
            return ((SOAPDACdate[])(results[0]));
        }
        
        /// <remarks/>
        public void getDateListByIdListAsync(string sessionId, int[] dateIdList) {
            this.getDateListByIdListAsync(sessionId, dateIdList, null);
        }
        
        /// <remarks/>
        public void getDateListByIdListAsync(string sessionId, int[] dateIdList, object userState) {
            if ((this.getDateListByIdListOperationCompleted == null)) {
                this.getDateListByIdListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateListByIdListOperationCompleted);
            }
            this.InvokeAsync("getDateListByIdList", new object[] {
                        sessionId,
                        dateIdList}, this.getDateListByIdListOperationCompleted, userState);
        }
        
        private void OngetDateListByIdListOperationCompleted(object arg) {
            if ((this.getDateListByIdListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDateListByIdListCompleted(this, new getDateListByIdListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getDateList" +
            "", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACdate[] getDateList(string sessionId, int eventId, int actionPurpose, int maxNumber, int offset) {
            object[] results = this.Invoke("getDateList", new object[] {
                        sessionId,
                        eventId,
                        actionPurpose,
                        maxNumber,
                        offset});
            return ((SOAPDACdate[])(results[0]));
        }
        
        /// <remarks/>
        public void getDateListAsync(string sessionId, int eventId, int actionPurpose, int maxNumber, int offset) {
            this.getDateListAsync(sessionId, eventId, actionPurpose, maxNumber, offset, null);
        }
        
        /// <remarks/>
        public void getDateListAsync(string sessionId, int eventId, int actionPurpose, int maxNumber, int offset, object userState) {
            if ((this.getDateListOperationCompleted == null)) {
                this.getDateListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateListOperationCompleted);
            }
            this.InvokeAsync("getDateList", new object[] {
                        sessionId,
                        eventId,
                        actionPurpose,
                        maxNumber,
                        offset}, this.getDateListOperationCompleted, userState);
        }
        
        private void OngetDateListOperationCompleted(object arg) {
            if ((this.getDateListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDateListCompleted(this, new getDateListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getEventLis" +
            "tByIdList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACevent[] getEventListByIdList(string sessionId, int[] eventIdList) {
            object[] results = this.Invoke("getEventListByIdList", new object[] {
                        sessionId,
                        eventIdList});
            return ((SOAPDACevent[])(results[0]));
        }
        
        /// <remarks/>
        public void getEventListByIdListAsync(string sessionId, int[] eventIdList) {
            this.getEventListByIdListAsync(sessionId, eventIdList, null);
        }
        
        /// <remarks/>
        public void getEventListByIdListAsync(string sessionId, int[] eventIdList, object userState) {
            if ((this.getEventListByIdListOperationCompleted == null)) {
                this.getEventListByIdListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEventListByIdListOperationCompleted);
            }
            this.InvokeAsync("getEventListByIdList", new object[] {
                        sessionId,
                        eventIdList}, this.getEventListByIdListOperationCompleted, userState);
        }
        
        private void OngetEventListByIdListOperationCompleted(object arg) {
            if ((this.getEventListByIdListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEventListByIdListCompleted(this, new getEventListByIdListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getSaleChannel" +
            "ByIdList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACsaleChannel[] getSaleChannelByIdList(string sessionId, int[] saleChannelIdList) {
            object[] results = this.Invoke("getSaleChannelByIdList", new object[] {
                        sessionId,
                        saleChannelIdList});
            return ((SOAPDACsaleChannel[])(results[0]));
        }
        
        /// <remarks/>
        public void getSaleChannelByIdListAsync(string sessionId, int[] saleChannelIdList) {
            this.getSaleChannelByIdListAsync(sessionId, saleChannelIdList, null);
        }
        
        /// <remarks/>
        public void getSaleChannelByIdListAsync(string sessionId, int[] saleChannelIdList, object userState) {
            if ((this.getSaleChannelByIdListOperationCompleted == null)) {
                this.getSaleChannelByIdListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSaleChannelByIdListOperationCompleted);
            }
            this.InvokeAsync("getSaleChannelByIdList", new object[] {
                        sessionId,
                        saleChannelIdList}, this.getSaleChannelByIdListOperationCompleted, userState);
        }
        
        private void OngetSaleChannelByIdListOperationCompleted(object arg) {
            if ((this.getSaleChannelByIdListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSaleChannelByIdListCompleted(this, new getSaleChannelByIdListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getPriceLis" +
            "t", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACprice[] getPriceList(string sessionId, int dateId, int actionPurpose, int maxNumber, int offset) {
            object[] results = this.Invoke("getPriceList", new object[] {
                        sessionId,
                        dateId,
                        actionPurpose,
                        maxNumber,
                        offset});
            return ((SOAPDACprice[])(results[0]));
        }
        
        /// <remarks/>
        public void getPriceListAsync(string sessionId, int dateId, int actionPurpose, int maxNumber, int offset) {
            this.getPriceListAsync(sessionId, dateId, actionPurpose, maxNumber, offset, null);
        }
        
        /// <remarks/>
        public void getPriceListAsync(string sessionId, int dateId, int actionPurpose, int maxNumber, int offset, object userState) {
            if ((this.getPriceListOperationCompleted == null)) {
                this.getPriceListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPriceListOperationCompleted);
            }
            this.InvokeAsync("getPriceList", new object[] {
                        sessionId,
                        dateId,
                        actionPurpose,
                        maxNumber,
                        offset}, this.getPriceListOperationCompleted, userState);
        }
        
        private void OngetPriceListOperationCompleted(object arg) {
            if ((this.getPriceListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPriceListCompleted(this, new getPriceListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#savePartnerT" +
            "icketList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string savePartnerTicketList(string sessionId, SOAPDACpartnerTicket[] partnerTicketList) {
            object[] results = this.Invoke("savePartnerTicketList", new object[] {
                        sessionId,
                        partnerTicketList});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void savePartnerTicketListAsync(string sessionId, SOAPDACpartnerTicket[] partnerTicketList) {
            this.savePartnerTicketListAsync(sessionId, partnerTicketList, null);
        }
        
        /// <remarks/>
        public void savePartnerTicketListAsync(string sessionId, SOAPDACpartnerTicket[] partnerTicketList, object userState) {
            if ((this.savePartnerTicketListOperationCompleted == null)) {
                this.savePartnerTicketListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsavePartnerTicketListOperationCompleted);
            }
            this.InvokeAsync("savePartnerTicketList", new object[] {
                        sessionId,
                        partnerTicketList}, this.savePartnerTicketListOperationCompleted, userState);
        }
        
        private void OnsavePartnerTicketListOperationCompleted(object arg) {
            if ((this.savePartnerTicketListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.savePartnerTicketListCompleted(this, new savePartnerTicketListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#cancelPartner" +
            "Ticket", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string cancelPartnerTicket(string sessionId, string barcode) {
            object[] results = this.Invoke("cancelPartnerTicket", new object[] {
                        sessionId,
                        barcode});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void cancelPartnerTicketAsync(string sessionId, string barcode) {
            this.cancelPartnerTicketAsync(sessionId, barcode, null);
        }
        
        /// <remarks/>
        public void cancelPartnerTicketAsync(string sessionId, string barcode, object userState) {
            if ((this.cancelPartnerTicketOperationCompleted == null)) {
                this.cancelPartnerTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelPartnerTicketOperationCompleted);
            }
            this.InvokeAsync("cancelPartnerTicket", new object[] {
                        sessionId,
                        barcode}, this.cancelPartnerTicketOperationCompleted, userState);
        }
        
        private void OncancelPartnerTicketOperationCompleted(object arg) {
            if ((this.cancelPartnerTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelPartnerTicketCompleted(this, new cancelPartnerTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#cancelPartner" +
            "TicketByRep", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string cancelPartnerTicketByRep(string sessionId, string barcode, int dateId) {
            object[] results = this.Invoke("cancelPartnerTicketByRep", new object[] {
                        sessionId,
                        barcode,
                        dateId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void cancelPartnerTicketByRepAsync(string sessionId, string barcode, int dateId) {
            this.cancelPartnerTicketByRepAsync(sessionId, barcode, dateId, null);
        }
        
        /// <remarks/>
        public void cancelPartnerTicketByRepAsync(string sessionId, string barcode, int dateId, object userState) {
            if ((this.cancelPartnerTicketByRepOperationCompleted == null)) {
                this.cancelPartnerTicketByRepOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelPartnerTicketByRepOperationCompleted);
            }
            this.InvokeAsync("cancelPartnerTicketByRep", new object[] {
                        sessionId,
                        barcode,
                        dateId}, this.cancelPartnerTicketByRepOperationCompleted, userState);
        }
        
        private void OncancelPartnerTicketByRepOperationCompleted(object arg) {
            if ((this.cancelPartnerTicketByRepCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelPartnerTicketByRepCompleted(this, new cancelPartnerTicketByRepCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#deletePartner" +
            "Ticket", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string deletePartnerTicket(string sessionId, string barcode) {
            object[] results = this.Invoke("deletePartnerTicket", new object[] {
                        sessionId,
                        barcode});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void deletePartnerTicketAsync(string sessionId, string barcode) {
            this.deletePartnerTicketAsync(sessionId, barcode, null);
        }
        
        /// <remarks/>
        public void deletePartnerTicketAsync(string sessionId, string barcode, object userState) {
            if ((this.deletePartnerTicketOperationCompleted == null)) {
                this.deletePartnerTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeletePartnerTicketOperationCompleted);
            }
            this.InvokeAsync("deletePartnerTicket", new object[] {
                        sessionId,
                        barcode}, this.deletePartnerTicketOperationCompleted, userState);
        }
        
        private void OndeletePartnerTicketOperationCompleted(object arg) {
            if ((this.deletePartnerTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deletePartnerTicketCompleted(this, new deletePartnerTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#deletePartner" +
            "TicketByRep", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string deletePartnerTicketByRep(string sessionId, string barcode, int dateId) {
            object[] results = this.Invoke("deletePartnerTicketByRep", new object[] {
                        sessionId,
                        barcode,
                        dateId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void deletePartnerTicketByRepAsync(string sessionId, string barcode, int dateId) {
            this.deletePartnerTicketByRepAsync(sessionId, barcode, dateId, null);
        }
        
        /// <remarks/>
        public void deletePartnerTicketByRepAsync(string sessionId, string barcode, int dateId, object userState) {
            if ((this.deletePartnerTicketByRepOperationCompleted == null)) {
                this.deletePartnerTicketByRepOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeletePartnerTicketByRepOperationCompleted);
            }
            this.InvokeAsync("deletePartnerTicketByRep", new object[] {
                        sessionId,
                        barcode,
                        dateId}, this.deletePartnerTicketByRepOperationCompleted, userState);
        }
        
        private void OndeletePartnerTicketByRepOperationCompleted(object arg) {
            if ((this.deletePartnerTicketByRepCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deletePartnerTicketByRepCompleted(this, new deletePartnerTicketByRepCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getPartnerTi" +
            "cketListByBarcodeList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACpartnerTicket[] getPartnerTicketListByBarcodeList(string sessionId, string[] barcodeList) {
            object[] results = this.Invoke("getPartnerTicketListByBarcodeList", new object[] {
                        sessionId,
                        barcodeList});
            return ((SOAPDACpartnerTicket[])(results[0]));
        }
        
        /// <remarks/>
        public void getPartnerTicketListByBarcodeListAsync(string sessionId, string[] barcodeList) {
            this.getPartnerTicketListByBarcodeListAsync(sessionId, barcodeList, null);
        }
        
        /// <remarks/>
        public void getPartnerTicketListByBarcodeListAsync(string sessionId, string[] barcodeList, object userState) {
            if ((this.getPartnerTicketListByBarcodeListOperationCompleted == null)) {
                this.getPartnerTicketListByBarcodeListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPartnerTicketListByBarcodeListOperationCompleted);
            }
            this.InvokeAsync("getPartnerTicketListByBarcodeList", new object[] {
                        sessionId,
                        barcodeList}, this.getPartnerTicketListByBarcodeListOperationCompleted, userState);
        }
        
        private void OngetPartnerTicketListByBarcodeListOperationCompleted(object arg) {
            if ((this.getPartnerTicketListByBarcodeListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPartnerTicketListByBarcodeListCompleted(this, new getPartnerTicketListByBarcodeListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getPartnerTi" +
            "cketListByDateList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACpartnerTicket[] getPartnerTicketListByDateList(string sessionId, int[] dateIdList) {
            object[] results = this.Invoke("getPartnerTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList});
            return ((SOAPDACpartnerTicket[])(results[0]));
        }
        
        /// <remarks/>
        public void getPartnerTicketListByDateListAsync(string sessionId, int[] dateIdList) {
            this.getPartnerTicketListByDateListAsync(sessionId, dateIdList, null);
        }
        
        /// <remarks/>
        public void getPartnerTicketListByDateListAsync(string sessionId, int[] dateIdList, object userState) {
            if ((this.getPartnerTicketListByDateListOperationCompleted == null)) {
                this.getPartnerTicketListByDateListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPartnerTicketListByDateListOperationCompleted);
            }
            this.InvokeAsync("getPartnerTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList}, this.getPartnerTicketListByDateListOperationCompleted, userState);
        }
        
        private void OngetPartnerTicketListByDateListOperationCompleted(object arg) {
            if ((this.getPartnerTicketListByDateListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPartnerTicketListByDateListCompleted(this, new getPartnerTicketListByDateListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getNorverexT" +
            "icketListByDateList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexTicket[] getNorverexTicketListByDateList(string sessionId, int[] dateIdList, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            object[] results = this.Invoke("getNorverexTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets});
            return ((SOAPDACnorverexTicket[])(results[0]));
        }
        
        /// <remarks/>
        public void getNorverexTicketListByDateListAsync(string sessionId, int[] dateIdList, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            this.getNorverexTicketListByDateListAsync(sessionId, dateIdList, fromDateOfPurchase, toDateOfPurchase, includeSubscriberTickets, null);
        }
        
        /// <remarks/>
        public void getNorverexTicketListByDateListAsync(string sessionId, int[] dateIdList, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets, object userState) {
            if ((this.getNorverexTicketListByDateListOperationCompleted == null)) {
                this.getNorverexTicketListByDateListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNorverexTicketListByDateListOperationCompleted);
            }
            this.InvokeAsync("getNorverexTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets}, this.getNorverexTicketListByDateListOperationCompleted, userState);
        }
        
        private void OngetNorverexTicketListByDateListOperationCompleted(object arg) {
            if ((this.getNorverexTicketListByDateListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNorverexTicketListByDateListCompleted(this, new getNorverexTicketListByDateListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getNorverexU" +
            "serList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexUser[] getNorverexUserList(string sessionId, int[] userIdList) {
            object[] results = this.Invoke("getNorverexUserList", new object[] {
                        sessionId,
                        userIdList});
            return ((SOAPDACnorverexUser[])(results[0]));
        }
        
        /// <remarks/>
        public void getNorverexUserListAsync(string sessionId, int[] userIdList) {
            this.getNorverexUserListAsync(sessionId, userIdList, null);
        }
        
        /// <remarks/>
        public void getNorverexUserListAsync(string sessionId, int[] userIdList, object userState) {
            if ((this.getNorverexUserListOperationCompleted == null)) {
                this.getNorverexUserListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNorverexUserListOperationCompleted);
            }
            this.InvokeAsync("getNorverexUserList", new object[] {
                        sessionId,
                        userIdList}, this.getNorverexUserListOperationCompleted, userState);
        }
        
        private void OngetNorverexUserListOperationCompleted(object arg) {
            if ((this.getNorverexUserListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNorverexUserListCompleted(this, new getNorverexUserListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getDeletedD" +
            "igitickTicketListByDateList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexTicket[] getDeletedNorverexTicketListByDateList(string sessionId, int[] dateIdList, string fromDateOfDelete, string toDateOfDelete, bool includeSubscriberTickets) {
            object[] results = this.Invoke("getDeletedNorverexTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList,
                        fromDateOfDelete,
                        toDateOfDelete,
                        includeSubscriberTickets});
            return ((SOAPDACnorverexTicket[])(results[0]));
        }
        
        /// <remarks/>
        public void getDeletedNorverexTicketListByDateListAsync(string sessionId, int[] dateIdList, string fromDateOfDelete, string toDateOfDelete, bool includeSubscriberTickets) {
            this.getDeletedNorverexTicketListByDateListAsync(sessionId, dateIdList, fromDateOfDelete, toDateOfDelete, includeSubscriberTickets, null);
        }
        
        /// <remarks/>
        public void getDeletedNorverexTicketListByDateListAsync(string sessionId, int[] dateIdList, string fromDateOfDelete, string toDateOfDelete, bool includeSubscriberTickets, object userState) {
            if ((this.getDeletedNorverexTicketListByDateListOperationCompleted == null)) {
                this.getDeletedNorverexTicketListByDateListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeletedNorverexTicketListByDateListOperationCompleted);
            }
            this.InvokeAsync("getDeletedNorverexTicketListByDateList", new object[] {
                        sessionId,
                        dateIdList,
                        fromDateOfDelete,
                        toDateOfDelete,
                        includeSubscriberTickets}, this.getDeletedNorverexTicketListByDateListOperationCompleted, userState);
        }
        
        private void OngetDeletedNorverexTicketListByDateListOperationCompleted(object arg) {
            if ((this.getDeletedNorverexTicketListByDateListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeletedNorverexTicketListByDateListCompleted(this, new getDeletedNorverexTicketListByDateListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getNorverexT" +
            "icketList", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexTicket[] getNorverexTicketList(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, int maxNumber, int offset, bool includeSubscriberTickets) {
            object[] results = this.Invoke("getNorverexTicketList", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        maxNumber,
                        offset,
                        includeSubscriberTickets});
            return ((SOAPDACnorverexTicket[])(results[0]));
        }
        
        /// <remarks/>
        public void getNorverexTicketListAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, int maxNumber, int offset, bool includeSubscriberTickets) {
            this.getNorverexTicketListAsync(sessionId, fromDateOfPurchase, toDateOfPurchase, maxNumber, offset, includeSubscriberTickets, null);
        }
        
        /// <remarks/>
        public void getNorverexTicketListAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, int maxNumber, int offset, bool includeSubscriberTickets, object userState) {
            if ((this.getNorverexTicketListOperationCompleted == null)) {
                this.getNorverexTicketListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNorverexTicketListOperationCompleted);
            }
            this.InvokeAsync("getNorverexTicketList", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        maxNumber,
                        offset,
                        includeSubscriberTickets}, this.getNorverexTicketListOperationCompleted, userState);
        }
        
        private void OngetNorverexTicketListOperationCompleted(object arg) {
            if ((this.getNorverexTicketListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNorverexTicketListCompleted(this, new getNorverexTicketListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#scanTicket" +
            "", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool scanTicket(string sessionId, string barcode) {
            object[] results = this.Invoke("scanTicket", new object[] {
                        sessionId,
                        barcode});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void scanTicketAsync(string sessionId, string barcode) {
            this.scanTicketAsync(sessionId, barcode, null);
        }
        
        /// <remarks/>
        public void scanTicketAsync(string sessionId, string barcode, object userState) {
            if ((this.scanTicketOperationCompleted == null)) {
                this.scanTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnscanTicketOperationCompleted);
            }
            this.InvokeAsync("scanTicket", new object[] {
                        sessionId,
                        barcode}, this.scanTicketOperationCompleted, userState);
        }
        
        private void OnscanTicketOperationCompleted(object arg) {
            if ((this.scanTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.scanTicketCompleted(this, new scanTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getNorverexT" +
            "ransactionListByDate", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexTransaction[] getNorverexTransactionListByDate(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            object[] results = this.Invoke("getNorverexTransactionListByDate", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets});
            return ((SOAPDACnorverexTransaction[])(results[0]));
        }
        
        /// <remarks/>
        public void getNorverexTransactionListByDateAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            this.getNorverexTransactionListByDateAsync(sessionId, fromDateOfPurchase, toDateOfPurchase, includeSubscriberTickets, null);
        }
        
        /// <remarks/>
        public void getNorverexTransactionListByDateAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets, object userState) {
            if ((this.getNorverexTransactionListByDateOperationCompleted == null)) {
                this.getNorverexTransactionListByDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNorverexTransactionListByDateOperationCompleted);
            }
            this.InvokeAsync("getNorverexTransactionListByDate", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets}, this.getNorverexTransactionListByDateOperationCompleted, userState);
        }
        
        private void OngetNorverexTransactionListByDateOperationCompleted(object arg) {
            if ((this.getNorverexTransactionListByDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNorverexTransactionListByDateCompleted(this, new getNorverexTransactionListByDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDACnorverexAccessControl#SOAPDACnorverexAccessControlServer#getDeletedDig" +
            "itickTransactionListByDate", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SOAPDACnorverexTransaction[] getDeletedNorverexTransactionListByDate(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            object[] results = this.Invoke("getDeletedNorverexTransactionListByDate", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets});
            return ((SOAPDACnorverexTransaction[])(results[0]));
        }
        
        /// <remarks/>
        public void getDeletedNorverexTransactionListByDateAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets) {
            this.getDeletedNorverexTransactionListByDateAsync(sessionId, fromDateOfPurchase, toDateOfPurchase, includeSubscriberTickets, null);
        }
        
        /// <remarks/>
        public void getDeletedNorverexTransactionListByDateAsync(string sessionId, string fromDateOfPurchase, string toDateOfPurchase, bool includeSubscriberTickets, object userState) {
            if ((this.getDeletedNorverexTransactionListByDateOperationCompleted == null)) {
                this.getDeletedNorverexTransactionListByDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeletedNorverexTransactionListByDateOperationCompleted);
            }
            this.InvokeAsync("getDeletedNorverexTransactionListByDate", new object[] {
                        sessionId,
                        fromDateOfPurchase,
                        toDateOfPurchase,
                        includeSubscriberTickets}, this.getDeletedNorverexTransactionListByDateOperationCompleted, userState);
        }
        
        private void OngetDeletedNorverexTransactionListByDateOperationCompleted(object arg) {
            if ((this.getDeletedNorverexTransactionListByDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeletedNorverexTransactionListByDateCompleted(this, new getDeletedNorverexTransactionListByDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
