// The host's part: what the VB6 box-office program does with the COM classes, one verb per job.
using System;

namespace Norvatro.Example
{
    static partial class Program
    {
        /// <summary>
        /// Dispatches on the verb in args[0]; the handlers return 0 on success, 1 when the job
        /// fails and 2 for bad usage.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length == 0) return Usage();
            // Any exception a handler throws, including operand parse errors, is printed in full
            // to stderr and turned into exit code 1.
            try
            {
                switch (args[0])
                {
                    case "iban-check": return IbanCheck(args);
                    case "iban-from-rib": return IbanFromRib(args);
                    case "rib-check": return RibCheck(args);
                    case "rib-from-iban": return RibFromIban(args);
                    case "diacritics": return Diacritics(args);
                    case "sepa": return Sepa(args);
                    case "xml2csv": return Xml2Csv(args);
                    case "tiles": return Tiles(args);
                    case "plan-show": return PlanShow(args);
                    case "plan-print": return PlanPrint(args);
                    case "plan-edit": return PlanEdit(args);
                    case "plan-check": return PlanCheck(args);
                    case "norverex-check": return NorverexCheck(args);
                    case "norverex-send": return NorverexSend(args);
                    case "norverex-abo": return NorverexAbo(args);
                    case "norverex-receive": return NorverexReceive(args);
                    case "norverex-release": return NorverexRelease(args);
                    // An unknown verb falls through to the usage message and exit code 2.
                    default: return Usage();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
        }

        /// <summary>
        /// Used by the verbs that only check the operand count; exit code 2 keeps usage errors
        /// apart from failed jobs.
        /// </summary>
        static int Usage()
        {
            Console.Error.WriteLine("usage: example VERB ARGS...  (see README.md)");
            return 2;
        }
    }
}
