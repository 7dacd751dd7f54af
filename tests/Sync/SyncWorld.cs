/*
 * Builds a fresh test environment for the synchronisation tests and offers helpers to drive it.
 * The constructor reads the MySQL connection from NORVATRO_TEST_DB or a local default, then drops
 * and recreates norvatro_sync. It starts a NorverexServer on a free loopback port and finds
 * db/schema.sql by climbing from the test binaries' folder. It runs that schema and a seed whose
 * settings row carries this instance's port and credentials. Exec, Count and Scalar each open
 * their own connection. Manager and Send drive the transmission side, Sales and Sale fill the
 * server's data file, and Event opens a SOAP session on the same server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MySql.Data.MySqlClient;
using Norvatro.Norverex.BilletterieExterne;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;
using NorverexServices;
using Xunit;

namespace Norvatro.Tests.Sync
{
    /// <summary>
    /// Only names the xUnit collection "Sync" for test classes that join it with
    /// [Collection("Sync")]; it carries no fixture and no members.
    /// </summary>
    [CollectionDefinition("Sync")]
    public class SyncCollection
    {
    }

    /// <summary>
    /// One test's world: the database norvatro_sync created afresh from db/schema.sql with a show,
    /// a numbered performance (4 seats of one contingent and series), its prices, a subscription
    /// formula and the settings row pointing at the partner stand-in started on a free port.
    /// </summary>
    public class SyncWorld : IDisposable
    {
        /// <summary>
        /// The same login and password go both to the server and into the seeded settings row, so
        /// the manager's calls authenticate; UserKey "1" matches CLE_UTILISATEUR 1 of that row.
        /// </summary>
        public const string Login = "norvatro", Password = "secret", UserKey = "1";
        public readonly string ConnectionString;
        /// <summary>
        /// The empty temp file is created as the object is built, before the constructor body hands
        /// its path to the server; Sales overwrites it and Dispose deletes it.
        /// </summary>
        public readonly string SalesFile = Path.GetTempFileName();
        /// <summary>
        /// Manager's handlers append under lock(Logs), so code reading it while a manager may still
        /// be raising events should take the same lock.
        /// </summary>
        public readonly List<string> Logs = new List<string>();
        readonly NorverexServer server;
        readonly string baseUrl;

        public SyncWorld()
        {
            // A non-empty variable replaces the whole default connection string, not just some of
            // its keys.
            string env = Environment.GetEnvironmentVariable("NORVATRO_TEST_DB");
            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder(string.IsNullOrEmpty(env)
                ? "server=127.0.0.1;port=3306;uid=norvatro;pwd=norvatro" : env);
            // The connection opens without a database because norvatro_sync is dropped and may not
            // exist yet.
            csb.Database = "";
            using (MySqlConnection cnx = new MySqlConnection(csb.ConnectionString))
            {
                cnx.Open();
                // Every instance uses this one database name, so two worlds alive at once would
                // wipe each other's data; assembly-wide parallelization is off.
                new MySqlCommand("DROP DATABASE IF EXISTS norvatro_sync; CREATE DATABASE norvatro_sync CHARACTER SET utf8mb4", cnx).ExecuteNonQuery();
            }
            // From here on, ConnectionString points every helper at the freshly created database.
            csb.Database = "norvatro_sync";
            ConnectionString = csb.ConnectionString;

            // Binding port 0 makes the OS pick a free port; the probe is stopped at once so the
            // server can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new NorverexServer(port, Login, Password, SalesFile);
            baseUrl = "http://127.0.0.1:" + port;

            // The search climbs one parent per step; if no folder up to the root holds
            // db/schema.sql, dir becomes null and the loop throws NullReferenceException.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "db", "schema.sql"))) dir = dir.Parent;
            // The whole schema goes in as one command text of several statements, which the MySQL
            // client runs in sequence.
            Exec(File.ReadAllText(Path.Combine(dir.FullName, "db", "schema.sql")));
            // The URLs are built from this instance's port: the transmission URL uses the event
            // path and the retrieval URL the access-control path; CLE_CONTINGENT 1 is the
            // contingent of the four seats.
            Exec(@"
INSERT INTO SITE (UTILISE_COMPTECLIENT, LIBERE_HC, LIMITE_RAPATRIEMENT) VALUES (0, 0, 200);
INSERT INTO PARAM_NORVEREX (CLE_UTILISATEUR, USER_TRANSMISSION, PWD_TRANSMISSION, URL_TRANSMISSION, URL_RAPATRIEMENT, USER_RAPATRIEMENT, PWD_RAPATRIEMENT,
  CLE_CONTINGENT, CLE_CTG_INDIV, CLE_MODE_REGLEMENT, CLE_FILIEREVENTE_NORVEREX, NUM_BTOB, NUM_GROUPE, NUM_GUICHET, NUM_INDIVIDUEL)
  VALUES (1, @login, @pwd, @urlE, @urlAC, @login, @pwd, 1, 99, 1, 1, '900', '901', '902', '903');
INSERT INTO SPECTACLE (CLE_SPECTACLE, NOM_SPECTACLE, DESCRIPTIF_SPECTACLE, TVA_DEPART) VALUES (1, 'Concert', 'Un concert', 5.5);
INSERT INTO SALLE (CLE_SALLE, NOM_SALLE, ADRESSE_SALLE, CODE_POSTAL_SALLE, VILLE_SALLE, TYPE_SALLE) VALUES (1, 'Grande salle', '1 place du Theatre', '75001', 'Paris', 0);
INSERT INTO REPRESENTATION (CLE_REPRESENTATION, CLE_SPECTACLE, CLESALLE, LIBELLE_REPRESENTATION, DATE_REPRESENTATION, HEURE_REPRESENTATION, HEURE_FIN, STATUT_REPRESENTATION, VEL_DATE_DEBUT_VENTE, VEL_DATE_FIN_VENTE)
  VALUES (1, 1, 1, 'Concert du soir', '2030-03-01', '20:30', '22:30', 0, '2026-01-01 09:00', '2030-03-01 20:00');
INSERT INTO ETAGE (CLE_ETAGE, LIBELLE_ETAGE) VALUES (1, 'Parterre');
INSERT INTO SERIE (CLE_SERIE, LIBELLE_SERIE) VALUES (1, 'Serie 1');
INSERT INTO CONTINGENT (CLE_CONTINGENT, LIBELLE_CONTINGENT) VALUES (1, 'Partenaire');
INSERT INTO FILIERE_NORVEREX VALUES (1, 'Revendeurs');
INSERT INTO FILIERE_VENTE VALUES (1, 'Multi-revendeurs');
INSERT INTO GROUPE_TARIFAIRE VALUES (1, 'Tout public');
INSERT INTO CATEGORIE_TARIFAIRE VALUES (1, 'Plein tarif', 1, 1, 1, 1, 0), (2, 'Abonne', 2, 1, 1, 1, -1);
INSERT INTO TARIF_REPRESENTATION (CLE_TARIF_REPRESENTATION, CLE_REPRESENTATION, CLE_CAT_TARIF, CLE_SERIE, PRIX_EURO, DROIT_GARDE_EURO, INTERFACE, WEB)
  VALUES (1, 1, 1, 1, 20, 1, 1, 0), (2, 1, 2, 1, 15, 0, 1, 0);
INSERT INTO PLAN_PLACE (CLE_PLACE) VALUES (1), (2), (3), (4);
INSERT INTO PLACE_REPRESENTATION (CLE_PLACE, CLE_REPRESENTATION, CLE_ETAGE, NUM_PLACE, ZONE, CLE_SERIE, LIBELLE_SERIE, CLE_CONTINGENT, LIBELLE_CONTINGENT, STATUT_PLACE)
  VALUES (1, 1, 1, 'A-1', 'Z1', 1, 'Serie 1', 1, 'Partenaire', 0), (2, 1, 1, 'A-2', 'Z1', 1, 'Serie 1', 1, 'Partenaire', 0),
         (3, 1, 1, 'A-3', 'Z1', 1, 'Serie 1', 1, 'Partenaire', 0), (4, 1, 1, 'A-4', 'Z1', 1, 'Serie 1', 1, 'Partenaire', 0);
INSERT INTO MODERETRAIT (CLE, LIBELLE, STATUT_EDITE, CLE_NORVEREX) VALUES (1, 'E-billet', -1, 1);
INSERT INTO MODE_REGLEMENT (CLE_MODEREGLEMENT, LIBELLE_MODEREGLEMENT, VISIBLE_LISTE, CLE_NORVEREX, CLE_VEL_NORVEREX, TAUX_CONVERSION) VALUES (1, 'Carte', -1, 2, 2, 1);
INSERT INTO SYNCDATA VALUES (1, '2026-01-01 00:00:00');
INSERT INTO FORMULE_ABO VALUES (1, 'Abonnement', 0, 1, 1, 0);
INSERT INTO LIGNE_FORMULE_ABO VALUES (1, 1, 1);
INSERT INTO CHOIX_LIGNE_ABO_REP VALUES (1, 1);
INSERT INTO CHOIX_LIGNE_ABO_SERIE VALUES (1, 1);",
                "@login", Login, "@pwd", Password, "@urlE", baseUrl + NorverexServer.EventPath, "@urlAC", baseUrl + NorverexServer.AccessControlPath);
        }

        public void Exec(string sql, params object[] parameters)
        {
            using (MySqlConnection cnx = new MySqlConnection(ConnectionString))
            {
                cnx.Open();
                MySqlCommand cmd = new MySqlCommand(sql, cnx);
                for (int i = 0; i + 1 < parameters.Length; i += 2) cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The scalar goes through Convert.ToInt64, so a query returning no row gives 0, while an
        /// SQL NULL throws InvalidCastException.
        /// </summary>
        public long Count(string sql)
        {
            using (MySqlConnection cnx = new MySqlConnection(ConnectionString))
            {
                cnx.Open();
                return Convert.ToInt64(new MySqlCommand(sql, cnx).ExecuteScalar());
            }
        }

        /// <summary>
        /// Returns the first column of the first row unconverted: null when there is no row,
        /// DBNull.Value when the column is NULL.
        /// </summary>
        public object Scalar(string sql)
        {
            using (MySqlConnection cnx = new MySqlConnection(ConnectionString))
            {
                cnx.Open();
                return new MySqlCommand(sql, cnx).ExecuteScalar();
            }
        }

        /// <summary>A manager as the host creates it, its log events collected in Logs.</summary>
        public NorverexManager3A Manager()
        {
            NorverexManager3A m = new NorverexManager3A();
            // Each entry reads "Arg2: Arg1"; every manager built here writes to the same Logs
            // list.
            m.MyEventWithArgs += (s, e) => { lock (Logs) Logs.Add(e.Arg2 + ": " + e.Arg1); };
            return m;
        }

        /// <summary>Sends performance 1 of show 1, contingent 1 (the 4 seats).</summary>
        public bool Send()
        {
            NorverexManager3A m = Manager();
            m.InitTransmission(ConnectionString, 0, UserKey, false);
            m.AddParametreSeance("1", "1", "1");
            // The result is SendContingent's own success flag; the steps the send went through are
            // in Logs.
            return m.SendContingent();
        }

        /// <summary>Sale lines of the stand-in's data file, purchased an hour ago.</summary>
        public void Sales(params string[] lines)
        {
            // Local time, one hour back, in the yyyy-MM-dd HH:mm:ss form that replaces each "{at}"
            // placeholder.
            string at = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
            List<string> all = new List<string> { "user;7;1;MARTIN;Anne;anne@example.org;1 rue des Lilas;75001;Paris;1" };
            foreach (string l in lines) all.Add(l.Replace("{at}", at));
            // WriteAllLines overwrites the file, so each call replaces the previous sales rather
            // than adding to them.
            File.WriteAllLines(SalesFile, all);
        }

        /// <summary>A sale on performance 1: transaction, barcode and seat "A-n" at price 1 of contingent 1, series 1.</summary>
        public static string Sale(int transaction, string barcode, int seat, int distribution = 1)
        {
            // "{{at}}" is a format escape that leaves a literal "{at}" for Sales to fill in;
            // Sale(5, "B1", 2) gives "sale;5;1;{at};7;3;1;2;B1;1;A;2;1-1-1-1;2000".
            return string.Format("sale;{0};1;{{at}};7;3;{1};2;{2};1;A;{3};1-1-1-1;2000", transaction, distribution, barcode, seat);
        }

        public SOAPDENorverexEventService Event(out string session)
        {
            SOAPDENorverexEventService ws = new SOAPDENorverexEventService { Url = baseUrl + NorverexServer.EventPath };
            // The session value comes back through the out parameter for the caller's later calls
            // on the same client.
            session = ws.connect(Login, Password, null);
            return ws;
        }

        public void Dispose()
        {
            // The server stops before its data file is deleted; the database stays in place until
            // the next world's constructor drops it.
            server.Dispose();
            File.Delete(SalesFile);
        }
    }
}
