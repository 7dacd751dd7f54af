/*
 * Declares the calls through which DocumentHelperBase builds the payment instructions of one
 * revision. An instruction is made by GetPaymentInstruction and then handed back, as an untyped
 * object, to each setter and AddTransaction call, so every implementation has to accept the type
 * it created itself. DocumentHelperBase casts that object to its instruction type when storing it,
 * and returns the boolean results of AddTransaction to its own callers.
 */
using System;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// Builds the payment instructions of one pain.008 revision; the instruction is passed as object
    /// (PaymentInstructionInformation4 in revision 2, PaymentInstruction10 in revision 4).
    /// </summary>
    public interface IPaymentInstructionHelper
    {
        /// <summary>
        /// DocumentHelperBase calls this first and passes its result to every later call for that
        /// instruction.
        /// </summary>
        object GetPaymentInstruction(string id, int numberOfTransactions, decimal controlSum, DateTime requestCollectionDate, bool isB2B);

        object SetCreditorInformationAsOrganizationWithBicOrBei(object paymentInstruction, string name, string bicOrBei);

        object SetCreditorInformationAsOrganizationWithOtherIdAndBicOrBei(object paymentInstruction, string name, string bicOrBei, string id);

        object SetCreditorAccount(object paymentInstruction, string name, string iban);

        object SetCreditorAgent(object paymentInstruction, string name, string bic);

        /// <summary>
        /// Receives the instruction DocumentHelperBase looked up by id, null for an unknown id; its
        /// result is what AddTransactionToInstruction returns.
        /// </summary>
        bool AddTransaction(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue);

        /// <summary>
        /// Adds a mandate id and the signature date to the basic overload.
        /// </summary>
        bool AddTransaction(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue, string mandateId, DateTime mandateSignature);

        /// <summary>
        /// Same as the overload above with an end-to-end identifier appended.
        /// </summary>
        bool AddTransaction(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue, string mandateId, DateTime mandateSignature, string endToEndIdentifier);

        bool AddTransaction2(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue);

        /// <summary>
        /// DocumentHelperBase passes the old mandate, organisation, ICS, IBAN and bank values in
        /// this order, with the signature date last.
        /// </summary>
        bool AddTransaction(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue, string mandateId, string oldMandatId, string oldNameOrga,
            string oldIcs, string oldIbanDebitor, string oldBankDebitor, DateTime mandateSignature);

        bool AddTransaction(object paymentInstruction, string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue, string mandateId, string oldMandatId, string oldNameOrga,
            string oldIcs, string oldIbanDebitor, string oldBankDebitor, DateTime mandateSignature, string endToEndIdentifier);

        /// <summary>
        /// AddInstruction calls SetCreditor, SetCreditorAccount, SetCreditorAgent and then
        /// SetCreditorScheme on the same instruction, and does not use the returned object.
        /// </summary>
        object SetCreditor(object paymentInstruction, string name, string bicOrBei);

        object SetCreditorScheme(object paymentInstruction, string name, string ics);

        /// <summary>
        /// Called by the ultimate-creditor overload of AddInstruction, between SetCreditorAgent and
        /// SetCreditorScheme.
        /// </summary>
        object SetUltimateCreditor(object paymentInstruction, string ultimateCreditorName, string ultimateCreditorIban);
    }
}
