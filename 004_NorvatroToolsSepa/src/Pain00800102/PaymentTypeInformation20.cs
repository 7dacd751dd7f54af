/*
 * Payment type details for pain.008.001.02: priority, service level, local instrument and sequence
 * type.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class PaymentTypeInformation20
    {
        public Priority2Code InstrPrty { get; set; }

        /// <summary>
        /// InstrPrty and SeqTp are enums, so an unset one cannot be told from a real value; when
        /// its flag is false, that element is left out.
        /// </summary>
        [XmlIgnore]
        public bool InstrPrtySpecified { get; set; }

        public ServiceLevel8Choice SvcLvl { get; set; }

        public LocalInstrument2Choice LclInstrm { get; set; }

        public SequenceType1Code SeqTp { get; set; }

        [XmlIgnore]
        public bool SeqTpSpecified { get; set; }
    }
}
