/*
 * Lists the performances of a chosen set of shows that concern the partner's contingents, and for
 * one performance, which of those contingents hold sent seats or free seats. The contingent keys
 * come from GetListContingentParametre. When that list is empty, each method returns an empty
 * DataTable and runs no query. Show keys from the caller's table are quoted and escaped into an IN
 * list by hand, while the single-performance queries bind the performance key as a parameter. The
 * three list queries share one date rule: an explicit interval, no filter, or performances from
 * today on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    {
        /// <summary>
        /// retourne la liste des séances disponibles
        /// </summary>
        /// <param name="p_tableManif"></param>
        /// <returns></returns>
        public DataTable GetSeancesAReTransmettre(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin)
        {
            // cle_Spec becomes the show-key list of the IN filter. dtbl is what the caller gets
            // when no query runs: a DataTable with no columns and no rows.
            string cle_Spec = string.Empty;
            DataTable dtbl = new DataTable();
            // A null or empty show table returns before the settings row is read, so no SQL is
            // sent at all.
            if (p_tableManif == null || p_tableManif.Rows.Count == 0) return dtbl;

            cle_Spec = "'";
            Int32 i = 0;
            foreach (DataRow row in p_tableManif.Rows)
            {
                if (!cle_Spec.Equals("'") && i < p_tableManif.Rows.Count)
                    cle_Spec = cle_Spec + "','";
                // Backslashes are doubled before quotes are escaped. Doing it the other way round
                // would double the backslash just added in front of a quote. Each key is read as
                // text, so numeric keys are compared as quoted strings.
                cle_Spec = cle_Spec + row["CLE_SPECTACLE"].ToString().Replace("\\", "\\\\").Replace("'", "\\'");
                i = i + 1;
            }
            cle_Spec = cle_Spec + "'";
            // The list is empty when there is no settings row or no contingent key is set; both
            // queries are then skipped and the empty dtbl is returned.
            string sListContingent = GetListContingentParametre(bCanalVenteWeb);
            if (!string.IsNullOrEmpty(sListContingent))
            {
                DataTable dt = new DataTable();
                //récupération des seances où des places ont bien été envoyés à Norverex
                StringBuilder sBuilder1 = new StringBuilder();
                // First query: performances with at least one seat in status 7 in the partner's
                // contingents (counted as quantitetransmis) and with interface, non-web rate rows
                // changed since the last partner operation (quantiteTarif).
                sBuilder1.Append(" SELECT ");
                sBuilder1.Append(" SPECTACLE.CLE_SPECTACLE AS Manifestation ");
                sBuilder1.Append(" ,REPRESENTATION.CLE_REPRESENTATION AS Oid ");
                sBuilder1.Append(" ,CONCAT(DATE_FORMAT(DATE_REPRESENTATION,'%d/%m/%y'),' ',TIME_FORMAT(HEURE_REPRESENTATION,'%H:%i')) AS DATE_REPRES ");
                sBuilder1.Append(" ,b.quantite As quantitetransmis ");
                sBuilder1.Append(" ,'0' As Type ");
                sBuilder1.Append(" ,tarif.quantiteTarif ");
                sBuilder1.Append(" FROM SPECTACLE  ");
                sBuilder1.Append(" INNER JOIN REPRESENTATION ON REPRESENTATION.CLE_SPECTACLE=SPECTACLE.CLE_SPECTACLE  ");

                // The date condition is appended to the ON clause of the INNER JOIN, which filters
                // the same way as a WHERE. With the interval enabled, dates must fall between
                // debut and fin, both ends included. With past dates allowed and no interval,
                // there is no date filter. Otherwise only performances from CurDate() on are kept.
                if (bDatesPassees || bIntervalleEnabled)
                {
                    if (bIntervalleEnabled)
                    {
                        sBuilder1.Append(" AND REPRESENTATION.DATE_REPRESENTATION >=  ");
                        sBuilder1.Append(ClsmySql.SqlDate(debut));
                        sBuilder1.Append(" AND REPRESENTATION.DATE_REPRESENTATION <=  ");
                        sBuilder1.Append(ClsmySql.SqlDate(fin));
                    }
                }
                else
                {
                    sBuilder1.Append(" AND REPRESENTATION.DATE_REPRESENTATION >= CurDate() ");
                }

                // This join yields one row per seat of the performance; the GROUP BY on the
                // performance key folds them back to one row each.
                sBuilder1.Append(" INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION  ");
                
                sBuilder1.Append(" LEFT JOIN (  ");
                sBuilder1.Append(" SELECT TR.CLE_REPRESENTATION, count(*) quantiteTarif , TR.DATE_MODIFICATION   ");
                sBuilder1.Append(" FROM TARIF_REPRESENTATION TR     ");
                sBuilder1.Append(" WHERE TR.INTERFACE = 1 AND TR.WEB = 0 ");
                sBuilder1.Append(" GROUP BY TR.CLE_REPRESENTATION ");
                // The date test sits in the ON clause of the LEFT JOIN. When no matching rate row
                // changed after DATE_OPERATION_NORVEREX (which UpdateOperationNorverex sets to
                // NOW()), the tarif columns are NULL and the HAVING clause drops the performance.
                sBuilder1.Append(" ) tarif ON tarif.CLE_REPRESENTATION = REPRESENTATION.CLE_REPRESENTATION AND tarif.DATE_MODIFICATION > REPRESENTATION.DATE_OPERATION_NORVEREX ");

                // Derived table b counts, per performance, the seats of the partner's contingents
                // that are in status 7.
                sBuilder1.Append(" LEFT JOIN ( ");
                sBuilder1.Append("     SELECT PR.CLE_REPRESENTATION, count(*) quantite,PR.CLE_CONTINGENT ");
                sBuilder1.Append("     FROM PLACE_REPRESENTATION PR ");
                sBuilder1.Append("     WHERE PR.CLE_CONTINGENT IN ( ");
                sBuilder1.Append(sListContingent);
                sBuilder1.Append(")");
                sBuilder1.Append(" AND PR.STATUT_PLACE=7 ");
                sBuilder1.Append("     GROUP BY CLE_REPRESENTATION ");
                sBuilder1.Append(" ) b ON b.CLE_REPRESENTATION = REPRESENTATION.Cle_Representation ");
                sBuilder1.Append(" WHERE SPECTACLE.CLE_SPECTACLE IN ( ");
                sBuilder1.Append(cle_Spec);
                sBuilder1.Append(")");
                sBuilder1.Append(" GROUP BY REPRESENTATION.Cle_Representation ");
                // A performance is kept only when both b and tarif matched, i.e. it has sent seats
                // and a rate change since the last operation.
                sBuilder1.Append(" HAVING (b.quantite is not null or b.quantite > 0) AND ( tarif.quantiteTarif is not null or tarif.quantiteTarif > 0 ) ");                
                sBuilder1.Append(" ORDER BY SPECTACLE.NOM_SPECTACLE, REPRESENTATION.DATE_REPRESENTATION ,REPRESENTATION.HEURE_REPRESENTATION ");
                // Resulting columns: Manifestation, Oid, DATE_REPRES (day/month/two-digit year
                // plus hour:minute), quantitetransmis, Type (the text '0') and quantiteTarif.
                MySql.Data.MySqlClient.MySqlCommand myCommande1 = new MySql.Data.MySqlClient.MySqlCommand(sBuilder1.ToString());
                dt = ExecuteCommande(myCommande1);

                DataTable dt1 = new DataTable();
                // récupération des seances où il reste des places à envoyer 
                StringBuilder sBuilder2 = new StringBuilder();
                // Second query: performances that already have sent seats but whose contingent
                // seat count (quantiteJauge) exceeds the count in statuses 2, 3 or 7
                // (quantiteBloque). In other words, some seats are still left to send.
                sBuilder2.Append(" SELECT ");
                sBuilder2.Append(" SPECTACLE.CLE_SPECTACLE AS Manifestation ");
                sBuilder2.Append(" ,REPRESENTATION.CLE_REPRESENTATION AS Oid ");
                sBuilder2.Append(" ,CONCAT(DATE_FORMAT(DATE_REPRESENTATION,'%d/%m/%y'),' ',TIME_FORMAT(HEURE_REPRESENTATION,'%H:%i')) AS DATE_REPRES ");
                sBuilder2.Append(" ,j.quantite As quantiteJauge ");
                sBuilder2.Append(" ,b.quantite As quantitetransmis ");
                sBuilder2.Append(" ,bl.quantite As quantiteBloque ");
                sBuilder2.Append(" ,'0' As Type ");
                sBuilder2.Append(" FROM SPECTACLE  ");
                sBuilder2.Append(" INNER JOIN REPRESENTATION ON REPRESENTATION.CLE_SPECTACLE=SPECTACLE.CLE_SPECTACLE  ");

                if (bDatesPassees || bIntervalleEnabled)
                {
                    if (bIntervalleEnabled)
                    {
                        sBuilder2.Append(" AND REPRESENTATION.DATE_REPRESENTATION >=  ");
                        sBuilder2.Append(ClsmySql.SqlDate(debut));
                        sBuilder2.Append(" AND REPRESENTATION.DATE_REPRESENTATION <=  ");
                        sBuilder2.Append(ClsmySql.SqlDate(fin));
                    }
                }
                else
                {
                    sBuilder2.Append(" AND REPRESENTATION.DATE_REPRESENTATION >= CurDate() ");
                }

                sBuilder2.Append(" INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION  ");
                
                // INNER JOIN, so only performances with at least one seat in the partner's
                // contingents can appear.
                sBuilder2.Append(" INNER JOIN ( ");
                sBuilder2.Append("     SELECT PR.CLE_REPRESENTATION, count(*) quantite,PR.CLE_CONTINGENT ");
                sBuilder2.Append("     FROM PLACE_REPRESENTATION PR ");
                sBuilder2.Append("     WHERE PR.CLE_CONTINGENT IN ( ");
                sBuilder2.Append(sListContingent);
                sBuilder2.Append(")");
                sBuilder2.Append("     GROUP BY CLE_REPRESENTATION ");
                sBuilder2.Append(" ) j ON j.CLE_REPRESENTATION = REPRESENTATION.Cle_Representation ");
                // Derived table bl counts seats in statuses 2, 3 or 7. It includes the status-7
                // seats counted by b, so whenever b matched, bl is at least 1 and never NULL.
                sBuilder2.Append(" LEFT JOIN ( ");
                sBuilder2.Append("     SELECT PR.CLE_REPRESENTATION, count(*) quantite ");
                sBuilder2.Append("     FROM PLACE_REPRESENTATION PR ");
                sBuilder2.Append("     WHERE PR.CLE_CONTINGENT IN ( ");
                sBuilder2.Append(sListContingent);
                sBuilder2.Append(")");
                sBuilder2.Append(" AND PR.STATUT_PLACE IN (2,3,7) ");
                sBuilder2.Append("     GROUP BY CLE_REPRESENTATION ");
                sBuilder2.Append(" ) bl ON bl.CLE_REPRESENTATION = j.CLE_REPRESENTATION ");
                sBuilder2.Append(" LEFT JOIN ( ");
                sBuilder2.Append("     SELECT PR.CLE_REPRESENTATION, count(*) quantite,PR.CLE_CONTINGENT ");
                sBuilder2.Append("     FROM PLACE_REPRESENTATION PR ");
                sBuilder2.Append("     WHERE PR.CLE_CONTINGENT IN ( ");
                sBuilder2.Append(sListContingent);
                sBuilder2.Append(")");
                sBuilder2.Append(" AND PR.STATUT_PLACE=7 ");
                sBuilder2.Append("     GROUP BY CLE_REPRESENTATION ");
                sBuilder2.Append(" ) b ON b.CLE_REPRESENTATION = REPRESENTATION.Cle_Representation ");
                sBuilder2.Append(" WHERE SPECTACLE.CLE_SPECTACLE IN ( ");
                sBuilder2.Append(cle_Spec);
                sBuilder2.Append(")");

                sBuilder2.Append(" GROUP BY REPRESENTATION.Cle_Representation ");
                // Example: 50 seats in the contingents with 42 in statuses 2, 3 or 7 is kept; 42
                // out of 42 is dropped.
                sBuilder2.Append(" HAVING (b.quantite is not null or b.quantite > 0) AND (j.Quantite > bl.quantite) ");
                sBuilder2.Append(" ORDER BY SPECTACLE.NOM_SPECTACLE, REPRESENTATION.DATE_REPRESENTATION ,REPRESENTATION.HEURE_REPRESENTATION ");
                MySql.Data.MySqlClient.MySqlCommand myCommande2 = new MySql.Data.MySqlClient.MySqlCommand(sBuilder2.ToString());
                dt1 = ExecuteCommande(myCommande2);
                // The copy starts from the first result. Merge adds the columns only the second
                // has (quantiteJauge, quantiteBloque), leaving them null in the first result's
                // rows and quantiteTarif null in the second's. With no primary key set, rows are
                // appended, so a performance that meets both conditions yields two rows.
                dtbl = dt.Copy();
                dtbl.Merge(dt1);
            }

            return dtbl;
        }
       
        /// <summary>
        /// Permet de récupérer la plus petite date de fin de vente de la séance dans PLACE_REPRESENTATION
        /// </summary>
        /// <param name="p_seanceOid"></param>
        /// <returns></returns>
        public DateTime getDateFinVenteForNorverex(string p_seanceOid, bool bCanalVenteWeb)
        {
            return new DateTime();
        }
        
        public DataTable GetSeanceToTransmit(bool bCanalVenteWeb, string oidSeance)
        {
            DataTable dt = new DataTable();// nouvelle table à tranmettre à Norverex           

            return dt;
        }

        /// <summary>
        /// Returns one row per partner contingent of the given performance that holds at least one
        /// status-7 seat, with the show and performance keys. An empty contingent list returns an
        /// empty table without a query.
        /// </summary>
        public DataTable GetContingentTransmit(bool bCanalVenteWeb, string sCleRepresentation)
        {
            DataTable dtRetour = new DataTable();
            string sListContingent = GetListContingentParametre(bCanalVenteWeb);
            if (!string.IsNullOrEmpty(sListContingent))
            {
                //récupération des contingents déjà transmis 
                StringBuilder sBuilder1 = new StringBuilder();
                sBuilder1.Append(" SELECT S.CLE_SPECTACLE ");
                sBuilder1.Append(" ,R.CLE_REPRESENTATION ");
                sBuilder1.Append(" ,PR.CLE_CONTINGENT ");
                sBuilder1.Append(" FROM SPECTACLE S ");
                sBuilder1.Append(" INNER JOIN REPRESENTATION R ON R.CLE_SPECTACLE=S.CLE_SPECTACLE  ");
                sBuilder1.Append(" AND R.CLE_REPRESENTATION = @cleRepresentation ");
                sBuilder1.Append(" INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION=R.CLE_REPRESENTATION ");
                sBuilder1.Append(" AND PR.CLE_CONTINGENT IN ( ");
                sBuilder1.Append(sListContingent);
                sBuilder1.Append(")");
                sBuilder1.Append(" AND PR.STATUT_PLACE = 7 ");
                sBuilder1.Append(" GROUP BY S.CLE_SPECTACLE,R.Cle_Representation, PR.CLE_CONTINGENT ");
                MySql.Data.MySqlClient.MySqlCommand myCommande1 = new MySql.Data.MySqlClient.MySqlCommand(sBuilder1.ToString());
                // The performance key is bound as @cleRepresentation instead of being
                // concatenated, unlike the show list of the list queries.
                myCommande1.Parameters.AddWithValue("@cleRepresentation", sCleRepresentation);
                dtRetour = ExecuteCommande(myCommande1); 
            }
            return dtRetour;
        }

        /// <summary>
        /// Same query as GetContingentTransmit but for seats in status 0. A contingent holding
        /// seats in both statuses is returned by both methods.
        /// </summary>
        public DataTable GetContingentATransmettre(bool bCanalVenteWeb, string sCleRepresentation)
        {
            DataTable dtRetour = new DataTable();

            //récup des places à transmettre contingents différents de ceux transmit
            string sListContingent = GetListContingentParametre(bCanalVenteWeb);
            if (!string.IsNullOrEmpty(sListContingent))
            {
                StringBuilder sBuilder1 = new StringBuilder();
                sBuilder1.Append(" SELECT S.CLE_SPECTACLE ");
                sBuilder1.Append(" ,R.CLE_REPRESENTATION ");
                sBuilder1.Append(" ,PR.CLE_CONTINGENT ");
                sBuilder1.Append(" FROM SPECTACLE S ");
                sBuilder1.Append(" INNER JOIN REPRESENTATION R ON R.CLE_SPECTACLE=S.CLE_SPECTACLE  ");
                sBuilder1.Append(" AND R.CLE_REPRESENTATION = @cleRepresentation ");
                sBuilder1.Append(" INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_REPRESENTATION=R.CLE_REPRESENTATION ");
                sBuilder1.Append(" AND PR.CLE_CONTINGENT IN ( ");
                sBuilder1.Append(sListContingent);
                sBuilder1.Append(")");
                sBuilder1.Append(" AND PR.STATUT_PLACE = 0 ");
                sBuilder1.Append(" GROUP BY S.CLE_SPECTACLE,R.Cle_Representation, PR.CLE_CONTINGENT ");
                MySql.Data.MySqlClient.MySqlCommand myCommande1 = new MySql.Data.MySqlClient.MySqlCommand(sBuilder1.ToString());
                myCommande1.Parameters.AddWithValue("@cleRepresentation", sCleRepresentation);
                dtRetour = ExecuteCommande(myCommande1);
            }

            return dtRetour;
        }
        /// <summary>
        /// p_tableManif must not be null: there is no guard here as in GetSeancesAReTransmettre.
        /// With zero rows the list becomes '' and matches only an empty show key.
        /// </summary>
        public DataTable GetSeancesTransmisesANorverex(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays)
        {
            string cle_Spec = string.Empty;
            cle_Spec = "'";
            Int32 i = 0;
            foreach (DataRow row in p_tableManif.Rows)
            {
                if (!cle_Spec.Equals("'") && i < p_tableManif.Rows.Count)
                    cle_Spec = cle_Spec + "','";
                cle_Spec = cle_Spec + row["CLE_SPECTACLE"].ToString().Replace("\\", "\\\\").Replace("'", "\\'");
                i = i + 1;
            }
            cle_Spec = cle_Spec + "'";

            DataTable dataTbl = new DataTable();

            string listContingent = GetListContingentParametre(bCanalVenteWeb);
            if (!string.IsNullOrEmpty(listContingent))
            {
                StringBuilder query = new StringBuilder();
                // One row per performance that has at least one status-7 seat in the partner's
                // contingents. ZONE, CLE_SERIE and CLE_CONTINGENT are selected without being
                // grouped on, and TYPE is the text '0'.
                query.Append(" SELECT ");
                query.Append(" SPECTACLE.CLE_SPECTACLE ");
                query.Append(" ,REPRESENTATION.CLE_REPRESENTATION AS Oid ");
                query.Append(" ,CONCAT(DATE_FORMAT(DATE_REPRESENTATION,'%d/%m/%y'),' ',TIME_FORMAT(HEURE_REPRESENTATION,'%H:%i')) AS DATE_REPRES ");
                query.Append(" ,PLACE_REPRESENTATION.ZONE ");
                query.Append(" ,PLACE_REPRESENTATION.CLE_SERIE ");
                query.Append(" ,PLACE_REPRESENTATION.CLE_CONTINGENT ");
                query.Append(" ,'0' AS TYPE ");
                query.Append(" FROM PLACE_REPRESENTATION ");
                query.Append(" JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION ");
                
                if (bDatesPassees || bIntervalleEnabled)
                {
                    if (bIntervalleEnabled)
                    {
                        query.Append(" AND REPRESENTATION.DATE_REPRESENTATION >=  ");
                        query.Append(ClsmySql.SqlDate(debut));
                        query.Append(" AND REPRESENTATION.DATE_REPRESENTATION <=  ");
                        query.Append(ClsmySql.SqlDate(fin));
                    }
                }
                else
                {
                    query.Append(" AND REPRESENTATION.DATE_REPRESENTATION >= CurDate() ");
                }

                query.Append(" JOIN SPECTACLE ON SPECTACLE.CLE_SPECTACLE=REPRESENTATION.CLE_SPECTACLE ");
                // Unlike the other list queries, the seat status and contingent filters are in the
                // WHERE clause, and the date filter is in the ON clause of the REPRESENTATION
                // join.
                query.Append(" WHERE PLACE_REPRESENTATION.STATUT_PLACE=7 ");
                query.Append(" AND PLACE_REPRESENTATION.CLE_CONTINGENT IN ( ");
                query.Append(listContingent);
                query.Append(")");
                query.Append(" AND SPECTACLE.CLE_SPECTACLE IN ( ");
                query.Append(cle_Spec);
                query.Append(")");
                query.Append(" GROUP BY REPRESENTATION.Cle_Representation ");
                // Ordered by date and time only, so performances of different shows are
                // interleaved.
                query.Append(" ORDER BY REPRESENTATION.DATE_REPRESENTATION ,REPRESENTATION.HEURE_REPRESENTATION ");
                MySql.Data.MySqlClient.MySqlCommand myCommande = new MySql.Data.MySqlClient.MySqlCommand(query.ToString());
                dataTbl = ExecuteCommande(myCommande);
            }
            return dataTbl;
        }        
        /// <summary>
        /// Dictionnaire qui associe le code pays en base locale avec Oid pays en base Norverex
        /// </summary>
        public static Dictionary<int, string> ListPaysNorverex = new Dictionary<int, string>();

        /// <summary>
        /// Static, so one dictionary is shared by every MySQLDataProvider instance, keyed by int
        /// like ListPaysNorverex.
        /// </summary>
        public static Dictionary<int, string> ListCiviliteNorverex = new Dictionary<int, string>();
    }
}
