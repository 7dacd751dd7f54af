/*
 * Builds a pain.008.001.04 object tree for serialization. The base class takes the instruction
 * helper and the schema namespace, SetGroupHeader fills the header, and GetDocument gathers the
 * collected instructions into the single Document it holds. GetDocument reads the base's
 * instructions collection each time it is called.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Norvatro.Tools.Sepa.Pain00800104.Helpers
{
    /// <summary>
    /// pain.008.001.04 document: the Document, its group header and the payment instructions by id.
    /// </summary>
    public class DocumentHelper : DocumentHelperBase<PaymentInstruction10>
    {
        /// <summary>
        /// A single Document lives as long as the helper, and every call to GetDocument returns
        /// that same instance.
        /// </summary>
        private readonly Document document = new Document();

        public DocumentHelper()
            : base(new PaymentInstructionHelper(), "urn:iso:std:iso:20022:tech:xsd:pain.008.001.04")
        {
            // The body must exist before SetGroupHeader or GetDocument writes into it, or both
            // would hit a null reference.
            this.document.CstmrDrctDbtInitn = new CustomerDirectDebitInitiationV04();
        }

        protected override void SetGroupHeader(string messageId, DateTime creationDate, decimal controlSum, int numberOfTransactions, string creditorName, string bicOrBei, string ics)
        {
            GroupHeader55 groupHeader = new GroupHeader55();
            groupHeader.MsgId = messageId;
            groupHeader.CreDtTm = creationDate;
            // The schema keeps the count as text; the invariant culture turns 3 into "3" on any
            // machine.
            groupHeader.NbOfTxs = numberOfTransactions.ToString(CultureInfo.InvariantCulture);
            groupHeader.CtrlSum = controlSum;
            // Without this flag XmlSerializer would leave CtrlSum out of the header.
            groupHeader.CtrlSumSpecified = true;
            groupHeader.InitgPty = new PartyIdentification43();
            groupHeader.InitgPty.Nm = creditorName;
            groupHeader.InitgPty.Id = new Party11Choice();
            // With no ics, the initiating party is an organisation identified by bicOrBei.
            // Otherwise it is a private identification whose one Othr entry holds ics under the
            // proprietary scheme SEPA, and bicOrBei is not used.
            if (ics == null)
            {
                OrganisationIdentification8 organisation = new OrganisationIdentification8();
                organisation.AnyBIC = bicOrBei;
                groupHeader.InitgPty.Id.Item = organisation;
            }
            else
            {
                PersonIdentification5 other = new PersonIdentification5();
                other.Othr = new GenericPersonIdentification1[] { new GenericPersonIdentification1() };
                other.Othr[0].Id = ics;
                other.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
                // Prtry makes the serializer write Item as a Prtry element rather than Cd.
                other.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
                other.Othr[0].SchmeNm.Item = "SEPA";
                groupHeader.InitgPty.Id.Item = other;
            }
            this.document.CstmrDrctDbtInitn.GrpHdr = groupHeader;
        }

        protected override object GetDocument()
        {
            // PmtInf is rebuilt on every call, so instructions added after an earlier call also
            // appear, in the order the collection's Values yields them.
            this.document.CstmrDrctDbtInitn.PmtInf = this.instructions.Values.ToArray();
            return this.document;
        }
    }
}
