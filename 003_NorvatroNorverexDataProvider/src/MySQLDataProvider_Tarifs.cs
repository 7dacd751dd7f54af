/*
 * Builds and runs the MySQL queries that read tariff, subscription tariff, seat, session and label
 * data for the Norverex transmission side of the provider. The four tariff readers build one long
 * SELECT with a StringBuilder and bind single keys with AddWithValue. Three of them expand caller
 * lists into numbered parameters through AjouterParametresListe before the SQL text is assembled,
 * so each IN clause refers only to parameters already on the command. Every method hands its
 * finished MySqlCommand to ExecuteCommande and either returns the resulting DataTable or reads its
 * first row or row count. The label and seat lookups further down instead concatenate values
 * formatted by ClsmySql.SqlTexte directly into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    {
        /// <summary>
        /// Ajoute un paramètre par valeur de la liste et renvoie les noms séparés par des virgules
        /// </summary>
        private static string AjouterParametresListe(MySqlCommand cmd, string prefixe, List<String> valeurs)
        {
            // Builds one named parameter per list entry on the given command, so the caller can
            // splice the returned name list into an IN (...) clause. A null list throws on
            // valeurs.Count. An empty list adds nothing and returns an empty string, which leaves
            // the IN list in the query empty.
            List<string> noms = new List<string>();
            for (int i = 0; i < valeurs.Count; i++)
            {
                // Names are the prefix plus the zero-based index, so the prefix must differ
                // between lists on one command to keep names unique. Example: prefix "serie" with
                // two values gives @serie0 and @serie1.
                string nom = "@" + prefixe + i;
                cmd.Parameters.AddWithValue(nom, valeurs[i]);
                noms.Add(nom);
            }
            // Continuing the example, the result is "@serie0,@serie1", ready to be placed between
            // the parentheses of an IN clause.
            return string.Join(",", noms.ToArray());
        }

        ///Objet: Récupérations de plusieurs champs
        ///concernant les tarifs
        public DataTable GetTarifsForNorverexTransmit(string oidSeance, string cleContingent, Boolean isNumerote)
        {
            // Reads the non-subscription tariffs of one representation within one contingent,
            // keeping only series that have seats of the requested kind (numbered or not). It
            // returns one row per tariff key, ordered by series label and then by category
            // position.
            MySqlCommand cmd = new MySqlCommand();
            #region commande
            StringBuilder strRequete = new StringBuilder();
            strRequete.Append(" SELECT ");
            // The column list below is repeated in the other tariff readers, so callers reading
            // the DataTable by alias depend on these names staying aligned across methods.
            strRequete.Append(" t.CLE_TARIF_REPRESENTATION As CleTarif, ");
            strRequete.Append(" CASE WHEN t.CLE_SERIE IS NULL ");
            strRequete.Append(" THEN c.LIBELLE_CAT_TARIF ");
            // When a series is present, the label is the series label, a dash and the category
            // label. Example: series "A" with category "B" gives "A - B".
            strRequete.Append(" ELSE CONCAT(s.LIBELLE_SERIE,' - ' ,c.LIBELLE_CAT_TARIF)    ");
            strRequete.Append(" END As libelle, ");
            strRequete.Append(" t.CLE_SERIE As Serie, ");
            strRequete.Append(" s.LIBELLE_SERIE As SerieName, ");

            // Amounts are multiplied by 100, so 12.50 in PRIX_EURO comes back as 1250 in Prix. The
            // same scaling applies to both margin columns.
            strRequete.Append(" t.PRIX_EURO * 100 As Prix, ");
            strRequete.Append(" t.MARGE_NORVEREX * 100 As dgtMargin, ");
            strRequete.Append(" t.DROIT_GARDE_EURO * 100 As prodMargin, ");
            strRequete.Append(" t.NB_PLACES_MIN As nbSeatPerPrice, ");
            strRequete.Append(" t.NB_PLACES_MAX As nbMaxSeatPerPrice, ");
            strRequete.Append(" c.CLE_CAT_TARIF As priceGroupId, ");
            strRequete.Append(" c.LIBELLE_CAT_TARIF As priceGroupName, ");
            strRequete.Append(" c.POSITION_CAT_TARIF As priceGroupPosition, ");
            strRequete.Append(" t.CLE_REPRESENTATION As dateId, ");
            strRequete.Append(" gt.CLE_GROUPETARIFAIRE As customerTypeId, ");
            strRequete.Append(" gt.LIBELLE_GROUPETARIFAIRE As customerTypeLibelle, ");
            strRequete.Append(" c.CLE_CONTINGENT As cleContingent, ");
            // COALESCE turns a NULL column into an empty string, so callers get '' rather than
            // DBNull for these two fields.
            strRequete.Append(" COALESCE(t.CATEGORIE_NORVEREX,'') As CATEGORIE_NORVEREX, ");
            strRequete.Append(" COALESCE(t.TYPE_NORVEREX,'') As TYPE_NORVEREX, ");
            strRequete.Append(" fd.CLE_FILIERE_NORVEREX As filiereNorverexId, ");
            strRequete.Append(" fd.LIBELLE As filiereNorverexLibelle ");


            strRequete.Append(" FROM TARIF_REPRESENTATION t ");
            // The contingent filter sits in the join condition. Because this is an inner join,
            // tariffs whose category belongs to another contingent are dropped exactly as a WHERE
            // clause would drop them.
            strRequete.Append(" JOIN CATEGORIE_TARIFAIRE c ON c.CLE_CAT_TARIF = t.CLE_CAT_TARIF ");
            strRequete.Append(" AND c.CLE_CONTINGENT =  ");
            strRequete.Append("@cleContingent");
            // Named parameters are matched by name, so the order in which AddWithValue is called
            // does not need to match their position in the SQL text.
            cmd.Parameters.AddWithValue("@cleContingent", cleContingent);

            // These are inner joins, so a tariff only appears if its series exists and that series
            // has at least one PLACE_REPRESENTATION row in this representation.
            strRequete.Append(" JOIN SERIE s ON s.cle_serie = t.CLE_SERIE ");
            strRequete.Append(" JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION = t.CLE_REPRESENTATION ");
            // Each matching seat produces its own copy of the tariff row. The GROUP BY further
            // down collapses these copies back to one row per tariff.
            strRequete.Append(" JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = REPRESENTATION.CLE_REPRESENTATION AND PR.CLE_SERIE = s.cle_serie ");

            // This condition extends the PR join. With isNumerote true, only seats with a
            // non-empty NUM_PLACE count. With it false, only seats whose NUM_PLACE is NULL or
            // empty count. The result is that a tariff's series qualifies only if it holds at
            // least one seat of the requested kind.
            if (isNumerote)
                strRequete.Append(" AND COALESCE(PR.NUM_PLACE,'')<>''  ");
            else
                strRequete.Append(" AND COALESCE(PR.NUM_PLACE,'') = ''  ");

            // A LEFT JOIN keeps categories with no customer group, so customerTypeId and
            // customerTypeLibelle may be NULL.
            strRequete.Append(" LEFT JOIN GROUPE_TARIFAIRE gt ON gt.CLE_GROUPETARIFAIRE = c.CLE_GROUPETARIFAIRE ");
            // Unlike the customer group, the Norverex filière is an inner join, so a category
            // without a matching FILIERE_NORVEREX row removes its tariffs from the result.
            strRequete.Append("  JOIN FILIERE_NORVEREX fd ON fd.CLE_FILIERE_NORVEREX = c.CLE_FILIERE_NORVEREX ");
            strRequete.Append(" WHERE t.CLE_REPRESENTATION =  ");
            strRequete.Append("@oidSeance");
            cmd.Parameters.AddWithValue("@oidSeance", oidSeance);
            // Only tariffs with INTERFACE = 1 and WEB = 0 are kept.
            strRequete.Append(" AND t.INTERFACE = 1 ");
            strRequete.Append(" AND t.WEB = 0");
            // This is the complement of the subscription readers below, which require ABO_ADH =
            // -1.
            strRequete.Append(" AND c.ABO_ADH<>-1 ");//exclusion des tarifs abo.Le contingent abo est le -1
            // Tariffs priced at -1 are excluded here and in every tariff reader in this class.
            strRequete.Append(" AND t.PRIX_EURO <>-1 ");
            // This grouping removes the per-seat duplicates produced by the PR join, giving one
            // row per CLE_TARIF_REPRESENTATION.
            strRequete.Append(" GROUP BY t.CLE_TARIF_REPRESENTATION ");
            strRequete.Append(" ORDER BY s.LIBELLE_SERIE,c.POSITION_CAT_TARIF ");
            #endregion

            // The text is only assigned once all parameters are bound. The command carries no
            // connection here, so ExecuteCommande is relied on to run it and return the table.
            cmd.CommandText = strRequete.ToString();
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }
        /// <summary>
        /// Subscription counterpart of GetTarifsForNorverexTransmit for one representation and
        /// contingent. It also narrows the result to the given series and tariff categories, and
        /// only counts seats with STATUT_PLACE 7.
        /// </summary>
        public DataTable GetTarifsForNorverexTransmitAbo(string oidSeance, string cleContingent, Boolean isNumerote, List<String> ListChoixSerie, List<string> listOidCatTarif)
        {
            MySqlCommand cmd = new MySqlCommand();
            // Both lists are expanded before the SQL is built. The prefixes "serie" and "catTarif"
            // keep their parameter names distinct from each other and from @cleContingent and
            // @oidSeance.
            string choixSerie = AjouterParametresListe(cmd, "serie", ListChoixSerie);
            string catTarifCommaSeparated = AjouterParametresListe(cmd, "catTarif", listOidCatTarif);
            #region commande
            StringBuilder strRequete = new StringBuilder();
            // DISTINCT, instead of GROUP BY, removes the repeated rows produced by the seat join.
            // None of the selected columns come from PR, so the copies are identical.
            strRequete.Append(" SELECT DISTINCT ");
            strRequete.Append(" t.CLE_TARIF_REPRESENTATION As CleTarif, ");
            strRequete.Append(" CASE WHEN t.CLE_SERIE IS NULL ");
            strRequete.Append(" THEN c.LIBELLE_CAT_TARIF ");
            strRequete.Append(" ELSE CONCAT(s.LIBELLE_SERIE,' - ' ,c.LIBELLE_CAT_TARIF)    ");
            strRequete.Append(" END As libelle, ");
            strRequete.Append(" t.CLE_SERIE As Serie, ");
            strRequete.Append(" s.LIBELLE_SERIE As SerieName, ");
            strRequete.Append(" t.PRIX_EURO * 100 As Prix, ");
            strRequete.Append(" t.MARGE_NORVEREX * 100 As dgtMargin, ");
            strRequete.Append(" t.DROIT_GARDE_EURO * 100 As prodMargin, ");
            strRequete.Append(" t.NB_PLACES_MIN As nbSeatPerPrice, ");
            strRequete.Append(" t.NB_PLACES_MAX As nbMaxSeatPerPrice, ");
            strRequete.Append(" c.CLE_CAT_TARIF As priceGroupId, ");
            strRequete.Append(" c.LIBELLE_CAT_TARIF As priceGroupName, ");
            strRequete.Append(" c.POSITION_CAT_TARIF As priceGroupPosition, ");
            strRequete.Append(" t.CLE_REPRESENTATION As dateId, ");
            strRequete.Append(" gt.CLE_GROUPETARIFAIRE As customerTypeId, ");
            strRequete.Append(" gt.LIBELLE_GROUPETARIFAIRE As customerTypeLibelle, ");
            strRequete.Append(" c.CLE_CONTINGENT As cleContingent, ");
            strRequete.Append(" COALESCE(t.CATEGORIE_NORVEREX,'') As CATEGORIE_NORVEREX, ");
            strRequete.Append(" COALESCE(t.TYPE_NORVEREX,'') As TYPE_NORVEREX, ");
            strRequete.Append(" fd.CLE_FILIERE_NORVEREX As filiereNorverexId, ");
            strRequete.Append(" fd.LIBELLE As filiereNorverexLibelle ");

            strRequete.Append(" FROM TARIF_REPRESENTATION t ");
            strRequete.Append(" JOIN CATEGORIE_TARIFAIRE c ON c.CLE_CAT_TARIF = t.CLE_CAT_TARIF ");
            strRequete.Append(" AND c.CLE_CONTINGENT =  ");
            strRequete.Append("@cleContingent");
            cmd.Parameters.AddWithValue("@cleContingent", cleContingent);

            strRequete.Append(" JOIN SERIE s ON s.cle_serie = t.CLE_SERIE ");
            strRequete.Append(" JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION = t.CLE_REPRESENTATION ");
            strRequete.Append(" JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = REPRESENTATION.CLE_REPRESENTATION AND PR.CLE_SERIE = s.cle_serie ");

            if (isNumerote)
                strRequete.Append(" AND COALESCE(PR.NUM_PLACE,'')<>''  ");
            else
                strRequete.Append(" AND COALESCE(PR.NUM_PLACE,'') = ''  ");

            strRequete.Append(" LEFT JOIN GROUPE_TARIFAIRE gt ON gt.CLE_GROUPETARIFAIRE = c.CLE_GROUPETARIFAIRE ");
            strRequete.Append("  JOIN FILIERE_NORVEREX fd ON fd.CLE_FILIERE_NORVEREX = c.CLE_FILIERE_NORVEREX ");
            strRequete.Append(" WHERE t.CLE_REPRESENTATION =  ");
            strRequete.Append("@oidSeance");
            cmd.Parameters.AddWithValue("@oidSeance", oidSeance);
            strRequete.Append(" AND t.INTERFACE = 1 ");
            strRequete.Append(" AND t.WEB = 0 ");
            // Only seats whose STATUT_PLACE is 7 make a series qualify, in addition to the
            // numbered or unnumbered condition on the join.
            strRequete.Append(" AND PR.STATUT_PLACE = 7 ");
            strRequete.Append(" AND c.ABO_ADH=-1  ");//-1 sont les tarifs abo
            strRequete.Append(" AND t.PRIX_EURO <>-1 ");
            // Both lists are filtered: categories through c.CLE_CAT_TARIF, and series through
            // PR.CLE_SERIE, which equals s.cle_serie by the join condition.
            strRequete.Append(" AND c.CLE_CAT_TARIF in (");
            strRequete.Append(catTarifCommaSeparated);
            strRequete.Append(") ");
            strRequete.Append(" AND PR.CLE_SERIE in (");
            strRequete.Append(choixSerie);
            strRequete.Append(") ");
            strRequete.Append(" ORDER BY s.LIBELLE_SERIE,c.POSITION_CAT_TARIF ");
            #endregion

            cmd.CommandText = strRequete.ToString();
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }
        /// <summary>
        /// Reads subscription tariffs across every representation attached to one subscription
        /// formula line, through CHOIX_LIGNE_ABO_REP. It is limited to the listed categories and
        /// series. There is no contingent or numbered-seat filter here, unlike the
        /// per-representation readers.
        /// </summary>
        public DataTable GetTarifsForLigneAbonnementTransmit(string sOidLigneFormuleAbo, List<String> listOidCatTarif, List<String> ListChoixSerie)
        {
            MySqlCommand cmd = new MySqlCommand();
            // Here the category list is expanded before the series list. Since names carry their
            // own prefix, the binding order does not affect the query.
            string catTarifCommaSeparated = AjouterParametresListe(cmd, "catTarif", listOidCatTarif);
            string choixSerie = AjouterParametresListe(cmd, "serie", ListChoixSerie);
            #region commande
            StringBuilder strRequete = new StringBuilder();
            strRequete.Append(" SELECT DISTINCT ");
            strRequete.Append(" t.CLE_TARIF_REPRESENTATION As CleTarif, ");
            strRequete.Append(" CASE WHEN t.CLE_SERIE IS NULL ");
            strRequete.Append(" THEN c.LIBELLE_CAT_TARIF ");
            strRequete.Append(" ELSE CONCAT(s.LIBELLE_SERIE,' - ' ,c.LIBELLE_CAT_TARIF)    ");
            strRequete.Append(" END As libelle, ");
            strRequete.Append(" t.CLE_SERIE As Serie, ");
            strRequete.Append(" s.LIBELLE_SERIE As SerieName, ");

            strRequete.Append(" t.PRIX_EURO * 100 As Prix, ");
            strRequete.Append(" t.MARGE_NORVEREX * 100 As dgtMargin, ");
            strRequete.Append(" t.DROIT_GARDE_EURO * 100 As prodMargin, ");
            strRequete.Append(" t.NB_PLACES_MIN As nbSeatPerPrice, ");
            strRequete.Append(" t.NB_PLACES_MAX As nbMaxSeatPerPrice, ");
            strRequete.Append(" c.CLE_CAT_TARIF As priceGroupId, ");
            strRequete.Append(" c.LIBELLE_CAT_TARIF As priceGroupName, ");
            strRequete.Append(" c.POSITION_CAT_TARIF As priceGroupPosition, ");
            // Because this reader spans several representations, it also returns the show key
            // (eventId) from REPRESENTATION, next to dateId.
            strRequete.Append(" r.CLE_SPECTACLE as eventId, ");
            strRequete.Append(" t.CLE_REPRESENTATION As dateId, ");
            strRequete.Append(" gt.CLE_GROUPETARIFAIRE As customerTypeId, ");
            strRequete.Append(" gt.LIBELLE_GROUPETARIFAIRE As customerTypeLibelle, ");
            strRequete.Append(" c.CLE_CONTINGENT As cleContingent, ");
            strRequete.Append(" COALESCE(t.CATEGORIE_NORVEREX,'') As CATEGORIE_NORVEREX, ");
            strRequete.Append(" COALESCE(t.TYPE_NORVEREX,'') As TYPE_NORVEREX, ");
            strRequete.Append(" fd.CLE_FILIERE_NORVEREX As filiereNorverexId, ");
            strRequete.Append(" fd.LIBELLE As filiereNorverexLibelle ");


            strRequete.Append(" FROM TARIF_REPRESENTATION t ");
            // The join to CHOIX_LIGNE_ABO_REP ties each tariff to the representations chosen for a
            // subscription line. The representations in play come from this table rather than from
            // a session key.
            strRequete.Append(" JOIN CHOIX_LIGNE_ABO_REP clar on t.CLE_REPRESENTATION=clar.Cle_Representation ");
            strRequete.Append(" JOIN CATEGORIE_TARIFAIRE c ON c.CLE_CAT_TARIF = t.CLE_CAT_TARIF ");

            strRequete.Append(" JOIN SERIE s ON s.cle_serie = t.CLE_SERIE ");
            strRequete.Append(" JOIN REPRESENTATION r ON r.CLE_REPRESENTATION = t.CLE_REPRESENTATION ");
            strRequete.Append(" JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = r.CLE_REPRESENTATION  AND PR.CLE_SERIE = s.cle_serie ");
            // les informations contingent-serie sont portées par le PR, pas la représentation

            strRequete.Append(" LEFT JOIN GROUPE_TARIFAIRE gt ON gt.CLE_GROUPETARIFAIRE = c.CLE_GROUPETARIFAIRE ");
            strRequete.Append("  JOIN FILIERE_NORVEREX fd ON fd.CLE_FILIERE_NORVEREX = c.CLE_FILIERE_NORVEREX ");
            strRequete.Append(" WHERE  c.CLE_CAT_TARIF in (");
            strRequete.Append(catTarifCommaSeparated);
            strRequete.Append(") ");
            strRequete.Append(" AND s.cle_serie in (");
            strRequete.Append(choixSerie);
            strRequete.Append(") ");
            // Only representations linked to this one formula line are kept.
            strRequete.Append(" AND clar.Cle_Ligne_Formule_Abo= ");
            strRequete.Append("@sOidLigneFormuleAbo");
            cmd.Parameters.AddWithValue("@sOidLigneFormuleAbo", sOidLigneFormuleAbo);
            strRequete.Append(" AND t.INTERFACE = 1 ");
            strRequete.Append(" AND t.WEB = 0 ");
            // As in GetTarifsForNorverexTransmitAbo, a series qualifies only through seats with
            // STATUT_PLACE 7, and only subscription categories (ABO_ADH = -1) are read.
            strRequete.Append(" AND PR.STATUT_PLACE = 7 ");
            strRequete.Append(" AND c.ABO_ADH=-1 ");//-1 sont les tarifs abo
            strRequete.Append(" AND t.PRIX_EURO <>-1 ");
            strRequete.Append(" ORDER BY s.LIBELLE_SERIE,c.POSITION_CAT_TARIF ");
            #endregion

            cmd.CommandText = strRequete.ToString();
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }
        /// <summary>
        /// Same query as GetTarifsForLigneAbonnementTransmit, widened from one formula line to a
        /// list of lines. It is used with a whole subscription formula's lines, although
        /// sOidFormuleAbo itself never enters the SQL.
        /// </summary>
        public DataTable GetTarifsForAbonnementTransmit(string sOidFormuleAbo, List<String> listOidCatTarif, List<String> ListOidLigneFormuleAbo, List<String> listSeries)
        {
            MySqlCommand cmd = new MySqlCommand();
            string catTarifCommaSeparated = AjouterParametresListe(cmd, "catTarif", listOidCatTarif);
            // Three distinct prefixes are used, so @catTarif0, @ligneFormule0 and @serie0 can
            // coexist on the same command.
            string choixLigneFormuleCommaSeparated = AjouterParametresListe(cmd, "ligneFormule", ListOidLigneFormuleAbo);
            string choixSerieCommaSeparated = AjouterParametresListe(cmd, "serie", listSeries);

            #region commande
            StringBuilder strRequete = new StringBuilder();
            strRequete.Append(" SELECT DISTINCT");
            strRequete.Append(" t.CLE_TARIF_REPRESENTATION As CleTarif, ");
            strRequete.Append(" CASE WHEN t.CLE_SERIE IS NULL ");
            strRequete.Append(" THEN c.LIBELLE_CAT_TARIF ");
            strRequete.Append(" ELSE CONCAT(s.LIBELLE_SERIE,' - ' ,c.LIBELLE_CAT_TARIF)    ");
            strRequete.Append(" END As libelle, ");
            strRequete.Append(" t.CLE_SERIE As Serie, ");
            strRequete.Append(" s.LIBELLE_SERIE As SerieName, ");

            strRequete.Append(" t.PRIX_EURO * 100 As Prix, ");
            strRequete.Append(" t.MARGE_NORVEREX * 100 As dgtMargin, ");
            strRequete.Append(" t.DROIT_GARDE_EURO * 100 As prodMargin, ");
            strRequete.Append(" t.NB_PLACES_MIN As nbSeatPerPrice, ");
            strRequete.Append(" t.NB_PLACES_MAX As nbMaxSeatPerPrice, ");
            strRequete.Append(" c.CLE_CAT_TARIF As priceGroupId, ");
            strRequete.Append(" c.LIBELLE_CAT_TARIF As priceGroupName, ");
            strRequete.Append(" c.POSITION_CAT_TARIF As priceGroupPosition, ");
            strRequete.Append(" r.CLE_SPECTACLE as eventId, ");
            strRequete.Append(" t.CLE_REPRESENTATION As dateId, ");
            strRequete.Append(" gt.CLE_GROUPETARIFAIRE As customerTypeId, ");
            strRequete.Append(" gt.LIBELLE_GROUPETARIFAIRE As customerTypeLibelle, ");
            strRequete.Append(" c.CLE_CONTINGENT As cleContingent, ");
            strRequete.Append(" COALESCE(t.CATEGORIE_NORVEREX,'') As CATEGORIE_NORVEREX, ");
            strRequete.Append(" COALESCE(t.TYPE_NORVEREX,'') As TYPE_NORVEREX, ");
            strRequete.Append(" fd.CLE_FILIERE_NORVEREX As filiereNorverexId, ");
            strRequete.Append(" fd.LIBELLE As filiereNorverexLibelle ");


            strRequete.Append(" FROM TARIF_REPRESENTATION t ");
            strRequete.Append(" JOIN CHOIX_LIGNE_ABO_REP clar on t.CLE_REPRESENTATION=clar.Cle_Representation ");
            strRequete.Append(" JOIN CATEGORIE_TARIFAIRE c ON c.CLE_CAT_TARIF = t.CLE_CAT_TARIF ");

            strRequete.Append(" JOIN SERIE s ON s.cle_serie = t.CLE_SERIE ");
            strRequete.Append(" JOIN REPRESENTATION r ON r.CLE_REPRESENTATION = t.CLE_REPRESENTATION ");
            strRequete.Append(" JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = r.CLE_REPRESENTATION AND PR.CLE_SERIE = s.cle_serie ");
            // les informations contingent-serie sont portées par le PR, pas la représentation

            strRequete.Append(" LEFT JOIN GROUPE_TARIFAIRE gt ON gt.CLE_GROUPETARIFAIRE = c.CLE_GROUPETARIFAIRE ");
            strRequete.Append("  JOIN FILIERE_NORVEREX fd ON fd.CLE_FILIERE_NORVEREX = c.CLE_FILIERE_NORVEREX ");
            strRequete.Append(" WHERE  c.CLE_CAT_TARIF in (");
            strRequete.Append(catTarifCommaSeparated);
            strRequete.Append(") ");
            // A representation qualifies if it is linked to any listed line. When it belongs to
            // several lines, the clar join repeats its tariffs, and DISTINCT merges them.
            strRequete.Append(" AND clar.Cle_Ligne_Formule_Abo in (");
            strRequete.Append(choixLigneFormuleCommaSeparated);
            strRequete.Append(") ");
            strRequete.Append(" AND s.cle_serie in (");
            strRequete.Append(choixSerieCommaSeparated);
            strRequete.Append(") ");
            strRequete.Append(" AND t.INTERFACE = 1 ");
            strRequete.Append(" AND t.WEB = 0 ");
            strRequete.Append(" AND PR.STATUT_PLACE = 7 ");
            strRequete.Append(" AND c.ABO_ADH=-1 ");//-1 sont les tarifs abo
            strRequete.Append(" AND t.PRIX_EURO <>-1 ");
            strRequete.Append(" ORDER BY s.LIBELLE_SERIE,c.POSITION_CAT_TARIF ");
            #endregion

            cmd.CommandText = strRequete.ToString();
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }
        /// <summary>
        /// Reads tariffs for one representation as seen from one subscription formula line. It
        /// restricts to the listed categories and series, and requires the representation to be
        /// linked to that line in CHOIX_LIGNE_ABO_REP.
        /// </summary>
        public DataTable GetTarifsForSeanceTransmit(string sOidLigneFormuleAbo, string oidSeance, List<String> listOidCatTarif, List<String> ListChoixSerie)
        {
            MySqlCommand cmd = new MySqlCommand();
            string catTarifCommaSeparated = AjouterParametresListe(cmd, "catTarif", listOidCatTarif);
            string choixSerie = AjouterParametresListe(cmd, "serie", ListChoixSerie);
            #region commande
            StringBuilder strRequete = new StringBuilder();
            strRequete.Append(" SELECT DISTINCT ");
            strRequete.Append(" t.CLE_TARIF_REPRESENTATION As CleTarif, ");
            strRequete.Append(" CASE WHEN t.CLE_SERIE IS NULL ");
            strRequete.Append(" THEN c.LIBELLE_CAT_TARIF ");
            strRequete.Append(" ELSE CONCAT(s.LIBELLE_SERIE,' - ' ,c.LIBELLE_CAT_TARIF)    ");
            strRequete.Append(" END As libelle, ");
            strRequete.Append(" t.CLE_SERIE As Serie, ");
            strRequete.Append(" s.LIBELLE_SERIE As SerieName, ");
            strRequete.Append(" t.PRIX_EURO * 100 As Prix, ");
            strRequete.Append(" t.MARGE_NORVEREX * 100 As dgtMargin, ");
            strRequete.Append(" t.DROIT_GARDE_EURO * 100 As prodMargin, ");
            strRequete.Append(" t.NB_PLACES_MIN As nbSeatPerPrice, ");
            strRequete.Append(" t.NB_PLACES_MAX As nbMaxSeatPerPrice, ");
            strRequete.Append(" c.CLE_CAT_TARIF As priceGroupId, ");
            strRequete.Append(" c.LIBELLE_CAT_TARIF As priceGroupName, ");
            strRequete.Append(" c.POSITION_CAT_TARIF As priceGroupPosition, ");
            strRequete.Append(" t.CLE_REPRESENTATION As dateId, ");
            strRequete.Append(" gt.CLE_GROUPETARIFAIRE As customerTypeId, ");
            strRequete.Append(" gt.LIBELLE_GROUPETARIFAIRE As customerTypeLibelle, ");
            strRequete.Append(" c.CLE_CONTINGENT As cleContingent, ");
            strRequete.Append(" COALESCE(t.CATEGORIE_NORVEREX,'') As CATEGORIE_NORVEREX, ");
            strRequete.Append(" COALESCE(t.TYPE_NORVEREX,'') As TYPE_NORVEREX, ");
            strRequete.Append(" fd.CLE_FILIERE_NORVEREX As filiereNorverexId, ");
            strRequete.Append(" fd.LIBELLE As filiereNorverexLibelle ");
            strRequete.Append(" FROM TARIF_REPRESENTATION t ");
            strRequete.Append(" JOIN CHOIX_LIGNE_ABO_REP clar on t.CLE_REPRESENTATION=clar.Cle_Representation ");
            strRequete.Append(" JOIN CATEGORIE_TARIFAIRE c ON c.CLE_CAT_TARIF = t.CLE_CAT_TARIF ");
            strRequete.Append(" JOIN SERIE s ON s.cle_serie = t.CLE_SERIE ");
            strRequete.Append(" JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION = t.CLE_REPRESENTATION ");
            strRequete.Append(" JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION = REPRESENTATION.CLE_REPRESENTATION AND PR.CLE_SERIE = s.cle_serie ");
            // les informations contingent-serie sont portées par le PR, pas la représentation

            strRequete.Append(" LEFT JOIN GROUPE_TARIFAIRE gt ON gt.CLE_GROUPETARIFAIRE = c.CLE_GROUPETARIFAIRE ");
            strRequete.Append("  JOIN FILIERE_NORVEREX fd ON fd.CLE_FILIERE_NORVEREX = c.CLE_FILIERE_NORVEREX ");
            strRequete.Append(" WHERE  c.CLE_CAT_TARIF in (");
            strRequete.Append(catTarifCommaSeparated);
            strRequete.Append(") ");
            strRequete.Append(" AND s.cle_serie in (");
            strRequete.Append(choixSerie);
            strRequete.Append(") ");
            strRequete.Append(" AND clar.Cle_Ligne_Formule_Abo= ");
            strRequete.Append("@sOidLigneFormuleAbo");
            cmd.Parameters.AddWithValue("@sOidLigneFormuleAbo", sOidLigneFormuleAbo);
            // Filtering on clar.Cle_Representation pins the result to a single session. By the
            // clar join, this matches t.CLE_REPRESENTATION.
            strRequete.Append(" AND clar.Cle_Representation =  ");
            strRequete.Append("@oidSeance");
            cmd.Parameters.AddWithValue("@oidSeance", oidSeance);
            // Apart from the -1 price exclusion, this reader applies none of the INTERFACE, WEB,
            // STATUT_PLACE or ABO_ADH filters used by the other tariff readers. Every tariff of
            // the listed categories and series on this session is returned.
            strRequete.Append(" AND t.PRIX_EURO <>-1 ");
            strRequete.Append(" ORDER BY s.LIBELLE_SERIE,c.POSITION_CAT_TARIF ");
            #endregion

            cmd.CommandText = strRequete.ToString();
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }

        public String GetLibelleContingent(String cleContingent)
        {
            // The contingent key, as formatted by ClsmySql.SqlTexte, is concatenated into the SQL
            // text rather than bound as a parameter.
            String requete = " select LIBELLE_CONTINGENT AS libelleContingent from contingent WHERE CLE_CONTINGENT =  "
                                    + ClsmySql.SqlTexte(cleContingent);
            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            cmd.Parameters.Clear();
            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();
            // Only the first row is read. An unknown key gives String.Empty rather than null or an
            // exception.
            if (dt.Rows.Count > 0)
                return dt.Rows[0]["libelleContingent"].ToString();
            else
                return String.Empty;
        }

        /// <summary>
        /// Récupérer le libellé de la filière de vente
        /// </summary>
        public String GetLibelleFiliereVente(String cleFiliereVente)
        {
            // This uses the same pattern as GetLibelleContingent, applied to FILIERE_VENTE. A
            // missing key returns String.Empty.
            String requete = " select LIBELLE_FILIERE_VENTE AS libelleFiliereVente FROM FILIERE_VENTE WHERE CLE_FILIERE_VENTE =  "
                                    + ClsmySql.SqlTexte(cleFiliereVente);
            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);

            if (dt.Rows.Count > 0)
                return dt.Rows[0]["libelleFiliereVente"].ToString();
            else
                return String.Empty;


        }
        //recupère à partir de la clé de l'utilisateur (point de vente) la clé du mode de réglement
        public String GetModeReglement(int cleModeReglement, bool isVEL)
        {
            // The integer key is matched against one of two columns, chosen by isVEL. Only modes
            // with VISIBLE_LISTE = -1 are considered. The result is the first matching
            // CLE_MODEREGLEMENT as text, or an empty string when none matches.
            String cleMode = string.Empty;
            string requete = string.Empty;
            if (isVEL)
            {
                // With isVEL true, the lookup column is CLE_VEL_NORVEREX. The integer is turned
                // into a string before ClsmySql.SqlTexte formats it.
                requete = " SELECT CLE_MODEREGLEMENT AS cleModeReglement FROM MODE_REGLEMENT WHERE VISIBLE_LISTE = -1 AND CLE_VEL_NORVEREX =  "
                               + ClsmySql.SqlTexte(cleModeReglement.ToString());
            }
            else
            {
                // With isVEL false, the lookup column is CLE_NORVEREX.
                requete = " SELECT CLE_MODEREGLEMENT AS cleModeReglement FROM MODE_REGLEMENT WHERE VISIBLE_LISTE = -1 AND  CLE_NORVEREX =  "
                                      + ClsmySql.SqlTexte(cleModeReglement.ToString());
            }

            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
                cleMode = dt.Rows[0]["cleModeReglement"].ToString();
            return cleMode;
        }


        /// Est utilisé pour recupérer le libelle de la serie et du contingent
        public Boolean GetLibelleContingentSerie(String cleContingent, String cleSerie, out String libelleCtg, out String libelleSerie)
        {
            // Runs two independent single-row lookups, one for the contingent label and one for
            // the series label. Each out value falls back to String.Empty when its key matches no
            // row.
            String requete = " SELECT LIBELLE_CONTINGENT AS LIBELLECONTINGENT FROM CONTINGENT WHERE CLE_CONTINGENT =  "
                                           + ClsmySql.SqlTexte(cleContingent);
            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            cmd.Parameters.Clear();
            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();
            if (dt.Rows.Count > 0)
                libelleCtg = dt.Rows[0]["LIBELLECONTINGENT"].ToString();
            else
                libelleCtg = String.Empty;

            // The series lookup runs whether or not the contingent was found, so both out
            // parameters are always assigned before the method returns.
            String requete1 = " SELECT LIBELLE_SERIE AS LIBELLESERIE FROM SERIE WHERE CLE_SERIE =  "
                                     + ClsmySql.SqlTexte(cleSerie);
            MySqlCommand cmd1 = new MySqlCommand(requete1);
            DataTable dt1 = new DataTable();
            cmd1.Parameters.Clear();
            dt1 = ExecuteCommande(cmd1);
            cmd1.Parameters.Clear();
            if (dt1.Rows.Count > 0)
                libelleSerie = dt1.Rows[0]["LIBELLESERIE"].ToString();
            else
                libelleSerie = String.Empty;

            // The return value is true in every case. Callers must check the out strings for
            // emptiness to detect an unknown key.
            return true;
        }

        public DataTable GetInfosSeance(String cleSeance)
        {
            // Returns the session's fields as preformatted text. Start and end use
            // day/month/two-digit-year plus 24-hour hour:minute. The end time is combined with
            // DATE_REPRESENTATION, so the end always carries the start date. The sale window dates
            // use the same day/month/year hour:minute format.
            String requete = " SELECT  r.CLE_REPRESENTATION AS oidSeance, "
                                           + " r.CLESALLE AS oidSalle, "
                                           + " CONCAT(DATE_FORMAT(r.DATE_REPRESENTATION,'%d/%m/%y'),' ',TIME_FORMAT(r.HEURE_REPRESENTATION,'%H:%i')) AS debutSeance, "
                                           + " CONCAT(DATE_FORMAT(r.DATE_REPRESENTATION,'%d/%m/%y'),' ',TIME_FORMAT(r.HEURE_FIN,'%H:%i')) AS finSeance, "
                                           + " r.LIBELLE_REPRESENTATION AS designationSeance, "
                                           + " DATE_FORMAT(r.VEL_DATE_DEBUT_VENTE,'%d/%m/%y %H:%i') AS dateDebutVenteForNorverex, "
                                           + " DATE_FORMAT(r.VEL_DATE_FIN_VENTE,'%d/%m/%y %H:%i') AS dateFinVenteForNorverex "
                                           + " FROM REPRESENTATION r "
                                           + " WHERE r.CLE_REPRESENTATION = @cleSeance";

            MySqlCommand cmd = new MySqlCommand(requete);
            // Unlike the label lookups, the session key here is bound as a parameter. An unknown
            // key yields an empty table.
            cmd.Parameters.AddWithValue("@cleSeance", cleSeance);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();
            return dt;
        }

        //renvoit la place avec son id cle reférancé dans une representation
        public DataTable GetPlaceRepresentation(string oidSeance, String oidContingent, String oidSerie, String idPlace)
        {

            // Returns the keys of seats in one representation, contingent and series whose
            // STATUT_PLACE is 7. Per the inline comment, only representations with status 0 or 4
            // are considered.
            string requete = " SELECT  CLE_PLACEREPRESENTATION As ClePlaceRepresentation "
                                    + " FROM PLACE_REPRESENTATION "
                                    + " JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                                    + "  WHERE     REPRESENTATION.CLE_REPRESENTATION =  "
                                    + ClsmySql.SqlTexte(oidSeance)
                                    + " AND REPRESENTATION.STATUT_REPRESENTATION IN (0,4) "// uniquement les représentation vente ouverte et bientôt
                                    + " AND PLACE_REPRESENTATION.STATUT_PLACE=7 "
                                    + " AND PLACE_REPRESENTATION.CLE_CONTINGENT =  "
                                    + ClsmySql.SqlTexte(oidContingent)
                                    + " AND PLACE_REPRESENTATION.CLE_SERIE =  "
                                    + ClsmySql.SqlTexte(oidSerie);
            // When idPlace is null or empty, there is no seat-number filter and every matching
            // seat is returned. Otherwise only the seat with that NUM_PLACE is returned.
            if (!String.IsNullOrEmpty(idPlace))
                requete = requete + " AND PLACE_REPRESENTATION.NUM_PLACE =  "
                                        + ClsmySql.SqlTexte(idPlace);

            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            cmd.Parameters.Clear();
            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();
            return dt;

        }

        //renvoit la liste des places dans une zone d'une representation
        public DataTable GetListPlaceRepresentation(string oidSeance, String oidContingent, String oidSerie, String zone)
        {
            // Same shape as GetPlaceRepresentation, but it selects seats with STATUT_PLACE 0 and
            // does not filter on the representation's status.
            string requete = " SELECT  CLE_PLACEREPRESENTATION As ClePlaceRepresentation "
                                    + " FROM PLACE_REPRESENTATION "
                                    + " JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                                    + "  WHERE     REPRESENTATION.CLE_REPRESENTATION =  "
                                    + ClsmySql.SqlTexte(oidSeance) + " AND PLACE_REPRESENTATION.STATUT_PLACE=0 "
                                    + " AND PLACE_REPRESENTATION.CLE_CONTINGENT =  "
                                    + ClsmySql.SqlTexte(oidContingent)
                                    + " AND PLACE_REPRESENTATION.CLE_SERIE =  "
                                    + ClsmySql.SqlTexte(oidSerie);
            // The zone filter is optional: a null or empty zone returns the seats of every zone.
            if (!String.IsNullOrEmpty(zone))
                requete = requete + " AND PLACE_REPRESENTATION.ZONE =  "
                                        + ClsmySql.SqlTexte(zone);

            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            cmd.Parameters.Clear();
            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();
            return dt;
        }


        //renvoir le nombre de places disponibles par représentationn et par contingent
        public int GetJaugeQuantite(string cleRepresentation, string cleContingent)
        {
            // The count is obtained by fetching every matching seat key and counting the rows, not
            // by a COUNT query. Only representations with STATUT_REPRESENTATION 0 and seats with
            // STATUT_PLACE 7 are counted, across all series of the contingent.
            int placesQuantite = 0;
            string requete = " SELECT  CLE_PLACEREPRESENTATION As ClePlaceRepresentation "
                                    + " FROM PLACE_REPRESENTATION "
                                    + " JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                                    + "  WHERE     REPRESENTATION.CLE_REPRESENTATION =  "
                                    + ClsmySql.SqlTexte(cleRepresentation) + " AND REPRESENTATION.STATUT_REPRESENTATION=0 "
                                    + " AND PLACE_REPRESENTATION.STATUT_PLACE = 7 "
                                    + " AND PLACE_REPRESENTATION.CLE_CONTINGENT =  "
                                    + ClsmySql.SqlTexte(cleContingent);

            MySqlCommand cmd = new MySqlCommand(requete);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);


            // If ExecuteCommande returns null, the method reports 0 seats. Otherwise the count is
            // the number of returned rows. Example: three matching seats give 3.
            if (dt != null)
            {
                placesQuantite = dt.Rows.Count;
            }
            return placesQuantite;
        }


    }
}
