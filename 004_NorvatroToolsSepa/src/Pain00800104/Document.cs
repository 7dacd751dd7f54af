/*
 * Root of a pain.008.001.04 file: XmlRoot names the element Document in the schema namespace, and
 * its single child is CstmrDrctDbtInitn.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800104
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")]
    [XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04", IsNullable = false)]
    public class Document
    {
        public CustomerDirectDebitInitiationV04 CstmrDrctDbtInitn { get; set; }
    }
}
