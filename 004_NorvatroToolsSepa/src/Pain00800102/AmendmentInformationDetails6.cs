/*
 * Serialisable pain.008.001.02 type with four optional child elements named after its properties;
 * XmlSerializer leaves any null one out.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class AmendmentInformationDetails6
    {
        public string OrgnlMndtId { get; set; }

        public PartyIdentification32 OrgnlCdtrSchmeId { get; set; }

        public CashAccount16 OrgnlDbtrAcct { get; set; }

        public BranchAndFinancialInstitutionIdentification4 OrgnlDbtrAgt { get; set; }
    }
}
