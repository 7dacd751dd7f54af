// SEPA verbs (parts 004/005): the COM classes, created and called through their COM interfaces.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Norvatro.Tools.Sepa.Com;

namespace Norvatro.Example
{
    static partial class Program
    {
        /// <summary>
        /// Each small verb checks only its operand count, creates the COM class, calls it once
        /// through its interface and prints the result.
        /// </summary>
        static int IbanCheck(string[] args)
        {
            if (args.Length < 2) return Usage();
            IIBANWrapper iban = new IBANWrapper();
            Console.WriteLine(iban.Check(args[1]));
            return 0;
        }

        static int IbanFromRib(string[] args)
        {
            if (args.Length < 3) return Usage();
            IIBANWrapper iban = new IBANWrapper();
            Console.WriteLine(iban.FromRIB(args[1], args[2]));
            return 0;
        }

        static int RibCheck(string[] args)
        {
            if (args.Length < 2) return Usage();
            IRIBWrapper rib = new RIBWrapper();
            Console.WriteLine(rib.Check(args[1]));
            return 0;
        }

        static int RibFromIban(string[] args)
        {
            if (args.Length < 2) return Usage();
            IRIBWrapper rib = new RIBWrapper();
            Console.WriteLine(rib.FromIBAN(args[1]));
            return 0;
        }

        static int Diacritics(string[] args)
        {
            if (args.Length < 2) return Usage();
            ISepaToolBoxWrapper toolBox = new SepaToolBoxWrapper();
            Console.WriteLine(toolBox.RemoveDiacritics(args[1]));
            return 0;
        }

        /// <summary>
        /// sepa REVISION OUTDIR CREDITOR BIC IBAN ICS TX... with TX = NAME,BIC,IBAN,MANDATE,SIGNED(yyyy-MM-dd),AMOUNT,SEQ
        /// (SEQ: 0 FRST, 1 RCUR, 2 FNAL, 3 OOFF, 4 RPRE). Prints the path of the file written.
        /// </summary>
        static int Sepa(string[] args)
        {
            // At least one transaction is required: the verb, six fixed operands, then TX items
            // from args[7] on.
            if (args.Length < 8) return Usage();
            int revision = int.Parse(args[1], CultureInfo.InvariantCulture);
            IDocumentHelper document = new SepaDocumentWrapper();
            // If the wrapper refuses the revision, the run stops with exit code 1 before any
            // header is added.
            if (!document.CreateDocumentHelper(revision))
            {
                Console.WriteLine("revision {0} refused", revision);
                return 1;
            }

            string folder = args[2], creditor = args[3], bic = args[4], iban = args[5], ics = args[6];
            // Each TX is split on commas into fields 0..6. Id numbers the transactions from 1 in
            // command-line order. Amount is parsed with the invariant culture, so "12.50" means
            // twelve and a half in any locale. A TX with too few fields throws when field 5 or 6
            // is read.
            var transactions = args.Skip(7).Select(tx => tx.Split(','))
                .Select((t, n) => new { T = t, Id = n + 1, Amount = decimal.Parse(t[5], CultureInfo.InvariantCulture) }).ToList();
            int count = transactions.Count;
            // The count and sum cover all transactions for the group header; for example, amounts
            // 10.00 and 2.50 give count 2 and sum 12.50, cast to double for the COM call.
            decimal sum = transactions.Sum(tx => tx.Amount);

            // The message id is NORVATRO plus local time to the second, so two runs in the same
            // second share it; the path printed at the end assumes the file is named after it.
            string messageId = "NORVATRO" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            document.AddGroupHeaderWithICS((double)sum, count, creditor, ics, messageId);
            // one instruction per sequence type, with its own count and sum (revision 2 holds the type on the instruction)
            foreach (var instruction in transactions.GroupBy(tx => tx.T[6]))
            {
                // Appending the SEQ text makes the instruction id unique per group within one
                // message.
                string instructionId = "PMT" + messageId + "-" + instruction.Key;
                document.AddInstruction(instructionId, instruction.Count(),
                    (double)instruction.Sum(tx => tx.Amount), DateTime.Today, creditor, bic, iban, ics, false);
                foreach (var tx in instruction)
                {
                    string[] t = tx.T;
                    DateTime signed = DateTime.ParseExact(t[4], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // Amount is parsed a second time, as double. The remittance text is Abonnement
                    // plus the mandate field, and SEQ goes to the wrapper as an int. A refusal
                    // ends the run with exit code 1 and nothing written.
                    if (!document.AddTransactionToInstruction(instructionId, tx.Id.ToString(CultureInfo.InvariantCulture), messageId,
                            double.Parse(t[5], CultureInfo.InvariantCulture), t[0], t[1], t[2], "Abonnement " + t[3],
                            int.Parse(t[6], CultureInfo.InvariantCulture), t[3], signed))
                    {
                        Console.WriteLine("transaction {0} refused", tx.Id);
                        return 1;
                    }
                }
            }
            // The document is written only after every transaction has been accepted.
            if (!document.WriteToDisk(folder))
            {
                Console.WriteLine("cannot write into {0}", folder);
                return 1;
            }
            Console.WriteLine(Path.Combine(folder, messageId + ".xml"));
            return 0;
        }
    }
}
