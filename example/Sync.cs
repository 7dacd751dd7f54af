// Partner sync verbs (002 NorverexManager3A): what the VB6 program does with the COM class — an Init*
// with the connection string, the database type (0 MySQL, 1 SQL Server) and the user key, then one
// job, printing the manager's log events as they come.
using System;
using Norvatro.Norverex.BilletterieExterne;

namespace Norvatro.Example
{
    static partial class Program
    {
        static NorverexManager3A NewNorverexManager()
        {
            NorverexManager3A manager = new NorverexManager3A();
            manager.MyEventWithArgs += (sender, e) => Console.WriteLine("[{0}] {1}", e.Arg2, e.Arg1);
            return manager;
        }

        static int NorverexUsage(string verb, string keys)
        {
            Console.Error.WriteLine("usage: example {0} CONNECTION_STRING DB_TYPE(0 MySQL, 1 SQL Server) USER_KEY {1}", verb, keys);
            return 2;
        }

        // norverex-check CNX TYPE USER
        static int NorverexCheck(string[] args)
        {
            if (args.Length < 4) return NorverexUsage(args[0], "");
            NorverexManager3A manager = NewNorverexManager();
            manager.InitManager(args[1], int.Parse(args[2]), args[3]);
            bool ok = manager.CheckWebServiceConnection(args[1], int.Parse(args[2]));
            Console.WriteLine(ok);
            return ok ? 0 : 1;
        }

        // norverex-send CNX TYPE USER SHOW PERFORMANCE CONTINGENT [SHOW PERFORMANCE CONTINGENT...]
        static int NorverexSend(string[] args)
        {
            if (args.Length < 7 || (args.Length - 4) % 3 != 0) return NorverexUsage(args[0], "SHOW PERFORMANCE CONTINGENT [...]");
            NorverexManager3A manager = NewNorverexManager();
            manager.InitTransmission(args[1], int.Parse(args[2]), args[3], false);
            for (int i = 4; i + 2 < args.Length; i += 3)
                manager.AddParametreSeance(args[i], args[i + 1], args[i + 2]);
            bool ok = manager.SendContingent();
            Console.WriteLine(ok);
            return ok ? 0 : 1;
        }

        // norverex-abo CNX TYPE USER SUBSCRIPTION PRICE_CATEGORY [PRICE_CATEGORY...]
        static int NorverexAbo(string[] args)
        {
            if (args.Length < 6) return NorverexUsage(args[0], "SUBSCRIPTION PRICE_CATEGORY [...]");
            NorverexManager3A manager = NewNorverexManager();
            manager.InitTransmission(args[1], int.Parse(args[2]), args[3], false);
            for (int i = 5; i < args.Length; i++)
                manager.AddParametreAbo(args[4], args[i]);
            bool ok = manager.SendAbonnement();
            Console.WriteLine(ok);
            return ok ? 0 : 1;
        }

        // norverex-receive CNX TYPE USER [MAX_ITEMS]
        static int NorverexReceive(string[] args)
        {
            if (args.Length < 4) return NorverexUsage(args[0], "[MAX_ITEMS]");
            NorverexManager3A manager = NewNorverexManager();
            manager.InitRapatriement(args[1], int.Parse(args[2]), args[3], true, false);
            manager.RapatrierVentesGlobal(args.Length > 4 ? int.Parse(args[4]) : 100);
            Console.WriteLine(manager.bRapatriementSucces);
            return manager.bRapatriementSucces ? 0 : 1;
        }

        // norverex-release CNX TYPE USER SHOW PERFORMANCE CONTINGENT [...]: a receive, then liberer
        // on the same manager (liberer refuses to run after a failed receive).
        static int NorverexRelease(string[] args)
        {
            if (args.Length < 7 || (args.Length - 4) % 3 != 0) return NorverexUsage(args[0], "SHOW PERFORMANCE CONTINGENT [...]");
            NorverexManager3A manager = NewNorverexManager();
            manager.InitRapatriement(args[1], int.Parse(args[2]), args[3], true, false);
            manager.RapatrierVentesGlobal(100);
            manager.InitLiberation(args[1], int.Parse(args[2]), args[3]);
            for (int i = 4; i + 2 < args.Length; i += 3)
                manager.AddParametreSeance(args[i], args[i + 1], args[i + 2]);
            bool ok = manager.liberer();
            Console.WriteLine(ok);
            return ok ? 0 : 1;
        }
    }
}
