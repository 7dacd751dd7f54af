// Data types of the partner's event service (SOAPDENorverexEventService, rpc/encoded), in the
// shape of the generated access-control types in Norverex_AccessControl.cs; members are those the
// back office and its driver read and write.
namespace Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEStatus {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEVenueIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEVenue {
        
        private SOAPDEVenueIdentifier idField;
        private string nameField;
        private string addressField;
        private string zipcodeField;
        private string cityField;
        private int capacityField;
        private int seatingTypeField;
        public SOAPDEVenueIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public string address { get { return this.addressField; } set { this.addressField = value; } }
        public string zipcode { get { return this.zipcodeField; } set { this.zipcodeField = value; } }
        public string city { get { return this.cityField; } set { this.cityField = value; } }
        public int capacity { get { return this.capacityField; } set { this.capacityField = value; } }
        public int seatingType { get { return this.seatingTypeField; } set { this.seatingTypeField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEBlockGroupIdentifier {
        
        private int norverexIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEBlockGroup {
        
        private SOAPDEBlockGroupIdentifier idField;
        public SOAPDEBlockGroupIdentifier id { get { return this.idField; } set { this.idField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEBlockIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        private string partSalleIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
        public string partSalleId { get { return this.partSalleIdField; } set { this.partSalleIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEBlock {
        
        private SOAPDEBlockIdentifier idField;
        public SOAPDEBlockIdentifier id { get { return this.idField; } set { this.idField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDESeatIdentifier {
        
        private SOAPDEBlockIdentifier blockIdField;
        private string rowIdField;
        private string seatNumField;
        public SOAPDEBlockIdentifier blockId { get { return this.blockIdField; } set { this.blockIdField = value; } }
        public string rowId { get { return this.rowIdField; } set { this.rowIdField = value; } }
        public string seatNum { get { return this.seatNumField; } set { this.seatNumField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDESeat {
        
        private SOAPDESeatIdentifier idField;
        public SOAPDESeatIdentifier id { get { return this.idField; } set { this.idField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPromoterIdentifier {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPromoter {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEEventIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEEvent {
        
        private SOAPDEEventIdentifier idField;
        private string nameField;
        private string descriptionField;
        private int vatRateField;
        private string themeField;
        private string classificationField;
        public SOAPDEEventIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public string description { get { return this.descriptionField; } set { this.descriptionField = value; } }
        public int vatRate { get { return this.vatRateField; } set { this.vatRateField = value; } }
        public string theme { get { return this.themeField; } set { this.themeField = value; } }
        public string classification { get { return this.classificationField; } set { this.classificationField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPriceGroupIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPriceGroup {
        
        private SOAPDEPriceGroupIdentifier idField;
        private SOAPDEEventIdentifier eventIdField;
        private string nameField;
        private int positionField;
        public SOAPDEPriceGroupIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public SOAPDEEventIdentifier eventId { get { return this.eventIdField; } set { this.eventIdField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public int position { get { return this.positionField; } set { this.positionField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPriceIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPrice {
        
        private SOAPDEPriceIdentifier idField;
        private SOAPDEPriceGroupIdentifier priceGroupIdField;
        private SOAPDEEventIdentifier eventIdField;
        private string nameField;
        private int amountCentsField;
        private int partnerMarginCentsField;
        private int producerMarginCentsField;
        private int nbSeatPerPriceField;
        private int nbMaxSeatPerPriceField;
        private int customerTypeIdField;
        private bool isPriceableField;
        public SOAPDEPriceIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public SOAPDEPriceGroupIdentifier priceGroupId { get { return this.priceGroupIdField; } set { this.priceGroupIdField = value; } }
        public SOAPDEEventIdentifier eventId { get { return this.eventIdField; } set { this.eventIdField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public int amountCents { get { return this.amountCentsField; } set { this.amountCentsField = value; } }
        public int partnerMarginCents { get { return this.partnerMarginCentsField; } set { this.partnerMarginCentsField = value; } }
        public int producerMarginCents { get { return this.producerMarginCentsField; } set { this.producerMarginCentsField = value; } }
        public int nbSeatPerPrice { get { return this.nbSeatPerPriceField; } set { this.nbSeatPerPriceField = value; } }
        public int nbMaxSeatPerPrice { get { return this.nbMaxSeatPerPriceField; } set { this.nbMaxSeatPerPriceField = value; } }
        public int customerTypeId { get { return this.customerTypeIdField; } set { this.customerTypeIdField = value; } }
        public bool isPriceable { get { return this.isPriceableField; } set { this.isPriceableField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPriceQuota {
        
        private SOAPDEPriceIdentifier priceIdField;
        private int quotaField;
        public SOAPDEPriceIdentifier priceId { get { return this.priceIdField; } set { this.priceIdField = value; } }
        public int quota { get { return this.quotaField; } set { this.quotaField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEDateIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        private int accessControlIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
        public int accessControlId { get { return this.accessControlIdField; } set { this.accessControlIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEDate {
        
        private SOAPDEDateIdentifier idField;
        private SOAPDEEventIdentifier eventIdField;
        private SOAPDEVenueIdentifier venueIdField;
        private string nameField;
        private string startDateField;
        private string endDateField;
        private string salesStartDateField;
        private string salesEndDateField;
        private bool isPlacedField;
        private SOAPDEPriceQuota[] priceQuotasField;
        public SOAPDEDateIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public SOAPDEEventIdentifier eventId { get { return this.eventIdField; } set { this.eventIdField = value; } }
        public SOAPDEVenueIdentifier venueId { get { return this.venueIdField; } set { this.venueIdField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public string startDate { get { return this.startDateField; } set { this.startDateField = value; } }
        public string endDate { get { return this.endDateField; } set { this.endDateField = value; } }
        public string salesStartDate { get { return this.salesStartDateField; } set { this.salesStartDateField = value; } }
        public string salesEndDate { get { return this.salesEndDateField; } set { this.salesEndDateField = value; } }
        public bool isPlaced { get { return this.isPlacedField; } set { this.isPlacedField = value; } }
        public SOAPDEPriceQuota[] priceQuotas { get { return this.priceQuotasField; } set { this.priceQuotasField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEAllotment {
        
        private SOAPDEDateIdentifier dateIdField;
        private SOAPDEPriceIdentifier[] priceIdsField;
        private SOAPDEBlockIdentifier[] blockIdsField;
        private SOAPDESeatIdentifier[] seatsField;
        public SOAPDEDateIdentifier dateId { get { return this.dateIdField; } set { this.dateIdField = value; } }
        public SOAPDEPriceIdentifier[] priceIds { get { return this.priceIdsField; } set { this.priceIdsField = value; } }
        public SOAPDEBlockIdentifier[] blockIds { get { return this.blockIdsField; } set { this.blockIdsField = value; } }
        public SOAPDESeatIdentifier[] seats { get { return this.seatsField; } set { this.seatsField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEAllotmentResult {
        
        private int nbSeatsSoldField;
        private int nbSeatsInCartOrReservedField;
        private int nbSeatsInConflictsField;
        private SOAPDESeat[] seatsInConflictsField;
        public int nbSeatsSold { get { return this.nbSeatsSoldField; } set { this.nbSeatsSoldField = value; } }
        public int nbSeatsInCartOrReserved { get { return this.nbSeatsInCartOrReservedField; } set { this.nbSeatsInCartOrReservedField = value; } }
        public int nbSeatsInConflicts { get { return this.nbSeatsInConflictsField; } set { this.nbSeatsInConflictsField = value; } }
        public SOAPDESeat[] seatsInConflicts { get { return this.seatsInConflictsField; } set { this.seatsInConflictsField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPackIdentifier {
        
        private int norverexIdField;
        private string partnerIdField;
        public int norverexId { get { return this.norverexIdField; } set { this.norverexIdField = value; } }
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPackLineValue {
        
        private SOAPDEEventIdentifier eventIdField;
        private SOAPDEDateIdentifier dateIdField;
        private SOAPDEPriceGroupIdentifier priceGroupIdField;
        public SOAPDEEventIdentifier eventId { get { return this.eventIdField; } set { this.eventIdField = value; } }
        public SOAPDEDateIdentifier dateId { get { return this.dateIdField; } set { this.dateIdField = value; } }
        public SOAPDEPriceGroupIdentifier priceGroupId { get { return this.priceGroupIdField; } set { this.priceGroupIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPackLine {
        
        private string partnerIdField;
        private int positionField;
        private bool isMandatoryField;
        private SOAPDEPackLineValue[] valuesField;
        private SOAPDEPriceIdentifier[] priceIdsField;
        public string partnerId { get { return this.partnerIdField; } set { this.partnerIdField = value; } }
        public int position { get { return this.positionField; } set { this.positionField = value; } }
        public bool isMandatory { get { return this.isMandatoryField; } set { this.isMandatoryField = value; } }
        public SOAPDEPackLineValue[] values { get { return this.valuesField; } set { this.valuesField = value; } }
        public SOAPDEPriceIdentifier[] priceIds { get { return this.priceIdsField; } set { this.priceIdsField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPack {
        
        private SOAPDEPackIdentifier idField;
        private string nameField;
        private int minPackLineField;
        private int maxPackLineField;
        private bool sameEventField;
        private SOAPDEPackLine[] linesField;
        private SOAPDEPriceIdentifier[] priceIdsField;
        public SOAPDEPackIdentifier id { get { return this.idField; } set { this.idField = value; } }
        public string name { get { return this.nameField; } set { this.nameField = value; } }
        public int minPackLine { get { return this.minPackLineField; } set { this.minPackLineField = value; } }
        public int maxPackLine { get { return this.maxPackLineField; } set { this.maxPackLineField = value; } }
        public bool sameEvent { get { return this.sameEventField; } set { this.sameEventField = value; } }
        public SOAPDEPackLine[] lines { get { return this.linesField; } set { this.linesField = value; } }
        public SOAPDEPriceIdentifier[] priceIds { get { return this.priceIdsField; } set { this.priceIdsField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEPackDate {
        
        private SOAPDEPackIdentifier packIdField;
        private SOAPDEDateIdentifier dateIdField;
        public SOAPDEPackIdentifier packId { get { return this.packIdField; } set { this.packIdField = value; } }
        public SOAPDEDateIdentifier dateId { get { return this.dateIdField; } set { this.dateIdField = value; } }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEZoneIdentifier {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEZone {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEAccessTypeIdentifier {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEAccessType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEAccessPointControl {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="https://ssl.norverex.com/wssoap/")]
    public class SOAPDEFormuleAdhesion {
    }
}
