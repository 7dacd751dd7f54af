/*
 * One direct debit transaction of pain.008.001.04: its identifier, payment type, instructed
 * amount, direct debit details, debtor agent, debtor, debtor account and remittance text.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class DirectDebitTransactionInformation13
    {
        public PaymentIdentification1 PmtId { get; set; }

        public PaymentTypeInformation24 PmtTpInf { get; set; }

        /// <summary>
        /// The amount goes through ActiveOrHistoricCurrencyAndAmount, which writes it with two
        /// decimals and a currency attribute.
        /// </summary>
        public ActiveOrHistoricCurrencyAndAmount InstdAmt { get; set; }

        public DirectDebitTransaction7 DrctDbtTx { get; set; }

        public BranchAndFinancialInstitutionIdentification5 DbtrAgt { get; set; }

        public PartyIdentification43 Dbtr { get; set; }

        public CashAccount24 DbtrAcct { get; set; }

        public RemittanceInformation7 RmtInf { get; set; }
    }
}
