/*
 * Gives every DataProvider test class one MySQL database, dropped and recreated when the fixture
 * is built and then filled from the schema script. It also provides helpers that run raw SQL on
 * short-lived connections. xUnit creates the fixture once for the collection declared at the end
 * of the file and hands it to each class in that collection. Rows seeded by one test therefore
 * stay visible to the next, and tests depend on fresh generated keys rather than on an empty
 * database. CreerSeance chains the inserts for a show, its performance, tariff and seats, and
 * returns their keys in a Seance.
 */
using System;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// Creates the database norvatro_data (or the one of NORVATRO_TEST_DB) afresh and loads
    /// db/schema.sql into it; helpers to seed rows.
    /// </summary>
    public class DataProviderFixture
    {
        public string ConnectionString { get; private set; }

        public DataProviderFixture()
        {
            string env = Environment.GetEnvironmentVariable("NORVATRO_TEST_DB");
            // NORVATRO_TEST_DB, when set, replaces the whole default connection string, database
            // name included.
            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder(string.IsNullOrEmpty(env)
                ? "server=127.0.0.1;port=3306;uid=norvatro;pwd=norvatro;database=norvatro_data" : env);
            string database = csb.Database;
            // The database name is cleared before connecting because the database may not exist
            // yet. It is put back afterwards so that every later connection targets it.
            csb.Database = "";
            using (MySqlConnection cnx = new MySqlConnection(csb.ConnectionString))
            {
                cnx.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + database + "`; CREATE DATABASE `" + database + "` CHARACTER SET utf8mb4", cnx).ExecuteNonQuery();
            }
            csb.Database = database;
            ConnectionString = csb.ConnectionString;
            // The whole schema script goes through Exec as a single command text.
            Exec(File.ReadAllText(SchemaPath()));
        }

        private static string SchemaPath()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binary's folder until a parent holds db/schema.sql, so the
            // script is found whatever the build output depth. Reaching the filesystem root throws
            // FileNotFoundException.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "db", "schema.sql")))
                dir = dir.Parent;
            if (dir == null) throw new FileNotFoundException("db/schema.sql");
            return Path.Combine(dir.FullName, "db", "schema.sql");
        }

        public void Exec(string sql)
        {
            // Each call opens and disposes its own connection, so no session state carries over
            // from one call to the next.
            using (MySqlConnection cnx = new MySqlConnection(ConnectionString))
            {
                cnx.Open();
                new MySqlCommand(sql, cnx).ExecuteNonQuery();
            }
        }

        public object Scalar(string sql)
        {
            using (MySqlConnection cnx = new MySqlConnection(ConnectionString))
            {
                cnx.Open();
                return new MySqlCommand(sql, cnx).ExecuteScalar();
            }
        }

        /// <summary>Runs an INSERT and returns the generated key.</summary>
        public int Insert(string sql)
        {
            // last_insert_id is per connection, so it must run in the same command as the INSERT.
            // On a fresh connection MySQL would return 0.
            return Convert.ToInt32(Scalar(sql + "; SELECT last_insert_id()"));
        }

        /// <summary>
        /// A show in a room with one performance on the given day at 20:00, a tariff category
        /// (interface tariff 20 + 1.5 fees) in the serie, and free seats in the contingent.
        /// </summary>
        public Seance CreerSeance(string date, int contingent, int nbPlaces)
        {
            // Each call creates a new room, show, serie and category, so two Seance objects never
            // share keys.
            Seance s = new Seance();
            s.Salle = Insert("INSERT INTO SALLE (NOM_SALLE) VALUES ('Grande salle')");
            s.Spectacle = Insert("INSERT INTO SPECTACLE (NOM_SPECTACLE, ARCHIVE) VALUES ('Concert', 0)");
            s.Representation = Insert("INSERT INTO REPRESENTATION (CLE_SPECTACLE, CLESALLE, LIBELLE_REPRESENTATION, DATE_REPRESENTATION, HEURE_REPRESENTATION, HEURE_FIN, STATUT_REPRESENTATION) " +
                "VALUES (" + s.Spectacle + ", " + s.Salle + ", 'Soiree', " + date + ", '20:00:00', '22:00:00', 0)");
            s.Serie = Insert("INSERT INTO SERIE (LIBELLE_SERIE) VALUES ('Serie 1')");
            s.Categorie = Insert("INSERT INTO CATEGORIE_TARIFAIRE (LIBELLE_CAT_TARIF, CLE_CONTINGENT, ABO_ADH) VALUES ('Plein', " + contingent + ", 0)");
            // One tariff row at price 20 with 1.5 fees, flagged INTERFACE 1 and WEB 0. The partner
            // tariff query reads it back in cents as 2000 and 150.
            Exec("INSERT INTO TARIF_REPRESENTATION (CLE_REPRESENTATION, CLE_CAT_TARIF, CLE_SERIE, PRIX_EURO, DROIT_GARDE_EURO, INTERFACE, WEB) VALUES (" +
                s.Representation + ", " + s.Categorie + ", " + s.Serie + ", 20, 1.5, 1, 0)");
            s.Places = new int[nbPlaces];
            for (int i = 0; i < nbPlaces; i++)
            {
                // Each seat gets its own PLAN_PLACE row plus a free PLACE_REPRESENTATION row,
                // numbered A1, A2 and so on (nbPlaces 2 gives A1 and A2), carrying the serie and
                // contingent. Places keeps the PLACE_REPRESENTATION keys.
                int place = Insert("INSERT INTO PLAN_PLACE (CLE_POINTACCES) VALUES (0)");
                s.Places[i] = Insert("INSERT INTO PLACE_REPRESENTATION (CLE_REPRESENTATION, CLE_PLACE, NUM_PLACE, ZONE, CLE_SERIE, LIBELLE_SERIE, CLE_CONTINGENT, STATUT_PLACE) VALUES (" +
                    s.Representation + ", " + place + ", 'A" + (i + 1) + "', 'Z', " + s.Serie + ", 'Serie 1', " + contingent + ", 0)");
            }
            return s;
        }
    }

    /// <summary>
    /// Holds the keys of the rows one CreerSeance call inserted. Places has one entry per seat, in
    /// creation order.
    /// </summary>
    public class Seance
    {
        public int Salle, Spectacle, Representation, Serie, Categorie;
        public int[] Places;
    }

    /// <summary>
    /// Binds the collection name DataProvider to one shared DataProviderFixture. xUnit runs the
    /// tests of a single collection one after another, never in parallel.
    /// </summary>
    [CollectionDefinition("DataProvider")]
    public class DataProviderCollection : ICollectionFixture<DataProviderFixture> { }
}
