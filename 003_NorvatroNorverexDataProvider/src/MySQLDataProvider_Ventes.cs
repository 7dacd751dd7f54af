/*
 * Stores the partner's sales locally and reads what that storing needs: subscription formulas,
 * product prices, account balances, the sync cursor. Each insert goes through
 * InsererEtRetournerCle, which hands back the new key as a string, with "0" standing for no row.
 * ClesRenseignees later drops those "0" keys before deletes. Values travel as MySqlCommand
 * parameters, and IN lists get their placeholders from AjouterParametresListe. A payment from the
 * customer account is stored as payment mode "0", and most euro amounts get a franc twin from
 * ClsmySql.ConversionEuroFranc. RollBack and RollBackAbonnement delete dependent rows before the
 * rows they point at.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace Norvatro.Norverex.DataProvider
{
    /// <summary>
    /// Members of IDataProvider that NorverexManager3A calls and the other MySQL files do not hold:
    /// subscriptions and packs, fees and products, cash and customer-account movements, ticket
    /// association, the sync cursor and the roll-back of an integration.
    /// </summary>
    public partial class MySQLDataProvider : IDataProvider
    {
        private const string NonImplemente = "The method or operation is not implemented.";

        #region Outils

        /// <summary>
        /// Runs an INSERT and returns the key it generated, read on the same connection. "0" when
        /// nothing was inserted.
        /// </summary>
        private string InsererEtRetournerCle(MySqlCommand commande)
        {
            // The SELECT runs in the same command, thus on the same connection. Since
            // last_insert_id() is kept per connection, it returns the key of this INSERT rather
            // than one made elsewhere. The INSERT yields no result set, so the scalar read is the
            // SELECT's value.
            commande.CommandText += "; SELECT last_insert_id()";
            object cle = ExecuteScalar(commande);
            // Invariant culture keeps a key such as 4821 as "4821", without group separators; a
            // null or DBNull result becomes "0".
            return (cle == null || cle == DBNull.Value) ? "0" : Convert.ToString(cle, CultureInfo.InvariantCulture);
        }

        private static void AjouterParametre(MySqlCommand commande, string nom, object valeur)
        {
            // A null value is replaced by DBNull.Value, so the column receives SQL NULL.
            commande.Parameters.AddWithValue(nom, valeur ?? DBNull.Value);
        }

        /// <summary>
        /// Keys of a list with neither null, empty nor "0" entries (the callers keep "0" for a
        /// row that was not created).
        /// </summary>
        private static List<string> ClesRenseignees(List<string> cles)
        {
            // A null list gives an empty list. Order and duplicates are kept; only null, empty and
            // "0" entries are dropped.
            List<string> retour = new List<string>();
            if (cles == null) return retour;
            foreach (string cle in cles)
                if (!string.IsNullOrEmpty(cle) && cle != "0")
                    retour.Add(cle);
            return retour;
        }

        /// <summary>
        /// Runs "DELETE FROM table WHERE colonne IN (...)" for every key of the list.
        /// </summary>
        private void SupprimerLignes(string table, string colonne, List<string> cles)
        {
            List<string> valeurs = ClesRenseignees(cles);
            // With no key left, no statement is sent, which also avoids an empty "IN ()" that
            // MySQL rejects.
            if (valeurs.Count == 0) return;
            MySqlCommand cmd = new MySqlCommand();
            // Only the key values are parameters. table and colonne are pasted into the SQL text,
            // which is why RollBack can pass a multi-table "EC, E USING …" clause as the table.
            // Both must come from code, never from input. With keys "5" and "9", a single DELETE
            // removes both rows.
            cmd.CommandText = "DELETE FROM " + table + " WHERE " + colonne + " IN (" + AjouterParametresListe(cmd, "cle", valeurs) + ")";
            ExecuteNonQuery(cmd);
        }

        private string LireValeur(MySqlCommand cmd, string valeurParDefaut)
        {
            // No row and a NULL column both give valeurParDefaut. Other values are converted with
            // invariant culture, so a decimal rate keeps a dot.
            object valeur = ExecuteScalar(cmd);
            return (valeur == null || valeur == DBNull.Value) ? valeurParDefaut : Convert.ToString(valeur, CultureInfo.InvariantCulture);
        }

        private static double EnDouble(object valeur)
        {
            // No row or NULL gives 0. A product without a price in the requested category
            // therefore reads as a zero price, not an error.
            return (valeur == null || valeur == DBNull.Value) ? 0 : Convert.ToDouble(valeur, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The partner's contingent keys from the settings row, quoted and comma separated for an
        /// IN (...). The Fnac and Tickenet contingents are added for the web sales channel. Empty
        /// and "0" keys are left out; an empty string when none is set.
        /// </summary>
        private string GetListContingentParametre(bool bCanalVenteWeb)
        {
            // Only the first settings row is read; no row gives an empty string, and callers then
            // skip their queries.
            DataTable dt = getDefaultParametrageNorverex();
            if (dt == null || dt.Rows.Count == 0) return string.Empty;
            DataRow row = dt.Rows[0];
            List<string> colonnes = new List<string>(new string[] { "CLE_CONTINGENT", "CLE_CTG_GROUPE", "CLE_CTG_GUICHETTIERS", "CLE_CTG_PRO", "CLE_CTG_INDIV" });
            if (bCanalVenteWeb)
            {
                colonnes.Add("CLE_CONTINGENT_FNAC");
                colonnes.Add("CLE_CONTINGENT_TICKENET");
            }
            List<string> cles = new List<string>();
            foreach (string colonne in colonnes)
            {
                // Convert.ToString turns a DBNull column into an empty string, so a NULL key is
                // skipped like an empty one.
                string cle = Convert.ToString(row[colonne]).Trim();
                if (cle.Length == 0 || cle == "0") continue;
                // The key is escaped by MySqlHelper.EscapeString and wrapped in quotes before the
                // duplicate test. Example: CLE_CONTINGENT = 3, CLE_CTG_PRO = 3 and CLE_CTG_INDIV =
                // 0 give the single entry '3'.
                cle = "'" + MySqlHelper.EscapeString(cle) + "'";
                if (!cles.Contains(cle)) cles.Add(cle);
            }
            return string.Join(",", cles.ToArray());
        }

        /// <summary>
        /// Conversion rate of a payment mode, "1" when the mode is unknown (mode "0" is the
        /// customer account).
        /// </summary>
        public string GetTauxConversionFromCleModeRegl(string sCleModeReglement)
        {
            // The rate is returned as text and is bound as text by CreateLigneVentilation and
            // InsererMouvementCaisse. A mode with no MODE_REGLEMENT row, or a NULL rate, yields
            // "1".
            MySqlCommand cmd = new MySqlCommand("SELECT TAUX_CONVERSION FROM MODE_REGLEMENT WHERE CLE_MODEREGLEMENT = @cle");
            AjouterParametre(cmd, "@cle", sCleModeReglement);
            return LireValeur(cmd, "1");
        }

        #endregion

        #region Synchronisation

        /// <summary>
        /// Cursor of a sync type; 1900-01-01 when it was never written.
        /// </summary>
        public DateTime GetLastSyncDate(SyncType syncType)
        {
            // The enum is stored as its int value, one cursor per sync type.
            MySqlCommand cmd = new MySqlCommand("SELECT DATE_SYNC FROM SYNCDATA WHERE TYPE_SYNC = @type");
            AjouterParametre(cmd, "@type", (int)syncType);
            object valeur = ExecuteScalar(cmd);
            // No row for the type and a NULL date both give the same 1900-01-01 value.
            if (valeur == null || valeur == DBNull.Value)
                return new DateTime(1900, 1, 1);
            return Convert.ToDateTime(valeur);
        }

        public bool UpdateSyncDate(SyncType syncType, DateTime syncDate)
        {
            // The update branch only runs when the insert collides with a primary or unique key on
            // SYNCDATA; otherwise a new row is inserted. The @date parameter is used twice with
            // one value.
            MySqlCommand cmd = new MySqlCommand("INSERT INTO SYNCDATA (TYPE_SYNC, DATE_SYNC) VALUES (@type, @date) ON DUPLICATE KEY UPDATE DATE_SYNC = @date");
            AjouterParametre(cmd, "@type", (int)syncType);
            AjouterParametre(cmd, "@date", syncDate);
            ExecuteNonQuery(cmd);
            // Returns true whatever the number of rows touched.
            return true;
        }

        /// <summary>
        /// Records the last operation sent to the partner for a performance, and when.
        /// </summary>
        public bool UpdateOperationNorverex(int typeOperation, string cleRepresentation)
        {
            // NOW() is the database server's clock. DATE_OPERATION_NORVEREX is what
            // GetSeancesAReTransmettre compares rate changes against, so calling this hides
            // earlier rate changes from that query.
            MySqlCommand cmd = new MySqlCommand("UPDATE REPRESENTATION SET OPERATION_NORVEREX = @type, DATE_OPERATION_NORVEREX = NOW() WHERE CLE_REPRESENTATION = @cle");
            AjouterParametre(cmd, "@type", typeOperation);
            AjouterParametre(cmd, "@cle", cleRepresentation);
            // False when no performance has this key.
            return ExecuteNonQuery(cmd) > 0;
        }

        public bool UpdateDatesMiseEnVenteRepresentation(string sCleRepresentation, DateTime dateDebut, DateTime dateFin)
        {
            MySqlCommand cmd = new MySqlCommand("UPDATE REPRESENTATION SET VEL_DATE_DEBUT_VENTE = @debut, VEL_DATE_FIN_VENTE = @fin WHERE CLE_REPRESENTATION = @cle");
            AjouterParametre(cmd, "@debut", dateDebut);
            AjouterParametre(cmd, "@fin", dateFin);
            AjouterParametre(cmd, "@cle", sCleRepresentation);
            return ExecuteNonQuery(cmd) > 0;
        }

        #endregion

        #region Formules d'abonnement

        public DataTable GetInfosFormuleAbo(string oidFormuleAbo)
        {
            // The aliases (oidFormuleAbo, minPackLine, maxPackLine…) are the column names callers
            // read from the table.
            MySqlCommand cmd = new MySqlCommand(" SELECT CLE_FORMULEABO AS oidFormuleAbo, LIBELLE_FORMULEABO AS libelleFormuleAbo, SPECTACLE_IDENTIQUE, " +
                " NB_LIGNES_MIN AS minPackLine, NB_LIGNES_MAX AS maxPackLine FROM FORMULE_ABO WHERE CLE_FORMULEABO = @cle");
            AjouterParametre(cmd, "@cle", oidFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public DataTable GetLignesFormuleAbo(string oidFormuleAbo)
        {
            // Lines come back ordered by POSITION.
            MySqlCommand cmd = new MySqlCommand(" SELECT CLE_LIGNE_FORMULE_ABO AS OidLigneFormuleAbo, POSITION AS position FROM LIGNE_FORMULE_ABO " +
                " WHERE CLE_FORMULEABO = @cle ORDER BY POSITION");
            AjouterParametre(cmd, "@cle", oidFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public DataTable GetInfosChoixSpectacle(string sOidLigneFormuleAbo)
        {
            // DISTINCT because a formula line may offer several performances of one show.
            MySqlCommand cmd = new MySqlCommand(" SELECT DISTINCT S.CLE_SPECTACLE AS OidSpectacle, S.NOM_SPECTACLE AS LibelleSpectacle FROM CHOIX_LIGNE_ABO_REP C " +
                " JOIN REPRESENTATION R ON R.CLE_REPRESENTATION = C.Cle_Representation JOIN SPECTACLE S ON S.CLE_SPECTACLE = R.CLE_SPECTACLE " +
                " WHERE C.Cle_Ligne_Formule_Abo = @cle");
            AjouterParametre(cmd, "@cle", sOidLigneFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public DataTable GetInfosChoixRepresentation(string sOidLigneFormuleAbo)
        {
            MySqlCommand cmd = new MySqlCommand(" SELECT R.CLE_REPRESENTATION AS OidRepresentation, R.CLE_SPECTACLE AS OidSpectacle FROM CHOIX_LIGNE_ABO_REP C " +
                " JOIN REPRESENTATION R ON R.CLE_REPRESENTATION = C.Cle_Representation WHERE C.Cle_Ligne_Formule_Abo = @cle");
            AjouterParametre(cmd, "@cle", sOidLigneFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public DataTable GetInfosChoixSerie(string sOidLigneFormuleAbo)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT CLE_SERIE AS OidSeries FROM CHOIX_LIGNE_ABO_SERIE WHERE CLE_LIGNE_FORMULE_ABO = @cle");
            AjouterParametre(cmd, "@cle", sOidLigneFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public DataTable GetSeriesForAbonnement(List<string> listOidFormuleLigneAbo)
        {
            // A null or empty list returns an empty table with no columns, without a query.
            if (listOidFormuleLigneAbo == null || listOidFormuleLigneAbo.Count == 0) return new DataTable();
            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = "SELECT DISTINCT CLE_SERIE AS OidSeries FROM CHOIX_LIGNE_ABO_SERIE WHERE CLE_LIGNE_FORMULE_ABO IN (" +
                AjouterParametresListe(cmd, "ligne", listOidFormuleLigneAbo) + ")";
            return ExecuteCommande(cmd);
        }

        /// <summary>
        /// Performances of the formula that still hold free seats (not yet sent) in the contingent.
        /// </summary>
        public DataTable GetRepNonTransmisesForAbo(string cleFormuleAbo, string cleContingent)
        {
            // Only seats of the given contingent in status 0 are counted, once each. A performance
            // of the formula with no such seat is left out by the inner join rather than listed
            // with 0.
            MySqlCommand cmd = new MySqlCommand(" SELECT R.LIBELLE_REPRESENTATION AS Libelle, R.CLE_REPRESENTATION AS Representation, " +
                " COUNT(DISTINCT PR.CLE_PLACEREPRESENTATION) AS NbPlaceLibre FROM LIGNE_FORMULE_ABO L " +
                " JOIN CHOIX_LIGNE_ABO_REP C ON C.Cle_Ligne_Formule_Abo = L.CLE_LIGNE_FORMULE_ABO " +
                " JOIN REPRESENTATION R ON R.CLE_REPRESENTATION = C.Cle_Representation " +
                " JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = R.CLE_REPRESENTATION AND PR.CLE_CONTINGENT = @ctg AND PR.STATUT_PLACE = 0 " +
                " WHERE L.CLE_FORMULEABO = @cle GROUP BY R.CLE_REPRESENTATION, R.LIBELLE_REPRESENTATION");
            AjouterParametre(cmd, "@ctg", cleContingent);
            AjouterParametre(cmd, "@cle", cleFormuleAbo);
            return ExecuteCommande(cmd);
        }

        public int GetNbreLigneForAllAbo(List<string> lstCleAbo)
        {
            // A null or empty list gives 0 without a query; otherwise it is the number of lines
            // across all listed formulas.
            if (lstCleAbo == null || lstCleAbo.Count == 0) return 0;
            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = "SELECT COUNT(*) FROM LIGNE_FORMULE_ABO WHERE CLE_FORMULEABO IN (" + AjouterParametresListe(cmd, "abo", lstCleAbo) + ")";
            return Convert.ToInt32(ExecuteScalar(cmd));
        }

        /// <summary>
        /// Number of performances of the formula with seats sent to the partner (seat status 7).
        /// </summary>
        public int GetNbreRepTransmiseForAbo(string sCleFormuleAbo)
        {
            // COUNT(DISTINCT …) counts a performance offered by several lines of the formula once,
            // however many status-7 seats it has.
            MySqlCommand cmd = new MySqlCommand(" SELECT COUNT(DISTINCT C.Cle_Representation) FROM LIGNE_FORMULE_ABO L " +
                " JOIN CHOIX_LIGNE_ABO_REP C ON C.Cle_Ligne_Formule_Abo = L.CLE_LIGNE_FORMULE_ABO " +
                " JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = C.Cle_Representation AND PR.STATUT_PLACE = 7 " +
                " WHERE L.CLE_FORMULEABO = @cle");
            AjouterParametre(cmd, "@cle", sCleFormuleAbo);
            return Convert.ToInt32(ExecuteScalar(cmd));
        }

        public int GetNbreRepForAbo(string sCleFormuleAbo)
        {
            // Counts every performance offered by the formula's lines, whatever the seat status,
            // so it is the total against which GetNbreRepTransmiseForAbo can be compared.
            MySqlCommand cmd = new MySqlCommand(" SELECT COUNT(DISTINCT C.Cle_Representation) FROM LIGNE_FORMULE_ABO L " +
                " JOIN CHOIX_LIGNE_ABO_REP C ON C.Cle_Ligne_Formule_Abo = L.CLE_LIGNE_FORMULE_ABO WHERE L.CLE_FORMULEABO = @cle");
            AjouterParametre(cmd, "@cle", sCleFormuleAbo);
            return Convert.ToInt32(ExecuteScalar(cmd));
        }

        /// <summary>
        /// Partner status of a formula: 1 sent, 0 being sent.
        /// </summary>
        public bool UpdateStatutFormuleAbo(string sOidFormuleAbo, int numStatut)
        {
            MySqlCommand cmd = new MySqlCommand("UPDATE FORMULE_ABO SET STATUT_NORVEREX = @statut WHERE CLE_FORMULEABO = @cle");
            AjouterParametre(cmd, "@statut", numStatut);
            AjouterParametre(cmd, "@cle", sOidFormuleAbo);
            return ExecuteNonQuery(cmd) > 0;
        }

        public DataTable GetAllFormuilesAboTransmises()
        {
            // Keys of every formula whose STATUT_NORVEREX is 1.
            return ExecuteCommande(new MySqlCommand("SELECT CLE_FORMULEABO FROM FORMULE_ABO WHERE STATUT_NORVEREX = 1"));
        }

        #endregion

        #region Abonnements vendus

        public string CreateAbonnement(string sLibelleAbo, string sCleFormuleAbo, string sCleCatTarif, double dMontantEuro, string sNbreAbo,
            string sNomPrenomAbo, string SModeRetrait, string sFilliereVente, string sStatutAbo, string sClientAbo, DateTime dateTransaction, string sCleCommandeForAbo)
        {
            // DROIT_GARDE_EURO starts at 0; MajMontantAbo later adds the lines' fees. The
            // transaction is split into a date column and a time column: at 14:30:05 on a given
            // day, DATE_ABO gets that day at midnight and HEURE_ABO 14:30:05.
            MySqlCommand cmd = new MySqlCommand(" INSERT INTO ABONNEMENT SET LIBELLE_ABO = @libelle, CLE_FORMULEABO = @formule, CLE_CAT_TARIF = @catTarif, " +
                " MONTANT_EURO = @montant, MONTANT_FRANC = @montantFranc, DROIT_GARDE_EURO = 0, NB_ABO = @nb, NOM_ABO = @nom, CLEMODERETRAIT = @modeRetrait, " +
                " FILIERE_VENTE = @filiere, STATUT_ABO = @statut, CLE_CLIENT = @client, DATE_ABO = @date, HEURE_ABO = @heure, CLE_COMMANDE = @commande");
            AjouterParametre(cmd, "@libelle", sLibelleAbo);
            AjouterParametre(cmd, "@formule", sCleFormuleAbo);
            AjouterParametre(cmd, "@catTarif", sCleCatTarif);
            AjouterParametre(cmd, "@montant", dMontantEuro);
            AjouterParametre(cmd, "@montantFranc", ClsmySql.ConversionEuroFranc(dMontantEuro));
            AjouterParametre(cmd, "@nb", sNbreAbo);
            AjouterParametre(cmd, "@nom", sNomPrenomAbo);
            AjouterParametre(cmd, "@modeRetrait", SModeRetrait);
            AjouterParametre(cmd, "@filiere", sFilliereVente);
            AjouterParametre(cmd, "@statut", sStatutAbo);
            AjouterParametre(cmd, "@client", sClientAbo);
            AjouterParametre(cmd, "@date", dateTransaction.Date);
            AjouterParametre(cmd, "@heure", dateTransaction.TimeOfDay);
            AjouterParametre(cmd, "@commande", sCleCommandeForAbo);
            // Returns the new subscription key, the key later passed to CreateLigneAbonnement,
            // CreateLigneVentilation and RollBackAbonnement.
            return InsererEtRetournerCle(cmd);
        }

        public string CreateLigneAbonnement(string sCleLigneFormuleAbo, string sCleAbonnement, string sCleRepresentation, string sCleSerie,
            string sSatatutLigne, string sNumeroLigne, double dMontant, double dDroitgarde, string sCleCategorieTarifaire, string sCleLigneReservation)
        {
            // Only euro amounts are stored on a subscription line; sCleLigneReservation links it
            // to the booking line it was created for, which isAbonnemntRapatrie searches on.
            MySqlCommand cmd = new MySqlCommand(" INSERT INTO LIGNE_ABONNEMENT SET CLE_LIGNE_FORMULE_ABO = @ligneFormule, Cle_Abo = @abo, CLE_REPRESENTATION = @rep, " +
                " CLE_SERIE = @serie, STATUT_LIGNE = @statut, NUMERO_LIGNE = @numero, PRIX_EURO = @prix, DROIT_GARDE_EURO = @dg, CLE_CAT_TARIF = @catTarif, " +
                " CLE_LIGNERESERVATION = @ligneResa");
            AjouterParametre(cmd, "@ligneFormule", sCleLigneFormuleAbo);
            AjouterParametre(cmd, "@abo", sCleAbonnement);
            AjouterParametre(cmd, "@rep", sCleRepresentation);
            AjouterParametre(cmd, "@serie", sCleSerie);
            AjouterParametre(cmd, "@statut", sSatatutLigne);
            AjouterParametre(cmd, "@numero", sNumeroLigne);
            AjouterParametre(cmd, "@prix", dMontant);
            AjouterParametre(cmd, "@dg", dDroitgarde);
            AjouterParametre(cmd, "@catTarif", sCleCategorieTarifaire);
            AjouterParametre(cmd, "@ligneResa", sCleLigneReservation);
            return InsererEtRetournerCle(cmd);
        }

        /// <summary>
        /// Share of the subscription's amount given to one performance. Payment mode "0" is stored
        /// when the customer account pays, as for the cash movements.
        /// </summary>
        public string CreateLigneVentilation(string sCleRepresentation, string sCleAbonnement, double montant,
            double dDroitgarde, DateTime Date, string cleUtiliateur, string sCleLigneAbonnement,
            string sCleModeReglement, bool utiliseCompteClient)
        {
            // The customer account is stored as mode "0", and the conversion rate is then looked
            // up for "0" as well.
            string cleReglement = utiliseCompteClient ? "0" : sCleModeReglement;
            MySqlCommand cmd = new MySqlCommand(" INSERT INTO VENTILATION SET CLE_REPRESENTATION = @rep, Cle_Abo = @abo, Cle_LigneAbo = @ligneAbo, " +
                " MONTANT_EURO = @montant, MONTANT_FRANC = @montantFranc, DROIT_GARDE_EURO = @dg, DATE_VENTILATION = @date, HEURE_VENTILATION = @heure, " +
                " CLE_UTILISATEUR = @utilisateur, CLE_MODEREGLEMENT = @reglement, TAUX_CONVERSION = @taux");
            AjouterParametre(cmd, "@rep", sCleRepresentation);
            AjouterParametre(cmd, "@abo", sCleAbonnement);
            AjouterParametre(cmd, "@ligneAbo", sCleLigneAbonnement);
            AjouterParametre(cmd, "@montant", montant);
            AjouterParametre(cmd, "@montantFranc", ClsmySql.ConversionEuroFranc(montant));
            AjouterParametre(cmd, "@dg", dDroitgarde);
            AjouterParametre(cmd, "@date", Date.Date);
            AjouterParametre(cmd, "@heure", Date.TimeOfDay);
            AjouterParametre(cmd, "@utilisateur", cleUtiliateur);
            AjouterParametre(cmd, "@reglement", cleReglement);
            // The rate is looked up when the share is inserted, one extra query per share.
            AjouterParametre(cmd, "@taux", GetTauxConversionFromCleModeRegl(cleReglement));
            return InsererEtRetournerCle(cmd);
        }

        public string GetCatTarifForAbo(string sCleAbonnement)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT CLE_CAT_TARIF FROM ABONNEMENT WHERE Cle_Abo = @abo");
            AjouterParametre(cmd, "@abo", sCleAbonnement);
            return LireValeur(cmd, "0");
        }

        /// <summary>
        /// Adds the lines' booking fees to the subscription: the amount includes them, as a
        /// booking's amount includes its lines' fees.
        /// </summary>
        public bool MajMontantAbo(string sCleAbonnement, double droitGardeAbo)
        {
            // MySQL applies a single-table UPDATE's assignments left to right, so MONTANT_FRANC is
            // computed from the already increased MONTANT_EURO. Example: 40 plus fees of 3 gives
            // 43 and ROUND(43 × 6.55957, 2) = 282.06. DROIT_GARDE_EURO is replaced but
            // MONTANT_EURO is incremented, so a second call adds the fees again.
            MySqlCommand cmd = new MySqlCommand(" UPDATE ABONNEMENT SET DROIT_GARDE_EURO = @dg, MONTANT_EURO = MONTANT_EURO + @dg, " +
                " MONTANT_FRANC = ROUND((MONTANT_EURO) * 6.55957, 2) WHERE Cle_Abo = @abo");
            AjouterParametre(cmd, "@dg", droitGardeAbo);
            AjouterParametre(cmd, "@abo", sCleAbonnement);
            return ExecuteNonQuery(cmd) > 0;
        }

        /// <summary>
        /// Cash movement paying a subscription, with its payment and the link between them. The
        /// amount is the subscription's amount.
        /// </summary>
        public void CreateMouvementCaisseSurAbo(string sCleAbo, string cleUtilisateur, string sCleModeReglement, bool bUtiliseCompteClient,
            DateTime date, out double montant, out string sCleMvtCaisseAbo, out string sCleEncaissementAbo)
        {
            // The amount is read back from the table. It includes the fees only when MajMontantAbo
            // has already run for this subscription.
            MySqlCommand cmdAbo = new MySqlCommand("SELECT MONTANT_EURO, DROIT_GARDE_EURO FROM ABONNEMENT WHERE Cle_Abo = @abo");
            AjouterParametre(cmdAbo, "@abo", sCleAbo);
            DataTable dt = ExecuteCommande(cmdAbo);
            // An unknown subscription leaves both amounts at 0; the movement and payment are still
            // inserted.
            montant = 0;
            double dg = 0;
            if (dt.Rows.Count > 0)
            {
                montant = EnDouble(dt.Rows[0]["MONTANT_EURO"]);
                dg = EnDouble(dt.Rows[0]["DROIT_GARDE_EURO"]);
            }
            string cleReglement = bUtiliseCompteClient ? "0" : sCleModeReglement;
            // The booking and order-line keys are "0" and the movement type is "1". The same
            // DateTime serves for both the date and the time, and the null issuer is stored as
            // NULL.
            sCleMvtCaisseAbo = InsererMouvementCaisse("0", sCleAbo, "0", cleUtilisateur, cleReglement, "1", date, date, montant, dg, null);
            // The payment is linked to the movement key just returned, so the movement must be
            // inserted first.
            sCleEncaissementAbo = InsererEncaissement(cleReglement, sCleMvtCaisseAbo);
        }

        /// <summary>
        /// Key of the subscription that already holds one of these booking lines, or an empty
        /// string.
        /// </summary>
        public string isAbonnemntRapatrie(List<string> lstLigneResa)
        {
            // Empty and "0" keys are ignored; if the lines belong to several subscriptions, LIMIT
            // 1 returns just one of them.
            List<string> lignes = ClesRenseignees(lstLigneResa);
            if (lignes.Count == 0) return string.Empty;
            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = "SELECT Cle_Abo FROM LIGNE_ABONNEMENT WHERE CLE_LIGNERESERVATION IN (" + AjouterParametresListe(cmd, "ligne", lignes) + ") LIMIT 1";
            return LireValeur(cmd, string.Empty);
        }

        /// <summary>
        /// Removes a subscription with its lines, shares, cash movements and their payments, and
        /// its customer-account debits with their history, and unlinks the booking lines and
        /// bookings that pointed at its lines.
        /// </summary>
        public void RollBackAbonnement(string sCleAbo)
        {
            // A null or empty key does nothing.
            if (string.IsNullOrEmpty(sCleAbo)) return;
            // The order matters. Links from booking lines and bookings are cleared first. Payments
            // and their links are deleted through a join on MOUVEMENT_CAISSE, so this must happen
            // before those movements go. Account history goes with its debits. Movements, shares,
            // lines and finally the subscription are deleted last.
            MySqlCommand cmd = new MySqlCommand(
                " UPDATE LIGNE_RESERVATION LR JOIN LIGNE_ABONNEMENT LA ON LA.Cle_LigneAbo = LR.CLE_LIGNEABO SET LR.CLE_LIGNEABO = 0 WHERE LA.Cle_Abo = @abo; " +
                " UPDATE RESERVATION R JOIN LIGNE_ABONNEMENT LA ON LA.Cle_LigneAbo = R.CLE_LIGNEABO SET R.CLE_LIGNEABO = 0 WHERE LA.Cle_Abo = @abo; " +
                " DELETE EC, E FROM ENC_CAISSE EC JOIN MOUVEMENT_CAISSE MC ON MC.Cle_MvtCaisse = EC.CLE_MVTCAISSE " +
                " LEFT JOIN ENCAISSEMENT E ON E.CLE_ENCAISSEMENT = EC.CLE_ENCAISSEMENT WHERE MC.Cle_Abo = @abo; " +
                " DELETE H, M FROM MVT_COMPTE_CLIENT M LEFT JOIN HISTORIQUE_CPTE_CLIENT H ON H.CLE_MVT_COMPTE_CLIENT = M.CLE_MVT_COMPTE_CLIENT WHERE M.CLE_ABONNEMENT = @abo; " +
                " DELETE FROM MOUVEMENT_CAISSE WHERE Cle_Abo = @abo; " +
                " DELETE FROM VENTILATION WHERE Cle_Abo = @abo; " +
                " DELETE FROM LIGNE_ABONNEMENT WHERE Cle_Abo = @abo; " +
                " DELETE FROM ABONNEMENT WHERE Cle_Abo = @abo");
            AjouterParametre(cmd, "@abo", sCleAbo);
            ExecuteNonQuery(cmd);
        }

        #endregion

        #region Frais et produits

        /// <summary>
        /// Products (fees) charged with a ticket retrieval mode, each with its price category.
        /// </summary>
        public DataTable GetAllProduitAssocies(string sCleModeRetrait)
        {
            // One row per product for the retrieval mode, each with the price category to pass to
            // GetMontantProduits.
            MySqlCommand cmd = new MySqlCommand("SELECT CLE_PRODUIT, CLE_CAT_TARIF FROM MODERETRAIT_PRODUIT WHERE CLE_MODERETRAIT = @mode");
            AjouterParametre(cmd, "@mode", sCleModeRetrait);
            return ExecuteCommande(cmd);
        }

        public double GetMontantProduits(string sCleProduit, string sCleCatTarif)
        {
            // No price row for the product in that category gives 0.
            MySqlCommand cmd = new MySqlCommand("SELECT PRIX_EURO FROM TARIF_PRODUIT WHERE CLE_PRODUIT = @produit AND CLE_CAT_TARIF = @catTarif");
            AjouterParametre(cmd, "@produit", sCleProduit);
            AjouterParametre(cmd, "@catTarif", sCleCatTarif);
            return EnDouble(ExecuteScalar(cmd));
        }

        /// <summary>
        /// VAT rate (percent) of a product.
        /// </summary>
        public double GetMontantTVA(string sCleProduit)
        {
            // No product row or a NULL rate gives 0.
            MySqlCommand cmd = new MySqlCommand("SELECT TAUX_TVA FROM PRODUIT WHERE CLE_PRODUIT = @produit");
            AjouterParametre(cmd, "@produit", sCleProduit);
            return EnDouble(ExecuteScalar(cmd));
        }

        public string CreateLigneCommandeFrais(string sCleCommande, string sCleProduit, string sCleCatTarif, string cleUtilisateur,
            string sRepresentation, double montant, string sCleModeRetrait, double taux, DateTime dateTransaction)
        {
            // The line is stored with status 1, and the taux argument is written to TAUX_TVA.
            MySqlCommand cmd = new MySqlCommand(" INSERT INTO LIGNE_COMMANDE SET CLE_COMMANDE = @commande, CLE_PRODUIT = @produit, CLE_CAT_TARIF = @catTarif, " +
                " CLE_UTILISATEUR = @utilisateur, CLE_REPRESENTATION = @rep, PRIX_EURO = @prix, PRIX_FRANC = @prixFranc, CLEMODERETRAIT = @modeRetrait, " +
                " TAUX_TVA = @taux, STATUT_LIGNE = 1, DATE_LIGNE = @date, HEURE_LIGNE = @heure");
            AjouterParametre(cmd, "@commande", sCleCommande);
            AjouterParametre(cmd, "@produit", sCleProduit);
            AjouterParametre(cmd, "@catTarif", sCleCatTarif);
            AjouterParametre(cmd, "@utilisateur", cleUtilisateur);
            AjouterParametre(cmd, "@rep", sRepresentation);
            AjouterParametre(cmd, "@prix", montant);
            AjouterParametre(cmd, "@prixFranc", ClsmySql.ConversionEuroFranc(montant));
            AjouterParametre(cmd, "@modeRetrait", sCleModeRetrait);
            AjouterParametre(cmd, "@taux", taux);
            AjouterParametre(cmd, "@date", dateTransaction.Date);
            AjouterParametre(cmd, "@heure", dateTransaction.TimeOfDay);
            return InsererEtRetournerCle(cmd);
        }

        #endregion

        #region Caisse et compte client

        private string InsererMouvementCaisse(string sCleReservation, string sCleAbo, string sCleLigneCommande, string sCleUtilisateur, string cleReglement,
            string sTypeMvt, DateTime date, DateTime heure, double montant, double dg, string sEmetteur)
        {
            // Shared by subscription and booking payments: the caller passes "0" for the keys that
            // do not apply, as CreateMouvementCaisseSurAbo does for the booking and
            // MouvementCaisse does for the subscription.
            MySqlCommand cmd = new MySqlCommand(" INSERT INTO MOUVEMENT_CAISSE SET CLE_RESERVATION = @resa, Cle_Abo = @abo, CLE_LIGNECOMMANDE = @ligneCommande, " +
                " CLE_UTILISATEUR = @utilisateur, CLE_MODEREGLEMENT = @reglement, TAUX_CONVERSION = @taux, TYPE_MVT = @type, DATE_MVT = @date, HEURE_MVT = @heure, " +
                " MONTANT_EURO = @montant, MONTANT_FRANC = @montantFranc, DROIT_GARDE_EURO = @dg, DROIT_GARDE_FRANC = @dgFranc, EMETTEUR = @emetteur");
            AjouterParametre(cmd, "@resa", sCleReservation);
            AjouterParametre(cmd, "@abo", sCleAbo);
            AjouterParametre(cmd, "@ligneCommande", sCleLigneCommande);
            AjouterParametre(cmd, "@utilisateur", sCleUtilisateur);
            AjouterParametre(cmd, "@reglement", cleReglement);
            // The rate of the payment mode is read at insert time, so a later change to
            // MODE_REGLEMENT does not alter stored movements.
            AjouterParametre(cmd, "@taux", GetTauxConversionFromCleModeRegl(cleReglement));
            AjouterParametre(cmd, "@type", sTypeMvt);
            AjouterParametre(cmd, "@date", date.Date);
            // Only the date part of date and the time part of heure are kept, so two DateTime
            // values can supply one timestamp.
            AjouterParametre(cmd, "@heure", heure.TimeOfDay);
            AjouterParametre(cmd, "@montant", montant);
            AjouterParametre(cmd, "@montantFranc", ClsmySql.ConversionEuroFranc(montant));
            AjouterParametre(cmd, "@dg", dg);
            AjouterParametre(cmd, "@dgFranc", ClsmySql.ConversionEuroFranc(dg));
            AjouterParametre(cmd, "@emetteur", sEmetteur);
            return InsererEtRetournerCle(cmd);
        }

        /// <summary>
        /// A payment (ENCAISSEMENT) and its link (ENC_CAISSE) to a cash movement; returns the
        /// payment's key.
        /// </summary>
        private string InsererEncaissement(string cleReglement, string sCleMvtCaisse)
        {
            MySqlCommand cmd = new MySqlCommand("INSERT INTO ENCAISSEMENT SET CLE_MODEREGLEMENT = @reglement");
            AjouterParametre(cmd, "@reglement", cleReglement);
            // The payment is inserted first because the link row needs its key.
            string cleEncaissement = InsererEtRetournerCle(cmd);
            MySqlCommand cmdLien = new MySqlCommand("INSERT INTO ENC_CAISSE SET CLE_ENCAISSEMENT = @enc, CLE_MVTCAISSE = @mvt");
            AjouterParametre(cmdLien, "@enc", cleEncaissement);
            AjouterParametre(cmdLien, "@mvt", sCleMvtCaisse);
            ExecuteNonQuery(cmdLien);
            return cleEncaissement;
        }

        /// <summary>
        /// Cash movement of a given amount (sale, refund, fee line), with its payment. Payment mode
        /// "0" is stored when the customer account pays.
        /// </summary>
        public void MouvementCaisse(string sCleModeReglement, string sCleReservation, string sCleUtilisateur,
            DateTime date, DateTime heure, double montant, double dg, string sCleLigneCommande, string sEmetteur, bool utiliseCompteClient,
            string sTypeMvtCaisse, out string sCleMvtCaisse, out string sCleEncaissement)
        {
            string cleReglement = utiliseCompteClient ? "0" : sCleModeReglement;
            // Subscription key "0": this movement belongs to a booking or order line, not to a
            // subscription.
            sCleMvtCaisse = InsererMouvementCaisse(sCleReservation, "0", sCleLigneCommande, sCleUtilisateur, cleReglement, sTypeMvtCaisse, date, heure, montant, dg, sEmetteur);
            sCleEncaissement = InsererEncaissement(cleReglement, sCleMvtCaisse);
        }

        /// <summary>
        /// Sets the customer of an account movement created before the customer was known.
        /// </summary>
        public bool UpdateCompteClient(string cleCompteClient, string sClientUtilise)
        {
            MySqlCommand cmd = new MySqlCommand("UPDATE MVT_COMPTE_CLIENT SET CLE_CLIENT = @client WHERE CLE_MVT_COMPTE_CLIENT = @cle");
            AjouterParametre(cmd, "@client", sClientUtilise);
            AjouterParametre(cmd, "@cle", cleCompteClient);
            return ExecuteNonQuery(cmd) > 0;
        }

        /// <summary>
        /// Overwrites the balance in euros and stores its franc conversion; false when the movement
        /// key is unknown.
        /// </summary>
        public bool UpdateCompteClient(string cleCompteClient, double solde)
        {
            MySqlCommand cmd = new MySqlCommand("UPDATE MVT_COMPTE_CLIENT SET SOLDE = @solde, SOLDE_FRANC = @soldeFranc WHERE CLE_MVT_COMPTE_CLIENT = @cle");
            AjouterParametre(cmd, "@solde", solde);
            AjouterParametre(cmd, "@soldeFranc", ClsmySql.ConversionEuroFranc(solde));
            AjouterParametre(cmd, "@cle", cleCompteClient);
            return ExecuteNonQuery(cmd) > 0;
        }

        /// <summary>
        /// Debits of a booking on the customer account that are not settled yet (negative balance).
        /// </summary>
        public DataTable GetMouvementCompteClientNonSoldes(string sCleReservation)
        {
            // Only strictly negative balances are returned, ordered by key so the earliest created
            // debit comes first.
            MySqlCommand cmd = new MySqlCommand("SELECT CLE_MVT_COMPTE_CLIENT, SOLDE FROM MVT_COMPTE_CLIENT WHERE CLE_RESERVATION = @resa AND SOLDE < 0 ORDER BY CLE_MVT_COMPTE_CLIENT");
            AjouterParametre(cmd, "@resa", sCleReservation);
            return ExecuteCommande(cmd);
        }

        public double GetSoldeMouvementCompteClient(string sCleMouvementCompteClient)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT SOLDE FROM MVT_COMPTE_CLIENT WHERE CLE_MVT_COMPTE_CLIENT = @cle");
            AjouterParametre(cmd, "@cle", sCleMouvementCompteClient);
            return EnDouble(ExecuteScalar(cmd));
        }

        #endregion

        #region Tickets et réservations rapatriés

        public string CreateAssocTicketReservations(string sTicketBareCode, string sCleResa, string sDateAchat, string sNumTransaction)
        {
            // The purchase date is stored as the string given, with no conversion.
            MySqlCommand cmd = new MySqlCommand("INSERT INTO ASSOC_TICKET_RESERVATION SET TICKET = @ticket, CLE_RESERVATION = @resa, DATE_ACHAT = @date, NUM_TRANSACTION = @transaction");
            AjouterParametre(cmd, "@ticket", sTicketBareCode);
            AjouterParametre(cmd, "@resa", sCleResa);
            AjouterParametre(cmd, "@date", sDateAchat);
            AjouterParametre(cmd, "@transaction", sNumTransaction);
            return InsererEtRetournerCle(cmd);
        }

        /// <summary>
        /// Booking a partner ticket was already integrated into, or an empty string.
        /// </summary>
        public string GetResaFromTicket(string sTicketBareCode)
        {
            // Joining RESERVATION ignores associations whose booking no longer exists. When a
            // ticket was associated more than once, the highest CLE_ASSOC wins.
            MySqlCommand cmd = new MySqlCommand(" SELECT A.CLE_RESERVATION FROM ASSOC_TICKET_RESERVATION A JOIN RESERVATION R ON R.CLE_RESERVATION = A.CLE_RESERVATION " +
                " WHERE A.TICKET = @ticket ORDER BY A.CLE_ASSOC DESC LIMIT 1");
            AjouterParametre(cmd, "@ticket", sTicketBareCode);
            return LireValeur(cmd, string.Empty);
        }

        public DataTable GetInfosLigneResaFromResa(string sCleResa)
        {
            // Booking lines with status 2 are left out.
            MySqlCommand cmd = new MySqlCommand(" SELECT CLE_LIGNERESERVATION AS CleLigneReservation, PRIX_EURO, DROIT_GARDE_EURO FROM LIGNE_RESERVATION " +
                " WHERE CLE_RESERVATION = @resa AND STATUT_LIGNERESERVATION <> 2");
            AjouterParametre(cmd, "@resa", sCleResa);
            return ExecuteCommande(cmd);
        }

        /// <summary>
        /// Undoes an integration that failed: the booking lines ("line-transmittedBooking") go back
        /// to their transmitted booking with the category they were transmitted with, and every
        /// row the integration created, payments included, is deleted.
        /// </summary>
        public void RollBack(List<string> listLigneResa, List<string> alListeResa, List<string> alBilletEdite,
            List<string> alNombreAccesBillet, List<string> alMvtCaisse, List<string> alCpteClient,
            List<string> alMvmtLigne, List<string> alCommande, List<string> alLigneCommande, List<string> alAbonnement, List<string> alVentilation, List<string> alAssocTicketReservations)
        {
            List<string> resasTransmises = new List<string>();
            foreach (string ligne in ClesRenseignees(listLigneResa))
            {
                string[] cles = ligne.Split('-');
                if (cles.Length < 2) continue;
                // The line gets status 6, zeroed prices and fees, no subscription line, and the
                // category returned by GetFirstCategorieTarifaire.
                MySqlCommand cmd = new MySqlCommand(" UPDATE LIGNE_RESERVATION SET CLE_RESERVATION = @resa, STATUT_LIGNERESERVATION = 6, PRIX_EURO = 0, PRIX_FRANC = 0, " +
                    " DROIT_GARDE_EURO = 0, DROIT_GARDE_FRANC = 0, CLE_LIGNEABO = 0, CLE_CAT_TARIF = @cat WHERE CLE_LIGNERESERVATION = @ligne");
                AjouterParametre(cmd, "@resa", cles[1]);
                AjouterParametre(cmd, "@cat", GetFirstCategorieTarifaire());
                AjouterParametre(cmd, "@ligne", cles[0]);
                ExecuteNonQuery(cmd);
                // Each booking is collected once, so its totals are recomputed once even when
                // several lines returned to it.
                if (!resasTransmises.Contains(cles[1])) resasTransmises.Add(cles[1]);
            }
            foreach (string resa in resasTransmises)
                MajInfosReservation(Convert.ToInt64(resa), GetQuantiteResa(resa), "T");

            SupprimerLignes("BILLET_EDITE", "CLE_BILLET_EDITE", alBilletEdite);
            SupprimerLignes("NOMBREACCES_BILLET", "CLE_NOMBREACCES_BILLET", alNombreAccesBillet);
            // The table argument expands to a multi-table DELETE … USING, which removes the links
            // and their payments for the listed movements. It must run before MOUVEMENT_CAISSE is
            // emptied, since the same movement keys select them.
            SupprimerLignes("EC, E USING ENC_CAISSE EC LEFT JOIN ENCAISSEMENT E ON E.CLE_ENCAISSEMENT = EC.CLE_ENCAISSEMENT", "EC.CLE_MVTCAISSE", alMvtCaisse);
            SupprimerLignes("MOUVEMENT_CAISSE", "Cle_MvtCaisse", alMvtCaisse);
            // Account history is deleted before the account movements it points at.
            SupprimerLignes("HISTORIQUE_CPTE_CLIENT", "CLE_MVT_COMPTE_CLIENT", alCpteClient);
            SupprimerLignes("MVT_COMPTE_CLIENT", "CLE_MVT_COMPTE_CLIENT", alCpteClient);
            SupprimerLignes("MOUVEMENT_LIGNE", "CLE_MVTLIGNE", alMvmtLigne);
            // Order lines go before their orders.
            SupprimerLignes("LIGNE_COMMANDE", "CLE_LIGNECOMMANDE", alLigneCommande);
            SupprimerLignes("COMMANDE", "CLE_COMMANDE", alCommande);
            SupprimerLignes("VENTILATION", "CLE_VENTILATION", alVentilation);
            // Each subscription is removed with its own lines, shares and movements. Rows already
            // deleted above by key are simply no longer found.
            foreach (string abo in ClesRenseignees(alAbonnement))
                RollBackAbonnement(abo);
            SupprimerLignes("ASSOC_TICKET_RESERVATION", "CLE_ASSOC", alAssocTicketReservations);
            // Bookings come last, after every row listed above that refers to them.
            SupprimerLignes("RESERVATION", "CLE_RESERVATION", alListeResa);
        }

        /// <summary>
        /// True when the booking line belongs to a subscription (pack) line.
        /// </summary>
        public bool GetStatutLigneResa(string ligneResa)
        {
            // COALESCE turns a NULL link into 0. An unknown line reads as "0" through LireValeur,
            // so both return false.
            MySqlCommand cmd = new MySqlCommand("SELECT COALESCE(CLE_LIGNEABO, 0) FROM LIGNE_RESERVATION WHERE CLE_LIGNERESERVATION = @ligne");
            AjouterParametre(cmd, "@ligne", ligneResa);
            return Convert.ToInt64(LireValeur(cmd, "0")) > 0;
        }

        #endregion

        #region Membres non servis par le fournisseur MySQL

        public DataTable GetSpectacleTransmis() { throw new Exception(NonImplemente); }

        public DataTable GetInfosAllotmentForDate(string sOidRepresentation) { throw new Exception(NonImplemente); }

        public DataTable GetInfosAllotmentForEvent(string sOidSpectacle) { throw new Exception(NonImplemente); }

        public DataTable GetTRepForSpec(string sOidLigneFormuleAbo, string OidSpectacle) { throw new Exception(NonImplemente); }

        public DataTable GetTPriceCategoryForAbonnement(string sOidFormuleAbo) { throw new Exception(NonImplemente); }

        public string CreateEncaissement() { throw new Exception(NonImplemente); }

        public string CreateEncCaisseAbo() { throw new Exception(NonImplemente); }

        public DataTable GetResaForTicketRapatrie(string sCleRepresentation, string numero, string cleEtage, string sNumTransac) { throw new Exception(NonImplemente); }

        public DataTable GetResaFormBilletEdite(string sBareCode) { throw new Exception(NonImplemente); }

        public DataTable GetResaFormTicket(string sNumTransac, string sCleRepresentation) { throw new Exception(NonImplemente); }

        public string GetCommandeForTransac(string sNumTransaction) { throw new Exception(NonImplemente); }

        public bool GetIsNumerote(string sCleSalle) { throw new Exception(NonImplemente); }

        public bool MajAccesMultiple(bool actif, int cleAccesMultiple) { throw new Exception(NonImplemente); }

        public string CreateLog(int type, int cleUtilisateur, string message) { throw new Exception(NonImplemente); }

        public string CreateJournal(int statutJournal, string titre, int cleLog, string referenceUnicite) { throw new Exception(NonImplemente); }

        public string GetLastReferenceUniciteJournal(int statutJournal) { throw new Exception(NonImplemente); }

        public string GetAccesMultipleEnCours() { throw new Exception(NonImplemente); }

        public bool MajSalle(string sCleSalle, string sAdresse, string sCodePostal, string sVille) { throw new Exception(NonImplemente); }

        public DataTable GetSeancesForNorverexTransmit(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin) { throw new Exception(NonImplemente); }

        public DataTable GetManifestationsTransmisesANorverex(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays) { throw new Exception(NonImplemente); }

        #endregion
    }
}
