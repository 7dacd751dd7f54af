/*
 * One payment instruction block of pain.008.001.04: creditor, creditor account and agent,
 * collection date, and the transactions it groups.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class PaymentInstruction10
    {
        public string PmtInfId { get; set; }

        public PaymentMethod2Code PmtMtd { get; set; }

        public string NbOfTxs { get; set; }

        /// <summary>
        /// There is no Specified flag here, so CtrlSum is always written, even when it is 0.
        /// </summary>
        public decimal CtrlSum { get; set; }

        public PaymentTypeInformation24 PmtTpInf { get; set; }

        /// <summary>
        /// Only the date part of the collection date is serialized.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime ReqdColltnDt { get; set; }

        public PartyIdentification43 Cdtr { get; set; }

        public CashAccount24 CdtrAcct { get; set; }

        public BranchAndFinancialInstitutionIdentification5 CdtrAgt { get; set; }

        public PartyIdentification43 UltmtCdtr { get; set; }

        public PartyIdentification43 CdtrSchmeId { get; set; }

        /// <summary>
        /// Each transaction becomes a sibling DrctDbtTxInf element inside the instruction.
        /// </summary>
        [XmlElement("DrctDbtTxInf")]
        public DirectDebitTransactionInformation13[] DrctDbtTxInf { get; set; }
    }
}
