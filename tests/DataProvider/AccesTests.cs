/*
 * Tests the access-control calls of MySQLDataProvider: finding a checkpoint by the caller's IP,
 * listing the shows and performances it serves, and recording and removing scans of a barcode. It
 * also covers listing tickets in a time window and the MaintenanceTable passes, which purge old
 * tickets and load printed external ones. CreerPointControle and CreerBillet seed the rows these
 * calls read, on top of a performance from the shared fixture. The file also holds RowsExtensions,
 * whose Cast lets the tests of this namespace pass a DataRowCollection to xUnit's Contains, Empty
 * and Single.
 */
using System;
using System.Configuration;
using System.Data;
using Norvatro.Norverex.DataProvider;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// Access control on MySQL: checkpoint by IP, today's shows, tickets and scans,
    /// maintenance of the ticket table.
    /// </summary>
    [Collection("DataProvider")]
    public class AccesTests
    {
        private readonly DataProviderFixture db;
        private readonly MySQLDataProvider provider;

        public AccesTests(DataProviderFixture fixture)
        {
            db = fixture;
            provider = new MySQLDataProvider(db.ConnectionString);
        }

        /// <summary>A checkpoint on the show's room and a ticket (barcode) on its first seat.</summary>
        private int CreerPointControle(Seance s, string ip)
        {
            // Deleting first leaves a single settings row with a limit of 2 passages per ticket.
            // After two scans NBACCES reaches 2, and the ticket list reports 0 remaining.
            db.Exec("DELETE FROM PARAM_ACCES; INSERT INTO PARAM_ACCES (NBREPASSAGEMAXBILLET) VALUES (2)");
            // The checkpoint is active (-1) and sits in the show's room. The listing calls below
            // are checked against that room link.
            return db.Insert("INSERT INTO POINTCONTROLE (LIBELLE, IP, ACTIF, CLE_SALLE, CLE_POINTACCES) VALUES ('Entree A', '" + ip + "', -1, " + s.Salle + ", 0)");
        }

        private int CreerBillet(Seance s, string codeBarre, string creeLe)
        {
            // CreerBillet builds a booking, then a ticket line on the first seat, then an access
            // row carrying the barcode with NBACCES starting at 0. creeLe is pasted in as raw SQL,
            // so callers pass expressions such as NOW() - INTERVAL 1 HOUR.
            int resa = db.Insert("INSERT INTO RESERVATION (CLE_REPRESENTATION, STATUT_RESA) VALUES (" + s.Representation + ", 'E')");
            int ligne = db.Insert("INSERT INTO LIGNE_RESERVATION (CLE_RESERVATION, CLE_PLACEREPRESENTATION, CLE_CAT_TARIF, STATUT_LIGNERESERVATION) VALUES (" + resa + ", " + s.Places[0] + ", " + s.Categorie + ", 3)");
            db.Exec("INSERT INTO NOMBREACCES_BILLET (CLE_LIGNERESERVATION, CODEBARRE, CLE_CAT_TARIF, CLE_REPRESENTATION, CLE_SALLE, NOM, NBACCES, MODIFIELE, CREELE) VALUES (" +
                ligne + ", '" + codeBarre + "', " + s.Categorie + ", " + s.Representation + ", " + s.Salle + ", 'DURAND', 0, " + creeLe + ", " + creeLe + ")");
            return ligne;
        }

        [Fact]
        public void PointControleParIpEtSeancesDuJour()
        {
            // CURDATE() places the performance today at 20:00. The Debut assertion rebuilds that
            // time from DateTime.Today.
            Seance s = db.CreerSeance("CURDATE()", 1, 1);
            int pc = CreerPointControle(s, "10.1.1. 7");

            // A known IP returns that checkpoint's key. An IP with no checkpoint makes
            // GetClePointControl throw ConfigurationErrorsException.
            Assert.Equal(pc, provider.GetClePointControl("10.1.1.7", "poste"));
            Assert.Throws<ConfigurationErrorsException>(() => provider.GetClePointControl("10.9.9.9", "poste"));

            DataTable manifs = provider.GetListeManifestations(pc);
            Assert.Contains(manifs.Rows.Cast(), r => r["OID"].ToString() == s.Spectacle.ToString());
            DataTable seances = provider.GetListeSeances(s.Spectacle.ToString(), pc);
            Assert.Equal(s.Representation.ToString(), seances.Rows[0]["Cle"].ToString());
            DataTable details = provider.GetSeances(pc);
            Assert.Equal(s.Representation.ToString(), details.Rows[0]["CleNorverex"].ToString());
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 20, 0, 0), Convert.ToDateTime(details.Rows[0]["Debut"]));
            // Called with 0 and true, GetListeSeanceOids returns a list that includes today's
            // performance. Called with the performance key and false, it returns exactly that key.
            Assert.Contains(s.Representation.ToString(), provider.GetListeSeanceOids(pc, 0, true, false));
            Assert.Equal(new[] { s.Representation.ToString() }, provider.GetListeSeanceOids(pc, s.Representation, false, false));
        }

        [Fact]
        public void CompostageEtBillets()
        {
            Seance s = db.CreerSeance("CURDATE()", 1, 1);
            int pc = CreerPointControle(s, "10.1.2.1");
            CreerBillet(s, "CB-100", "NOW() - INTERVAL 1 HOUR");

            // Of the three codes scanned in bulk, only CB-100 has an access row. After one single
            // scan and one bulk scan, NBACCES is 2 and AGENT holds the checkpoint's label.
            Assert.True(provider.CreateAcces(pc, DateTime.Now, "CB-100", ""));
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM ACCES WHERE CLE_POINTCONTROLE = " + pc)));
            Assert.True(provider.CreateMultipleAcces(pc, new[] { "d", "CB-100", "k" }));
            Assert.Equal("2|Entree A", db.Scalar("SELECT CONCAT(NBACCES, '|', AGENT) FROM NOMBREACCES_BILLET WHERE CODEBARRE = 'CB-100'"));

            // A window from two hours ago to one hour ahead covers the ticket created one hour
            // ago.
            DataTable billets = provider.GetBillets(pc, s.Representation.ToString(), DateTime.Now.AddHours(-2), DateTime.Now.AddHours(1), false);
            DataRow b = billets.Rows[0];
            Assert.Equal("CB-100", b["CODEBARRE"]);
            Assert.Equal(1L, Convert.ToInt64(b["COMPOSTAGE"]));
            Assert.Equal(0L, Convert.ToInt64(b["NbCompostageRestant"]));

            // DeleteMultipleAcces takes one scan back off CB-100, leaving NBACCES at 1. An empty
            // code list makes CreateMultipleAcces return false.
            Assert.True(provider.DeleteMultipleAcces(pc, new[] { "d", "CB-100", "k" }));
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT NBACCES FROM NOMBREACCES_BILLET WHERE CODEBARRE = 'CB-100'")));
            Assert.False(provider.CreateMultipleAcces(pc, new string[0]));
            // The window is half-open and the overload taking the sale-day flag filters on creation.
            Assert.Empty(provider.GetBillets(pc, s.Representation.ToString(), DateTime.Now.AddHours(1), DateTime.Now.AddHours(2), false).Rows.Cast());
        }

        [Fact]
        public void MaintenanceRepriseEtPurge()
        {
            // Seeds tomorrow's performance with a customer's booking and a ticket printed under an
            // external number. It also seeds yesterday's performance with an access row created a
            // day ago.
            Seance demain = db.CreerSeance("CURDATE() + INTERVAL 1 DAY", 1, 1);
            int pc = CreerPointControle(demain, "10.1.3.1");
            int client = db.Insert("INSERT INTO CLIENT (NOM_CLIENT, PRENOM_CLIENT, PORTABLE_CLIENT) VALUES ('MARTIN', 'Paul', '0600')");
            int resa = db.Insert("INSERT INTO RESERVATION (CLE_REPRESENTATION, CLE_CLIENT, STATUT_RESA) VALUES (" + demain.Representation + ", " + client + ", 'E')");
            int ligne = db.Insert("INSERT INTO LIGNE_RESERVATION (CLE_RESERVATION, CLE_PLACEREPRESENTATION, CLE_CAT_TARIF, STATUT_LIGNERESERVATION) VALUES (" + resa + ", " + demain.Places[0] + ", " + demain.Categorie + ", 3)");
            db.Exec("INSERT INTO BILLET_EDITE (CLE_LIGNE_RESERVATION, NUM_BILLET_EXTERIEUR) VALUES (" + ligne + ", 'EXT-9')");
            Seance hier = db.CreerSeance("CURDATE() - INTERVAL 1 DAY", 1, 1);
            CreerBillet(hier, "OLD-1", "NOW() - INTERVAL 1 DAY");

            // This pass removes the access row of yesterday's ticket.
            provider.MaintenanceTable(false, false, true);
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM NOMBREACCES_BILLET WHERE CODEBARRE = 'OLD-1'")));

            // This pass creates an access row for the printed ticket, using its external number as
            // barcode and copying the booking customer's name and first name. GetBillets then
            // lists it in a window around now.
            provider.MaintenanceTable(true, true, false);
            Assert.Equal("MARTIN|Paul", db.Scalar("SELECT CONCAT(NOM, '|', PRENOM) FROM NOMBREACCES_BILLET WHERE CODEBARRE = 'EXT-9'"));
            DataTable billets = provider.GetBillets(pc, demain.Representation.ToString(), DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5), false);
            Assert.Equal("EXT-9", billets.Rows[0]["CODEBARRE"]);
        }
    }

    internal static class RowsExtensions
    {
        /// <summary>
        /// DataRowCollection is only non-generically enumerable, so yielding each row gives the
        /// IEnumerable&lt;DataRow&gt; that xUnit's collection assertions take.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DataRow> Cast(this DataRowCollection rows)
        {
            foreach (DataRow r in rows) yield return r;
        }
    }
}
