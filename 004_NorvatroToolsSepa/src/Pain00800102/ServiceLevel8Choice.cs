/*
 * Gives the service level as either a code or a proprietary text.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class ServiceLevel8Choice
    {
        /// <summary>
        /// ItemElementName decides whether Item is written as Cd or Prtry, so both must be set
        /// together.
        /// </summary>
        [XmlElement("Prtry", typeof(string))]
        [XmlElement("Cd", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType4 ItemElementName { get; set; }
    }
}
