/*
 * One direct-debit transaction as serialised for pain.008.001.02, carrying its own identification,
 * amount, mandate data and debtor details. Any property left null is omitted from the XML, so only
 * the parts a helper fills appear.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class DirectDebitTransactionInformation9
    {
        public PaymentIdentification1 PmtId { get; set; }

        public PaymentTypeInformation20 PmtTpInf { get; set; }

        public ActiveOrHistoricCurrencyAndAmount InstdAmt { get; set; }

        public DirectDebitTransaction6 DrctDbtTx { get; set; }

        public BranchAndFinancialInstitutionIdentification4 DbtrAgt { get; set; }

        public PartyIdentification32 Dbtr { get; set; }

        public CashAccount16 DbtrAcct { get; set; }

        public RemittanceInformation5 RmtInf { get; set; }
    }
}
