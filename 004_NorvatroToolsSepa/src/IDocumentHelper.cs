using System;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// Builds one pain.008 direct-debit document (group header, payment instructions by id, their
    /// transactions) and writes it to disk. The COM SepaDocumentWrapper forwards to it.
    /// </summary>
    public interface IDocumentHelper
    {
        /// <summary>Identifies the computer that writes the file; part of the generated message id.</summary>
        string ComputerId { get; set; }

        /// <summary>Code of the issuing office; part of the generated message id.</summary>
        string Codique { get; set; }

        bool AddGroupHeaderWithBicOrBei(decimal controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei);

        bool AddGroupHeaderWithBicOrBei(decimal controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei, string messageId);

        bool AddGroupHeaderWithICS(decimal controlSum, int numberOfTransactions, string creditorName, string creditorICS);

        bool AddGroupHeaderWithICS(decimal controlSum, int numberOfTransactions, string creditorName, string creditorICS, string messageId);

        bool AddInstruction(string instructionId, int numberOfTransactions, decimal controlSum, DateTime requestCollectionDate,
            string creditorName, string creditorBic, string creditorIban, string creditorIcs, bool isB2B);

        bool AddInstruction(string instructionId, int numberOfTransactions, decimal controlSum, DateTime requestCollectionDate,
            string creditorName, string creditorBic, string creditorIban,
            string ultimateCreditorName, string ultimateCreditorBic, string ultimateCreditorIban, string ultimateCreditorIcs, bool isB2B);

        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue);

        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,
            string mandateId, DateTime mandateSignature);

        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue,
            string mandateId, string oldMandatId, string oldNameOrga, string oldIcs, string oldIbanDebitor, string oldBankDebitor,
            DateTime mandateSignature);

        /// <summary>Serialises the document into folder\MsgId.xml; false on error.</summary>
        bool WriteToDisk(string folder);
    }
}
