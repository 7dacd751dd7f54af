/*
 * Mandate data of one pain.008.001.04 direct debit transaction, with the amendment details when
 * the mandate changed.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class MandateRelatedInformation8
    {
        public string MndtId { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime DtOfSgntr { get; set; }

        /// <summary>
        /// The signature date is written only when this is true; AmdmntInd has no such flag, so it
        /// is always written.
        /// </summary>
        [XmlIgnore]
        public bool DtOfSgntrSpecified { get; set; }

        public bool AmdmntInd { get; set; }

        public AmendmentInformationDetails8 AmdmntInfDtls { get; set; }
    }
}
