/*
 * Builds and fills an ISO 20022 pain.008.001.04 direct debit payment instruction
 * (PaymentInstruction10) behind an interface that passes it around as a plain object. A caller
 * first gets the instruction from GetPaymentInstruction, then hands that same object to the Set...
 * methods to attach creditor, scheme, account and agent data, and to the AddTransaction overloads
 * to append debit lines. Each method casts the object back and mutates it in place, so all state
 * lives in the instruction itself. Every AddTransaction overload follows one shape: copy the
 * existing transaction array into a list, build one DirectDebitTransactionInformation13, and write
 * the list back as a new array. The overloads differ in whether the end-to-end ID gets a prefix
 * and whether mandate amendment details are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvatro.Tools.Sepa.Pain00800104.Helpers
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of instructions; every call works only
    /// on the PaymentInstruction10 passed to it.
    /// </summary>
    public class PaymentInstructionHelper : IPaymentInstructionHelper
    {
        #region IPaymentInstructionHelper Members

        /// <summary>
        /// Creates the instruction header: priority NORM, local instrument B2B or CORE, method DD,
        /// and the given ID, count, control sum and collection date. NbOfTxs and CtrlSum are stored
        /// exactly as passed and are never recomputed when transactions are added later. The caller
        /// must therefore pass values that match the debits it will add, e.g. 3 and 150.00 for
        /// three debits of 50.00.
        /// </summary>
        public object GetPaymentInstruction(string id, int numberOfTransactions, decimal controlSum, System.DateTime requestCollectionDate, bool isB2B)
        {
            PaymentInstruction10 p = new PaymentInstruction10();
            p.PmtTpInf = new PaymentTypeInformation24();
            p.PmtTpInf.InstrPrty = Priority2Code.NORM;
            // By the XmlSerializer ...Specified convention, InstrPrty is written only while this
            // flag is true, so leaving it false would drop the priority from the output.
            p.PmtTpInf.InstrPrtySpecified = true;
            p.PmtTpInf.LclInstrm = new LocalInstrument2Choice();
            // ItemElementName picks which element name the Item string is written under; Cd makes
            // the B2B or CORE text go out as a code rather than a proprietary value.
            p.PmtTpInf.LclInstrm.ItemElementName = ItemChoiceType5.Cd;
            p.PmtTpInf.LclInstrm.Item = isB2B ? "B2B" : "CORE";
            p.PmtInfId = id;
            p.PmtMtd = PaymentMethod2Code.DD;
            p.NbOfTxs = numberOfTransactions.ToString();
            p.CtrlSum = controlSum;
            p.ReqdColltnDt = requestCollectionDate;
            // The same instance is returned as object, and it must be passed to every later call,
            // since each of those casts it back to PaymentInstruction10.
            return p;
        }

        /// <summary>
        /// Sets both the creditor party and the creditor scheme ID to the same name, with bicOrBei
        /// placed in AnyBIC of an organisation identification. Two separate
        /// OrganisationIdentification8 objects are built, so the two parties share no object. A
        /// later SetCreditor or SetCreditorScheme call replaces the matching part, because every
        /// setter assigns a fresh party.
        /// </summary>
        public object SetCreditorInformationAsOrganizationWithBicOrBei(
            object paymentInstruction,
            string name,
            string bicOrBei)
        {
            // The as cast turns both null and any other type into an ArgumentException rather than
            // an InvalidCastException or a NullReferenceException.
            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");
            p.Cdtr = new PartyIdentification43();
            p.Cdtr.Nm = name;
            p.Cdtr.Id = new Party11Choice();
            OrganisationIdentification8 o = new OrganisationIdentification8();
            o.AnyBIC = bicOrBei;
            p.Cdtr.Id.Item = o;

            p.CdtrSchmeId = new PartyIdentification43();
            p.CdtrSchmeId.Nm = name;
            p.CdtrSchmeId.Id = new Party11Choice();
            OrganisationIdentification8 o2 = new OrganisationIdentification8();
            o2.AnyBIC = bicOrBei;
            p.CdtrSchmeId.Id.Item = o2;

            return p;
        }

        public object SetCreditorInformationAsOrganizationWithOtherIdAndBicOrBei(
            object paymentInstruction,
            string name,
            string bicOrBei,
            string id)
        {
            throw new NotImplementedException("Pas Implémenté");
        }

        /// <summary>
        /// Replaces CdtrAcct with a new account whose identification choice item is the IBAN
        /// string; no currency is set on it.
        /// </summary>
        public object SetCreditorAccount(
            object paymentInstruction,
            string name,
            string iban)
        {
            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            CashAccount24 a = new CashAccount24();
            a.Id = new AccountIdentification4Choice();
            a.Id.Item = iban;
            p.CdtrAcct = a;
            return p;
        }

        /// <summary>
        /// Replaces any earlier creditor agent with a new financial institution that carries both
        /// the given name and the BIC.
        /// </summary>
        public object SetCreditorAgent(
            object paymentInstruction,
            string name,
            string bic)
        {

            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            BranchAndFinancialInstitutionIdentification5 c = new BranchAndFinancialInstitutionIdentification5();
            c.FinInstnId = new FinancialInstitutionIdentification8();
            c.FinInstnId.Nm = name;
            c.FinInstnId.BICFI = bic;
            p.CdtrAgt = c;
            return p;
        }

        /// <summary>
        /// Shortest overload. It delegates with an empty mandate ID, so the mandate check fails and
        /// the transaction is built with no DrctDbtTx block.
        /// </summary>
        public bool AddTransaction(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue)
        {
            return AddTransaction(paymentInstruction, transactionId, orderId, amount, debtorAccountName, debtorBic, debtorAccountIban, remittanceInformation, paymentTypeValue, string.Empty, DateTime.Now);
        }

        /// <summary>
        /// Appends one debit line with no end-to-end prefix. It returns false only when
        /// paymentInstruction is null; an object of any other type throws ArgumentException, and
        /// every call that completes returns true.
        /// </summary>
        public bool AddTransaction(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue,
            string mandateId,
            DateTime mandateSignature)
        {
            // The list starts empty and is replaced by a copy of the current array when one
            // exists, so the first call on a fresh instruction works even though DrctDbtTxInf is
            // still null.
            List<DirectDebitTransactionInformation13> lst = new List<DirectDebitTransactionInformation13>();
            // The null check comes before the cast, so a null instruction yields false here
            // instead of the ArgumentException that the Set... methods raise.
            if (paymentInstruction == null) return false;

            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            if (p.DrctDbtTxInf != null && p.DrctDbtTxInf.Length > 0)
                lst = new List<DirectDebitTransactionInformation13>(p.DrctDbtTxInf);

            DirectDebitTransactionInformation13 d = new DirectDebitTransactionInformation13();
            d.PmtId = new PaymentIdentification1();
            // Joins orderId and transactionId with an underscore, e.g. orderId "A12" and
            // transactionId "7" give "A12_7"; nothing here checks length or uniqueness.
            d.PmtId.EndToEndId = string.Format("{0}_{1}", orderId, transactionId);

            d.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            // Currency is always EUR for both the instructed amount and the debtor account, and
            // the amount is stored as given, with no sign or range check.
            d.InstdAmt.Ccy = "EUR";
            d.InstdAmt.Value = amount;

            // The mandate block is built only for a non-empty mandate ID. With null or an empty
            // string, the transaction carries no DrctDbtTx and mandateSignature is not read.
            if (!string.IsNullOrEmpty(mandateId))
            {
                d.DrctDbtTx = new DirectDebitTransaction7();
                d.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation8();
                d.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                // Raising this Specified flag is what makes the signature date appear in the
                // serialized mandate.
                d.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
            }
            // Debtor agent, party and account are filled the same way whether or not a mandate is
            // present.
            d.DbtrAgt = new BranchAndFinancialInstitutionIdentification5();
            d.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
            d.DbtrAgt.FinInstnId.BICFI = debtorBic;

            d.Dbtr = new PartyIdentification43();
            d.Dbtr.Nm = debtorAccountName;
            d.DbtrAcct = new CashAccount24();
            d.DbtrAcct.Ccy = "EUR";
            d.DbtrAcct.Id = new AccountIdentification4Choice();
            d.DbtrAcct.Id.Item = debtorAccountIban;

            d.PmtTpInf = new PaymentTypeInformation24();
            // Any payment type outside the accepted range throws here, before the list is written
            // back, so a failed call leaves the instruction's transactions unchanged.
            d.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            d.PmtTpInf.SeqTpSpecified = true;
            d.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            d.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            // Service level is always the code SEPA, selected through ItemElementName Cd in the
            // same way as the local instrument.
            d.PmtTpInf.SvcLvl.Item = "SEPA";

            // Remittance text becomes a single unstructured line only when it is non-empty; it is
            // neither split nor shortened.
            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                d.RmtInf = new RemittanceInformation7();
                d.RmtInf.Ustrd = new string[] { remittanceInformation };
            }
            // Writes back a new array with the new line last, so transactions keep the order of
            // the calls; each call copies the whole existing array.
            lst.Add(d);
            p.DrctDbtTxInf = lst.ToArray();

            return true;
        }

        /// <summary>
        /// Same as the overload above, except that the end-to-end ID gets a prefix and the
        /// amendment indicator is set explicitly when a mandate is present.
        /// </summary>
        public bool AddTransaction(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue,
            string mandateId,
            DateTime mandateSignature,
            string endToEndIdentifier)
        {
            List<DirectDebitTransactionInformation13> lst = new List<DirectDebitTransactionInformation13>();
            if (paymentInstruction == null) return false;

            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            if (p.DrctDbtTxInf != null && p.DrctDbtTxInf.Length > 0)
                lst = new List<DirectDebitTransactionInformation13>(p.DrctDbtTxInf);

            DirectDebitTransactionInformation13 d = new DirectDebitTransactionInformation13();
            d.PmtId = new PaymentIdentification1();
            // The prefix sits directly before orderId with no separator, e.g. prefix "X-", orderId
            // "A12" and transactionId "7" give "X-A12_7"; a null prefix formats as empty text.
            d.PmtId.EndToEndId = string.Format("{0}{1}_{2}", endToEndIdentifier, orderId, transactionId);

            d.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            d.InstdAmt.Ccy = "EUR";
            d.InstdAmt.Value = amount;

            if (!string.IsNullOrEmpty(mandateId))
            {
                d.DrctDbtTx = new DirectDebitTransaction7();
                d.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation8();
                d.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                // The indicator is stated as false here, marking the mandate as unamended, whereas
                // the eleven-argument overload leaves it at its default.
                d.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
            }
            d.DbtrAgt = new BranchAndFinancialInstitutionIdentification5();
            d.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
            d.DbtrAgt.FinInstnId.BICFI = debtorBic;

            d.Dbtr = new PartyIdentification43();
            d.Dbtr.Nm = debtorAccountName;
            d.DbtrAcct = new CashAccount24();
            d.DbtrAcct.Ccy = "EUR";
            d.DbtrAcct.Id = new AccountIdentification4Choice();
            d.DbtrAcct.Id.Item = debtorAccountIban;

            d.PmtTpInf = new PaymentTypeInformation24();
            d.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            d.PmtTpInf.SeqTpSpecified = true;
            d.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            d.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            d.PmtTpInf.SvcLvl.Item = "SEPA";

            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                d.RmtInf = new RemittanceInformation7();
                d.RmtInf.Ustrd = new string[] { remittanceInformation };
            }
            lst.Add(d);
            p.DrctDbtTxInf = lst.ToArray();

            return true;
        }

        /// <summary>
        /// Calls the amendment-aware overload with the mandate ID and all old values empty. The
        /// result therefore matches the shortest AddTransaction: no mandate block and no amendment
        /// details.
        /// </summary>
        public bool AddTransaction2(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue)
        {
            return AddTransaction(paymentInstruction, transactionId, orderId, amount, debtorAccountName, debtorBic, debtorAccountIban, remittanceInformation, paymentTypeValue, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.Now);
        }

        /// <summary>
        /// Appends a debit line and, when a mandate ID is given, records amendment details from the
        /// old... values. Any non-empty old value sets AmdmntInd to true, and only the matching
        /// parts of AmdmntInfDtls are filled. The old values are read only inside the mandate
        /// block, so they have no effect when mandateId is empty.
        /// </summary>
        public bool AddTransaction(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue,
            string mandateId,
            string oldMandatId,
            string oldNameOrga,
            string oldIcs,
            string oldIbanDebitor,
            string oldBankDebitor,
            DateTime mandateSignature)
        {
            List<DirectDebitTransactionInformation13> lst = new List<DirectDebitTransactionInformation13>();
            if (paymentInstruction == null) return false;

            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            if (p.DrctDbtTxInf != null && p.DrctDbtTxInf.Length > 0)
                lst = new List<DirectDebitTransactionInformation13>(p.DrctDbtTxInf);

            DirectDebitTransactionInformation13 d = new DirectDebitTransactionInformation13();
            d.PmtId = new PaymentIdentification1();
            d.PmtId.EndToEndId = string.Format("{0}_{1}", orderId, transactionId);

            d.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            d.InstdAmt.Ccy = "EUR";
            d.InstdAmt.Value = amount;

            if (!string.IsNullOrEmpty(mandateId))
            {
                d.DrctDbtTx = new DirectDebitTransaction7();
                d.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation8();
                d.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
                // When all five old values are empty, the mandate counts as unamended. Any single
                // non-empty value, e.g. just oldIcs, marks it amended and creates the details
                // object.
                if (string.IsNullOrEmpty(oldMandatId) &&
                    string.IsNullOrEmpty(oldNameOrga) &&
                    string.IsNullOrEmpty(oldIcs) &&
                    string.IsNullOrEmpty(oldIbanDebitor) &&
                    string.IsNullOrEmpty(oldBankDebitor))
                    d.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                else
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInd = true;
                    // Each block below runs only when its own old value is non-empty, and that can
                    // happen only after this branch has run. AmdmntInfDtls is therefore never null
                    // where the blocks use it.
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls = new AmendmentInformationDetails8();
                }
                if (!string.IsNullOrEmpty(oldMandatId))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlMndtId = oldMandatId;
                }
                if (!string.IsNullOrEmpty(oldIcs))
                {
                    // Builds the original creditor scheme ID the same way SetCreditorScheme does:
                    // a person identification whose single Othr entry holds the ICS with the
                    // proprietary scheme name SEPA.
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification43();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id = new Party11Choice();
                    PersonIdentification5 i = new PersonIdentification5();
                    i.Othr = new GenericPersonIdentification1[] { new GenericPersonIdentification1() };
                    i.Othr[0].Id = oldIcs;
                    i.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
                    i.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
                    i.Othr[0].SchmeNm.Item = "SEPA";
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id.Item = i;
                }
                // This block must stay after the ICS block, which always creates a new party. In
                // this order, oldIcs and oldNameOrga together end up on one OrgnlCdtrSchmeId
                // carrying both Id and Nm, whereas the reverse order would lose the name.
                if (!string.IsNullOrEmpty(oldNameOrga))
                {
                    if (d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId == null)
                        d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification43();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Nm = oldNameOrga;
                }
                // The old debtor account carries only the IBAN, with no currency, unlike the
                // current debtor account.
                if (!string.IsNullOrEmpty(oldIbanDebitor))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct = new CashAccount24();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id = new AccountIdentification4Choice();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id.Item = oldIbanDebitor;
                }
                // The original debtor agent is added only when both the old IBAN and the old bank
                // are non-empty. Its Othr.Id is the fixed text SMNDA; oldBankDebitor is not copied
                // into it and serves only as part of this condition.
                if (!string.IsNullOrEmpty(oldIbanDebitor) && !string.IsNullOrEmpty(oldBankDebitor))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt = new BranchAndFinancialInstitutionIdentification5();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr = new GenericFinancialIdentification1();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr.Id = "SMNDA";
                }
            }

            // These fields are filled identically in every AddTransaction overload, independent of
            // the amendment branch above.
            d.DbtrAgt = new BranchAndFinancialInstitutionIdentification5();
            d.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
            d.DbtrAgt.FinInstnId.BICFI = debtorBic;

            d.Dbtr = new PartyIdentification43();
            d.Dbtr.Nm = debtorAccountName;
            d.DbtrAcct = new CashAccount24();
            d.DbtrAcct.Ccy = "EUR";
            d.DbtrAcct.Id = new AccountIdentification4Choice();
            d.DbtrAcct.Id.Item = debtorAccountIban;

            d.PmtTpInf = new PaymentTypeInformation24();
            d.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            d.PmtTpInf.SeqTpSpecified = true;
            d.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            d.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            d.PmtTpInf.SvcLvl.Item = "SEPA";

            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                d.RmtInf = new RemittanceInformation7();
                d.RmtInf.Ustrd = new string[] { remittanceInformation };
            }
            lst.Add(d);
            p.DrctDbtTxInf = lst.ToArray();

            return true;
        }

        /// <summary>
        /// Same as the overload above, but the end-to-end ID is prefixed with endToEndIdentifier,
        /// as in the twelve-argument overload.
        /// </summary>
        public bool AddTransaction(
            object paymentInstruction,
            string transactionId,
            string orderId,
            decimal amount,
            string debtorAccountName,
            string debtorBic,
            string debtorAccountIban,
            string remittanceInformation,
            int paymentTypeValue,
            string mandateId,
            string oldMandatId,
            string oldNameOrga,
            string oldIcs,
            string oldIbanDebitor,
            string oldBankDebitor,
            DateTime mandateSignature,
            string endToEndIdentifier)
        {
            List<DirectDebitTransactionInformation13> lst = new List<DirectDebitTransactionInformation13>();
            if (paymentInstruction == null) return false;

            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            if (p.DrctDbtTxInf != null && p.DrctDbtTxInf.Length > 0)
                lst = new List<DirectDebitTransactionInformation13>(p.DrctDbtTxInf);

            DirectDebitTransactionInformation13 d = new DirectDebitTransactionInformation13();
            d.PmtId = new PaymentIdentification1();
            // The ID is prefix, orderId, an underscore, then transactionId, e.g. "P", "9" and "1"
            // give "P9_1".
            d.PmtId.EndToEndId = string.Format("{0}{1}_{2}", endToEndIdentifier, orderId, transactionId);

            d.InstdAmt = new ActiveOrHistoricCurrencyAndAmount();
            d.InstdAmt.Ccy = "EUR";
            d.InstdAmt.Value = amount;

            if (!string.IsNullOrEmpty(mandateId))
            {
                d.DrctDbtTx = new DirectDebitTransaction7();
                d.DrctDbtTx.MndtRltdInf = new MandateRelatedInformation8();
                d.DrctDbtTx.MndtRltdInf.MndtId = mandateId;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntr = mandateSignature;
                d.DrctDbtTx.MndtRltdInf.DtOfSgntrSpecified = true;
                if (string.IsNullOrEmpty(oldMandatId) &&
                    string.IsNullOrEmpty(oldNameOrga) &&
                    string.IsNullOrEmpty(oldIcs) &&
                    string.IsNullOrEmpty(oldIbanDebitor) &&
                    string.IsNullOrEmpty(oldBankDebitor))
                    d.DrctDbtTx.MndtRltdInf.AmdmntInd = false;
                else
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInd = true;
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls = new AmendmentInformationDetails8();
                }
                if (!string.IsNullOrEmpty(oldMandatId))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlMndtId = oldMandatId;
                }
                if (!string.IsNullOrEmpty(oldIcs))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification43();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id = new Party11Choice();
                    PersonIdentification5 i = new PersonIdentification5();
                    i.Othr = new GenericPersonIdentification1[] { new GenericPersonIdentification1() };
                    i.Othr[0].Id = oldIcs;
                    i.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
                    i.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
                    i.Othr[0].SchmeNm.Item = "SEPA";
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Id.Item = i;
                }
                if (!string.IsNullOrEmpty(oldNameOrga))
                {
                    if (d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId == null)
                        d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId = new PartyIdentification43();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlCdtrSchmeId.Nm = oldNameOrga;
                }
                if (!string.IsNullOrEmpty(oldIbanDebitor))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct = new CashAccount24();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id = new AccountIdentification4Choice();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAcct.Id.Item = oldIbanDebitor;
                }
                if (!string.IsNullOrEmpty(oldIbanDebitor) && !string.IsNullOrEmpty(oldBankDebitor))
                {
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt = new BranchAndFinancialInstitutionIdentification5();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr = new GenericFinancialIdentification1();
                    d.DrctDbtTx.MndtRltdInf.AmdmntInfDtls.OrgnlDbtrAgt.FinInstnId.Othr.Id = "SMNDA";
                }
            }

            d.DbtrAgt = new BranchAndFinancialInstitutionIdentification5();
            d.DbtrAgt.FinInstnId = new FinancialInstitutionIdentification8();
            d.DbtrAgt.FinInstnId.BICFI = debtorBic;

            d.Dbtr = new PartyIdentification43();
            d.Dbtr.Nm = debtorAccountName;
            d.DbtrAcct = new CashAccount24();
            d.DbtrAcct.Ccy = "EUR";
            d.DbtrAcct.Id = new AccountIdentification4Choice();
            d.DbtrAcct.Id.Item = debtorAccountIban;

            d.PmtTpInf = new PaymentTypeInformation24();
            d.PmtTpInf.SeqTp = GetSequenceTypeFromInt(paymentTypeValue);
            d.PmtTpInf.SeqTpSpecified = true;
            d.PmtTpInf.SvcLvl = new ServiceLevel8Choice();
            d.PmtTpInf.SvcLvl.ItemElementName = ItemChoiceType4.Cd;
            d.PmtTpInf.SvcLvl.Item = "SEPA";

            if (!string.IsNullOrEmpty(remittanceInformation))
            {
                d.RmtInf = new RemittanceInformation7();
                d.RmtInf.Ustrd = new string[] { remittanceInformation };
            }
            lst.Add(d);
            p.DrctDbtTxInf = lst.ToArray();

            return true;
        }

        /// <summary>
        /// Converts the caller's integer payment type into the sequence code. Only 0 through 4 are
        /// accepted; e.g. 5 or -1 throws ArgumentException, which every AddTransaction overload
        /// lets reach its caller.
        /// </summary>
        private static SequenceType3Code GetSequenceTypeFromInt(int code)
        {
            switch (code)
            {
                case 0:
                    return SequenceType3Code.FRST;
                case 1:
                    return SequenceType3Code.RCUR;
                case 2:
                    return SequenceType3Code.FNAL;
                case 3:
                    return SequenceType3Code.OOFF;
                case 4:
                    return SequenceType3Code.RPRE;
                default:
                    throw new ArgumentException("Code inconnu");
            }
        }

        /// <summary>
        /// Sets only the creditor party and leaves CdtrSchmeId as it was. The name and bicOrBei go
        /// into a new organisation identification that replaces any earlier creditor.
        /// </summary>
        public object SetCreditor(
        object paymentInstruction,
        string name,
        string bicOrBei)
        {
            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");
            p.Cdtr = new PartyIdentification43();
            p.Cdtr.Nm = name;
            p.Cdtr.Id = new Party11Choice();
            OrganisationIdentification8 o = new OrganisationIdentification8();
            o.AnyBIC = bicOrBei;
            p.Cdtr.Id.Item = o;

            return p;
        }

        /// <summary>
        /// Sets only the creditor scheme ID: the name plus the ICS in a one-element person Othr
        /// list with the proprietary scheme name SEPA. It replaces whatever
        /// SetCreditorInformationAsOrganizationWithBicOrBei stored there, so when both are used the
        /// later call decides the scheme ID.
        /// </summary>
        public object SetCreditorScheme(
            object paymentInstruction,
            string name,
            string ics)
        {
            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstruction10");

            p.CdtrSchmeId = new PartyIdentification43();
            p.CdtrSchmeId.Nm = name;
            p.CdtrSchmeId.Id = new Party11Choice();
            PersonIdentification5 i = new PersonIdentification5();
            i.Othr = new GenericPersonIdentification1[] { new GenericPersonIdentification1() };
            i.Othr[0].Id = ics;
            i.Othr[0].SchmeNm = new PersonIdentificationSchemeName1Choice();
            i.Othr[0].SchmeNm.ItemElementName = ItemChoiceType1.Prtry;
            i.Othr[0].SchmeNm.Item = "SEPA";
            p.CdtrSchmeId.Id.Item = i;

            return p;
        }

        /// <summary>
        /// Sets the ultimate creditor as an organisation whose single Othr entry holds the
        /// ultimateCreditorIban string as its Id, with no scheme name; any earlier ultimate
        /// creditor is replaced.
        /// </summary>
        public object SetUltimateCreditor(
            object paymentInstruction,
            string ultimateCreditorName,
            string ultimateCreditorIban)
        {
            PaymentInstruction10 p = paymentInstruction as PaymentInstruction10;
            if (p == null) throw new ArgumentException("paymentInstruction n'est pas du type PaymentInstructionInformation4");

            p.UltmtCdtr = new PartyIdentification43();
            p.UltmtCdtr.Nm = ultimateCreditorName;
            p.UltmtCdtr.Id = new Party11Choice();
            OrganisationIdentification8 o2 = new OrganisationIdentification8();
            o2.Othr = new GenericOrganisationIdentification1[] { new GenericOrganisationIdentification1() };
            o2.Othr[0].Id = ultimateCreditorIban;
            p.UltmtCdtr.Id.Item = o2;

            return p;
        }
        #endregion
    }
}
