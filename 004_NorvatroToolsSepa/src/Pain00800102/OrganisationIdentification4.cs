/*
 * Identifies an organisation in pain.008.001.02 by a BIC or BEI string plus any number of generic
 * identifications.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class OrganisationIdentification4
    {
        public string BICOrBEI { get; set; }

        /// <summary>
        /// Each array entry becomes its own Othr element, with no wrapping element.
        /// </summary>
        [XmlElement("Othr")]
        public GenericOrganisationIdentification1[] Othr { get; set; }
    }
}
