/*
 * Builds the payment-information block of a pain.008.001.02 SEPA direct debit and fills it in step
 * by step. GetPaymentInstruction creates the block and returns it as a plain object. The caller
 * passes that object back into the Set methods and the AddTransaction overloads, and each one
 * casts it back to PaymentInstructionInformation4. GetPaymentInstruction must run first, because
 * SetPaymentTypeValue and every AddTransaction overload write into the PmtTpInf it creates. Every
 * AddTransaction call appends one debit to the DrctDbtTxInf array and also overwrites the
 * block-wide sequence type and service level. NbOfTxs and CtrlSum are written once from the
 * caller's figures, and no later method here touches them.
 */
using System;
using System.Collections.Generic;
using Norvatro.Tools.Sepa.Pain00800102;

using System.Globalization;

namespace Norvatro.Tools.Sepa.Pain00800102.Helpers
{
    /// <summary>
    /// Holds no fields. All state lives in the PaymentInstructionInformation4 object that the
    /// caller passes around, so one helper instance can work on several instructions in turn.
    /// </summary>
    public class PaymentInstructionHelper : IPaymentInstructionHelper
    {
        /// <summary>
        /// Get PaymentInstruction object based
        /// </summary>
        /// <param name="id"> Unique string identifier 35 characters maximum</param>
        /// <param name="numberOfTransactions">Number Of Transactions</param>
        /// <param name="controlSum">Control Sum</param>
        /// <param name="requestCollectionDate">Requested Collection Date</param>
        /// <returns></returns>
        public object GetPaymentInstruction(string id, int numberOfTransactions, Decimal controlSum, DateTime requestCollectionDate, bool isB2B)
        {
            // PaymentInstruction
            PaymentInstructionInformation4 paymentInstruction = new PaymentInstructionInformation4();
            // The id is stored as given. This method checks neither its length nor whether it is
            // unique.
            paymentInstruction.PmtInfId = id;
            // Creating PmtTpInf here is what lets SetPaymentTypeValue and AddTransaction later
            // write SeqTp and SvcLvl without a null check. On an instruction built any other way,
            // those writes would throw NullReferenceException.
            paymentInstruction.PmtTpInf = new PaymentTypeInformation20();
            paymentInstruction.PmtTpInf.InstrPrty = Priority2Code.NORM;
            // XmlSerializer writes an optional value-type member only when its matching Specified
            // flag is true. Without this flag the NORM priority would be left out of the XML.
            paymentInstruction.PmtTpInf.InstrPrtySpecified = true;
            paymentInstruction.PmtTpInf.LclInstrm = new LocalInstrument2Choice();
            // ItemElementName decides which choice element the string in Item is written as. Here
            // Cd is picked, so the local instrument goes out as a code.
            paymentInstruction.PmtTpInf.LclInstrm.ItemElementName = ItemChoiceType5.Cd;
            // Only the isB2B flag decides the instrument code. True gives "B2B" and false gives
            // "CORE"; there is no third value.
            paymentInstruction.PmtTpInf.LclInstrm.Item = isB2B ? "B2B" : "CORE";
            paymentInstruction.PmtMtd = PaymentMethod2Code.DD;
            // NbOfTxs is a string in the schema. The caller's count is formatted with the current
            // culture, so 3 becomes "3". Adding transactions later does not update it.
            paymentInstruction.NbOfTxs = numberOfTransactions.ToString(CultureInfo.CurrentCulture);
            paymentInstruction.CtrlSum = controlSum;
            // CtrlSum is a decimal value type, so it also needs its Specified flag to reach the
            // XML. It keeps the caller's total even if the transactions added later sum to
            // something else.
            paymentInstruction.CtrlSumSpecified = true;
            paymentInstruction.ReqdColltnDt = requestCollectionDate;

            // The instruction is returned as object. Callers must keep this reference and pass it
            // to every later call, because each of them edits this same instance in place.
            return paymentInstruction;

        }

        /// <summary>
        /// Set creditor information
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="bicOrBei">BIC or BEI</param>
        /// <returns></returns>
        public object SetCreditorInformationAsOrganizationWithBicOrBei(object paymentInstruction, string name, string bicOrBei)
        {
            // A null argument also ends up here, since an as-cast of null yields null. So the Set
            // methods throw on null, while the AddTransaction overloads return false for it.
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // A new PartyIdentification32 replaces any creditor set earlier, and only its name is
            // filled in.
            paymentInstructionInformation4.Cdtr = new PartyIdentification32();
            paymentInstructionInformation4.Cdtr.Nm =  name;

            // CdtrSchmeId is rebuilt on every call. Whichever of this method,
            // SetCreditorInformationAsOrganizationWithOtherIdAndBicOrBei or SetCreditorScheme runs
            // last decides the scheme identification.
            paymentInstructionInformation4.CdtrSchmeId = new PartyIdentification32();
            paymentInstructionInformation4.CdtrSchmeId.Id = new Party6Choice();
            OrganisationIdentification4 organisationIdentification4 = new OrganisationIdentification4();
            organisationIdentification4.BICOrBEI = bicOrBei;
            // Putting an OrganisationIdentification4 into the Party6Choice item makes the scheme
            // id an organisation id that carries the BIC-or-BEI value.
            paymentInstructionInformation4.CdtrSchmeId.Id.Item = organisationIdentification4;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Set creditor information
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="bicOrBei">BIC or BEI</param>
        /// <param name="id">Identification of other organization type</param>
        /// <returns></returns>
        public object SetCreditorInformationAsOrganizationWithOtherIdAndBicOrBei(object paymentInstruction, string name, string bicOrBei, string id)
        {
            // The same cast and throw as the other Set methods. A null or wrong-typed instruction
            // throws ArgumentException before anything is changed.
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // Replaces any creditor already on the instruction, and sets its name only.
            paymentInstructionInformation4.Cdtr = new PartyIdentification32();
            paymentInstructionInformation4.Cdtr.Nm = name;

            paymentInstructionInformation4.CdtrSchmeId = new PartyIdentification32();
            paymentInstructionInformation4.CdtrSchmeId.Id = new Party6Choice();
            // Unlike the BIC-or-BEI variant, the scheme id here is a PersonIdentification5
            // carrying a generic "other" identification. This is the same shape SetCreditorScheme
            // builds.
            PersonIdentification5 other = new PersonIdentification5();
            // The Othr array is created with exactly one entry, and only index 0 is filled. A
            // second identifier would need a larger array.
            other.Othr = new GenericPersonIdentification1[1];
            other.Othr[0] = new GenericPersonIdentification1();
            other.Othr[0].Id = id;
            other.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
            // ItemChoiceType1.Prtry makes the scheme-name string go out as a proprietary name
            // rather than as a code.
            other.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
            // The fixed proprietary scheme name "SEPA" is paired with the caller's id in the
            // single Othr entry.
            other.Othr[0].SchmeNm.Item = "SEPA";
            paymentInstructionInformation4.CdtrSchmeId.Id.Item = other;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Set creditor account
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="iban">Creditor IBAN</param>
        /// <returns></returns>
        public object SetCreditorAccount(object paymentInstruction, string name, string iban)
        {
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // A fresh CashAccount16 is built on every call. Unlike the debtor account in
            // AddTransaction, no currency is set on it here.
            CashAccount16 modelCashAccount16 = new CashAccount16();
            modelCashAccount16.Id = new AccountIdentification4Choice();
            // The IBAN string is stored as the account-identification choice item exactly as
            // given, with no format or checksum test.
            modelCashAccount16.Id.Item = iban;

            // Assigning replaces any creditor account set by an earlier call.
            paymentInstructionInformation4.CdtrAcct = modelCashAccount16;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Set creditor agent
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="bic">Creditor BIC</param>
        /// <returns></returns>
        public object SetCreditorAgent(object paymentInstruction, string name, string bic)
        {
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // The variable name says debtor agent, but the object built here becomes the creditor
            // agent further down.
            BranchAndFinancialInstitutionIdentification4 modelDbtrAgt = new BranchAndFinancialInstitutionIdentification4();
            modelDbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
            // Only the BIC identifies the institution. No branch or other identification is set.
            modelDbtrAgt.FinInstnId.BIC = bic;

            // Replaces any creditor agent already present on the instruction.
            paymentInstructionInformation4.CdtrAgt = modelDbtrAgt;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Set payment (sequence) type value
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <returns></returns>
        public object SetPaymentTypeValue(object paymentInstruction, int paymentTypeValue)
        {
            // A null or wrong-typed instruction throws here, before PmtTpInf is touched.
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // This needs the PmtTpInf created by GetPaymentInstruction. For example, 1 maps to
            // RCUR. Any value outside 0 to 3 throws ArgumentException before SeqTp changes.
            paymentInstructionInformation4.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            // SeqTp is a value-type enum. It only reaches the XML when SeqTpSpecified is true, so
            // the flag is set right after the value.
            paymentInstructionInformation4.PmtTpInf.SeqTpSpecified = true;
            
            // Every AddTransaction call sets SeqTp again from its own argument. A value set here
            // only lasts until the next transaction is added.
            return paymentInstructionInformation4;
        }


        /// <summary>
        /// Add transaction into payment instruction
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="transactionId">Identification of transaction</param>
        /// <param name="orderId">Identification of order</param>
        /// <param name="amount">Transaction amount</param>
        /// <param name="debtorAccountName">Debtor account name</param>
        /// <param name="debtorBic">Debtor BIC</param>
        /// <param name="debtorAccountIban">Debtor account IBAN</param>
        /// <param name="remittanceInformation">Information about mandate RUM first 4 characters, or empty</param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <returns></returns>
        public bool AddTransaction(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue)
        {
            // Forwards with an empty mandate id. That makes the eleven-argument overload skip the
            // mandate block, so the DateTime.Now passed as signature date never reaches the
            // output.
            return AddTransaction(paymentInstruction,
                transactionId, orderId, amount,
                debtorAccountName, debtorBic, debtorAccountIban, remittanceInformation,
                paymentTypeValue, string.Empty, DateTime.Now);
        }


        /// <summary>
        /// Add transaction into payment instruction
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="transactionId">Identification of transaction</param>
        /// <param name="orderId">Identification of order</param>
        /// <param name="amount">Transaction amount</param>
        /// <param name="debtorAccountName">Debtor account name</param>
        /// <param name="debtorBic">Debtor BIC</param>
        /// <param name="debtorAccountIban">Debtor account IBAN</param>
        /// <param name="remittanceInformation">Information about mandate RUM first 4 characters, or empty</param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <param name="mandateId">Mandate identification </param>
        /// <param name="mandateSignature">Mandate signature date</param>
        /// <returns></returns>
        public bool AddTransaction(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue,
            string mandateId, DateTime mandateSignature)
        {
            // A null instruction returns false without throwing. A non-null object of the wrong
            // type still throws ArgumentException below.
            if (paymentInstruction == null)
                return false;

            // Starts empty. It is replaced with a copy of the existing transactions when there are
            // any, so the first call on a fresh instruction begins from zero.
            List<DirectDebitTransactionInformation9> direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>();

            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // DrctDbtTxInf is a fixed-size array, so existing transactions are copied into a list
            // before appending. For example, adding a fifth debit copies four and writes back a
            // new array of five.
            if (paymentInstructionInformation4.DrctDbtTxInf != null && paymentInstructionInformation4.DrctDbtTxInf.Length > 0)
                direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>(paymentInstructionInformation4.DrctDbtTxInf);

            DirectDebitTransactionInformation9 newDirectDebitTransactionInformation9 = new DirectDebitTransactionInformation9();

            newDirectDebitTransactionInformation9.PmtId = new PaymentIdentification1();
            // The end-to-end id joins order and transaction ids with a colon. Order "A12" and
            // transaction "7" give "A12:7". The resulting length is not checked.
            newDirectDebitTransactionInformation9.PmtId.EndToEndId = string.Format("{0}:{1}", orderId, transactionId);

            newDirectDebitTransactionInformation9.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            // The instructed amount currency is always EUR. Whatever amount is given, including
            // zero or a negative, is stored unchanged.
            newDirectDebitTransactionInformation9.InstdAmt.Ccy = "EUR";
            newDirectDebitTransactionInformation9.InstdAmt.Value = amount;

            // Mandate data is written only when a non-empty mandate id is given. Otherwise
            // DrctDbtTx stays null and mandateSignature is ignored.
            if (!string.IsNullOrEmpty(mandateId))
            {
                newDirectDebitTransactionInformation9.DrctDbtTx = new DirectDebitTransaction6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                // DtOfSgntr is a DateTime value type, so its Specified flag must be true for the
                // signature date to be serialized.
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
            }

            // Debtor Agent
            newDirectDebitTransactionInformation9.DbtrAgt = new BranchAndFinancialInstitutionIdentification4();
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
            // The debtor's bank is identified by the BIC alone, stored as given.
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId.BIC = debtorBic;

            // Debtor
            newDirectDebitTransactionInformation9.Dbtr = new PartyIdentification32();
            // The debtor party carries only a name, and no identification.
            newDirectDebitTransactionInformation9.Dbtr.Nm = debtorAccountName;

            // Debtor Account
            newDirectDebitTransactionInformation9.DbtrAcct = new CashAccount16();
            // The debtor account is tagged EUR, matching the instructed amount currency set above.
            newDirectDebitTransactionInformation9.DbtrAcct.Ccy = "EUR";
            newDirectDebitTransactionInformation9.DbtrAcct.Id = new AccountIdentification4Choice();
            // The debtor IBAN becomes the account-identification choice item without validation.
            newDirectDebitTransactionInformation9.DbtrAcct.Id.Item = debtorAccountIban;

            // Payment sequence type
            paymentInstructionInformation4.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            // Sequence type is stored on the whole instruction, not on the debit. The code from
            // the latest call therefore applies to every transaction in it. An invalid code throws
            // in GetSequenceTypeFromInt before the list is written back, so the instruction keeps
            // its old transactions.
            paymentInstructionInformation4.PmtTpInf.SeqTpSpecified = true;

            // A new ServiceLevel8Choice replaces the previous one on every call. It always carries
            // the code "SEPA".
            paymentInstructionInformation4.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            paymentInstructionInformation4.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            paymentInstructionInformation4.PmtTpInf.SvcLvl.Item = "SEPA";
            
            
            // Remittance text is added only when non-empty. It goes in as a single unstructured
            // line.
            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                newDirectDebitTransactionInformation9.RmtInf = new RemittanceInformation5();
                newDirectDebitTransactionInformation9.RmtInf.Ustrd = new[] { remittanceInformation };
            }

            // The new debit goes after all existing ones, so the array keeps the order of the
            // calls.
            direct_debit_transactionInformation9.Add(newDirectDebitTransactionInformation9);

            // Writing the rebuilt array back is what makes the new debit part of the instruction.
            // Without it the list would be discarded.
            paymentInstructionInformation4.DrctDbtTxInf = direct_debit_transactionInformation9.ToArray();

            // True only says the debit was appended. No field value has been checked.
            return true;
        }

        /// <summary>
        /// Add transaction into payment instruction with identifier
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="transactionId">Identification of transaction</param>
        /// <param name="orderId">Identification of order</param>
        /// <param name="amount">Transaction amount</param>
        /// <param name="debtorAccountName">Debtor account name</param>
        /// <param name="debtorBic">Debtor BIC</param>
        /// <param name="debtorAccountIban">Debtor account IBAN</param>
        /// <param name="remittanceInformation">Information about mandate RUM first 4 characters, or empty</param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <param name="mandateId">Mandate identification </param>
        /// <param name="mandateSignature">Mandate signature date</param>
        /// <param name="endToEndIdentifier">Identification of debtor</param>
        /// <returns></returns>
        public bool AddTransaction(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue,
            string mandateId, DateTime mandateSignature, string endToEndIdentifier)
        {
            // A null instruction returns false; a wrong type throws ArgumentException below.
            if (paymentInstruction == null)
                return false;

            List<DirectDebitTransactionInformation9> direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>();

            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // The existing debits are copied into the list so that the new one can be appended.
            // The array is rebuilt afterwards.
            if (paymentInstructionInformation4.DrctDbtTxInf != null && paymentInstructionInformation4.DrctDbtTxInf.Length > 0)
                direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>(paymentInstructionInformation4.DrctDbtTxInf);

            DirectDebitTransactionInformation9 newDirectDebitTransactionInformation9 = new DirectDebitTransactionInformation9();

            newDirectDebitTransactionInformation9.PmtId = new PaymentIdentification1();
            // The caller's identifier is prefixed with no separator. "DE", "A12" and "7" give
            // "DEA12:7". A null or empty prefix formats as nothing, giving the same "A12:7" as the
            // shorter overload.
            newDirectDebitTransactionInformation9.PmtId.EndToEndId = string.Format("{0}{1}:{2}", endToEndIdentifier, orderId, transactionId);

            newDirectDebitTransactionInformation9.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            newDirectDebitTransactionInformation9.InstdAmt.Ccy = "EUR";
            // The currency is fixed to EUR, and the amount is stored unchanged.
            newDirectDebitTransactionInformation9.InstdAmt.Value = amount;

            // The mandate block is built only for a non-empty mandate id. With an empty one, the
            // signature date is ignored.
            if (!string.IsNullOrEmpty(mandateId))
            {
                newDirectDebitTransactionInformation9.DrctDbtTx = new DirectDebitTransaction6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                // Unlike the shorter overload, this one always states explicitly that the mandate
                // is not amended.
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                // AmdmntInd is a bool value type. Without this Specified flag the false indicator
                // would be omitted from the XML.
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntIndSpecified = true;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
            }

            // Debtor Agent
            newDirectDebitTransactionInformation9.DbtrAgt = new BranchAndFinancialInstitutionIdentification4();
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
            // The debtor agent is identified by BIC only.
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId.BIC = debtorBic;

            // Debtor
            newDirectDebitTransactionInformation9.Dbtr = new PartyIdentification32();
            newDirectDebitTransactionInformation9.Dbtr.Nm = debtorAccountName;

            // Debtor Account
            newDirectDebitTransactionInformation9.DbtrAcct = new CashAccount16();
            newDirectDebitTransactionInformation9.DbtrAcct.Ccy = "EUR";
            newDirectDebitTransactionInformation9.DbtrAcct.Id = new AccountIdentification4Choice();
            // The debtor IBAN is stored as given in the account-identification choice.
            newDirectDebitTransactionInformation9.DbtrAcct.Id.Item = debtorAccountIban;

            // Payment sequence type
            paymentInstructionInformation4.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            // Sequence type is set for the whole instruction on each call. An out-of-range code
            // throws before this point and leaves the transaction list untouched.
            paymentInstructionInformation4.PmtTpInf.SeqTpSpecified = true;

            paymentInstructionInformation4.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            paymentInstructionInformation4.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            // The service level "SEPA" is rewritten on every add, replacing the earlier object.
            paymentInstructionInformation4.PmtTpInf.SvcLvl.Item = "SEPA";


            // Remittance information becomes one unstructured line, and only when non-empty.
            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                newDirectDebitTransactionInformation9.RmtInf = new RemittanceInformation5();
                newDirectDebitTransactionInformation9.RmtInf.Ustrd = new[] { remittanceInformation };
            }

            direct_debit_transactionInformation9.Add(newDirectDebitTransactionInformation9);

            // The rebuilt array replaces the old one, which completes the append.
            paymentInstructionInformation4.DrctDbtTxInf = direct_debit_transactionInformation9.ToArray();

            return true;
        }

        /// <summary>
        /// Forwards with all five former-mandate fields and the mandate id empty. The amendment
        /// overload then skips the mandate block and uses the plain "order:transaction" end-to-end
        /// id. The result is the same as the nine-argument AddTransaction.
        /// </summary>
        public bool AddTransaction2(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue)
        {
            return AddTransaction(paymentInstruction,
                transactionId, orderId, amount,
                debtorAccountName, debtorBic, debtorAccountIban, remittanceInformation,
                paymentTypeValue, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.Now);
        }


        /// <summary>
        /// Add transaction into payment instruction
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="transactionId">Identification of transaction</param>
        /// <param name="orderId">Identification of order</param>
        /// <param name="amount">Transaction amount</param>
        /// <param name="debtorAccountName">Debtor account name</param>
        /// <param name="debtorBic">Debtor BIC</param>
        /// <param name="debtorAccountIban">Debtor account IBAN</param>
        /// <param name="remittanceInformation">Information about mandate RUM first 4 characters, or empty</param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <param name="mandateId">Mandate identification </param>
        /// <param name="oldMandatId">Identification of old mandate</param> 
        /// <param name="oldNameOrga">Creditor name</param>
        /// <param name="oldIcs">Identification of creditor if no BIC see Appendix A</param>
        /// <param name="oldIbanDebitor">Debitor IBAN</param>
        /// <param name="oldBankDebitor">BIC of Debitor Bank</param>
        /// <param name="mandateSignature">Mandate signature date</param>
        /// <returns></returns>
        public bool AddTransaction(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue,
            string mandateId,string oldMandatId,string oldNameOrga,
            string oldIcs,string oldIbanDebitor,string oldBankDebitor,
            DateTime mandateSignature)
        {
            // A null instruction returns false before any cast. A wrong type throws
            // ArgumentException.
            if (paymentInstruction == null)
                return false;

            List<DirectDebitTransactionInformation9> direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>();

            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // Existing debits are copied so that the new one can be appended. A null or empty
            // array leaves the list empty.
            if (paymentInstructionInformation4.DrctDbtTxInf != null && paymentInstructionInformation4.DrctDbtTxInf.Length > 0)
                direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>(paymentInstructionInformation4.DrctDbtTxInf);

            DirectDebitTransactionInformation9 newDirectDebitTransactionInformation9 = new DirectDebitTransactionInformation9();

            newDirectDebitTransactionInformation9.PmtId = new PaymentIdentification1();
            // This overload uses the plain "orderId:transactionId" end-to-end id, with no prefix.
            newDirectDebitTransactionInformation9.PmtId.EndToEndId = string.Format("{0}:{1}", orderId, transactionId);

            newDirectDebitTransactionInformation9.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            newDirectDebitTransactionInformation9.InstdAmt.Ccy = "EUR";
            newDirectDebitTransactionInformation9.InstdAmt.Value = amount;

            // All amendment handling sits inside this block. With an empty mandate id, every
            // former-mandate argument is ignored, even non-empty ones.
            if (!string.IsNullOrEmpty(mandateId))
            {
                newDirectDebitTransactionInformation9.DrctDbtTx = new DirectDebitTransaction6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;

                // Amendment is flagged only if at least one former-mandate field is non-empty.
                // AmendmentInformationDetails6 is created only in that branch. The detail writes
                // below need it, and they run only when one of those fields is set.
                if (String.IsNullOrEmpty(oldMandatId)
                    && string.IsNullOrEmpty(oldNameOrga)
                    && string.IsNullOrEmpty(oldIcs)
                    && string.IsNullOrEmpty(oldIbanDebitor)
                    && string.IsNullOrEmpty(oldBankDebitor))
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                else
                {
                    // Any one non-empty former value is enough. Only oldBankDebitor given still
                    // flags an amendment and creates an empty details object.
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInd = true;
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls = new AmendmentInformationDetails6();
                }

                // The indicator is always serialized, whether it is true or false.
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntIndSpecified = true;
                
                // The original mandate id is copied only when given.
                if (!string.IsNullOrEmpty(oldMandatId))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlMndtId= oldMandatId;
                }
                // The original creditor scheme block is created if either the former scheme id or
                // the former name is present. With only a name, Id holds a Party6Choice whose Item
                // stays null.
                if (!string.IsNullOrEmpty(oldIcs)
                    || !string.IsNullOrEmpty(oldNameOrga))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification32();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id = new Party6Choice();
                    
                    if (!string.IsNullOrEmpty(oldIcs))
                    {
                        // This builds the same single-entry "SEPA" proprietary person
                        // identification that SetCreditorScheme uses for the current creditor.
                        PersonIdentification5 other = new PersonIdentification5();
                        other.Othr = new GenericPersonIdentification1[1];
                        other.Othr[0] = new GenericPersonIdentification1();
                        other.Othr[0].Id = oldIcs;
                        other.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
                        other.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
                        other.Othr[0].SchmeNm.Item = "SEPA";
                        newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id.Item = other;
                    }
                    if (!string.IsNullOrEmpty(oldNameOrga))
                    {
                        // The former creditor name sits on the same original scheme party as the
                        // former id.
                        newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Nm = oldNameOrga;
                    }
                }

                // Old IBAN without old bank: only the original debtor account is written, holding
                // the old IBAN.
                if (!string.IsNullOrEmpty(oldIbanDebitor)
                    && string.IsNullOrEmpty(oldBankDebitor))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct = new CashAccount16();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id = new AccountIdentification4Choice();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id.Item = oldIbanDebitor;
                }

                // Old IBAN and old bank both given: only the original debtor agent is written. Its
                // other identification is the fixed code "SMNDA", and the two parameters only
                // choose this branch. Old bank without old IBAN matches neither branch.
                if (!string.IsNullOrEmpty(oldIbanDebitor)
                    && !string.IsNullOrEmpty(oldBankDebitor))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt = new BranchAndFinancialInstitutionIdentification4();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr = new GenericFinancialIdentification1();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr.Id = "SMNDA";                    
                }
            }

            // Debtor Agent
            newDirectDebitTransactionInformation9.DbtrAgt = new BranchAndFinancialInstitutionIdentification4();
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId.BIC = debtorBic;

            // Debtor
            newDirectDebitTransactionInformation9.Dbtr = new PartyIdentification32();
            // The debtor name is set independently of any amendment data.
            newDirectDebitTransactionInformation9.Dbtr.Nm = debtorAccountName;

            // Debtor Account
            newDirectDebitTransactionInformation9.DbtrAcct = new CashAccount16();
            newDirectDebitTransactionInformation9.DbtrAcct.Ccy = "EUR";
            newDirectDebitTransactionInformation9.DbtrAcct.Id = new AccountIdentification4Choice();
            // The current debtor IBAN goes here. The former IBAN appears only in the amendment
            // details above.
            newDirectDebitTransactionInformation9.DbtrAcct.Id.Item = debtorAccountIban;

            // Payment sequence type
            paymentInstructionInformation4.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            // This overwrites the instruction-wide sequence type. An invalid code throws before
            // the list is written back.
            paymentInstructionInformation4.PmtTpInf.SeqTpSpecified = true;

            paymentInstructionInformation4.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            paymentInstructionInformation4.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            // The service-level object is recreated on every call, always with code "SEPA".
            paymentInstructionInformation4.PmtTpInf.SvcLvl.Item = "SEPA";


            // Remittance text is added as one unstructured line when non-empty.
            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                newDirectDebitTransactionInformation9.RmtInf = new RemittanceInformation5();
                newDirectDebitTransactionInformation9.RmtInf.Ustrd = new[] { remittanceInformation };
            }

            direct_debit_transactionInformation9.Add(newDirectDebitTransactionInformation9);

            // The new array, holding all earlier debits plus this one, replaces the instruction's
            // list.
            paymentInstructionInformation4.DrctDbtTxInf = direct_debit_transactionInformation9.ToArray();

            return true;
        }


        /// <summary>
        /// Add transaction into payment instruction with identifier
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="transactionId">Identification of transaction</param>
        /// <param name="orderId">Identification of order</param>
        /// <param name="amount">Transaction amount</param>
        /// <param name="debtorAccountName">Debtor account name</param>
        /// <param name="debtorBic">Debtor BIC</param>
        /// <param name="debtorAccountIban">Debtor account IBAN</param>
        /// <param name="remittanceInformation">Information about mandate RUM first 4 characters, or empty</param>
        /// <param name="paymentTypeValue">Payment (Sequence) type value
        ///     0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <param name="mandateId">Mandate identification </param>
        /// <param name="oldMandatId">Identification of old mandate</param> 
        /// <param name="oldNameOrga">Creditor name</param>
        /// <param name="oldIcs">Identification of creditor if no BIC see Appendix A</param>
        /// <param name="oldIbanDebitor">Debitor IBAN</param>
        /// <param name="oldBankDebitor">BIC of Debitor Bank</param>
        /// <param name="mandateSignature">Mandate signature date</param>
        /// <param name="endToEndIdentifier">Identification of debtor</param>
        /// <returns></returns>
        public bool AddTransaction(object paymentInstruction,
            string transactionId, string orderId, decimal amount,
            string debtorAccountName, string debtorBic, string debtorAccountIban, string remittanceInformation,
            int paymentTypeValue,
            string mandateId, string oldMandatId, string oldNameOrga,
            string oldIcs, string oldIbanDebitor, string oldBankDebitor,
            DateTime mandateSignature, string endToEndIdentifier)
        {
            // A null instruction returns false, and a wrong type throws ArgumentException. This
            // matches the other overloads.
            if (paymentInstruction == null)
                return false;

            List<DirectDebitTransactionInformation9> direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>();

            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // Earlier debits are carried over into the list before this one is appended.
            if (paymentInstructionInformation4.DrctDbtTxInf != null && paymentInstructionInformation4.DrctDbtTxInf.Length > 0)
                direct_debit_transactionInformation9 = new List<DirectDebitTransactionInformation9>(paymentInstructionInformation4.DrctDbtTxInf);

            DirectDebitTransactionInformation9 newDirectDebitTransactionInformation9 = new DirectDebitTransactionInformation9();

            newDirectDebitTransactionInformation9.PmtId = new PaymentIdentification1();
            // The prefix is glued to the order id without a separator. "DE", "A12" and "7" give
            // "DEA12:7".
            newDirectDebitTransactionInformation9.PmtId.EndToEndId = string.Format("{0}{1}:{2}", endToEndIdentifier, orderId, transactionId);

            newDirectDebitTransactionInformation9.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            newDirectDebitTransactionInformation9.InstdAmt.Ccy = "EUR";
            newDirectDebitTransactionInformation9.InstdAmt.Value = amount;

            // Mandate and amendment data are written only when a mandate id is present. The
            // amendment logic below is the same as in the overload without a prefix.
            if (!string.IsNullOrEmpty(mandateId))
            {
                newDirectDebitTransactionInformation9.DrctDbtTx = new DirectDebitTransaction6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation6();
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;

                // If all five former fields are empty, AmdmntInd is false and there are no
                // details. Otherwise it is true and an empty AmendmentInformationDetails6 is
                // created for the writes below.
                if (String.IsNullOrEmpty(oldMandatId)
                    && string.IsNullOrEmpty(oldNameOrga)
                    && string.IsNullOrEmpty(oldIcs)
                    && string.IsNullOrEmpty(oldIbanDebitor)
                    && string.IsNullOrEmpty(oldBankDebitor))
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                else
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInd = true;
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls = new AmendmentInformationDetails6();
                }

                // The indicator's Specified flag is always set, so the true or false value always
                // appears.
                newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntIndSpecified = true;
                
                if (!string.IsNullOrEmpty(oldMandatId))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlMndtId= oldMandatId;
                }
                // The original scheme party is created when either the former id or the former
                // name is present. A name alone leaves the Party6Choice item null.
                if (!string.IsNullOrEmpty(oldIcs)
                    || !string.IsNullOrEmpty(oldNameOrga))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification32();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id = new Party6Choice();
                    
                    if (!string.IsNullOrEmpty(oldIcs))
                    {
                        PersonIdentification5 other = new PersonIdentification5();
                        other.Othr = new GenericPersonIdentification1[1];
                        other.Othr[0] = new GenericPersonIdentification1();
                        other.Othr[0].Id = oldIcs;
                        other.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
                        other.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
                        other.Othr[0].SchmeNm.Item = "SEPA";
                        newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id.Item = other;
                    }
                    if (!string.IsNullOrEmpty(oldNameOrga))
                    {
                        newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Nm = oldNameOrga;
                    }
                }

                // With an old IBAN and no old bank, only the original debtor account is recorded.
                if (!string.IsNullOrEmpty(oldIbanDebitor)
                    && string.IsNullOrEmpty(oldBankDebitor))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct = new CashAccount16();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id = new AccountIdentification4Choice();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id.Item = oldIbanDebitor;
                }

                // When both the old IBAN and the old bank are present, only the original debtor
                // agent with the fixed other id "SMNDA" is written.
                if (!string.IsNullOrEmpty(oldIbanDebitor)
                    && !string.IsNullOrEmpty(oldBankDebitor))
                {
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt = new BranchAndFinancialInstitutionIdentification4();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr = new GenericFinancialIdentification1();
                    newDirectDebitTransactionInformation9.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr.Id = "SMNDA";                    
                }
            }

            // Debtor Agent
            newDirectDebitTransactionInformation9.DbtrAgt = new BranchAndFinancialInstitutionIdentification4();
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification7();
            // The current debtor agent BIC is always set, independently of the amendment branches.
            newDirectDebitTransactionInformation9.DbtrAgt.FinInstnId.BIC = debtorBic;

            // Debtor
            newDirectDebitTransactionInformation9.Dbtr = new PartyIdentification32();
            newDirectDebitTransactionInformation9.Dbtr.Nm = debtorAccountName;

            // Debtor Account
            newDirectDebitTransactionInformation9.DbtrAcct = new CashAccount16();
            newDirectDebitTransactionInformation9.DbtrAcct.Ccy = "EUR";
            newDirectDebitTransactionInformation9.DbtrAcct.Id = new AccountIdentification4Choice();
            newDirectDebitTransactionInformation9.DbtrAcct.Id.Item = debtorAccountIban;

            // Payment sequence type
            paymentInstructionInformation4.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            // The instruction-wide sequence type follows this call's code. A bad code throws
            // earlier and leaves the transaction list unchanged.
            paymentInstructionInformation4.PmtTpInf.SeqTpSpecified = true;

            paymentInstructionInformation4.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            paymentInstructionInformation4.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            // The service level is reset to code "SEPA" on every call.
            paymentInstructionInformation4.PmtTpInf.SvcLvl.Item = "SEPA";


            // One unstructured remittance line is added only for non-empty text.
            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                newDirectDebitTransactionInformation9.RmtInf = new RemittanceInformation5();
                newDirectDebitTransactionInformation9.RmtInf.Ustrd = new[] { remittanceInformation };
            }

            direct_debit_transactionInformation9.Add(newDirectDebitTransactionInformation9);

            // The rebuilt array replaces the previous one, so the append takes effect.
            paymentInstructionInformation4.DrctDbtTxInf = direct_debit_transactionInformation9.ToArray();

            return true;
        }



        /// <summary>
        /// Convert int to SequenceType1Code
        /// </summary>
        /// <param name="code">Sequence/payment type value
        /// 0 = FRST, 1 = RCUR, 2 = FNAL, 3 = OOFF</param>
        /// <returns></returns>
        private static SequenceType1Code GetSequenceTypeFromInt(int code)
        {
            // Maps the caller's integer to the schema code: 0 to FRST, 1 to RCUR, 2 to FNAL and 3
            // to OOFF. Any other value, negative ones included, throws ArgumentException. The
            // callers here call this before changing SeqTp.
            switch (code)
            {
                case 0: return SequenceType1Code.FRST;
                case 1: return SequenceType1Code.RCUR;
                case 2: return SequenceType1Code.FNAL;
                case 3: return SequenceType1Code.OOFF;
                default: throw new ArgumentException("Code inconnu");
            }
        }

        /// <summary>
        /// Set creditor - B2B version
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="bicOrBei">Bic or Bei</param>
        /// <returns></returns>
        public object SetCreditor(object paymentInstruction, string name, string bicOrBei)
        {
            // Throws ArgumentException for a null or wrong-typed instruction.
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // Only the creditor name is set, replacing any earlier creditor party. The scheme
            // identification is left for SetCreditorScheme.
            paymentInstructionInformation4.Cdtr = new PartyIdentification32();
            paymentInstructionInformation4.Cdtr.Nm = name;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Ajoute le schéma du créditeur - B2B Version
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="name">Creditor name</param>
        /// <param name="ics">identification du créditeur - B2B</param>
        /// <returns></returns>
        public object SetCreditorScheme(object paymentInstruction, string name, string ics)
        {
            // Throws ArgumentException before touching the instruction if the object is null or of
            // another type.
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // This replaces any existing scheme id, including one set by either
            // SetCreditorInformation method.
            paymentInstructionInformation4.CdtrSchmeId = new PartyIdentification32();
            paymentInstructionInformation4.CdtrSchmeId.Id = new Party6Choice();
            PersonIdentification5 other = new PersonIdentification5();
            other.Othr = new GenericPersonIdentification1[1];
            other.Othr[0] = new GenericPersonIdentification1();
            // The single Othr entry holds the caller's identifier, with the proprietary scheme
            // name "SEPA" set just below.
            other.Othr[0].Id = ics;
            other.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
            other.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
            other.Othr[0].SchmeNm.Item = "SEPA";
            paymentInstructionInformation4.CdtrSchmeId.Id.Item = other;

            return paymentInstructionInformation4;
        }

        /// <summary>
        /// Set ultimate creditor
        /// </summary>
        /// <param name="paymentInstruction"></param>
        /// <param name="ultimateCreditorName">Ultimate creditor name</param>
        /// <param name="ultimateCreditorIban">Ultimate creditor IBAN</param>
        /// <returns></returns>
        public object SetUltimateCreditor(object paymentInstruction, string ultimateCreditorName, string ultimateCreditorIban)
        {
            PaymentInstructionInformation4 paymentInstructionInformation4 = paymentInstruction as PaymentInstructionInformation4;
            if (paymentInstructionInformation4 == null)
                throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            // Replaces any earlier ultimate creditor. The name is set first, then the
            // identification.
            paymentInstructionInformation4.UltmtCdtr = new PartyIdentification32();
            paymentInstructionInformation4.UltmtCdtr.Nm = ultimateCreditorName;

            paymentInstructionInformation4.UltmtCdtr.Id = new Party6Choice();
            // The ultimate creditor is identified as an organisation with one generic "other"
            // entry. No scheme name is set on that entry.
            OrganisationIdentification4 organisationIdentification = new OrganisationIdentification4();
            organisationIdentification.Othr = new GenericOrganisationIdentification1[1];
            organisationIdentification.Othr[0] = new GenericOrganisationIdentification1();
            // The value passed as IBAN is stored as the organisation's other id, not as an
            // account.
            organisationIdentification.Othr[0].Id = ultimateCreditorIban;
            paymentInstructionInformation4.UltmtCdtr.Id.Item = organisationIdentification;
            return paymentInstructionInformation4;
        }
    }
}
