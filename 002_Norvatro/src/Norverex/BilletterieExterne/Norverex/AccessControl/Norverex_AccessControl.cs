namespace Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACcountry {
        
        private int idField;
        
        private string nameField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexPaymentMethod {
        
        private int idField;
        
        private string labelField;
        
        private int amountField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        public int amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexTransaction {
        
        private int idField;
        
        private string dateOfPurchaseField;
        
        private int totalAmountField;
        
        private string currencyCodeField;
        
        private int saleChannelIdField;
        
        private int distributionMethodField;
        
        private int sellerIdField;
        
        private string sellerFirstNameField;
        
        private string sellerLastNameField;
        
        private SOAPDACnorverexUser customerField;
        
        private int companyIdField;
        
        private string companyNameField;
        
        private SOAPDACnorverexPaymentMethod[] paymentMethodListField;
        
        private SOAPDACnorverexTicket[] ticketListField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string dateOfPurchase {
            get {
                return this.dateOfPurchaseField;
            }
            set {
                this.dateOfPurchaseField = value;
            }
        }
        
        public int totalAmount {
            get {
                return this.totalAmountField;
            }
            set {
                this.totalAmountField = value;
            }
        }
        
        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
            }
        }
        
        public int saleChannelId {
            get {
                return this.saleChannelIdField;
            }
            set {
                this.saleChannelIdField = value;
            }
        }
        
        public int distributionMethod {
            get {
                return this.distributionMethodField;
            }
            set {
                this.distributionMethodField = value;
            }
        }
        
        public int sellerId {
            get {
                return this.sellerIdField;
            }
            set {
                this.sellerIdField = value;
            }
        }
        
        public string sellerFirstName {
            get {
                return this.sellerFirstNameField;
            }
            set {
                this.sellerFirstNameField = value;
            }
        }
        
        public string sellerLastName {
            get {
                return this.sellerLastNameField;
            }
            set {
                this.sellerLastNameField = value;
            }
        }
        
        public SOAPDACnorverexUser customer {
            get {
                return this.customerField;
            }
            set {
                this.customerField = value;
            }
        }
        
        public int companyId {
            get {
                return this.companyIdField;
            }
            set {
                this.companyIdField = value;
            }
        }
        
        public string companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public SOAPDACnorverexPaymentMethod[] paymentMethodList {
            get {
                return this.paymentMethodListField;
            }
            set {
                this.paymentMethodListField = value;
            }
        }
        
        public SOAPDACnorverexTicket[] ticketList {
            get {
                return this.ticketListField;
            }
            set {
                this.ticketListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexUser {
        
        private int idField;
        
        private int civilityIdField;
        
        private string lastNameField;
        
        private string firstNameField;
        
        private string phoneNumberField;
        
        private string cellPhoneNumberField;
        
        private string faxPhoneNumberField;
        
        private string emailField;
        
        private string addressField;
        
        private string additionalAddressField;
        
        private string zipCodeField;
        
        private string cityField;
        
        private int countryIdField;
        
        private string dateOfBirthField;
        
        private bool isAboNewsletterField;
        
        private bool optin1Field;
        
        private bool optin2Field;
        
        private string companyNameField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int civilityId {
            get {
                return this.civilityIdField;
            }
            set {
                this.civilityIdField = value;
            }
        }
        
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        public string cellPhoneNumber {
            get {
                return this.cellPhoneNumberField;
            }
            set {
                this.cellPhoneNumberField = value;
            }
        }
        
        public string faxPhoneNumber {
            get {
                return this.faxPhoneNumberField;
            }
            set {
                this.faxPhoneNumberField = value;
            }
        }
        
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public string additionalAddress {
            get {
                return this.additionalAddressField;
            }
            set {
                this.additionalAddressField = value;
            }
        }
        
        public string zipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public int countryId {
            get {
                return this.countryIdField;
            }
            set {
                this.countryIdField = value;
            }
        }
        
        public string dateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
            }
        }
        
        public bool isAboNewsletter {
            get {
                return this.isAboNewsletterField;
            }
            set {
                this.isAboNewsletterField = value;
            }
        }
        
        public bool optin1 {
            get {
                return this.optin1Field;
            }
            set {
                this.optin1Field = value;
            }
        }
        
        public bool optin2 {
            get {
                return this.optin2Field;
            }
            set {
                this.optin2Field = value;
            }
        }
        
        public string companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexSeat {
        
        private string rowField;
        
        private string numberField;
        
        private int totalAmountCentsField;
        
        private string priceNameField;
        
        private string fiscalIdField;
        
        private int blockIdField;
        
        private int priceIdField;
        
        private int baseAmountCentsField;
        
        private int priceCategoryIdField;
        
        private string priceCategoryNameField;
        
        private int priceCustomerIdField;
        
        private string priceCustomerNameField;
        
        private string pricePluField;
        
        private string doorField;
        
        private int managementFeesAmountField;
        
        private int venueIdField;
        
        private string venueNameField;
        
        private int standIdField;
        
        private string standNameField;
        
        private string blockNameField;
        
        public string row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
        
        public string number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        public int totalAmountCents {
            get {
                return this.totalAmountCentsField;
            }
            set {
                this.totalAmountCentsField = value;
            }
        }
        
        public string priceName {
            get {
                return this.priceNameField;
            }
            set {
                this.priceNameField = value;
            }
        }
        
        public string fiscalId {
            get {
                return this.fiscalIdField;
            }
            set {
                this.fiscalIdField = value;
            }
        }
        
        public int blockId {
            get {
                return this.blockIdField;
            }
            set {
                this.blockIdField = value;
            }
        }
        
        public int priceId {
            get {
                return this.priceIdField;
            }
            set {
                this.priceIdField = value;
            }
        }
        
        public int baseAmountCents {
            get {
                return this.baseAmountCentsField;
            }
            set {
                this.baseAmountCentsField = value;
            }
        }
        
        public int priceCategoryId {
            get {
                return this.priceCategoryIdField;
            }
            set {
                this.priceCategoryIdField = value;
            }
        }
        
        public string priceCategoryName {
            get {
                return this.priceCategoryNameField;
            }
            set {
                this.priceCategoryNameField = value;
            }
        }
        
        public int priceCustomerId {
            get {
                return this.priceCustomerIdField;
            }
            set {
                this.priceCustomerIdField = value;
            }
        }
        
        public string priceCustomerName {
            get {
                return this.priceCustomerNameField;
            }
            set {
                this.priceCustomerNameField = value;
            }
        }
        
        public string pricePlu {
            get {
                return this.pricePluField;
            }
            set {
                this.pricePluField = value;
            }
        }
        
        public string door {
            get {
                return this.doorField;
            }
            set {
                this.doorField = value;
            }
        }
        
        public int managementFeesAmount {
            get {
                return this.managementFeesAmountField;
            }
            set {
                this.managementFeesAmountField = value;
            }
        }
        
        public int venueId {
            get {
                return this.venueIdField;
            }
            set {
                this.venueIdField = value;
            }
        }
        
        public string venueName {
            get {
                return this.venueNameField;
            }
            set {
                this.venueNameField = value;
            }
        }
        
        public int standId {
            get {
                return this.standIdField;
            }
            set {
                this.standIdField = value;
            }
        }
        
        public string standName {
            get {
                return this.standNameField;
            }
            set {
                this.standNameField = value;
            }
        }
        
        public string blockName {
            get {
                return this.blockNameField;
            }
            set {
                this.blockNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexTicket {
        
        private int idField;
        private int transactionIdField;
        private int dateIdField;
        private int userIdField;
        private int packIdField;
        private int packBilletIdField;
        private int salesChannelIdField;
        private int distributionMethodField;
        private int paymentPlatformField;
        private int paymentMethodField;
        private string dateOfPurchaseField;
        private string dateOfDeleteField;
        private string firstNameField;
        private string lastNameField;
        private bool isCancelledField;
        private bool isDeletedField;
        private SOAPDACnorverexSeat[] seatListField;
        public int id { get { return this.idField; } set { this.idField = value; } }
        public int transactionId { get { return this.transactionIdField; } set { this.transactionIdField = value; } }
        public int dateId { get { return this.dateIdField; } set { this.dateIdField = value; } }
        public int userId { get { return this.userIdField; } set { this.userIdField = value; } }
        public int packId { get { return this.packIdField; } set { this.packIdField = value; } }
        public int packBilletId { get { return this.packBilletIdField; } set { this.packBilletIdField = value; } }
        public int salesChannelId { get { return this.salesChannelIdField; } set { this.salesChannelIdField = value; } }
        public int distributionMethod { get { return this.distributionMethodField; } set { this.distributionMethodField = value; } }
        public int paymentPlatform { get { return this.paymentPlatformField; } set { this.paymentPlatformField = value; } }
        public int paymentMethod { get { return this.paymentMethodField; } set { this.paymentMethodField = value; } }
        public string dateOfPurchase { get { return this.dateOfPurchaseField; } set { this.dateOfPurchaseField = value; } }
        public string dateOfDelete { get { return this.dateOfDeleteField; } set { this.dateOfDeleteField = value; } }
        public string firstName { get { return this.firstNameField; } set { this.firstNameField = value; } }
        public string lastName { get { return this.lastNameField; } set { this.lastNameField = value; } }
        public bool isCancelled { get { return this.isCancelledField; } set { this.isCancelledField = value; } }
        public bool isDeleted { get { return this.isDeletedField; } set { this.isDeletedField = value; } }
        public SOAPDACnorverexSeat[] seatList { get { return this.seatListField; } set { this.seatListField = value; } }
        
        private string barcodeField;
        
        private bool availableForDuplicatesField;
        
        private string destructionDateField;
        
        private bool isExpiredField;
        
        private string checkInDateField;
        
        private SOAPDACnorverexSeat seatField;
        
        private SOAPDACnorverexTicketDuplicate[] ticketDuplicateListField;
        
        public string barcode {
            get {
                return this.barcodeField;
            }
            set {
                this.barcodeField = value;
            }
        }
        
        public bool availableForDuplicates {
            get {
                return this.availableForDuplicatesField;
            }
            set {
                this.availableForDuplicatesField = value;
            }
        }
        
        public string destructionDate {
            get {
                return this.destructionDateField;
            }
            set {
                this.destructionDateField = value;
            }
        }
        
        public bool isExpired {
            get {
                return this.isExpiredField;
            }
            set {
                this.isExpiredField = value;
            }
        }
        
        public string checkInDate {
            get {
                return this.checkInDateField;
            }
            set {
                this.checkInDateField = value;
            }
        }
        
        public SOAPDACnorverexSeat seat {
            get {
                return this.seatField;
            }
            set {
                this.seatField = value;
            }
        }
        
        public SOAPDACnorverexTicketDuplicate[] ticketDuplicateList {
            get {
                return this.ticketDuplicateListField;
            }
            set {
                this.ticketDuplicateListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACnorverexTicketDuplicate {
        
        private string oldBarcodeField;
        
        private string newBarcodeField;
        
        private string dateField;
        
        private string reasonField;
        
        public string oldBarcode {
            get {
                return this.oldBarcodeField;
            }
            set {
                this.oldBarcodeField = value;
            }
        }
        
        public string newBarcode {
            get {
                return this.newBarcodeField;
            }
            set {
                this.newBarcodeField = value;
            }
        }
        
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACzone {
        
        private int idField;
        
        private string nameField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACprice {
        
        private int idField;
        
        private string nameField;
        
        private int valueCentsField;
        
        private int[] quantityListField;
        
        private int customerTypeIdField;
        
        private string pluField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int valueCents {
            get {
                return this.valueCentsField;
            }
            set {
                this.valueCentsField = value;
            }
        }
        
        public int[] quantityList {
            get {
                return this.quantityListField;
            }
            set {
                this.quantityListField = value;
            }
        }
        
        public int customerTypeId {
            get {
                return this.customerTypeIdField;
            }
            set {
                this.customerTypeIdField = value;
            }
        }
        
        public string plu {
            get {
                return this.pluField;
            }
            set {
                this.pluField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACdate {
        
        private int idField;
        
        private string startField;
        
        private string endField;
        
        private string salesStartField;
        
        private string salesEndField;
        
        private string venueField;
        
        private string addressField;
        
        private string zipCodeField;
        
        private string cityField;
        
        private int countryIdField;
        
        private int numberOfPricesField;
        
        private int minPriceCentsField;
        
        private int maxPriceCentsField;
        
        private int eventIdField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        public string end {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        public string salesStart {
            get {
                return this.salesStartField;
            }
            set {
                this.salesStartField = value;
            }
        }
        
        public string salesEnd {
            get {
                return this.salesEndField;
            }
            set {
                this.salesEndField = value;
            }
        }
        
        public string venue {
            get {
                return this.venueField;
            }
            set {
                this.venueField = value;
            }
        }
        
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public string zipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public int countryId {
            get {
                return this.countryIdField;
            }
            set {
                this.countryIdField = value;
            }
        }
        
        public int numberOfPrices {
            get {
                return this.numberOfPricesField;
            }
            set {
                this.numberOfPricesField = value;
            }
        }
        
        public int minPriceCents {
            get {
                return this.minPriceCentsField;
            }
            set {
                this.minPriceCentsField = value;
            }
        }
        
        public int maxPriceCents {
            get {
                return this.maxPriceCentsField;
            }
            set {
                this.maxPriceCentsField = value;
            }
        }
        
        public int eventId {
            get {
                return this.eventIdField;
            }
            set {
                this.eventIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACevent {
        
        private int idField;
        
        private string nameField;
        
        private string venueField;
        
        private string addressField;
        
        private string zipCodeField;
        
        private string cityField;
        
        private int countryIdField;
        
        private int numberOfDatesField;
        
        private string firstDateField;
        
        private string lastDateField;
        
        private int numberOfPricesField;
        
        private int minPriceCentsField;
        
        private int maxPriceCentsField;
        
        private bool isSubscriptionField;
        
        private string groupingNameField;
        
        private int groupingIdField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string venue {
            get {
                return this.venueField;
            }
            set {
                this.venueField = value;
            }
        }
        
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public string zipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public int countryId {
            get {
                return this.countryIdField;
            }
            set {
                this.countryIdField = value;
            }
        }
        
        public int numberOfDates {
            get {
                return this.numberOfDatesField;
            }
            set {
                this.numberOfDatesField = value;
            }
        }
        
        public string firstDate {
            get {
                return this.firstDateField;
            }
            set {
                this.firstDateField = value;
            }
        }
        
        public string lastDate {
            get {
                return this.lastDateField;
            }
            set {
                this.lastDateField = value;
            }
        }
        
        public int numberOfPrices {
            get {
                return this.numberOfPricesField;
            }
            set {
                this.numberOfPricesField = value;
            }
        }
        
        public int minPriceCents {
            get {
                return this.minPriceCentsField;
            }
            set {
                this.minPriceCentsField = value;
            }
        }
        
        public int maxPriceCents {
            get {
                return this.maxPriceCentsField;
            }
            set {
                this.maxPriceCentsField = value;
            }
        }
        
        public bool isSubscription {
            get {
                return this.isSubscriptionField;
            }
            set {
                this.isSubscriptionField = value;
            }
        }
        
        public string groupingName {
            get {
                return this.groupingNameField;
            }
            set {
                this.groupingNameField = value;
            }
        }
        
        public int groupingId {
            get {
                return this.groupingIdField;
            }
            set {
                this.groupingIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACpartnerTicket {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDACsaleChannel {
    }
}
