/*
 * Identifies a bank for pain.008.001.04 by BIC, name or a generic identification; each property
 * that is set becomes its own element.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    public class FinancialInstitutionIdentification8
    {
        public string BICFI { get; set; }

        public string Nm { get; set; }

        public GenericFinancialIdentification1 Othr { get; set; }
    }
}
