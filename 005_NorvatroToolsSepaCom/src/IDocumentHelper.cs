/*
 * Declares the COM contract for building a SEPA document. A client creates a helper for a
 * revision, adds a group header, instructions and their transactions, and then writes the result
 * to a folder. Amounts arrive as double, and each method reports success as a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [Guid("9A0AA263-5C09-43ed-8971-ED3D196B33F0")]
    public interface IDocumentHelper
    {
        void SetComputerId(string ComputerId);

        void SetCodique(string Codique);

        /// <summary>
        /// The implementation accepts only versions 2 and 4 and returns false for any other value.
        /// </summary>
        bool CreateDocumentHelper(int version);

        bool AddGroupHeaderWithBicOrBei(double controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei);
        
        /// <summary>
        /// A COM type library cannot express overloads, so the type library exporter gives the
        /// later overloads decorated names for COM clients.
        /// </summary>
        bool AddGroupHeaderWithBicOrBei(double controlSum, int numberOfTransactions, string creditorName, string creditorBicOrBei, string messageId);
        
        bool AddGroupHeaderWithICS(double controlSum, int numberOfTransactions, string creditorName, string creditorICS);
        
        bool AddGroupHeaderWithICS(double controlSum, int numberOfTransactions, string creditorName, string creditorICS, string messageId);
        
        bool AddInstruction(string instructionId, int numberOfTransactions, double controlSum, DateTime requestCollectionDate, string creditorName, string creditorBic, string creditorIban, string creditorIcs, bool isB2B);

        /// <summary>
        /// This overload has no creditorIcs; the ICS is passed instead with the ultimate creditor's
        /// name, BIC and IBAN.
        /// </summary>
        bool AddInstruction(string instructionId, int numberOfTransactions, double controlSum, DateTime requestCollectionDate, string creditorName, string creditorBic, string creditorIban, string ultimateCreditorName, string ultimateCreditorBic, string ultimateCreditorIban, string ultimateCreditorIcs, bool isB2B);

        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue);
        
        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue, string mandateId, DateTime mandateSignature);

        /// <summary>
        /// Extends the mandate overload with the previous mandate id, organisation name, ICS,
        /// debtor IBAN and debtor bank.
        /// </summary>
        bool AddTransactionToInstruction(string instructionId, string transactionId, string orderId, double amount, string debtorAccountName, string debtorBicOrBei, string debtorAccountIban, string remittanceInformation, int paymentTypeValue, string mandateId, string oldMandatId, string oldNameOrga, string oldIcs, string oldIbanDebitor, string oldBankDebitor, DateTime mandateSignature);

        bool WriteToDisk(string folder);
    }
}
