/*
 * Gives the local instrument for pain.008.001.04 as a code or a proprietary text.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class LocalInstrument2Choice
    {
        /// <summary>
        /// ItemElementName picks Cd or Prtry for Item; left unset, it keeps its default, Cd.
        /// </summary>
        [XmlElement("Prtry", typeof(string))]
        [XmlElement("Cd", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType5 ItemElementName { get; set; }
    }
}
