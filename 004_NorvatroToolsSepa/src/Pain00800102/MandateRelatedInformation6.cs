/*
 * Holds the mandate data of one pain.008.001.02 direct debit transaction, serialized by
 * XmlSerializer in that schema's namespace.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class MandateRelatedInformation6
    {
        public string MndtId { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime DtOfSgntr { get; set; }

        /// <summary>
        /// XmlSerializer writes DtOfSgntr only when this is true, and AmdmntInd follows the same
        /// rule with its own flag.
        /// </summary>
        [XmlIgnore]
        public bool DtOfSgntrSpecified { get; set; }

        public bool AmdmntInd { get; set; }

        [XmlIgnore]
        public bool AmdmntIndSpecified { get; set; }

        public AmendmentInformationDetails6 AmdmntInfDtls { get; set; }
    }
}
