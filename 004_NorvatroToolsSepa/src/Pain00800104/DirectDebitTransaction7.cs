using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace Norvatro.Tools.Sepa.Pain00800104 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class DirectDebitTransaction7 {
        
        private MandateRelatedInformation8 mndtRltdInfField;
        
        private PartyIdentification43 cdtrSchmeIdField;
        
        private string preNtfctnIdField;
        
        private System.DateTime preNtfctnDtField;
        
        private bool preNtfctnDtFieldSpecified;
        
        public MandateRelatedInformation8 MndtRltdInf {
            get {
                return this.mndtRltdInfField;
            }
            set {
                this.mndtRltdInfField = value;
            }
        }
        
        public PartyIdentification43 CdtrSchmeId {
            get {
                return this.cdtrSchmeIdField;
            }
            set {
                this.cdtrSchmeIdField = value;
            }
        }
        
        public string PreNtfctnId {
            get {
                return this.preNtfctnIdField;
            }
            set {
                this.preNtfctnIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime PreNtfctnDt {
            get {
                return this.preNtfctnDtField;
            }
            set {
                this.preNtfctnDtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreNtfctnDtSpecified {
            get {
                return this.preNtfctnDtFieldSpecified;
            }
            set {
                this.preNtfctnDtFieldSpecified = value;
            }
        }
    }
}
