/*
 * Holds one payment instruction block of a pain.008.001.02 file: creditor, creditor account and
 * agent, requested collection date, and the direct debit transactions it groups.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class PaymentInstructionInformation4
    {
        public string PmtInfId { get; set; }

        public PaymentMethod2Code PmtMtd { get; set; }

        /// <summary>
        /// The transaction count is kept as text, as the XML element carries it.
        /// </summary>
        public string NbOfTxs { get; set; }

        public decimal CtrlSum { get; set; }

        /// <summary>
        /// CtrlSum is written only when this flag is true.
        /// </summary>
        [XmlIgnore]
        public bool CtrlSumSpecified { get; set; }

        public PaymentTypeInformation20 PmtTpInf { get; set; }

        /// <summary>
        /// Only the date part of ReqdColltnDt is serialized.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime ReqdColltnDt { get; set; }

        public PartyIdentification32 Cdtr { get; set; }

        public CashAccount16 CdtrAcct { get; set; }

        public BranchAndFinancialInstitutionIdentification4 CdtrAgt { get; set; }

        public PartyIdentification32 UltmtCdtr { get; set; }

        public PartyIdentification32 CdtrSchmeId { get; set; }

        /// <summary>
        /// Each transaction is written as a sibling DrctDbtTxInf element directly inside the
        /// instruction.
        /// </summary>
        [XmlElement("DrctDbtTxInf")]
        public DirectDebitTransactionInformation9[] DrctDbtTxInf { get; set; }
    }
}
