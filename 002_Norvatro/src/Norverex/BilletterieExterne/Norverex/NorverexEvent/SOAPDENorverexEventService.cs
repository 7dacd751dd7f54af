namespace Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDEPackDate))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDEPackLineValue))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDEPackLine))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDESeat))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDEAllotmentResult))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SOAPDEPriceQuota))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SOAPDENorverexEventBinding", Namespace="https://ssl.norverex.com/wssoap/")]
    public partial class SOAPDENorverexEventService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback getLastCommandStatusOperationCompleted;

        private System.Threading.SendOrPostCallback connectOperationCompleted;

        private System.Threading.SendOrPostCallback disconnectOperationCompleted;

        private System.Threading.SendOrPostCallback BindPriceToStructureTypeOperationCompleted;

        private System.Threading.SendOrPostCallback addPriceITROperationCompleted;

        private System.Threading.SendOrPostCallback addPriceOperationCompleted;

        private System.Threading.SendOrPostCallback addPricesOperationCompleted;

        private System.Threading.SendOrPostCallback addPriceGroupOperationCompleted;

        private System.Threading.SendOrPostCallback addPromoterOperationCompleted;

        private System.Threading.SendOrPostCallback addVenueOperationCompleted;

        private System.Threading.SendOrPostCallback getAllVenuesOperationCompleted;

        private System.Threading.SendOrPostCallback getDateIdentifiersFromPartnerIdsOperationCompleted;

        private System.Threading.SendOrPostCallback getDateTimeOperationCompleted;

        private System.Threading.SendOrPostCallback getEventIdentifiersFromPartnerIdsOperationCompleted;

        private System.Threading.SendOrPostCallback getPriceByPartnerIdOperationCompleted;

        private System.Threading.SendOrPostCallback getPriceQuotasByDateIdsOperationCompleted;

        private System.Threading.SendOrPostCallback getPriceQuotasByEventIdOperationCompleted;

        private System.Threading.SendOrPostCallback getVenueOperationCompleted;

        private System.Threading.SendOrPostCallback addEventOperationCompleted;

        private System.Threading.SendOrPostCallback addDateITROperationCompleted;

        private System.Threading.SendOrPostCallback addDateOperationCompleted;

        private System.Threading.SendOrPostCallback addAllotmentOperationCompleted;

        private System.Threading.SendOrPostCallback addAllotmentsOperationCompleted;

        private System.Threading.SendOrPostCallback delAllotmentOperationCompleted;

        private System.Threading.SendOrPostCallback getAllotmentOperationCompleted;

        private System.Threading.SendOrPostCallback getBlockPerIdOperationCompleted;

        private System.Threading.SendOrPostCallback getBlockGroupPerIdOperationCompleted;

        private System.Threading.SendOrPostCallback getBlocksPerVenueIdOperationCompleted;

        private System.Threading.SendOrPostCallback getBlockGroupsPerVenueIdOperationCompleted;

        private System.Threading.SendOrPostCallback getSeatsByBlockGroupIdOperationCompleted;

        private System.Threading.SendOrPostCallback setDateStateOperationCompleted;

        private System.Threading.SendOrPostCallback setEventStateOperationCompleted;

        private System.Threading.SendOrPostCallback setEventZonesOperationCompleted;

        private System.Threading.SendOrPostCallback addZoneOperationCompleted;

        private System.Threading.SendOrPostCallback delZoneEvtOperationCompleted;

        private System.Threading.SendOrPostCallback addAccessTypeOperationCompleted;

        private System.Threading.SendOrPostCallback delAccessTypeOperationCompleted;

        private System.Threading.SendOrPostCallback addAccessPointControlOperationCompleted;

        private System.Threading.SendOrPostCallback addFormuleAdhesionOperationCompleted;

        private System.Threading.SendOrPostCallback saveEventOperationCompleted;

        private System.Threading.SendOrPostCallback saveDateOperationCompleted;

        private System.Threading.SendOrPostCallback savePriceOperationCompleted;

        private System.Threading.SendOrPostCallback addPackOperationCompleted;

        private System.Threading.SendOrPostCallback restoreDateIdentifierOperationCompleted;

        private System.Threading.SendOrPostCallback restorePriceIdentifierOperationCompleted;

        private System.Threading.SendOrPostCallback getPackDatesOperationCompleted;

        private System.Threading.SendOrPostCallback addStructureOperationCompleted;

        private System.Threading.SendOrPostCallback getDateOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public SOAPDENorverexEventService() {
            this.Url = global::Norvatro.Norverex.BilletterieExterne.Properties.Settings.Default.Norvatro_Norverex_BilletterieExterne_com_norverex_wssoap_test_SOAPDENorverexEventService;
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
        
        public event getLastCommandStatusCompletedEventHandler getLastCommandStatusCompleted;
        
        public event connectCompletedEventHandler connectCompleted;
        
        public event disconnectCompletedEventHandler disconnectCompleted;
        
        public event BindPriceToStructureTypeCompletedEventHandler BindPriceToStructureTypeCompleted;
        
        public event addPriceITRCompletedEventHandler addPriceITRCompleted;
        
        public event addPriceCompletedEventHandler addPriceCompleted;
        
        public event addPricesCompletedEventHandler addPricesCompleted;
        
        public event addPriceGroupCompletedEventHandler addPriceGroupCompleted;
        
        public event addPromoterCompletedEventHandler addPromoterCompleted;
        
        public event addVenueCompletedEventHandler addVenueCompleted;
        
        public event getAllVenuesCompletedEventHandler getAllVenuesCompleted;
        
        public event getDateIdentifiersFromPartnerIdsCompletedEventHandler getDateIdentifiersFromPartnerIdsCompleted;
        
        public event getDateTimeCompletedEventHandler getDateTimeCompleted;
        
        public event getEventIdentifiersFromPartnerIdsCompletedEventHandler getEventIdentifiersFromPartnerIdsCompleted;
        
        public event getPriceByPartnerIdCompletedEventHandler getPriceByPartnerIdCompleted;
        
        public event getPriceQuotasByDateIdsCompletedEventHandler getPriceQuotasByDateIdsCompleted;
        
        public event getPriceQuotasByEventIdCompletedEventHandler getPriceQuotasByEventIdCompleted;
        
        public event getVenueCompletedEventHandler getVenueCompleted;
        
        public event addEventCompletedEventHandler addEventCompleted;
        
        public event addDateITRCompletedEventHandler addDateITRCompleted;
        
        public event addDateCompletedEventHandler addDateCompleted;
        
        public event addAllotmentCompletedEventHandler addAllotmentCompleted;
        
        public event addAllotmentsCompletedEventHandler addAllotmentsCompleted;
        
        public event delAllotmentCompletedEventHandler delAllotmentCompleted;
        
        public event getAllotmentCompletedEventHandler getAllotmentCompleted;
        
        public event getBlockPerIdCompletedEventHandler getBlockPerIdCompleted;
        
        public event getBlockGroupPerIdCompletedEventHandler getBlockGroupPerIdCompleted;
        
        public event getBlocksPerVenueIdCompletedEventHandler getBlocksPerVenueIdCompleted;
        
        public event getBlockGroupsPerVenueIdCompletedEventHandler getBlockGroupsPerVenueIdCompleted;
        
        public event getSeatsByBlockGroupIdCompletedEventHandler getSeatsByBlockGroupIdCompleted;
        
        public event setDateStateCompletedEventHandler setDateStateCompleted;
        
        public event setEventStateCompletedEventHandler setEventStateCompleted;
        
        public event setEventZonesCompletedEventHandler setEventZonesCompleted;
        
        public event addZoneCompletedEventHandler addZoneCompleted;
        
        public event delZoneEvtCompletedEventHandler delZoneEvtCompleted;
        
        public event addAccessTypeCompletedEventHandler addAccessTypeCompleted;
        
        public event delAccessTypeCompletedEventHandler delAccessTypeCompleted;
        
        public event addAccessPointControlCompletedEventHandler addAccessPointControlCompleted;
        
        public event addFormuleAdhesionCompletedEventHandler addFormuleAdhesionCompleted;
        
        public event saveEventCompletedEventHandler saveEventCompleted;
        
        public event saveDateCompletedEventHandler saveDateCompleted;
        
        public event savePriceCompletedEventHandler savePriceCompleted;
        
        public event addPackCompletedEventHandler addPackCompleted;
        
        public event restoreDateIdentifierCompletedEventHandler restoreDateIdentifierCompleted;
        
        public event restorePriceIdentifierCompletedEventHandler restorePriceIdentifierCompleted;
        
        public event getPackDatesCompletedEventHandler getPackDatesCompleted;
        
        public event addStructureCompletedEventHandler addStructureCompleted;
        
        public event getDateCompletedEventHandler getDateCompleted;
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getLastCommandStatus", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEStatus getLastCommandStatus(string sessionId) {
            object[] results = this.Invoke("getLastCommandStatus", new object[] {
                        sessionId});
            return ((SOAPDEStatus)(results[0]));
        }
        
        public void getLastCommandStatusAsync(string sessionId) {
            this.getLastCommandStatusAsync(sessionId, null);
        }
        
        public void getLastCommandStatusAsync(string sessionId, object userState) {
            if ((this.getLastCommandStatusOperationCompleted == null)) {
                this.getLastCommandStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLastCommandStatusOperationCompleted);
            }
            this.InvokeAsync("getLastCommandStatus", new object[] {
                        sessionId}, this.getLastCommandStatusOperationCompleted, userState);
        }
        
        private void OngetLastCommandStatusOperationCompleted(object arg) {
            if ((this.getLastCommandStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLastCommandStatusCompleted(this, new getLastCommandStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#connect", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public string connect(string login, string password, string lang) {
            object[] results = this.Invoke("connect", new object[] {
                        login,
                        password,
                        lang});
            return ((string)(results[0]));
        }
        
        public void connectAsync(string login, string password, string lang) {
            this.connectAsync(login, password, lang, null);
        }
        
        public void connectAsync(string login, string password, string lang, object userState) {
            if ((this.connectOperationCompleted == null)) {
                this.connectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconnectOperationCompleted);
            }
            this.InvokeAsync("connect", new object[] {
                        login,
                        password,
                        lang}, this.connectOperationCompleted, userState);
        }
        
        private void OnconnectOperationCompleted(object arg) {
            if ((this.connectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.connectCompleted(this, new connectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#disconnect", RequestNamespace="https://ssl.norverex.com/wssoap/", OneWay=true)]
        public void disconnect(string sessionId) {
            this.Invoke("disconnect", new object[] {
                        sessionId});
        }
        
        public void disconnectAsync(string sessionId) {
            this.disconnectAsync(sessionId, null);
        }
        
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
                this.disconnectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#BindPriceToStructureType", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool BindPriceToStructureType(string sessionId, int dgtTarifId, int[] listeStructureTypeId) {
            object[] results = this.Invoke("BindPriceToStructureType", new object[] {
                        sessionId,
                        dgtTarifId,
                        listeStructureTypeId});
            return ((bool)(results[0]));
        }
        
        public void BindPriceToStructureTypeAsync(string sessionId, int dgtTarifId, int[] listeStructureTypeId) {
            this.BindPriceToStructureTypeAsync(sessionId, dgtTarifId, listeStructureTypeId, null);
        }
        
        public void BindPriceToStructureTypeAsync(string sessionId, int dgtTarifId, int[] listeStructureTypeId, object userState) {
            if ((this.BindPriceToStructureTypeOperationCompleted == null)) {
                this.BindPriceToStructureTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBindPriceToStructureTypeOperationCompleted);
            }
            this.InvokeAsync("BindPriceToStructureType", new object[] {
                        sessionId,
                        dgtTarifId,
                        listeStructureTypeId}, this.BindPriceToStructureTypeOperationCompleted, userState);
        }
        
        private void OnBindPriceToStructureTypeOperationCompleted(object arg) {
            if ((this.BindPriceToStructureTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BindPriceToStructureTypeCompleted(this, new BindPriceToStructureTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPriceITR", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier addPriceITR(string sessionId, SOAPDEPrice price) {
            object[] results = this.Invoke("addPriceITR", new object[] {
                        sessionId,
                        price});
            return ((SOAPDEPriceIdentifier)(results[0]));
        }
        
        public void addPriceITRAsync(string sessionId, SOAPDEPrice price) {
            this.addPriceITRAsync(sessionId, price, null);
        }
        
        public void addPriceITRAsync(string sessionId, SOAPDEPrice price, object userState) {
            if ((this.addPriceITROperationCompleted == null)) {
                this.addPriceITROperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPriceITROperationCompleted);
            }
            this.InvokeAsync("addPriceITR", new object[] {
                        sessionId,
                        price}, this.addPriceITROperationCompleted, userState);
        }
        
        private void OnaddPriceITROperationCompleted(object arg) {
            if ((this.addPriceITRCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPriceITRCompleted(this, new addPriceITRCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPrice", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier addPrice(string sessionId, SOAPDEPrice price) {
            object[] results = this.Invoke("addPrice", new object[] {
                        sessionId,
                        price});
            return ((SOAPDEPriceIdentifier)(results[0]));
        }
        
        public void addPriceAsync(string sessionId, SOAPDEPrice price) {
            this.addPriceAsync(sessionId, price, null);
        }
        
        public void addPriceAsync(string sessionId, SOAPDEPrice price, object userState) {
            if ((this.addPriceOperationCompleted == null)) {
                this.addPriceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPriceOperationCompleted);
            }
            this.InvokeAsync("addPrice", new object[] {
                        sessionId,
                        price}, this.addPriceOperationCompleted, userState);
        }
        
        private void OnaddPriceOperationCompleted(object arg) {
            if ((this.addPriceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPriceCompleted(this, new addPriceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPrices", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier[] addPrices(string sessionId, SOAPDEPrice[] prices) {
            object[] results = this.Invoke("addPrices", new object[] {
                        sessionId,
                        prices});
            return ((SOAPDEPriceIdentifier[])(results[0]));
        }
        
        public void addPricesAsync(string sessionId, SOAPDEPrice[] prices) {
            this.addPricesAsync(sessionId, prices, null);
        }
        
        public void addPricesAsync(string sessionId, SOAPDEPrice[] prices, object userState) {
            if ((this.addPricesOperationCompleted == null)) {
                this.addPricesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPricesOperationCompleted);
            }
            this.InvokeAsync("addPrices", new object[] {
                        sessionId,
                        prices}, this.addPricesOperationCompleted, userState);
        }
        
        private void OnaddPricesOperationCompleted(object arg) {
            if ((this.addPricesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPricesCompleted(this, new addPricesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPriceGroup", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceGroupIdentifier addPriceGroup(string sessionId, SOAPDEPriceGroup priceGroup) {
            object[] results = this.Invoke("addPriceGroup", new object[] {
                        sessionId,
                        priceGroup});
            return ((SOAPDEPriceGroupIdentifier)(results[0]));
        }
        
        public void addPriceGroupAsync(string sessionId, SOAPDEPriceGroup priceGroup) {
            this.addPriceGroupAsync(sessionId, priceGroup, null);
        }
        
        public void addPriceGroupAsync(string sessionId, SOAPDEPriceGroup priceGroup, object userState) {
            if ((this.addPriceGroupOperationCompleted == null)) {
                this.addPriceGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPriceGroupOperationCompleted);
            }
            this.InvokeAsync("addPriceGroup", new object[] {
                        sessionId,
                        priceGroup}, this.addPriceGroupOperationCompleted, userState);
        }
        
        private void OnaddPriceGroupOperationCompleted(object arg) {
            if ((this.addPriceGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPriceGroupCompleted(this, new addPriceGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPromoter", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPromoterIdentifier addPromoter(string sessionId, SOAPDEPromoter promoter) {
            object[] results = this.Invoke("addPromoter", new object[] {
                        sessionId,
                        promoter});
            return ((SOAPDEPromoterIdentifier)(results[0]));
        }
        
        public void addPromoterAsync(string sessionId, SOAPDEPromoter promoter) {
            this.addPromoterAsync(sessionId, promoter, null);
        }
        
        public void addPromoterAsync(string sessionId, SOAPDEPromoter promoter, object userState) {
            if ((this.addPromoterOperationCompleted == null)) {
                this.addPromoterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPromoterOperationCompleted);
            }
            this.InvokeAsync("addPromoter", new object[] {
                        sessionId,
                        promoter}, this.addPromoterOperationCompleted, userState);
        }
        
        private void OnaddPromoterOperationCompleted(object arg) {
            if ((this.addPromoterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPromoterCompleted(this, new addPromoterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addVenue", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEVenueIdentifier addVenue(string sessionId, SOAPDEVenue venue) {
            object[] results = this.Invoke("addVenue", new object[] {
                        sessionId,
                        venue});
            return ((SOAPDEVenueIdentifier)(results[0]));
        }
        
        public void addVenueAsync(string sessionId, SOAPDEVenue venue) {
            this.addVenueAsync(sessionId, venue, null);
        }
        
        public void addVenueAsync(string sessionId, SOAPDEVenue venue, object userState) {
            if ((this.addVenueOperationCompleted == null)) {
                this.addVenueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddVenueOperationCompleted);
            }
            this.InvokeAsync("addVenue", new object[] {
                        sessionId,
                        venue}, this.addVenueOperationCompleted, userState);
        }
        
        private void OnaddVenueOperationCompleted(object arg) {
            if ((this.addVenueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addVenueCompleted(this, new addVenueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getAllVenues", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEVenue[] getAllVenues(string sessionId) {
            object[] results = this.Invoke("getAllVenues", new object[] {
                        sessionId});
            return ((SOAPDEVenue[])(results[0]));
        }
        
        public void getAllVenuesAsync(string sessionId) {
            this.getAllVenuesAsync(sessionId, null);
        }
        
        public void getAllVenuesAsync(string sessionId, object userState) {
            if ((this.getAllVenuesOperationCompleted == null)) {
                this.getAllVenuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllVenuesOperationCompleted);
            }
            this.InvokeAsync("getAllVenues", new object[] {
                        sessionId}, this.getAllVenuesOperationCompleted, userState);
        }
        
        private void OngetAllVenuesOperationCompleted(object arg) {
            if ((this.getAllVenuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllVenuesCompleted(this, new getAllVenuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getDateIdentifiersFromPartnerIds", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDateIdentifier[] getDateIdentifiersFromPartnerIds(string sessionId, string[] dateIds) {
            object[] results = this.Invoke("getDateIdentifiersFromPartnerIds", new object[] {
                        sessionId,
                        dateIds});
            return ((SOAPDEDateIdentifier[])(results[0]));
        }
        
        public void getDateIdentifiersFromPartnerIdsAsync(string sessionId, string[] dateIds) {
            this.getDateIdentifiersFromPartnerIdsAsync(sessionId, dateIds, null);
        }
        
        public void getDateIdentifiersFromPartnerIdsAsync(string sessionId, string[] dateIds, object userState) {
            if ((this.getDateIdentifiersFromPartnerIdsOperationCompleted == null)) {
                this.getDateIdentifiersFromPartnerIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateIdentifiersFromPartnerIdsOperationCompleted);
            }
            this.InvokeAsync("getDateIdentifiersFromPartnerIds", new object[] {
                        sessionId,
                        dateIds}, this.getDateIdentifiersFromPartnerIdsOperationCompleted, userState);
        }
        
        private void OngetDateIdentifiersFromPartnerIdsOperationCompleted(object arg) {
            if ((this.getDateIdentifiersFromPartnerIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDateIdentifiersFromPartnerIdsCompleted(this, new getDateIdentifiersFromPartnerIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getDateTime", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public string getDateTime(string sessionId) {
            object[] results = this.Invoke("getDateTime", new object[] {
                        sessionId});
            return ((string)(results[0]));
        }
        
        public void getDateTimeAsync(string sessionId) {
            this.getDateTimeAsync(sessionId, null);
        }
        
        public void getDateTimeAsync(string sessionId, object userState) {
            if ((this.getDateTimeOperationCompleted == null)) {
                this.getDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateTimeOperationCompleted);
            }
            this.InvokeAsync("getDateTime", new object[] {
                        sessionId}, this.getDateTimeOperationCompleted, userState);
        }
        
        private void OngetDateTimeOperationCompleted(object arg) {
            if ((this.getDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDateTimeCompleted(this, new getDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getEventIdentifiersFromPartnerIds", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEEventIdentifier[] getEventIdentifiersFromPartnerIds(string sessionId, string[] eventIds) {
            object[] results = this.Invoke("getEventIdentifiersFromPartnerIds", new object[] {
                        sessionId,
                        eventIds});
            return ((SOAPDEEventIdentifier[])(results[0]));
        }
        
        public void getEventIdentifiersFromPartnerIdsAsync(string sessionId, string[] eventIds) {
            this.getEventIdentifiersFromPartnerIdsAsync(sessionId, eventIds, null);
        }
        
        public void getEventIdentifiersFromPartnerIdsAsync(string sessionId, string[] eventIds, object userState) {
            if ((this.getEventIdentifiersFromPartnerIdsOperationCompleted == null)) {
                this.getEventIdentifiersFromPartnerIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEventIdentifiersFromPartnerIdsOperationCompleted);
            }
            this.InvokeAsync("getEventIdentifiersFromPartnerIds", new object[] {
                        sessionId,
                        eventIds}, this.getEventIdentifiersFromPartnerIdsOperationCompleted, userState);
        }
        
        private void OngetEventIdentifiersFromPartnerIdsOperationCompleted(object arg) {
            if ((this.getEventIdentifiersFromPartnerIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEventIdentifiersFromPartnerIdsCompleted(this, new getEventIdentifiersFromPartnerIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getPriceByPartnerId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier getPriceByPartnerId(string sessionId, string partPriceId) {
            object[] results = this.Invoke("getPriceByPartnerId", new object[] {
                        sessionId,
                        partPriceId});
            return ((SOAPDEPriceIdentifier)(results[0]));
        }
        
        public void getPriceByPartnerIdAsync(string sessionId, string partPriceId) {
            this.getPriceByPartnerIdAsync(sessionId, partPriceId, null);
        }
        
        public void getPriceByPartnerIdAsync(string sessionId, string partPriceId, object userState) {
            if ((this.getPriceByPartnerIdOperationCompleted == null)) {
                this.getPriceByPartnerIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPriceByPartnerIdOperationCompleted);
            }
            this.InvokeAsync("getPriceByPartnerId", new object[] {
                        sessionId,
                        partPriceId}, this.getPriceByPartnerIdOperationCompleted, userState);
        }
        
        private void OngetPriceByPartnerIdOperationCompleted(object arg) {
            if ((this.getPriceByPartnerIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPriceByPartnerIdCompleted(this, new getPriceByPartnerIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getPriceQuotasByDateIds", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceQuota[] getPriceQuotasByDateIds(string sessionId, SOAPDEDateIdentifier[] dateIds) {
            object[] results = this.Invoke("getPriceQuotasByDateIds", new object[] {
                        sessionId,
                        dateIds});
            return ((SOAPDEPriceQuota[])(results[0]));
        }
        
        public void getPriceQuotasByDateIdsAsync(string sessionId, SOAPDEDateIdentifier[] dateIds) {
            this.getPriceQuotasByDateIdsAsync(sessionId, dateIds, null);
        }
        
        public void getPriceQuotasByDateIdsAsync(string sessionId, SOAPDEDateIdentifier[] dateIds, object userState) {
            if ((this.getPriceQuotasByDateIdsOperationCompleted == null)) {
                this.getPriceQuotasByDateIdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPriceQuotasByDateIdsOperationCompleted);
            }
            this.InvokeAsync("getPriceQuotasByDateIds", new object[] {
                        sessionId,
                        dateIds}, this.getPriceQuotasByDateIdsOperationCompleted, userState);
        }
        
        private void OngetPriceQuotasByDateIdsOperationCompleted(object arg) {
            if ((this.getPriceQuotasByDateIdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPriceQuotasByDateIdsCompleted(this, new getPriceQuotasByDateIdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getPriceQuotasByEventId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceQuota[] getPriceQuotasByEventId(string sessionId, SOAPDEEventIdentifier eventId, string dateBegin, string dateEnd) {
            object[] results = this.Invoke("getPriceQuotasByEventId", new object[] {
                        sessionId,
                        eventId,
                        dateBegin,
                        dateEnd});
            return ((SOAPDEPriceQuota[])(results[0]));
        }
        
        public void getPriceQuotasByEventIdAsync(string sessionId, SOAPDEEventIdentifier eventId, string dateBegin, string dateEnd) {
            this.getPriceQuotasByEventIdAsync(sessionId, eventId, dateBegin, dateEnd, null);
        }
        
        public void getPriceQuotasByEventIdAsync(string sessionId, SOAPDEEventIdentifier eventId, string dateBegin, string dateEnd, object userState) {
            if ((this.getPriceQuotasByEventIdOperationCompleted == null)) {
                this.getPriceQuotasByEventIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPriceQuotasByEventIdOperationCompleted);
            }
            this.InvokeAsync("getPriceQuotasByEventId", new object[] {
                        sessionId,
                        eventId,
                        dateBegin,
                        dateEnd}, this.getPriceQuotasByEventIdOperationCompleted, userState);
        }
        
        private void OngetPriceQuotasByEventIdOperationCompleted(object arg) {
            if ((this.getPriceQuotasByEventIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPriceQuotasByEventIdCompleted(this, new getPriceQuotasByEventIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getVenue", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEVenue getVenue(string sessionId, SOAPDEVenueIdentifier venueId) {
            object[] results = this.Invoke("getVenue", new object[] {
                        sessionId,
                        venueId});
            return ((SOAPDEVenue)(results[0]));
        }
        
        public void getVenueAsync(string sessionId, SOAPDEVenueIdentifier venueId) {
            this.getVenueAsync(sessionId, venueId, null);
        }
        
        public void getVenueAsync(string sessionId, SOAPDEVenueIdentifier venueId, object userState) {
            if ((this.getVenueOperationCompleted == null)) {
                this.getVenueOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVenueOperationCompleted);
            }
            this.InvokeAsync("getVenue", new object[] {
                        sessionId,
                        venueId}, this.getVenueOperationCompleted, userState);
        }
        
        private void OngetVenueOperationCompleted(object arg) {
            if ((this.getVenueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVenueCompleted(this, new getVenueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addEvent", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEEventIdentifier addEvent(string sessionId, SOAPDEEvent @event) {
            object[] results = this.Invoke("addEvent", new object[] {
                        sessionId,
                        @event});
            return ((SOAPDEEventIdentifier)(results[0]));
        }
        
        public void addEventAsync(string sessionId, SOAPDEEvent @event) {
            this.addEventAsync(sessionId, @event, null);
        }
        
        public void addEventAsync(string sessionId, SOAPDEEvent @event, object userState) {
            if ((this.addEventOperationCompleted == null)) {
                this.addEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddEventOperationCompleted);
            }
            this.InvokeAsync("addEvent", new object[] {
                        sessionId,
                        @event}, this.addEventOperationCompleted, userState);
        }
        
        private void OnaddEventOperationCompleted(object arg) {
            if ((this.addEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addEventCompleted(this, new addEventCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addDateITR", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDateIdentifier addDateITR(string sessionId, SOAPDEDate date) {
            object[] results = this.Invoke("addDateITR", new object[] {
                        sessionId,
                        date});
            return ((SOAPDEDateIdentifier)(results[0]));
        }
        
        public void addDateITRAsync(string sessionId, SOAPDEDate date) {
            this.addDateITRAsync(sessionId, date, null);
        }
        
        public void addDateITRAsync(string sessionId, SOAPDEDate date, object userState) {
            if ((this.addDateITROperationCompleted == null)) {
                this.addDateITROperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddDateITROperationCompleted);
            }
            this.InvokeAsync("addDateITR", new object[] {
                        sessionId,
                        date}, this.addDateITROperationCompleted, userState);
        }
        
        private void OnaddDateITROperationCompleted(object arg) {
            if ((this.addDateITRCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addDateITRCompleted(this, new addDateITRCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addDate", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDateIdentifier addDate(string sessionId, SOAPDEDate date) {
            object[] results = this.Invoke("addDate", new object[] {
                        sessionId,
                        date});
            return ((SOAPDEDateIdentifier)(results[0]));
        }
        
        public void addDateAsync(string sessionId, SOAPDEDate date) {
            this.addDateAsync(sessionId, date, null);
        }
        
        public void addDateAsync(string sessionId, SOAPDEDate date, object userState) {
            if ((this.addDateOperationCompleted == null)) {
                this.addDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddDateOperationCompleted);
            }
            this.InvokeAsync("addDate", new object[] {
                        sessionId,
                        date}, this.addDateOperationCompleted, userState);
        }
        
        private void OnaddDateOperationCompleted(object arg) {
            if ((this.addDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addDateCompleted(this, new addDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addAllotment", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEAllotmentResult[] addAllotment(string sessionId, SOAPDEAllotment allotment) {
            object[] results = this.Invoke("addAllotment", new object[] {
                        sessionId,
                        allotment});
            return ((SOAPDEAllotmentResult[])(results[0]));
        }
        
        public void addAllotmentAsync(string sessionId, SOAPDEAllotment allotment) {
            this.addAllotmentAsync(sessionId, allotment, null);
        }
        
        public void addAllotmentAsync(string sessionId, SOAPDEAllotment allotment, object userState) {
            if ((this.addAllotmentOperationCompleted == null)) {
                this.addAllotmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddAllotmentOperationCompleted);
            }
            this.InvokeAsync("addAllotment", new object[] {
                        sessionId,
                        allotment}, this.addAllotmentOperationCompleted, userState);
        }
        
        private void OnaddAllotmentOperationCompleted(object arg) {
            if ((this.addAllotmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addAllotmentCompleted(this, new addAllotmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addAllotments", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEAllotmentResult[] addAllotments(string sessionId, SOAPDEAllotment[] allotments) {
            object[] results = this.Invoke("addAllotments", new object[] {
                        sessionId,
                        allotments});
            return ((SOAPDEAllotmentResult[])(results[0]));
        }
        
        public void addAllotmentsAsync(string sessionId, SOAPDEAllotment[] allotments) {
            this.addAllotmentsAsync(sessionId, allotments, null);
        }
        
        public void addAllotmentsAsync(string sessionId, SOAPDEAllotment[] allotments, object userState) {
            if ((this.addAllotmentsOperationCompleted == null)) {
                this.addAllotmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddAllotmentsOperationCompleted);
            }
            this.InvokeAsync("addAllotments", new object[] {
                        sessionId,
                        allotments}, this.addAllotmentsOperationCompleted, userState);
        }
        
        private void OnaddAllotmentsOperationCompleted(object arg) {
            if ((this.addAllotmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addAllotmentsCompleted(this, new addAllotmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#delAllotment", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEAllotmentResult[] delAllotment(string sessionId, SOAPDEAllotment allotment, string dateOfLastRepatriation) {
            object[] results = this.Invoke("delAllotment", new object[] {
                        sessionId,
                        allotment,
                        dateOfLastRepatriation});
            return ((SOAPDEAllotmentResult[])(results[0]));
        }
        
        public void delAllotmentAsync(string sessionId, SOAPDEAllotment allotment, string dateOfLastRepatriation) {
            this.delAllotmentAsync(sessionId, allotment, dateOfLastRepatriation, null);
        }
        
        public void delAllotmentAsync(string sessionId, SOAPDEAllotment allotment, string dateOfLastRepatriation, object userState) {
            if ((this.delAllotmentOperationCompleted == null)) {
                this.delAllotmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OndelAllotmentOperationCompleted);
            }
            this.InvokeAsync("delAllotment", new object[] {
                        sessionId,
                        allotment,
                        dateOfLastRepatriation}, this.delAllotmentOperationCompleted, userState);
        }
        
        private void OndelAllotmentOperationCompleted(object arg) {
            if ((this.delAllotmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.delAllotmentCompleted(this, new delAllotmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getAllotment", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDESeat[] getAllotment(string sessionId, SOAPDEAllotment allotment) {
            object[] results = this.Invoke("getAllotment", new object[] {
                        sessionId,
                        allotment});
            return ((SOAPDESeat[])(results[0]));
        }
        
        public void getAllotmentAsync(string sessionId, SOAPDEAllotment allotment) {
            this.getAllotmentAsync(sessionId, allotment, null);
        }
        
        public void getAllotmentAsync(string sessionId, SOAPDEAllotment allotment, object userState) {
            if ((this.getAllotmentOperationCompleted == null)) {
                this.getAllotmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllotmentOperationCompleted);
            }
            this.InvokeAsync("getAllotment", new object[] {
                        sessionId,
                        allotment}, this.getAllotmentOperationCompleted, userState);
        }
        
        private void OngetAllotmentOperationCompleted(object arg) {
            if ((this.getAllotmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllotmentCompleted(this, new getAllotmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getBlockPerId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEBlock getBlockPerId(string sessionId, SOAPDEBlockIdentifier blockId) {
            object[] results = this.Invoke("getBlockPerId", new object[] {
                        sessionId,
                        blockId});
            return ((SOAPDEBlock)(results[0]));
        }
        
        public void getBlockPerIdAsync(string sessionId, SOAPDEBlockIdentifier blockId) {
            this.getBlockPerIdAsync(sessionId, blockId, null);
        }
        
        public void getBlockPerIdAsync(string sessionId, SOAPDEBlockIdentifier blockId, object userState) {
            if ((this.getBlockPerIdOperationCompleted == null)) {
                this.getBlockPerIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBlockPerIdOperationCompleted);
            }
            this.InvokeAsync("getBlockPerId", new object[] {
                        sessionId,
                        blockId}, this.getBlockPerIdOperationCompleted, userState);
        }
        
        private void OngetBlockPerIdOperationCompleted(object arg) {
            if ((this.getBlockPerIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBlockPerIdCompleted(this, new getBlockPerIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getBlockGroupPerId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEBlockGroup getBlockGroupPerId(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId) {
            object[] results = this.Invoke("getBlockGroupPerId", new object[] {
                        sessionId,
                        blockGroupId});
            return ((SOAPDEBlockGroup)(results[0]));
        }
        
        public void getBlockGroupPerIdAsync(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId) {
            this.getBlockGroupPerIdAsync(sessionId, blockGroupId, null);
        }
        
        public void getBlockGroupPerIdAsync(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId, object userState) {
            if ((this.getBlockGroupPerIdOperationCompleted == null)) {
                this.getBlockGroupPerIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBlockGroupPerIdOperationCompleted);
            }
            this.InvokeAsync("getBlockGroupPerId", new object[] {
                        sessionId,
                        blockGroupId}, this.getBlockGroupPerIdOperationCompleted, userState);
        }
        
        private void OngetBlockGroupPerIdOperationCompleted(object arg) {
            if ((this.getBlockGroupPerIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBlockGroupPerIdCompleted(this, new getBlockGroupPerIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getBlocksPerVenueId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEBlock[] getBlocksPerVenueId(string sessionId, SOAPDEVenueIdentifier venueId) {
            object[] results = this.Invoke("getBlocksPerVenueId", new object[] {
                        sessionId,
                        venueId});
            return ((SOAPDEBlock[])(results[0]));
        }
        
        public void getBlocksPerVenueIdAsync(string sessionId, SOAPDEVenueIdentifier venueId) {
            this.getBlocksPerVenueIdAsync(sessionId, venueId, null);
        }
        
        public void getBlocksPerVenueIdAsync(string sessionId, SOAPDEVenueIdentifier venueId, object userState) {
            if ((this.getBlocksPerVenueIdOperationCompleted == null)) {
                this.getBlocksPerVenueIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBlocksPerVenueIdOperationCompleted);
            }
            this.InvokeAsync("getBlocksPerVenueId", new object[] {
                        sessionId,
                        venueId}, this.getBlocksPerVenueIdOperationCompleted, userState);
        }
        
        private void OngetBlocksPerVenueIdOperationCompleted(object arg) {
            if ((this.getBlocksPerVenueIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBlocksPerVenueIdCompleted(this, new getBlocksPerVenueIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getBlockGroupsPerVenueId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEBlockGroup[] getBlockGroupsPerVenueId(string sessionId, SOAPDEVenueIdentifier venueId) {
            object[] results = this.Invoke("getBlockGroupsPerVenueId", new object[] {
                        sessionId,
                        venueId});
            return ((SOAPDEBlockGroup[])(results[0]));
        }
        
        public void getBlockGroupsPerVenueIdAsync(string sessionId, SOAPDEVenueIdentifier venueId) {
            this.getBlockGroupsPerVenueIdAsync(sessionId, venueId, null);
        }
        
        public void getBlockGroupsPerVenueIdAsync(string sessionId, SOAPDEVenueIdentifier venueId, object userState) {
            if ((this.getBlockGroupsPerVenueIdOperationCompleted == null)) {
                this.getBlockGroupsPerVenueIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBlockGroupsPerVenueIdOperationCompleted);
            }
            this.InvokeAsync("getBlockGroupsPerVenueId", new object[] {
                        sessionId,
                        venueId}, this.getBlockGroupsPerVenueIdOperationCompleted, userState);
        }
        
        private void OngetBlockGroupsPerVenueIdOperationCompleted(object arg) {
            if ((this.getBlockGroupsPerVenueIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBlockGroupsPerVenueIdCompleted(this, new getBlockGroupsPerVenueIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getSeatsByBlockGroupId", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDESeatIdentifier[] getSeatsByBlockGroupId(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId) {
            object[] results = this.Invoke("getSeatsByBlockGroupId", new object[] {
                        sessionId,
                        blockGroupId});
            return ((SOAPDESeatIdentifier[])(results[0]));
        }
        
        public void getSeatsByBlockGroupIdAsync(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId) {
            this.getSeatsByBlockGroupIdAsync(sessionId, blockGroupId, null);
        }
        
        public void getSeatsByBlockGroupIdAsync(string sessionId, SOAPDEBlockGroupIdentifier blockGroupId, object userState) {
            if ((this.getSeatsByBlockGroupIdOperationCompleted == null)) {
                this.getSeatsByBlockGroupIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSeatsByBlockGroupIdOperationCompleted);
            }
            this.InvokeAsync("getSeatsByBlockGroupId", new object[] {
                        sessionId,
                        blockGroupId}, this.getSeatsByBlockGroupIdOperationCompleted, userState);
        }
        
        private void OngetSeatsByBlockGroupIdOperationCompleted(object arg) {
            if ((this.getSeatsByBlockGroupIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSeatsByBlockGroupIdCompleted(this, new getSeatsByBlockGroupIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#setDateState", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool setDateState() {
            object[] results = this.Invoke("setDateState", new object[0]);
            return ((bool)(results[0]));
        }
        
        public void setDateStateAsync() {
            this.setDateStateAsync(null);
        }
        
        public void setDateStateAsync(object userState) {
            if ((this.setDateStateOperationCompleted == null)) {
                this.setDateStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDateStateOperationCompleted);
            }
            this.InvokeAsync("setDateState", new object[0], this.setDateStateOperationCompleted, userState);
        }
        
        private void OnsetDateStateOperationCompleted(object arg) {
            if ((this.setDateStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDateStateCompleted(this, new setDateStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#setEventState", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool setEventState() {
            object[] results = this.Invoke("setEventState", new object[0]);
            return ((bool)(results[0]));
        }
        
        public void setEventStateAsync() {
            this.setEventStateAsync(null);
        }
        
        public void setEventStateAsync(object userState) {
            if ((this.setEventStateOperationCompleted == null)) {
                this.setEventStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetEventStateOperationCompleted);
            }
            this.InvokeAsync("setEventState", new object[0], this.setEventStateOperationCompleted, userState);
        }
        
        private void OnsetEventStateOperationCompleted(object arg) {
            if ((this.setEventStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setEventStateCompleted(this, new setEventStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#setEventZones", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool setEventZones(string sessionId, SOAPDEEventIdentifier eventId, SOAPDEZone[] zones) {
            object[] results = this.Invoke("setEventZones", new object[] {
                        sessionId,
                        eventId,
                        zones});
            return ((bool)(results[0]));
        }
        
        public void setEventZonesAsync(string sessionId, SOAPDEEventIdentifier eventId, SOAPDEZone[] zones) {
            this.setEventZonesAsync(sessionId, eventId, zones, null);
        }
        
        public void setEventZonesAsync(string sessionId, SOAPDEEventIdentifier eventId, SOAPDEZone[] zones, object userState) {
            if ((this.setEventZonesOperationCompleted == null)) {
                this.setEventZonesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetEventZonesOperationCompleted);
            }
            this.InvokeAsync("setEventZones", new object[] {
                        sessionId,
                        eventId,
                        zones}, this.setEventZonesOperationCompleted, userState);
        }
        
        private void OnsetEventZonesOperationCompleted(object arg) {
            if ((this.setEventZonesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setEventZonesCompleted(this, new setEventZonesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addZone", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEZoneIdentifier addZone(string sessionId, SOAPDEZone zone) {
            object[] results = this.Invoke("addZone", new object[] {
                        sessionId,
                        zone});
            return ((SOAPDEZoneIdentifier)(results[0]));
        }
        
        public void addZoneAsync(string sessionId, SOAPDEZone zone) {
            this.addZoneAsync(sessionId, zone, null);
        }
        
        public void addZoneAsync(string sessionId, SOAPDEZone zone, object userState) {
            if ((this.addZoneOperationCompleted == null)) {
                this.addZoneOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddZoneOperationCompleted);
            }
            this.InvokeAsync("addZone", new object[] {
                        sessionId,
                        zone}, this.addZoneOperationCompleted, userState);
        }
        
        private void OnaddZoneOperationCompleted(object arg) {
            if ((this.addZoneCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addZoneCompleted(this, new addZoneCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#delZoneEvt", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool delZoneEvt(string sessionId, SOAPDEEventIdentifier eventId) {
            object[] results = this.Invoke("delZoneEvt", new object[] {
                        sessionId,
                        eventId});
            return ((bool)(results[0]));
        }
        
        public void delZoneEvtAsync(string sessionId, SOAPDEEventIdentifier eventId) {
            this.delZoneEvtAsync(sessionId, eventId, null);
        }
        
        public void delZoneEvtAsync(string sessionId, SOAPDEEventIdentifier eventId, object userState) {
            if ((this.delZoneEvtOperationCompleted == null)) {
                this.delZoneEvtOperationCompleted = new System.Threading.SendOrPostCallback(this.OndelZoneEvtOperationCompleted);
            }
            this.InvokeAsync("delZoneEvt", new object[] {
                        sessionId,
                        eventId}, this.delZoneEvtOperationCompleted, userState);
        }
        
        private void OndelZoneEvtOperationCompleted(object arg) {
            if ((this.delZoneEvtCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.delZoneEvtCompleted(this, new delZoneEvtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addAccessType", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEAccessTypeIdentifier addAccessType(string sessionId, SOAPDEAccessType accessType) {
            object[] results = this.Invoke("addAccessType", new object[] {
                        sessionId,
                        accessType});
            return ((SOAPDEAccessTypeIdentifier)(results[0]));
        }
        
        public void addAccessTypeAsync(string sessionId, SOAPDEAccessType accessType) {
            this.addAccessTypeAsync(sessionId, accessType, null);
        }
        
        public void addAccessTypeAsync(string sessionId, SOAPDEAccessType accessType, object userState) {
            if ((this.addAccessTypeOperationCompleted == null)) {
                this.addAccessTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddAccessTypeOperationCompleted);
            }
            this.InvokeAsync("addAccessType", new object[] {
                        sessionId,
                        accessType}, this.addAccessTypeOperationCompleted, userState);
        }
        
        private void OnaddAccessTypeOperationCompleted(object arg) {
            if ((this.addAccessTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addAccessTypeCompleted(this, new addAccessTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#delAccessType", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool delAccessType(string sessionId, SOAPDEAccessTypeIdentifier accessTypeId) {
            object[] results = this.Invoke("delAccessType", new object[] {
                        sessionId,
                        accessTypeId});
            return ((bool)(results[0]));
        }
        
        public void delAccessTypeAsync(string sessionId, SOAPDEAccessTypeIdentifier accessTypeId) {
            this.delAccessTypeAsync(sessionId, accessTypeId, null);
        }
        
        public void delAccessTypeAsync(string sessionId, SOAPDEAccessTypeIdentifier accessTypeId, object userState) {
            if ((this.delAccessTypeOperationCompleted == null)) {
                this.delAccessTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OndelAccessTypeOperationCompleted);
            }
            this.InvokeAsync("delAccessType", new object[] {
                        sessionId,
                        accessTypeId}, this.delAccessTypeOperationCompleted, userState);
        }
        
        private void OndelAccessTypeOperationCompleted(object arg) {
            if ((this.delAccessTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.delAccessTypeCompleted(this, new delAccessTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addAccessPointControl", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool addAccessPointControl(string sessionId, SOAPDEAccessPointControl accessPointControl) {
            object[] results = this.Invoke("addAccessPointControl", new object[] {
                        sessionId,
                        accessPointControl});
            return ((bool)(results[0]));
        }
        
        public void addAccessPointControlAsync(string sessionId, SOAPDEAccessPointControl accessPointControl) {
            this.addAccessPointControlAsync(sessionId, accessPointControl, null);
        }
        
        public void addAccessPointControlAsync(string sessionId, SOAPDEAccessPointControl accessPointControl, object userState) {
            if ((this.addAccessPointControlOperationCompleted == null)) {
                this.addAccessPointControlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddAccessPointControlOperationCompleted);
            }
            this.InvokeAsync("addAccessPointControl", new object[] {
                        sessionId,
                        accessPointControl}, this.addAccessPointControlOperationCompleted, userState);
        }
        
        private void OnaddAccessPointControlOperationCompleted(object arg) {
            if ((this.addAccessPointControlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addAccessPointControlCompleted(this, new addAccessPointControlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addFormuleAdhesion", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool addFormuleAdhesion(string sessionId, SOAPDEFormuleAdhesion formuleAdhesion) {
            object[] results = this.Invoke("addFormuleAdhesion", new object[] {
                        sessionId,
                        formuleAdhesion});
            return ((bool)(results[0]));
        }
        
        public void addFormuleAdhesionAsync(string sessionId, SOAPDEFormuleAdhesion formuleAdhesion) {
            this.addFormuleAdhesionAsync(sessionId, formuleAdhesion, null);
        }
        
        public void addFormuleAdhesionAsync(string sessionId, SOAPDEFormuleAdhesion formuleAdhesion, object userState) {
            if ((this.addFormuleAdhesionOperationCompleted == null)) {
                this.addFormuleAdhesionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddFormuleAdhesionOperationCompleted);
            }
            this.InvokeAsync("addFormuleAdhesion", new object[] {
                        sessionId,
                        formuleAdhesion}, this.addFormuleAdhesionOperationCompleted, userState);
        }
        
        private void OnaddFormuleAdhesionOperationCompleted(object arg) {
            if ((this.addFormuleAdhesionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addFormuleAdhesionCompleted(this, new addFormuleAdhesionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#saveEvent", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEEventIdentifier saveEvent(string sessionId, SOAPDEEvent @event) {
            object[] results = this.Invoke("saveEvent", new object[] {
                        sessionId,
                        @event});
            return ((SOAPDEEventIdentifier)(results[0]));
        }
        
        public void saveEventAsync(string sessionId, SOAPDEEvent @event) {
            this.saveEventAsync(sessionId, @event, null);
        }
        
        public void saveEventAsync(string sessionId, SOAPDEEvent @event, object userState) {
            if ((this.saveEventOperationCompleted == null)) {
                this.saveEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsaveEventOperationCompleted);
            }
            this.InvokeAsync("saveEvent", new object[] {
                        sessionId,
                        @event}, this.saveEventOperationCompleted, userState);
        }
        
        private void OnsaveEventOperationCompleted(object arg) {
            if ((this.saveEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.saveEventCompleted(this, new saveEventCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#saveDate", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDateIdentifier saveDate(string sessionId, SOAPDEDate date) {
            object[] results = this.Invoke("saveDate", new object[] {
                        sessionId,
                        date});
            return ((SOAPDEDateIdentifier)(results[0]));
        }
        
        public void saveDateAsync(string sessionId, SOAPDEDate date) {
            this.saveDateAsync(sessionId, date, null);
        }
        
        public void saveDateAsync(string sessionId, SOAPDEDate date, object userState) {
            if ((this.saveDateOperationCompleted == null)) {
                this.saveDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsaveDateOperationCompleted);
            }
            this.InvokeAsync("saveDate", new object[] {
                        sessionId,
                        date}, this.saveDateOperationCompleted, userState);
        }
        
        private void OnsaveDateOperationCompleted(object arg) {
            if ((this.saveDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.saveDateCompleted(this, new saveDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#savePrice", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier savePrice(string sessionId, SOAPDEPrice price) {
            object[] results = this.Invoke("savePrice", new object[] {
                        sessionId,
                        price});
            return ((SOAPDEPriceIdentifier)(results[0]));
        }
        
        public void savePriceAsync(string sessionId, SOAPDEPrice price) {
            this.savePriceAsync(sessionId, price, null);
        }
        
        public void savePriceAsync(string sessionId, SOAPDEPrice price, object userState) {
            if ((this.savePriceOperationCompleted == null)) {
                this.savePriceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsavePriceOperationCompleted);
            }
            this.InvokeAsync("savePrice", new object[] {
                        sessionId,
                        price}, this.savePriceOperationCompleted, userState);
        }
        
        private void OnsavePriceOperationCompleted(object arg) {
            if ((this.savePriceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.savePriceCompleted(this, new savePriceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addPack", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPackIdentifier addPack(string sessionId, SOAPDEPack pack) {
            object[] results = this.Invoke("addPack", new object[] {
                        sessionId,
                        pack});
            return ((SOAPDEPackIdentifier)(results[0]));
        }
        
        public void addPackAsync(string sessionId, SOAPDEPack pack) {
            this.addPackAsync(sessionId, pack, null);
        }
        
        public void addPackAsync(string sessionId, SOAPDEPack pack, object userState) {
            if ((this.addPackOperationCompleted == null)) {
                this.addPackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddPackOperationCompleted);
            }
            this.InvokeAsync("addPack", new object[] {
                        sessionId,
                        pack}, this.addPackOperationCompleted, userState);
        }
        
        private void OnaddPackOperationCompleted(object arg) {
            if ((this.addPackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addPackCompleted(this, new addPackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#restoreDateIdentifier", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDateIdentifier restoreDateIdentifier(string sessionId, SOAPDEDateIdentifier dateId) {
            object[] results = this.Invoke("restoreDateIdentifier", new object[] {
                        sessionId,
                        dateId});
            return ((SOAPDEDateIdentifier)(results[0]));
        }
        
        public void restoreDateIdentifierAsync(string sessionId, SOAPDEDateIdentifier dateId) {
            this.restoreDateIdentifierAsync(sessionId, dateId, null);
        }
        
        public void restoreDateIdentifierAsync(string sessionId, SOAPDEDateIdentifier dateId, object userState) {
            if ((this.restoreDateIdentifierOperationCompleted == null)) {
                this.restoreDateIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrestoreDateIdentifierOperationCompleted);
            }
            this.InvokeAsync("restoreDateIdentifier", new object[] {
                        sessionId,
                        dateId}, this.restoreDateIdentifierOperationCompleted, userState);
        }
        
        private void OnrestoreDateIdentifierOperationCompleted(object arg) {
            if ((this.restoreDateIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.restoreDateIdentifierCompleted(this, new restoreDateIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#restorePriceIdentifier", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPriceIdentifier restorePriceIdentifier(string sessionId, SOAPDEPriceIdentifier priceId) {
            object[] results = this.Invoke("restorePriceIdentifier", new object[] {
                        sessionId,
                        priceId});
            return ((SOAPDEPriceIdentifier)(results[0]));
        }
        
        public void restorePriceIdentifierAsync(string sessionId, SOAPDEPriceIdentifier priceId) {
            this.restorePriceIdentifierAsync(sessionId, priceId, null);
        }
        
        public void restorePriceIdentifierAsync(string sessionId, SOAPDEPriceIdentifier priceId, object userState) {
            if ((this.restorePriceIdentifierOperationCompleted == null)) {
                this.restorePriceIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrestorePriceIdentifierOperationCompleted);
            }
            this.InvokeAsync("restorePriceIdentifier", new object[] {
                        sessionId,
                        priceId}, this.restorePriceIdentifierOperationCompleted, userState);
        }
        
        private void OnrestorePriceIdentifierOperationCompleted(object arg) {
            if ((this.restorePriceIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.restorePriceIdentifierCompleted(this, new restorePriceIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getPackDates", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEPackDate[] getPackDates(string sessionId) {
            object[] results = this.Invoke("getPackDates", new object[] {
                        sessionId});
            return ((SOAPDEPackDate[])(results[0]));
        }
        
        public void getPackDatesAsync(string sessionId) {
            this.getPackDatesAsync(sessionId, null);
        }
        
        public void getPackDatesAsync(string sessionId, object userState) {
            if ((this.getPackDatesOperationCompleted == null)) {
                this.getPackDatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPackDatesOperationCompleted);
            }
            this.InvokeAsync("getPackDates", new object[] {
                        sessionId}, this.getPackDatesOperationCompleted, userState);
        }
        
        private void OngetPackDatesOperationCompleted(object arg) {
            if ((this.getPackDatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPackDatesCompleted(this, new getPackDatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#addStructure", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public bool addStructure(string sessionId, string name, string email, string password, string address, string zipcode, string city, string country, int discount) {
            object[] results = this.Invoke("addStructure", new object[] {
                        sessionId,
                        name,
                        email,
                        password,
                        address,
                        zipcode,
                        city,
                        country,
                        discount});
            return ((bool)(results[0]));
        }
        
        public void addStructureAsync(string sessionId, string name, string email, string password, string address, string zipcode, string city, string country, int discount) {
            this.addStructureAsync(sessionId, name, email, password, address, zipcode, city, country, discount, null);
        }
        
        public void addStructureAsync(string sessionId, string name, string email, string password, string address, string zipcode, string city, string country, int discount, object userState) {
            if ((this.addStructureOperationCompleted == null)) {
                this.addStructureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddStructureOperationCompleted);
            }
            this.InvokeAsync("addStructure", new object[] {
                        sessionId,
                        name,
                        email,
                        password,
                        address,
                        zipcode,
                        city,
                        country,
                        discount}, this.addStructureOperationCompleted, userState);
        }
        
        private void OnaddStructureOperationCompleted(object arg) {
            if ((this.addStructureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addStructureCompleted(this, new addStructureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SOAPDENorverexEvent#SOAPDENorverexEventServer#getDate", RequestNamespace="https://ssl.norverex.com/wssoap/", ResponseNamespace="https://ssl.norverex.com/wssoap/")]
        public SOAPDEDate getDate(string sessionId, SOAPDEDateIdentifier dateId) {
            object[] results = this.Invoke("getDate", new object[] {
                        sessionId,
                        dateId});
            return ((SOAPDEDate)(results[0]));
        }
        
        public void getDateAsync(string sessionId, SOAPDEDateIdentifier dateId) {
            this.getDateAsync(sessionId, dateId, null);
        }
        
        public void getDateAsync(string sessionId, SOAPDEDateIdentifier dateId, object userState) {
            if ((this.getDateOperationCompleted == null)) {
                this.getDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateOperationCompleted);
            }
            this.InvokeAsync("getDate", new object[] {
                        sessionId,
                        dateId}, this.getDateOperationCompleted, userState);
        }
        
        private void OngetDateOperationCompleted(object arg) {
            if ((this.getDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDateCompleted(this, new getDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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
