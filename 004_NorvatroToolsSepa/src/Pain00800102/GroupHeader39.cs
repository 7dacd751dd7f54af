/*
 * Group header of the pain.008.001.02 message; NbOfTxs is text, so the count is formatted by the
 * caller.
 */
using System;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa.Pain00800102
{
    [Serializable]
    [XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
    public class GroupHeader39
    {
        public string MsgId { get; set; }

        public DateTime CreDtTm { get; set; }

        public string NbOfTxs { get; set; }

        public decimal CtrlSum { get; set; }

        /// <summary>
        /// CtrlSum is written only while this is true; DocumentHelper sets it together with the
        /// sum.
        /// </summary>
        [XmlIgnore]
        public bool CtrlSumSpecified { get; set; }

        public PartyIdentification32 InitgPty { get; set; }
    }
}
