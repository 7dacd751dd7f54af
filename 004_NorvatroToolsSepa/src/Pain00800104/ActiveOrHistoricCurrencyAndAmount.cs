/*
 * Writes an amount for pain.008.001.04 as element text with a Ccy attribute, going through a
 * string proxy of the decimal so the format does not depend on the current culture.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class ActiveOrHistoricCurrencyAndAmount
    {
        [XmlAttribute]
        public string Ccy { get; set; }

        /// <summary>Kept out of the XML; ProxyValue writes it as 0.00 in the invariant culture.</summary>
        [XmlIgnore]
        public decimal Value { get; set; }

        [XmlText]
        public string ProxyValue
        {
            // For example, 12.5 gives "12.50", and a third decimal is rounded away.
            get { return this.Value.ToString("0.00", CultureInfo.InvariantCulture); }
            // Reading parses invariant text, so a value that is not numeric throws.
            set { this.Value = decimal.Parse(value, CultureInfo.InvariantCulture); }
        }
    }
}
