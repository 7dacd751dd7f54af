/*
 * Walks through the data steps of a partner sync with MySQLDataProvider: publishing a
 * performance's tariffs and quantities, and locking its seats onto a transmitted booking. It then
 * integrates one sold seat with its order, fee line, tickets, cash and customer-account movements,
 * and rolls that integration back. Finally it cancels a sale so that its fees become refundable.
 * Transmettre is the shared first step: it puts every seat of a fresh Seance on a single booking,
 * one ticket line per seat, and later steps move those lines to the sale's booking or delete them.
 * Compter counts rows matching a raw condition, so the rollback check can sum counts over many
 * tables in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvatro.Norverex.DataProvider;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// The sync's data steps as NorverexManager3A runs them: seats locked into the transmitted
    /// booking and released, a downloaded sale integrated (booking, order, ticket rows, cash and
    /// customer-account movements), rolled back, and cancelled with its fees refunded.
    /// </summary>
    [Collection("DataProvider")]
    public class VenteTests
    {
        private readonly DataProviderFixture db;
        private readonly MySQLDataProvider provider;

        public VenteTests(DataProviderFixture fixture)
        {
            db = fixture;
            provider = new MySQLDataProvider(db.ConnectionString);
        }

        /// <summary>
        /// Table and condition are pasted into the query as given; callers build the condition from
        /// keys.
        /// </summary>
        private long Compter(string table, string condition)
        {
            return Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM " + table + " WHERE " + condition));
        }

        /// <summary>lockPlacesNumerote: every seat on one "Norverex session" booking, status T.</summary>
        private string Transmettre(Seance s, out List<string> lignes)
        {
            // The booking label Norverex session is what GetReservationTransmise later finds it
            // by. Every amount is 0, and each seat gets a line priced 0.
            string resaT = provider.CreateReservation("", 0, s.Representation, 1, 0, "", "", "Norverex session", "", "", "", "0", 0, "", "", "", DateTime.Now, DateTime.Now);
            lignes = new List<string>();
            foreach (int place in s.Places)
            {
                lignes.Add(provider.CreateLigneReservation(s.Categorie, place, Convert.ToInt64(resaT), 1, 0, 0, DateTime.Now, DateTime.Now));
                // The seat is free at this point, so the update returns true. The same call on a
                // seat Transmettre already took returns false.
                Assert.True(provider.MajPlaceRepresentation(s.Representation, place.ToString()));
            }
            // For a two-seat Seance, the booking then reads VERROUILLEE -1 and NB_PLACES 2 with
            // status T.
            Assert.True(provider.MajInfosReservation(Convert.ToInt64(resaT), s.Places.Length, "T"));
            return resaT;
        }

        [Fact]
        public void SeanceEtTarifsPourLePartenaire()
        {
            Seance s = db.CreerSeance("CURDATE() + INTERVAL 6 DAY", 54, 2);
            // A sales channel is tied to the category so that the external-channel quantity query
            // counts both seats of contingent 54 as 2.
            int filiere = db.Insert("INSERT INTO FILIERE_NORVEREX (LIBELLE) VALUES ('Web')");
            db.Exec("UPDATE CATEGORIE_TARIFAIRE SET CLE_FILIERE_NORVEREX = " + filiere + " WHERE CLE_CAT_TARIF = " + s.Categorie);
            string rep = s.Representation.ToString();

            DataRow quantite = provider.GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternes(rep, "54", 0).Rows[0];
            Assert.Equal(2L, Convert.ToInt64(quantite["Quantite"]));
            Assert.False(provider.IsSeanceNumeroteMixte(rep, "54"));
            // Prices come back in cents: 20 becomes 2000 and the 1.5 fees become 150. The label is
            // built as serie, dash, category.
            DataRow tarif = provider.GetTarifsForNorverexTransmit(rep, "54", true).Rows[0];
            Assert.Equal("Serie 1 - Plein|2000|150", tarif["libelle"] + "|" + Convert.ToDouble(tarif["Prix"]) + "|" + Convert.ToDouble(tarif["prodMargin"]));
            // While every seat has a number, the call with false returns no tariff. Blanking the
            // second seat's number makes the performance mixed, and the same call then returns one
            // tariff.
            Assert.Empty(provider.GetTarifsForNorverexTransmit(rep, "54", false).Rows.Cast());
            db.Exec("UPDATE PLACE_REPRESENTATION SET NUM_PLACE = '' WHERE CLE_PLACEREPRESENTATION = " + s.Places[1]);
            Assert.True(provider.IsSeanceNumeroteMixte(rep, "54"));
            Assert.Single(provider.GetTarifsForNorverexTransmit(rep, "54", false).Rows.Cast());
        }

        [Fact]
        public void PlacesTransmisesPuisLiberees()
        {
            Seance s = db.CreerSeance("CURDATE() + INTERVAL 7 DAY", 51, 2);
            string rep = s.Representation.ToString();
            List<string> lignes;
            string resaT = Transmettre(s, out lignes);

            // Transmettre already locked this seat, so updating it again returns false.
            Assert.False(provider.MajPlaceRepresentation(s.Representation, s.Places[0].ToString()));
            // The locked booking is found both by its label and by contingent plus serie. An empty
            // contingent gives null rather than an empty table.
            Assert.Equal(resaT, provider.GetReservationTransmise(rep, "Norverex session").Rows[0][0].ToString());
            Assert.Equal(resaT, provider.GetReservationTransmise(rep, "51", s.Serie.ToString()).Rows[0][0].ToString());
            Assert.Null(provider.GetReservationTransmise(rep, "", s.Serie.ToString()));
            // The two locked seats are counted by contingent, by contingent plus serie, and
            // through the status 7 filter.
            Assert.Equal(2, provider.GetJaugeQuantite(rep, "51"));
            Assert.Equal(2, provider.GetJaugeQuantiteByCtgSerie(rep, "51", s.Serie.ToString()));
            Assert.Equal(2, provider.GetPlacesTransmisesNorverexByCtgSerie(rep, "51", s.Serie.ToString(), 7).Rows.Count);
            Assert.Equal(2, provider.GetListLigneReservationTransmis(resaT).Rows.Count);
            Assert.Equal("-1|2", db.Scalar("SELECT CONCAT(VERROUILLEE, '|', NB_PLACES) FROM RESERVATION WHERE CLE_RESERVATION = " + resaT));

            // Both values are stored on the performance. GetInfosSeance returns the sale window
            // formatted as dd/MM/yy HH:mm.
            Assert.True(provider.UpdateOperationNorverex(2, rep));
            Assert.Equal(2, Convert.ToInt32(db.Scalar("SELECT OPERATION_NORVEREX FROM REPRESENTATION WHERE CLE_REPRESENTATION = " + rep)));
            Assert.True(provider.UpdateDatesMiseEnVenteRepresentation(rep, new DateTime(2026, 1, 2, 9, 30, 0), new DateTime(2026, 2, 3, 18, 0, 0)));
            DataRow infos = provider.GetInfosSeance(rep).Rows[0];
            Assert.Equal("02/01/26 09:30", infos["dateDebutVenteForNorverex"]);
            Assert.Equal("03/02/26 18:00", infos["dateFinVenteForNorverex"]);

            // liberer: the seats leave the contingent and are free again, the transmitted lines go.
            foreach (DataRow place in provider.GetPlacesTransmisesNorverex(rep, "51", 7).Rows)
            {
                // Status 0 with the flag true also resets each seat to contingent 0 labelled HORS
                // CONTINGENT, as the count after the loop shows.
                Assert.True(provider.MajStatutPlaceRepresentation(place["clePlaceRepresentation"].ToString(), 0, true));
                Assert.True(provider.DeleteLigneReservation(place["cleLigneReservation"].ToString()));
            }
            Assert.Equal(0, provider.GetJaugeQuantite(rep, "51"));
            Assert.Equal(2L, Compter("PLACE_REPRESENTATION", "STATUT_PLACE = 0 AND CLE_CONTINGENT = 0 AND LIBELLE_CONTINGENT = 'HORS CONTINGENT' AND CLE_REPRESENTATION = " + rep));
            // With both lines deleted the gauge is 0, and CleanReservationsTransmises then removes
            // the empty transmitted booking.
            provider.CleanReservationsTransmises();
            Assert.Equal(0L, Compter("RESERVATION", "CLE_RESERVATION = " + resaT));
        }

        [Fact]
        public void VenteIntegreePuisAnnulee()
        {
            // The rollback check compares the moved line's category with
            // GetFirstCategorieTarifaire, so a category inserted before the Seance keeps that key
            // different from the sale's.
            db.Exec("INSERT INTO CATEGORIE_TARIFAIRE (LIBELLE_CAT_TARIF) VALUES ('Transmission')"); // the sale's category is not the first
            Seance s = db.CreerSeance("CURDATE() + INTERVAL 8 DAY", 52, 2);
            string rep = s.Representation.ToString();
            List<string> lignes;
            string resaT = Transmettre(s, out lignes);
            // Seeds payment mode 900 mapped to partner code 4, and product 901 at 5.5 VAT tied to
            // CLE_MODERETRAIT 3 and the Seance's category with a product tariff of 2. ON DUPLICATE
            // KEY and the DELETE let the seeding run again on the shared database.
            db.Exec("INSERT INTO MODE_REGLEMENT (CLE_MODEREGLEMENT, CLE_NORVEREX, TAUX_CONVERSION) VALUES (900, 4, 1) ON DUPLICATE KEY UPDATE CLE_NORVEREX = 4;" +
                "INSERT INTO PRODUIT (CLE_PRODUIT, TAUX_TVA) VALUES (901, 5.5) ON DUPLICATE KEY UPDATE TAUX_TVA = 5.5;" +
                "DELETE FROM MODERETRAIT_PRODUIT WHERE CLE_MODERETRAIT = 3; INSERT INTO MODERETRAIT_PRODUIT VALUES (3, 901, " + s.Categorie + ");" +
                "INSERT INTO TARIF_PRODUIT VALUES (901, " + s.Categorie + ", 2)");
            Assert.Equal("900", provider.GetModeReglement(4, false));

            // Integration of one e-ticket sold by the partner.
            string commande = provider.CreateCommande("0", "Borne", "1", DateTime.Now);
            // The products tied to mode 3 give product 901, and its tariff for the category gives
            // a fee of 2.
            DataTable produits = provider.GetAllProduitAssocies("3");
            string produit = produits.Rows[0]["CLE_PRODUIT"].ToString();
            double frais = provider.GetMontantProduits(produit, produits.Rows[0]["CLE_CAT_TARIF"].ToString());
            Assert.Equal(2.0, frais);
            Assert.Equal(5.5, provider.GetMontantTVA(produit));
            string ligneCommande = provider.CreateLigneCommandeFrais(commande, produit, s.Categorie.ToString(), "1", rep, frais, "3", 5.5, DateTime.Now);

            // The sale's booking carries external reference 77. The association links partner
            // ticket 555 to it, and GetResaFromTicket reads that link back.
            string resa = provider.CreateReservation("", 0, s.Representation, 1, 0, "", "", "", "", "", "", "3", 0, "77", "E-billet", "", DateTime.Now, DateTime.Now);
            string assoc = provider.CreateAssocTicketReservations("555", resa, "2026-12-18T10:00:00", "77");
            Assert.Equal(resa, provider.GetResaFromTicket("555"));
            DataRow tarif = provider.GetInfosTarifFromRepCatTarifSerie(rep, s.Categorie.ToString(), s.Serie.ToString()).Rows[0];
            // The first transmitted line moves to the sale's booking at price 20 with the tariff's
            // 1.5 fees. The transmitted booking's quantity drops from 2 to 1.
            Assert.True(provider.MajLigneReservation(lignes[0], resa, 3, 20, Convert.ToDouble(tarif["DROIT_GARDE_EURO"]), s.Categorie.ToString()));
            // The printed ticket carries EXT-555. The access row built from the same line uses
            // that as its barcode and points at the performance and at the printed ticket.
            string billet = provider.InsertBilletEdite(lignes[0], "1", "0", "EXT-555", DateTime.Now);
            string acces = provider.InsertNombreAccesBillet(lignes[0], "0", DateTime.Now);
            Assert.Equal(rep + "|" + billet, db.Scalar("SELECT CONCAT(CLE_REPRESENTATION, '|', CLE_BILLET_EDITE) FROM NOMBREACCES_BILLET WHERE CODEBARRE = 'EXT-555' AND CLE_NOMBREACCES_BILLET = " + acces));
            // Recomputing the booking gives 20 + 1.5 = 21.5 for one seat, status E, and the order
            // key.
            Assert.True(provider.MAJChampCalcule(resa, "Norverex", commande));
            Assert.Equal("21.5|1|E|" + commande, db.Scalar("SELECT CONCAT(MONTANT_EURO, '|', NB_PLACES, '|', STATUT_RESA, '|', CLE_COMMANDE) FROM RESERVATION WHERE CLE_RESERVATION = " + resa));
            Assert.Equal(1, provider.GetQuantiteResa(resaT));

            double montant; string mvtCaisse, encaissement, mvtFrais, encFrais;
            // The fee movement is stored with mode 0, amount 2 and emitter Borne.
            // MouvementCaisseSurResa then cashes the booking's 21.5 and writes an ENC_CAISSE row
            // linking the collection to the movement.
            provider.MouvementCaisse("900", "0", "1", DateTime.Now, DateTime.Now, frais, 0, ligneCommande, "Borne", true, "1", out mvtFrais, out encFrais);
            Assert.Equal("0|2|Borne", db.Scalar("SELECT CONCAT(CLE_MODEREGLEMENT, '|', MONTANT_EURO, '|', EMETTEUR) FROM MOUVEMENT_CAISSE WHERE Cle_MvtCaisse = " + mvtFrais));
            provider.MouvementCaisseSurResa("900", resa, "1", DateTime.Now, DateTime.Now, "0", false, out montant, out mvtCaisse, out encaissement);
            Assert.Equal(21.5, montant);
            Assert.Equal(1L, Compter("ENC_CAISSE", "CLE_ENCAISSEMENT = " + encaissement + " AND CLE_MVTCAISSE = " + mvtCaisse));
            // The movement line ties the ticket line to the cash movement, after which
            // GetStatutLigneResa reports false for that line.
            string mvtLigne = provider.CreateMouvementLigne(lignes[0], mvtCaisse, "1", 1, DateTime.Now, DateTime.Now, 0);
            Assert.Equal(resa, provider.GetResaForLigneResa(lignes[0]));
            Assert.False(provider.GetStatutLigneResa(lignes[0]));
            Assert.Equal(1.5, Convert.ToDouble(provider.GetInfosLigneResaFromResa(resa).Rows[0]["DROIT_GARDE_EURO"]));

            // A debit of -21.5 on the customer account, tied to the booking and the collection,
            // with a history row. After UpdateCompteClient the movement is still listed as not
            // settled, with a balance of -21.5.
            string cc = provider.MouvementCompteClient("D", "0", resa, "0", "0", "0", "1", "0", -21.5, "Paiement multi-revendeurs", encaissement, DateTime.Now, DateTime.Now);
            string histo = provider.HistoriqueCompteClient("I", "0", cc, "0", "1", -21.5, DateTime.Now, DateTime.Now);
            Assert.True(provider.UpdateCompteClient(cc, "8"));
            Assert.Equal(cc, provider.GetMouvementCompteClientNonSoldes(resa).Rows[0]["CLE_MVT_COMPTE_CLIENT"].ToString());
            Assert.Equal(-21.5, provider.GetSoldeMouvementCompteClient(cc));

            // A failed integration puts the seat back on the transmitted booking and removes the rest.
            provider.RollBack(new List<string> { lignes[0] + "-" + resaT }, new List<string> { resa }, new List<string> { billet }, new List<string> { acces },
                new List<string> { mvtCaisse, mvtFrais }, new List<string> { cc }, new List<string> { mvtLigne }, new List<string> { commande },
                new List<string> { ligneCommande }, new List<string>(), new List<string>(), new List<string> { assoc });
            // The line is passed as line-dash-booking, so the rollback puts it back on the
            // transmitted booking with status 6, price 0 and the first category. The quantity
            // returns to 2.
            Assert.Equal(2, provider.GetQuantiteResa(resaT));
            Assert.Equal(resaT + "|6|0|" + provider.GetFirstCategorieTarifaire(), db.Scalar("SELECT CONCAT(CLE_RESERVATION, '|', STATUT_LIGNERESERVATION, '|', PRIX_EURO, '|', CLE_CAT_TARIF) FROM LIGNE_RESERVATION WHERE CLE_LIGNERESERVATION = " + lignes[0]));
            // Summing the counts over every table the integration wrote means any leftover row
            // fails the test. The partner ticket link is gone too, so GetResaFromTicket returns an
            // empty string.
            Assert.Equal(0L, Compter("RESERVATION", "CLE_RESERVATION = " + resa) + Compter("BILLET_EDITE", "CLE_BILLET_EDITE = " + billet)
                + Compter("NOMBREACCES_BILLET", "CLE_NOMBREACCES_BILLET = " + acces) + Compter("MOUVEMENT_CAISSE", "Cle_MvtCaisse IN (" + mvtCaisse + "," + mvtFrais + ")")
                + Compter("ENC_CAISSE", "CLE_MVTCAISSE = " + mvtCaisse) + Compter("ENCAISSEMENT", "CLE_ENCAISSEMENT = " + encaissement) + Compter("MVT_COMPTE_CLIENT", "CLE_MVT_COMPTE_CLIENT = " + cc)
                + Compter("HISTORIQUE_CPTE_CLIENT", "CLE_HISTORIQUE_CPTE_CLIENT = " + histo) + Compter("MOUVEMENT_LIGNE", "CLE_MVTLIGNE = " + mvtLigne)
                + Compter("COMMANDE", "CLE_COMMANDE = " + commande) + Compter("LIGNE_COMMANDE", "CLE_LIGNECOMMANDE = " + ligneCommande));
            Assert.Equal(string.Empty, provider.GetResaFromTicket("555"));
        }

        [Fact]
        public void AnnulationRembourseLesFrais()
        {
            // One seat, so Transmettre leaves a single line. The order and its fee line of 2 for
            // product 901 are created first, and the booking is created with the order key.
            Seance s = db.CreerSeance("CURDATE() + INTERVAL 9 DAY", 53, 1);
            List<string> lignes;
            Transmettre(s, out lignes);
            string commande = provider.CreateCommande("0", "Borne", "1", DateTime.Now);
            string ligneCommande = provider.CreateLigneCommandeFrais(commande, "901", s.Categorie.ToString(), "1", s.Representation.ToString(), 2, "3", 5.5, DateTime.Now);
            string resa = provider.CreateReservation("", Convert.ToInt64(commande), s.Representation, 1, 0, "", "", "", "", "", "", "3", 0, "78", "E-billet", "", DateTime.Now, DateTime.Now);
            provider.MajLigneReservation(lignes[0], resa, 3, 20, 1.5, s.Categorie.ToString());
            provider.InsertBilletEdite(lignes[0], "1", "0", "EXT-600", DateTime.Now);
            provider.MAJChampCalcule(resa, "", "");
            // The sale is found by its external reference 78. While its line is active,
            // GetRemboursementFrais returns false.
            Assert.True(provider.ReseravationExist("78", s.Representation.ToString()));
            Assert.Equal(commande, provider.GetCommande("78"));
            DataTable frais;
            Assert.False(provider.GetRemboursementFrais(commande, out frais));

            DataRow ligne = provider.GetLigneReservationAAnnuler("78", s.Representation.ToString(), "EXT-600").Rows[0];
            string avant, place;
            // The call reports the line's previous status 3 and the seat's status 7. Recomputing
            // afterwards sets the booking to A, and the fee line becomes refundable.
            Assert.True(provider.ModificationStatutLigne(ligne["CLE_LIGNERESERVATION"].ToString(), out avant, out place));
            Assert.Equal("3|7", avant + "|" + place);
            provider.MAJChampCalcule(resa, "", "");
            Assert.Equal("A", db.Scalar("SELECT STATUT_RESA FROM RESERVATION WHERE CLE_RESERVATION = " + resa));
            Assert.True(provider.GetRemboursementFrais(commande, out frais));
            Assert.Equal(ligneCommande, frais.Rows[0]["CLE_LIGNECOMMANDE"].ToString());
            // Fee line status 2 takes it out of the refundable list, which then comes back empty.
            Assert.True(provider.UpdateStatutLigneCommande(ligneCommande, 2));
            provider.GetRemboursementFrais(commande, out frais);
            Assert.Empty(frais.Rows.Cast());
        }
    }
}
