/*
 * Adapts a SEPA document helper for COM clients. CreateDocumentHelper picks a helper from
 * SepaDocumentFactory by revision and stores it in a single field, and every other method forwards
 * to that stored helper. Double amounts are converted to decimal on the way in, and the helper's
 * bool result is returned as is. CreateDocumentHelper must succeed before any other call, because
 * the field starts out null.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("7F53E3E8-7E58-48a1-AA2B-59369FE0EC75")]
    public class SepaDocumentWrapper : IDocumentHelper
    {
        /// <summary>
        /// This field stays null until CreateDocumentHelper succeeds. Every other member
        /// dereferences it without a check, so calling any of them first throws
        /// NullReferenceException.
        /// </summary>
        private Norvatro.Tools.Sepa.IDocumentHelper documentHelper;

        public SepaDocumentWrapper()
        {
            this.documentHelper = null;
        }

        #region IDocumentHelper Members

        [ComVisible(true)]
        public bool CreateDocumentHelper(int version)
        {
            // A second successful call replaces the stored helper, so anything added to the
            // earlier helper can no longer be reached through this wrapper. An unsupported
            // version, such as 3, returns false and keeps whatever helper was already stored.
            switch (version)
            {
                case 2: this.documentHelper = SepaDocumentFactory.GetDocumentHelperForRevision2(); return true;
                case 4: this.documentHelper = SepaDocumentFactory.GetDocumentHelperForRevision4(); return true;
                default: return false;
            }
        }

        [ComVisible(true)]
        public bool AddGroupHeaderWithBicOrBei(double controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei)
        {
            // The explicit double-to-decimal conversion rounds to at most 15 significant digits,
            // so 1234.56 arrives as 1234.56m rather than as its binary approximation. NaN,
            // infinity, or a value beyond decimal's range throws OverflowException.
            return this.documentHelper.AddGroupHeaderWithBicOrBei((decimal)controlSum, numberOfTransactions, creditorName, creditorBicOrBei);
        }

        [ComVisible(true)]
        public bool AddGroupHeaderWithBicOrBei(double controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei, string messageId)
        {
            return this.documentHelper.AddGroupHeaderWithBicOrBei((decimal)controlSum, numberOfTransactions, creditorName, creditorBicOrBei, messageId);
        }

        [ComVisible(true)]
        public bool AddGroupHeaderWithICS(double controlSum, int numberOfTransactions, string creditorName, string creditorICS)
        {
            return this.documentHelper.AddGroupHeaderWithICS((decimal)controlSum, numberOfTransactions, creditorName, creditorICS);
        }

        [ComVisible(true)]
        public bool AddGroupHeaderWithICS(double controlSum, int numberOfTransactions, string creditorName, string creditorICS, string messageId)
        {
            return this.documentHelper.AddGroupHeaderWithICS((decimal)controlSum, numberOfTransactions, creditorName, creditorICS, messageId);
        }

        [ComVisible(true)]
        public bool AddInstruction(string instructionId, int numberOfTransactions, double controlSum, DateTime requestCollectionDate, string creditorName, string creditorBic, string creditorIban, string creditorIcs, bool isB2B)
        {
            // controlSum is the third argument here but the first in the group header methods. Its
            // position is passed through unchanged to the helper.
            return this.documentHelper.AddInstruction(instructionId, numberOfTransactions, (decimal)controlSum, requestCollectionDate, creditorName, creditorBic, creditorIban, creditorIcs, isB2B);
        }

        [ComVisible(true)]
        public bool AddInstruction(string instructionId, int numberOfTransactions, double controlSum, DateTime requestCollectionDate, string creditorName, string creditorBic, string creditorIban, string ultimateCreditorName, string ultimateCreditorBic, string ultimateCreditorIban, string ultimateCreditorIcs, bool isB2B)
        {
            return this.documentHelper.AddInstruction(instructionId, numberOfTransactions, (decimal)controlSum, requestCollectionDate, creditorName, creditorBic, creditorIban, ultimateCreditorName, ultimateCreditorBic, ultimateCreditorIban, ultimateCreditorIcs, isB2B);
        }

        [ComVisible(true)]
        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue)
        {
            // amount goes through the same double-to-decimal conversion as the control sums, and
            // paymentTypeValue is passed on as a plain int.
            return this.documentHelper.AddTransactionToInstruction(instructionId, transactionId, orderId, (decimal)amount, debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue);
        }


        [ComVisible(true)]
        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,  string mandateId, DateTime mandateSignature)
        {
            return this.documentHelper.AddTransactionToInstruction(instructionId, transactionId, orderId, (decimal)amount, debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue, mandateId, mandateSignature);
        }

        [ComVisible(true)]
        public bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,  string mandateId, string oldMandatId, string oldNameOrga, string oldIcs, string oldIbanDebitor, string oldBankDebitor, DateTime mandateSignature)
        {
            // The previous-mandate strings are forwarded by position in the order they are
            // received, with mandateSignature last, as in the shorter mandate overload.
            return this.documentHelper.AddTransactionToInstruction(instructionId, transactionId, orderId, (decimal)amount, debtorAccountName, debtorBicOrBei, debtorAccountIban, remittanceInformation, paymentTypeValue, mandateId, oldMandatId, oldNameOrga, oldIcs, oldIbanDebitor, oldBankDebitor, mandateSignature);
        }

        [ComVisible(true)]
        public bool WriteToDisk(string folder)
        {
            // Returns whatever the helper reports; the helper, not this method, decides the file
            // name and content.
            return this.documentHelper.WriteToDisk(folder);
        }

        [ComVisible(true)]
        public void SetComputerId(string ComputerId)
        {
            // Sets the value on the current helper only, so this call must come after
            // CreateDocumentHelper. A helper created later does not receive the value from this
            // wrapper.
            this.documentHelper.ComputerId = ComputerId;
        }

        [ComVisible(true)]
        public void SetCodique(string Codique)
        {
            // Follows the same rule as SetComputerId: the value applies only to the helper stored
            // at the time of the call.
            this.documentHelper.Codique = Codique;
        }


        #endregion

    }

}
