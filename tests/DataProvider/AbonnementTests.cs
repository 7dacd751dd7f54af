/*
 * Tests the subscription calls of MySQLDataProvider against the database that DataProviderFixture
 * shares across the collection. Each test seeds fresh performances through CreerSeance and a
 * two-line formula through CreerFormule, so the keys it asserts on are new and cannot clash with
 * rows left by other tests. The first test reads the formula, its lines and each line's choices
 * back, then switches its transmitted status on and off. The second chains the calls that build,
 * link and pay a subscription over one booked seat. It then checks that RollBackAbonnement leaves
 * no row keyed on that subscription in the four tables it counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvatro.Norverex.DataProvider;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// Subscription formulas read for SendAbonnement and the release's status update, and a sold
    /// pack integrated as a subscription, paid, then rolled back.
    /// </summary>
    [Collection("DataProvider")]
    public class AbonnementTests
    {
        /// <summary>
        /// The fixture's database outlives each test, so the assertions here look up rows by the
        /// keys this test created rather than by table totals.
        /// </summary>
        private readonly DataProviderFixture db;
        private readonly MySQLDataProvider provider;

        public AbonnementTests(DataProviderFixture fixture)
        {
            db = fixture;
            // xUnit builds the class anew for every test, so each test gets its own provider
            // pointed at the fixture's connection string.
            provider = new MySQLDataProvider(db.ConnectionString);
        }

        /// <summary>A two-line formula (positions 1 and 2, one mandatory), one performance per line.</summary>
        private int CreerFormule(Seance s1, Seance s2, out int ligne1, out int ligne2)
        {
            // NB_LIGNES_MIN 1 and NB_LIGNES_MAX 2 are what the formula read returns as minPackLine
            // and maxPackLine, giving the expected text Pass 2|1|2.
            int formule = db.Insert("INSERT INTO FORMULE_ABO (LIBELLE_FORMULEABO, SPECTACLE_IDENTIQUE, NB_LIGNES_MIN, NB_LIGNES_MAX) VALUES ('Pass 2', 0, 1, 2)");
            // Position 2 is inserted before position 1, so its key is lower. The assertion that
            // row 0 of GetLignesFormuleAbo is ligne1 therefore holds only when that query orders
            // by POSITION rather than by key.
            ligne2 = db.Insert("INSERT INTO LIGNE_FORMULE_ABO (CLE_FORMULEABO, POSITION) VALUES (" + formule + ", 2)");
            ligne1 = db.Insert("INSERT INTO LIGNE_FORMULE_ABO (CLE_FORMULEABO, POSITION) VALUES (" + formule + ", 1)");
            db.Exec("INSERT INTO CHOIX_LIGNE_ABO_REP VALUES (" + ligne1 + ", " + s1.Representation + "), (" + ligne2 + ", " + s2.Representation + ");" +
                "INSERT INTO CHOIX_LIGNE_ABO_SERIE VALUES (" + ligne1 + ", " + s1.Serie + "), (" + ligne2 + ", " + s2.Serie + ")");
            return formule;
        }

        [Fact]
        public void FormuleLueEtStatutTransmis()
        {
            // Both performances use contingent 61, the value GetRepNonTransmisesForAbo is queried
            // with. s1 gets two seats, so its NbPlaceLibre reads 2.
            Seance s1 = db.CreerSeance("CURDATE() + INTERVAL 10 DAY", 61, 2);
            Seance s2 = db.CreerSeance("CURDATE() + INTERVAL 11 DAY", 61, 1);
            int ligne1, ligne2;
            string formule = CreerFormule(s1, s2, out ligne1, out ligne2).ToString();

            DataRow f = provider.GetInfosFormuleAbo(formule).Rows[0];
            Assert.Equal("Pass 2|1|2", f["libelleFormuleAbo"] + "|" + f["minPackLine"] + "|" + f["maxPackLine"]);
            DataTable lignes = provider.GetLignesFormuleAbo(formule);
            Assert.Equal(ligne1.ToString(), lignes.Rows[0]["OidLigneFormuleAbo"].ToString());
            Assert.Equal(2, Convert.ToInt32(lignes.Rows[1]["position"]));
            Assert.Equal(s1.Spectacle.ToString(), provider.GetInfosChoixSpectacle(ligne1.ToString()).Rows[0]["OidSpectacle"].ToString());
            Assert.Equal(s2.Representation.ToString(), provider.GetInfosChoixRepresentation(ligne2.ToString()).Rows[0]["OidRepresentation"].ToString());
            Assert.Equal(s1.Serie.ToString(), provider.GetInfosChoixSerie(ligne1.ToString()).Rows[0]["OidSeries"].ToString());
            Assert.Equal(2, provider.GetSeriesForAbonnement(new List<string> { ligne1.ToString(), ligne2.ToString() }).Rows.Count);
            Assert.Equal(2, provider.GetNbreLigneForAllAbo(new List<string> { formule }));

            // Select filters the returned table in memory down to s1's row.
            DataRow libres = provider.GetRepNonTransmisesForAbo(formule, "61").Select("Representation = " + s1.Representation)[0];
            Assert.Equal(2L, Convert.ToInt64(libres["NbPlaceLibre"]));
            // Once every seat of s1 is in status 7, only s2 is left in the non-transmitted list.
            // The formula then counts 1 transmitted performance out of 2.
            db.Exec("UPDATE PLACE_REPRESENTATION SET STATUT_PLACE = 7 WHERE CLE_REPRESENTATION = " + s1.Representation);
            Assert.Equal(1, provider.GetRepNonTransmisesForAbo(formule, "61").Rows.Count);
            Assert.Equal(1, provider.GetNbreRepTransmiseForAbo(formule));
            Assert.Equal(2, provider.GetNbreRepForAbo(formule));

            // Status 1 puts the formula into GetAllFormuilesAboTransmises and status 0 takes it
            // out again. The parameterless Cast used on Rows is the RowsExtensions method in this
            // namespace.
            Assert.True(provider.UpdateStatutFormuleAbo(formule, 1));
            Assert.Contains(provider.GetAllFormuilesAboTransmises().Rows.Cast(), r => r["CLE_FORMULEABO"].ToString() == formule);
            Assert.True(provider.UpdateStatutFormuleAbo(formule, 0));
            Assert.DoesNotContain(provider.GetAllFormuilesAboTransmises().Rows.Cast(), r => r["CLE_FORMULEABO"].ToString() == formule);
        }

        [Fact]
        public void PackIntegrePayeEtAnnule()
        {
            Seance s1 = db.CreerSeance("CURDATE() + INTERVAL 12 DAY", 62, 1);
            Seance s2 = db.CreerSeance("CURDATE() + INTERVAL 13 DAY", 62, 1);
            int ligne1, ligne2;
            string formule = CreerFormule(s1, s2, out ligne1, out ligne2).ToString();
            // A booking on s1 with one ticket line on its single seat, at price 15 and fees 1.5.
            // The order created next is tied to the subscription later by MAJCommandeForAbo.
            string resa = provider.CreateReservation("", 0, s1.Representation, 1, 0, "", "", "", "", "", "", "3", 0, "90", "E-billet", "", DateTime.Now, DateTime.Now);
            string ligneResa = provider.CreateLigneReservation(s1.Categorie, s1.Places[0], Convert.ToInt64(resa), 1, 15, 1.5, DateTime.Now, DateTime.Now);
            string commande = provider.CreateCommande("0", "Borne", "1", DateTime.Now);

            // The subscription is created with a total of 30. Its first line points at the booked
            // seat's ticket line. The second line is created with keys "0" and the tariff category
            // that GetCatTarifForAbo returns.
            string abo = provider.CreateAbonnement("Pass 2", formule, s1.Categorie.ToString(), 30, "1", "Borne", "3", "Norverex", "3", "0", DateTime.Now, "0");
            string ligneAbo = provider.CreateLigneAbonnement(ligne1.ToString(), abo, s1.Representation.ToString(), s1.Serie.ToString(), "5", "1", 15, 1.5, s1.Categorie.ToString(), ligneResa);
            provider.CreateLigneAbonnement(ligne2.ToString(), abo, "0", "0", "0", "2", 0, 0, provider.GetCatTarifForAbo(abo), "0");
            // The ventilation is created with payment mode 900 and is tied to the first
            // subscription line. The following assertion reads CLE_MODEREGLEMENT back as 0.
            string ventilation = provider.CreateLigneVentilation(s1.Representation.ToString(), abo, 15, 1.5, DateTime.Now, "1", ligneAbo, "900", true);
            Assert.Equal("0|" + ligneAbo, db.Scalar("SELECT CONCAT(CLE_MODEREGLEMENT, '|', Cle_LigneAbo) FROM VENTILATION WHERE CLE_VENTILATION = " + ventilation));
            Assert.True(provider.MajLigneReservationPlaceAbo(ligneResa, ligneAbo));
            Assert.True(provider.MajReservationPlaceAbo(resa, ligneAbo));
            Assert.True(provider.GetStatutLigneResa(ligneResa));
            Assert.Equal(ligneResa, provider.GetLigneResaFromLigneAbo(ligneAbo));
            // The cash movement later reports 31.5, which is the 30 given at creation plus these
            // 1.5 fees.
            Assert.True(provider.MajMontantAbo(abo, 1.5));
            Assert.True(provider.MAJCommandeForAbo(abo, commande));

            double montant; string mvtCaisse, encaissement;
            provider.CreateMouvementCaisseSurAbo(abo, "1", "900", false, DateTime.Now, out montant, out mvtCaisse, out encaissement);
            Assert.Equal(31.5, montant);
            Assert.Equal(mvtCaisse, provider.GetMvtCaisseForLigneAbo(ligneAbo));
            // Once linked, the ticket line is reported as brought back under this subscription.
            // After the rollback the same call returns an empty string.
            Assert.Equal(abo, provider.isAbonnemntRapatrie(new List<string> { ligneResa }));

            provider.RollBackAbonnement(abo);
            Assert.Equal(string.Empty, provider.isAbonnemntRapatrie(new List<string> { ligneResa }));
            Assert.False(provider.GetStatutLigneResa(ligneResa));
            // The four counts are summed in one query, so a leftover row in any of these tables
            // makes the total non-zero and fails the test.
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT (SELECT COUNT(*) FROM ABONNEMENT WHERE Cle_Abo = " + abo + ") + (SELECT COUNT(*) FROM LIGNE_ABONNEMENT WHERE Cle_Abo = " + abo +
                ") + (SELECT COUNT(*) FROM VENTILATION WHERE Cle_Abo = " + abo + ") + (SELECT COUNT(*) FROM MOUVEMENT_CAISSE WHERE Cle_Abo = " + abo + ")")));
        }
    }
}
