/*
 * Cd or Prtry choice; IncludeInSchema false keeps this enum out of generated schemas.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        Cd,
        Prtry,
    }
}
