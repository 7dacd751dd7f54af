/*
 * Original mandate details for a pain.008.001.04 amendment: the former mandate id, creditor scheme
 * id, debtor account and debtor agent.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class AmendmentInformationDetails8
    {
        public string OrgnlMndtId { get; set; }

        public PartyIdentification43 OrgnlCdtrSchmeId { get; set; }

        public CashAccount24 OrgnlDbtrAcct { get; set; }

        public BranchAndFinancialInstitutionIdentification5 OrgnlDbtrAgt { get; set; }
    }
}
