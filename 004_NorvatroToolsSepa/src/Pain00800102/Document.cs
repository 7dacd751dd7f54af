/*
 * Root of the pain.008.001.02 file: XmlRoot names it Document in that namespace, with the
 * direct-debit initiation as its single child.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    [XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", IsNullable = false)]
    public class Document
    {
        public CustomerDirectDebitInitiationV02 CstmrDrctDbtInitn { get; set; }
    }
}
