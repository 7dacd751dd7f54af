/*
 * Holds the state for building one direct-debit document and writing it out, leaving the document
 * classes of each revision to a derived class. Callers set ComputerId and Codique, add a group
 * header, add instructions under their ids, then add transactions that name an instruction id, and
 * finally call WriteToDisk. Each instruction is created and filled through the injected
 * IPaymentInstructionHelper as a plain object and stored after a cast to TInstruction. The derived
 * class builds the header in SetGroupHeader and gathers the stored instructions into the document
 * it returns from GetDocument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// What the document helpers of both revisions share: the payment instructions by id, filled
    /// through the revision's IPaymentInstructionHelper, and the writing of the document.
    /// </summary>
    public abstract class DocumentHelperBase<TInstruction> : IDocumentHelper where TInstruction : class
    {
        /// <summary>
        /// Revision-specific builder; in this class every instruction and transaction is created or
        /// changed through it and never built directly.
        /// </summary>
        private readonly IPaymentInstructionHelper paymentInstructionHelper;
        /// <summary>
        /// Declared as the default namespace when writing, so the serialised elements carry no
        /// prefix.
        /// </summary>
        private readonly string xmlNamespace;
        /// <summary>
        /// Message id of the last group header added; WriteToDisk names the file after it, or makes
        /// a fresh id when no header was added.
        /// </summary>
        private string messageId;

        /// <summary>
        /// Instructions keyed by id; adding an id again replaces the stored object, so transactions
        /// already added to the earlier one are no longer in the document.
        /// </summary>
        protected readonly Dictionary<string, TInstruction> instructions = new Dictionary<string, TInstruction>();

        protected DocumentHelperBase(IPaymentInstructionHelper paymentInstructionHelper, string xmlNamespace)
        {
            this.paymentInstructionHelper = paymentInstructionHelper;
            this.xmlNamespace = xmlNamespace;
        }

        public string ComputerId { get; set; }

        public string Codique { get; set; }

        /// <summary>Sets the group header; ics is null when the creditor is identified by BIC or BEI.</summary>
        protected abstract void SetGroupHeader(string messageId, DateTime creationDate, decimal controlSum, int numberOfTransactions, string creditorName, string bicOrBei, string ics);

        /// <summary>The document with its payment instructions, ready to serialise.</summary>
        protected abstract object GetDocument();

        private string NewMessageId()
        {
            // Codique, then ComputerId, then the local time as 17 digits down to the millisecond;
            // a null part formats as empty.
            string id = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2:yyyyMMddHHmmssfff}", this.Codique, this.ComputerId, DateTime.Now);
            // Keeps the last 35 characters so the timestamp survives: a 20-character prefix plus
            // 17 digits gives 37 characters, and the first two are dropped.
            return id.Length > 35 ? id.Substring(id.Length - 35) : id;
        }

        private bool AddGroupHeader(decimal controlSum, int numberOfTransactions, string creditorName, string bicOrBei, string ics, string messageId)
        {
            DateTime now = DateTime.Now;
            // Stored before the header is built so WriteToDisk names the file with the same id as
            // MsgId.
            this.messageId = messageId;
            // Drops the fraction of a second, e.g. 10:15:42.873 becomes 10:15:42, so the header
            // carries whole seconds.
            SetGroupHeader(messageId, new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond), controlSum, numberOfTransactions, creditorName, bicOrBei, ics);
            return true;
        }

        public bool AddGroupHeaderWithBicOrBei(decimal controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei)
        {
            // A new id is made on each call, so after two headers the file name follows the later
            // one.
            return AddGroupHeaderWithBicOrBei(controlSum, numberOfTransactions, creditorName, creditorBicOrBei, NewMessageId());
        }

        public bool AddGroupHeaderWithBicOrBei(decimal controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei, string messageId)
        {
            // A null ICS tells SetGroupHeader to identify the initiating party by BIC or BEI.
            return AddGroupHeader(controlSum, numberOfTransactions, creditorName, creditorBicOrBei, null, messageId);
        }

        public bool AddGroupHeaderWithICS(decimal controlSum, int numberOfTransactions, string creditorName, string creditorICS)
        {
            return AddGroupHeaderWithICS(controlSum, numberOfTransactions, creditorName, creditorICS, NewMessageId());
        }

        public bool AddGroupHeaderWithICS(decimal controlSum, int numberOfTransactions, string creditorName, string creditorICS, string messageId)
        {
            // With the BIC/BEI null and the ICS set, SetGroupHeader takes its ICS branch.
            return AddGroupHeader(controlSum, numberOfTransactions, creditorName, null, creditorICS, messageId);
        }

        public bool AddInstruction(string instructionId, int numberOfTransactions, decimal controlSum, DateTime requestCollectionDate,
            string creditorName, string creditorBic, string creditorIban, string creditorIcs, bool isB2B)
        {
            IPaymentInstructionHelper h = this.paymentInstructionHelper;
            // The helper creates the instruction with its totals and collection date; the setters
            // below then fill the same object, in this order, before it is stored.
            object p = h.GetPaymentInstruction(instructionId, numberOfTransactions, controlSum, requestCollectionDate, isB2B);
            h.SetCreditor(p, creditorName, creditorBic);
            h.SetCreditorAccount(p, creditorName, creditorIban);
            h.SetCreditorAgent(p, creditorName, creditorBic);
            h.SetCreditorScheme(p, creditorName, creditorIcs);
            // The cast throws InvalidCastException when the helper's instruction is not a
            // TInstruction, and then nothing is stored.
            this.instructions[instructionId] = (TInstruction)p;
            return true;
        }

        public bool AddInstruction(string instructionId, int numberOfTransactions, decimal controlSum, DateTime requestCollectionDate,
            string creditorName, string creditorBic, string creditorIban,
            string ultimateCreditorName, string ultimateCreditorBic, string ultimateCreditorIban, string ultimateCreditorIcs, bool isB2B)
        {
            IPaymentInstructionHelper h = this.paymentInstructionHelper;
            object p = h.GetPaymentInstruction(instructionId, numberOfTransactions, controlSum, requestCollectionDate, isB2B);
            h.SetCreditor(p, creditorName, creditorBic);
            h.SetCreditorAccount(p, creditorName, creditorIban);
            h.SetCreditorAgent(p, creditorName, creditorBic);
            h.SetUltimateCreditor(p, ultimateCreditorName, ultimateCreditorIban);
            // With an ultimate creditor, the scheme is set from the ultimate creditor's name and
            // ICS rather than the creditor's.
            h.SetCreditorScheme(p, ultimateCreditorName, ultimateCreditorIcs);
            this.instructions[instructionId] = (TInstruction)p;
            return true;
        }

        /// <summary>The instruction stays null for an unknown id, and the helper then returns false.</summary>
        private TInstruction Find(string instructionId)
        {
            TInstruction p;
            // Null ids are looked up as empty because Dictionary rejects null keys; the result
            // stays null unless an instruction was added under that id.
            this.instructions.TryGetValue(instructionId ?? string.Empty, out p);
            return p;
        }

        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue)
        {
            // The instruction is passed as found, null included, and the helper's result is
            // returned unchanged.
            return this.paymentInstructionHelper.AddTransaction(Find(instructionId), transactionId, orderId, amount,
                debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue);
        }

        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,
            string mandateId, DateTime mandateSignature)
        {
            return this.paymentInstructionHelper.AddTransaction(Find(instructionId), transactionId, orderId, amount,
                debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue, mandateId, mandateSignature);
        }

        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,
            string mandateId, string oldMandatId, string oldNameOrga, string oldIcs, string oldIbanDebitor, string oldBankDebitor,
            DateTime mandateSignature)
        {
            return this.paymentInstructionHelper.AddTransaction(Find(instructionId), transactionId, orderId, amount,
                debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue,
                mandateId, oldMandatId, oldNameOrga, oldIcs, oldIbanDebitor, oldBankDebitor, mandateSignature);
        }

        public bool WriteToDisk(string folder)
        {
            try
            {
                // Built first so the derived document takes in every instruction added up to this
                // call.
                object document = GetDocument();
                string path = Path.Combine(folder, (this.messageId ?? NewMessageId()) + ".xml");
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Maps the empty prefix to the revision's namespace, which makes it the default
                // namespace on the root.
                ns.Add(string.Empty, this.xmlNamespace);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // UTF-8 without a byte order mark.
                settings.Encoding = new UTF8Encoding(false);
                using (XmlWriter writer = XmlWriter.Create(path, settings))
                {
                    // The serializer is made for the document's runtime type, so the derived class
                    // decides which schema classes are written.
                    new XmlSerializer(document.GetType()).Serialize(writer, document, ns);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, from a missing folder to a serialisation error, is reported only as
                // false and the exception is discarded.
                return false;
            }
        }
    }
}
