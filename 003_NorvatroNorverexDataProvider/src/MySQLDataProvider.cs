/*
 * Reads and updates ticket-scanning data in a MySQL database. It resolves a control point key from
 * an IP address and lists today's events and sessions in that point's hall. It records scans by
 * inserting ACCES rows and bumping the per-ticket counter in NOMBREACCES_BILLET, returns tickets
 * changed within a time window, and maintains NOMBREACCES_BILLET by truncating it, purging past
 * sessions or refilling it from issued tickets. Every query goes through one of three private
 * executors that open a fresh connection under a shared lock, so database calls made through one
 * instance run one at a time. Values are spliced into SQL text with String.Format after escaping
 * through EchapperValeur, or as quoted lists built by ConstruireListeValeurs, and most public
 * methods take the control point key returned by GetClePointControl.
 */
namespace Norvatro.Norverex.DataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Diagnostics;
    using System.Text;
    using MySql.Data.MySqlClient;

    public partial class MySQLDataProvider : IDataProvider
    {
        #region Requêtes

        /// <summary>
        /// Finds the key of an active control point by IP. Spaces are removed from the stored IP
        /// before comparing, so a stored value with embedded spaces still matches the same value
        /// written without them. The {0} placeholder sits inside quotes, so callers pass the
        /// escaped bare value.
        /// </summary>
        private const String Requete_GetClePointControle = "SELECT CLE FROM POINTCONTROLE WHERE ACTIF<>0 AND REPLACE(IP,' ','') = '{0}' ";
        /// <summary>
        /// Lists distinct events that have a session on date {0} in the hall of control point {1},
        /// leaving out archived events. {0} is compared as text, so it must use the yyyy-MM-dd form
        /// that GetListeManifestations supplies.
        /// </summary>
        private const String Requete_GetListeManifestations =
            " SELECT DISTINCT " +
            "     Manif.CLE_SPECTACLE AS OID " +
            "     ,Manif.NOM_SPECTACLE AS Libelle " +
            " FROM  " +
            "     pointControle PC " +
            "     INNER JOIN Representation REP " +
            "       ON PC.CLE_SALLE=REP.CLESALLE " +
            "       AND (Date_Representation='{0}') " +
            "     INNER JOIN spectacle MANIF " +
            "       ON  REP.Cle_Spectacle = Manif.CLE_SPECTACLE " +
            " WHERE PC.Cle={1} " +
            "     AND Manif.Archive=0 ";
        /// <summary>
        /// For the session keys in the {0} list, pairs each key with the Numero of every poste
        /// eligible for sale. No condition links REPRESENTATION to poste, so 2 sessions and 3
        /// eligible postes give 6 rows, sorted by session key descending.
        /// </summary>
        private const String Requete_GetRepCaisse = "select " +
         " REP.CLE_REPRESENTATION " +
         " ,Numero " +
         " FROM " +
         " REPRESENTATION REP,poste P " +
         " WHERE " +
         "  P.EligibleEnVEnte = 1 " +
         "  AND REP.CLE_REPRESENTATION in ({0})" +
         " ORDER BY REP.CLE_REPRESENTATION DESC";
        /// <summary>
        /// Lists the sessions of event {0} on date {1} in the hall of control point {2}, returning
        /// key, label and start hour. Unlike the neighbouring queries, it applies no ACTIF filter
        /// on the control point.
        /// </summary>
        private const String Requete_GetListeSeances =
        " select " +
        "     CLE_REPRESENTATION AS Cle " +
        "     ,LIBELLE_REPRESENTATION AS LIBELLE " +
        "     ,HEURE_REPRESENTATION as Debut " +
        " from " +
        "     POINTCONTROLE PC   " +
        "     INNER JOIN Representation on PC.Cle_Salle= CLESALLE " +
        " WHERE " +
        "     CLE_SPECTACLE='{0}' " +
        "     AND (DATE_REPRESENTATION='{1}') " +
        "     AND PC.CLE ={2} ";
        /// <summary>
        /// Selects every session key in the hall of active control point {0}. The text ends inside
        /// the WHERE clause because GetListeSeanceOids appends one more AND condition to it.
        /// </summary>
        private const String Requete_GetListeSeanceOids =
            " SELECT REP.CLE_REPRESENTATION As Cle " +
            " FROM " +
            "     POINTCONTROLE PC  " +
            "     INNER JOIN Representation REP " +
            "       ON REP.CLESALLE=PC.CLE_SALLE" +
            " WHERE PC.CLE ={0} " +
            "     AND PC.ACTIF<>0 ";
        /// <summary>
        /// Returns one row per session and tariff category for today's sessions in the hall of
        /// active control point {0}. Debut and Fin add the stored hour values to the session date
        /// as an hour-to-second interval, so an hour of 20:30:00 gives 20:30 on the session day.
        /// PARAM_ACCES is cross-joined without a condition, so each row is repeated once per
        /// PARAM_ACCES row.
        /// </summary>
        private const String Requete_GetSeances =
            "SELECT " +
            "     DISTINCT  " +
            "     REP.CLE_REPRESENTATION As CleNorverex, " +
            "     Rep.Libelle_Representation As LibelleSeance, " +
            "     DATE_ADD(REP.DATE_REPRESENTATION, INTERVAL + ( REP.HEURE_REPRESENTATION) HOUR_SECOND) as Debut,  " +
            "     DATE_ADD(REP.DATE_REPRESENTATION, INTERVAL +( REP.HEURE_FIN)  HOUR_SECOND)  AS Fin, " +
            "     Cat.Libelle_Cat_Tarif as LibelleCourt, " +
            "     PARAM_ACCES.NbrePassageMaxBillet as NbreAccesPossibles " +
            " FROM  " +
            "     POINTCONTROLE PC   " +
            "     INNER JOIN Representation REP ON REP.CLESALLE=PC.CLE_SALLE" +
            "       AND REP.DATE_REPRESENTATION =CurDate() " +
            "     INNER JOIN Tarif_representation T_REP ON T_REP.CLE_REPRESENTATION=REP.Cle_Representation " +
            "     INNER JOIN Categorie_Tarifaire Cat ON Cat.Cle_Cat_Tarif =T_REP.Cle_CAT_TARIF " +
            "     , PARAM_ACCES " +
            " WHERE " +
            "     PC.CLE ={0} " +
            "     AND PC.ACTIF<>0 " +
            " ORDER BY" +
            "     REP.CLE_REPRESENTATION " +
            "     ,Rep.Libelle_Representation " +
            "     ,Cat.Libelle_Cat_Tarif " +
            "   ASC";
        /// <summary>
        /// Inserts one ACCES row for each NOMBREACCES_BILLET row whose barcode equals {1}, stamped
        /// with control point {0} and the server's current date and time. An unknown barcode
        /// inserts nothing and raises no error.
        /// </summary>
        private const String Requete_Create_Acces =
            "INSERT INTO ACCES(CLE_POINTCONTROLE,CLE_LIGNERESERVATION,DATEACCES,HEUREACCES )" +
            "SELECT " +
            "     {0}, " +
            "     BILLETS.CLE_LIGNERESERVATION, " +
            "     curDate(), " +
            "     CURRENT_TIME() " +
            "FROM " +
            "     NOMBREACCES_BILLET BILLETS " +
            "WHERE " +
            "     BILLETS.CodeBarre='{1}'";
        /// <summary>
        /// Increments the scan count of barcode {1} and sets MODIFIELE to now. PREMIERACCES is
        /// filled only while it is null, so the first scan time is kept. AGENT is set to the label
        /// of control point {0}.
        /// </summary>
        private const String Requete_Update_Acces =
            " UPDATE NOMBREACCES_BILLET " +
            " SET " +
            "     NBACCES=NBACCES+1," +
            "     MODIFIELE=now(), " +
            "     PREMIERACCES=coalesce(PREMIERACCES,now()), " +
            "     AGENT =(SELECT LIBELLE FROM POINTCONTROLE WHERE CLE={0}) " +
            " WHERE " +
            "     NOMBREACCES_BILLET.CodeBarre='{1}'";
        /// <summary>
        /// Fills NOMBREACCES_BILLET from issued tickets for sessions after today, with all flags
        /// and the counter at 0 and no first access. The barcode is NUM_BILLET_EXTERIEUR when that
        /// is neither empty nor '0', otherwise CLE_BILLET_EDITE, right-trimmed. The contact comes
        /// from a union of clients and organisations: a reservation matches its client when
        /// CLE_CLIENT is non-zero, or its organisation when CLE_ORGANISME is non-zero.
        /// Organisations get an empty first name and phone, missing names become ANONYME, and
        /// reservations matching neither are dropped by the inner join.
        /// </summary>
        private const String Requete_Reprise =
            " INSERT INTO  NOMBREACCES_BILLET  " +
            " (  " +
            "   CLE_BILLET_EDITE,  " +
            "   CLE_LIGNERESERVATION,  " +
            "   CODEBARRE , " +
            "    COMPOSTER,  " +
            "    SUPPRIMER,  " +
            "    DUPLICATA , " +
            "    ISOFFLINE , " +
            "    CLE_CAT_TARIF , " +
            "    CLE_REPRESENTATION , " +
            "    NOM , " +
            "    PRENOM , " +
            "    TELEPHONE , " +
            "    PLACEMENT , " +
            "    CLE_SALLE, " +
            "    AGENT , " +
            "    PREMIERACCES, " +
            "    NBACCES, " +
            "    MODIFIELE, " +
            "    CREELE " +
            " ) " +
            " SELECT  " +
            " BILLET_EDITE.CLE_BILLET_EDITE,  " +
            " BILLET_EDITE.CLE_LIGNE_RESERVATION , " +
            " RTRIM(IF(BILLET_EDITE.NUM_BILLET_EXTERIEUR<>'' AND BILLET_EDITE.NUM_BILLET_EXTERIEUR<>'0',BILLET_EDITE.NUM_BILLET_EXTERIEUR,CLE_BILLET_EDITE)) as 'Codebarre',  " +
            " 0, " +
            " 0, " +
            " 0, " +
            " 0, " +
            " LIGNE_RESERVATION.CLE_CAT_TARIF , " +
            " REPRESENTATION.CLE_REPRESENTATION , " +
            " coalesce(CONTACT.NOM,'ANONYME') AS NOM, " +
            " coalesce(CONTACT.PRENOM,'ANONYME') as PRENOM, " +
            " CONTACT.PORTABLE as TELEPHONE, " +
            " PLACE_REPRESENTATION.NUM_PLACE As Placement, " +
            " REPRESENTATION.CLESALLE as CLE_SALLE, " +
            " '3A' AS AGENT, " +
            " null, " +
            " 0, " +
            " now(), " +
            " now() " +
            " FROM BILLET_EDITE " +
            " INNER JOIN LIGNE_RESERVATION ON LIGNE_RESERVATION.CLE_LIGNERESERVATION =BILLET_EDITE.CLE_LIGNE_RESERVATION " +
            "  INNER JOIN RESERVATION ON RESERVATION.CLE_RESERVATION=LIGNE_RESERVATION.CLE_RESERVATION " +
            "  INNER JOIN PLACE_REPRESENTATION ON LIGNE_RESERVATION.CLE_PLACEREPRESENTATION=PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION " +
            "  INNER JOIN PLAN_PLACE ON PLAN_PLACE.CLE_PLACE=PLACE_REPRESENTATION.CLE_PLACE" +
            "  INNER JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION=PLACE_REPRESENTATION.CLE_REPRESENTATION " +
            "  INNER JOIN  " +
            " (  " +
            " SELECT CLIENT.CLE_CLIENT,-1 as CLE_ORGANISME, CLIENT.NOM_CLIENT AS NOM,CLIENT.PRENOM_CLIENT AS PRENOM ,CLIENT.PORTABLE_CLIENT AS PORTABLE  " +
            "  FROM CLIENT  " +
            " UNION ALL  " +
            " SELECT -1 as CLE_CLIENT,ORGANISME.CLE_ORGANISME as CLE_ORGANISME, ORGANISME.NOM_ORGANISME AS NOM,'' AS PRENOM,'' AS PORTABLE  " +
            "  FROM ORGANISME  " +
            ")  AS CONTACT ON (RESERVATION.CLE_CLIENT<>0 and  CONTACT.CLE_CLIENT = RESERVATION.CLE_CLIENT) OR (RESERVATION.CLE_ORGANISME<>0 and  CONTACT.CLE_ORGANISME = RESERVATION.CLE_ORGANISME)    " +
            "  WHERE  " +
            " REPRESENTATION.DATE_REPRESENTATION>curdate() ";
        /// <summary>
        /// Deletes NOMBREACCES_BILLET rows whose session date is before today. Today's and later
        /// sessions are kept.
        /// </summary>
        private const String Requete_Purge = "DELETE Billet FROM NOMBREACCES_BILLET Billet INNER JOIN REPRESENTATION REP ON REP.CLE_REPRESENTATION=BILLET.CLE_REPRESENTATION  WHERE REP.DATE_REPRESENTATION<curdate()";
        /// <summary>
        /// Empties NombreAcces_Billet entirely. MaintenanceTable then skips the purge.
        /// </summary>
        private const String Requete_Truncate = " TRUNCATE TABLE NombreAcces_Billet";
        #endregion

        /// <summary>
        /// Connection string given at construction. Each executor opens a new connection from it
        /// for every command.
        /// </summary>
        private string ctnStr;
        /// <summary>
        /// Lock shared by ExecuteCommande, ExecuteScalar and ExecuteNonQuery, so one instance never
        /// runs two database commands at once.
        /// </summary>
        private readonly object _syncObject = new Object();

        public MySQLDataProvider(String ctnStr)
        {
            this.ctnStr = ctnStr;
        }

        /// <summary>
        /// Escapes a value with MySqlHelper.EscapeString so it can sit between single quotes in SQL
        /// text. Null stays null, and String.Format then inserts nothing in its place.
        /// </summary>
        private static String EchapperValeur(String pValeur)
        {
            if (pValeur == null) return null;
            return MySqlHelper.EscapeString(pValeur);
        }

        /// <summary>
        /// Turns a comma-separated list into a list of escaped, single-quoted values for an IN
        /// clause. For example, 12, '15',"7" splits into three items, each is trimmed of spaces and
        /// then of quote characters, and the result is '12','15','7'. Null or empty input comes
        /// back unchanged.
        /// </summary>
        private static String ConstruireListeValeurs(String pListe)
        {
            if (String.IsNullOrEmpty(pListe)) return pListe;
            List<String> valeurs = new List<String>();
            foreach (String valeur in pListe.Split(','))
                valeurs.Add("'" + EchapperValeur(valeur.Trim().Trim('\'', '"')) + "'");
            return String.Join(",", valeurs);
        }

        #region Préférences Norverex et Site

        /// <summary>
        /// Returns all columns of one Param_norverex row. Without ORDER BY, the server chooses
        /// which row that is.
        /// </summary>
        public DataTable getDefaultParametrageNorverex()
        {
            return ExecuteCommande(new MySqlCommand("SELECT p.* FROM Param_norverex p LIMIT 1"));
        }

        public DataTable getPreferencesSites()
        {
            // Reads the proxy and site settings from one row of SITE. The repeated SITE word acts
            // as a table alias.
            String commandeSQL =
                " SELECT " +
                "  UTILISE_PROXY " +
                "  ,ADRESSE_PROXY " +
                "  ,PORT_PROXY " +
                "  ,UTILISE_CPTE_WINDOWS " +
                "  ,IDENTIFIANT_PROXY " +
                "  ,MDP_PROXY " +
                "  ,UTILISE_COMPTECLIENT " +
                "  ,LIBERE_HC " +
                "  ,LIMITE_RAPATRIEMENT " +
                "  FROM SITE" +
                "  SITE LIMIT 1 ";
            MySqlCommand cmd = new MySqlCommand(commandeSQL);
            DataTable dtblRetour = new DataTable();
            dtblRetour = ExecuteCommande(cmd);
            return dtblRetour;
        }

        #endregion Préférences Norverex et Site

        #region ExecuteQueries

        /// <summary>
        /// Opens a new connection under the shared lock, attaches it to the caller's command and
        /// fills a new DataTable through a MySqlDataAdapter. The connection is closed and disposed
        /// in finally, but the command is not disposed here, so disposing it stays with the caller.
        /// Any exception reaches the caller.
        /// </summary>
        private DataTable ExecuteCommande(MySqlCommand pMySqlCommand)
        {
            MySqlConnection mySqlConnexion = null;
            try
            {
                DataTable dtblRetour;
                lock (_syncObject)
                {
                    dtblRetour = new DataTable();
                    mySqlConnexion = new MySqlConnection(ctnStr);
                    mySqlConnexion.Open();
                    // The caller's command runs on the new connection, with its parameters.
                    MySqlCommand cmdCommande = pMySqlCommand;
                    cmdCommande.Connection = mySqlConnexion;
                    MySqlDataAdapter mysqldaSQL = new MySqlDataAdapter(cmdCommande);
                    mysqldaSQL.Fill(dtblRetour);
                    return dtblRetour;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                mySqlConnexion.Close();
                mySqlConnexion.Dispose();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the command is null. ADO.NET's
        /// ExecuteScalar also gives null when no row comes back, and GetClePointControl relies on
        /// that. On failure, callers get a plain Exception whose message is a fixed prefix followed
        /// by the original message.
        /// </summary>
        private Object ExecuteScalar(MySqlCommand pMySqlCommande)
        {
            MySqlConnection mySqlConnexion = null;
            Object objValeurRetour = null;
            if (pMySqlCommande == null) return objValeurRetour;
            try
            {
                lock (_syncObject)
                {
                    mySqlConnexion = new MySqlConnection(ctnStr);
                    mySqlConnexion.Open();
                    MySqlCommand cmdCommande = pMySqlCommande;
                    cmdCommande.Connection = mySqlConnexion;
                    objValeurRetour = cmdCommande.ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteNonQuery : " + e.Message);
            }
            finally
            {
                mySqlConnexion.Close();
                mySqlConnexion.Dispose();
            }
            return objValeurRetour;
        }

        /// <summary>
        /// Runs a command and returns the affected-row count, or 0 for a null command. Text holding
        /// several statements separated by semicolons, as CreateMultipleAcces builds, is sent in
        /// this single call. Errors are rethrown as a plain Exception with the same prefixed
        /// message as ExecuteScalar.
        /// </summary>
        private int ExecuteNonQuery(MySqlCommand pMySqlCommand)
        {
            MySqlConnection mySqlConnexion = null;
            if (pMySqlCommand == null) return 0;
            try
            {
                lock (_syncObject)
                {
                    mySqlConnexion = new MySqlConnection(ctnStr);
                    mySqlConnexion.Open();
                    MySqlCommand cmdCommande = pMySqlCommand;
                    cmdCommande.Connection = mySqlConnexion;
                    int nbRecordsAffected = cmdCommande.ExecuteNonQuery();
                    return nbRecordsAffected;
                }
            }
            catch (Exception e)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteNonQuery : " + e.Message);
            }
            finally
            {
                mySqlConnexion.Close();
                mySqlConnexion.Dispose();
            }
        }

        /// <summary>
        /// Runs p_query once per batch of up to 200 OIDs. Each time, every occurrence of
        /// p_paramName in the query is replaced by the batch as an escaped, quoted list, and the
        /// results are merged into one table. Any null or empty argument returns null without
        /// touching the database.
        /// </summary>
        public DataTable ExecuteCommandeWithListOIDs(string p_query, string p_primaryKey, string p_paramName, string[] p_listOIDs)
        {
            DataTable outDataTable;

            bool condition = p_listOIDs == null || p_listOIDs.Length == 0;

            if (condition)
                return null;

            condition = p_query == null || p_query == String.Empty;
            if (condition)
                return null;

            condition = (p_primaryKey == null || p_primaryKey == String.Empty);
            if (condition)
                return null;
            condition = (p_paramName == null || p_paramName == String.Empty);
            if (condition)
                return null;

            outDataTable = new DataTable();

            int batchSize = 200;
            // Number of batches, rounded up. For example, 450 OIDs give 3 batches: indexes 0–199,
            // 200–399 and 400–449.
            int numberLoop = (int)Math.Ceiling((double)p_listOIDs.Length / batchSize);

            int start = 0;
            int i = 1;

            // we cut the request in batch to avoid very long request
            while (i <= numberLoop)
            {
                DataTable inDataTable = new DataTable();
                // The clause starts with a lone quote. While it still equals that quote, nothing
                // has been added yet, so the first value gets no separator. Values A and B build
                // 'A, then 'A','B, and the closing quote after the loop gives 'A','B'.
                string oidsClause = "'";

                do
                {
                    condition = oidsClause.Equals("'");
                    if (!condition)
                        oidsClause += "','";
                    oidsClause += EchapperValeur(p_listOIDs[start]);
                    start++;
                    // Keeps adding while start is below this batch's end (i × 200) and below the
                    // array length, so the last batch stops at the final OID.
                    condition = (start < i * batchSize && start < p_listOIDs.Length);
                }
                while (condition);

                oidsClause += "'";

                string final_query = p_query.Replace(p_paramName, oidsClause);

                inDataTable = ExecuteCommande(new MySqlCommand(final_query));
                // The primary key is set before each merge, so Merge matches incoming rows to
                // existing ones by p_primaryKey. A key returned by two batches then ends up as one
                // row instead of two.
                outDataTable.PrimaryKey = new DataColumn[1] { outDataTable.Columns[p_primaryKey] };
                outDataTable.Merge(inDataTable);
                i++;
            }

            return outDataTable;
        }


        #endregion ExecuteQueries

        #region ContenuComposant

        public DataTable getManifestationsForSeances(string[] p_seances)
        {
            DataTable retour = null;
            return retour;
        }

        public DataTable getEspacesForSeances(string[] p_seances)
        {
            DataTable retour = null;
            return retour;
        }

        public DataTable getTarifsForSeances(string[] p_seances, string p_categorie, string p_serie, int p_dgtMargin)
        {
            DataTable retour = null;
            return retour;
        }

        public DataTable getSeances(string[] p_seances, string p_filiere, string p_contingent)
        {
            DataTable retour = null;
            return retour;
        }

        public DataTable getPlacesForSeances(string[] p_listSeances, string p_filiere, string p_contingent, string p_serieParDefaut)
        {
            StringBuilder sbPlacesParSeance = new StringBuilder();

            return ExecuteCommande(new MySqlCommand(sbPlacesParSeance.ToString()));
        }

        public DataTable getSeanceDetail(string[] p_listSeances)
        {
            StringBuilder sbQuery = new StringBuilder();

            return ExecuteCommande(new MySqlCommand(sbQuery.ToString()));
        }
        #endregion

        #region CompostageOnline

        /// <summary>
        /// Uses today's date from the local machine clock, not the server's date, formatted as
        /// yyyy-MM-dd to match the query's text comparison.
        /// </summary>
        public DataTable GetListeManifestations(int pClePointControl)
        {
            DataTable listeManifestations = new DataTable();
            MySqlCommand cmdGetListMans = new MySqlCommand(String.Format(Requete_GetListeManifestations, DateTime.Today.ToString("yyyy-MM-dd"), pClePointControl));
            listeManifestations = ExecuteCommande(cmdGetListMans);
            return listeManifestations;
        }

        /// <summary>
        /// Escapes the event key, because it is placed inside quotes. The date is again today from
        /// the local clock.
        /// </summary>
        public DataTable GetListeSeances(string pOidManisfestation, int pClePointControl)
        {
            DataTable listeSeances = new DataTable();
            MySqlCommand cmdGetListseances = new MySqlCommand(String.Format(Requete_GetListeSeances, EchapperValeur(pOidManisfestation), DateTime.Today.ToString("yyyy-MM-dd"), pClePointControl));
            listeSeances = ExecuteCommande(cmdGetListseances);
            return listeSeances;
        }

        public DataTable GetListesAdhesions(int pClePointControl, int pCleSeance)
        {
            DataTable listeAdhesions = new DataTable();
            return listeAdhesions;
        }
        #endregion CompostageOnline

        #region Compostage

        /// <summary>
        /// Runs two commands, each on its own connection: first the ACCES insert, then the counter
        /// update for the same barcode. The access date and time come from the server's curDate()
        /// and CURRENT_TIME(), not from l_DateCompostage. It returns true whenever neither command
        /// throws, including for a barcode that matches no row.
        /// </summary>
        public bool CreateAcces(int pClePointControl, DateTime l_DateCompostage, string pCodeBar, string pCleNorverex)
        {
            bool blnOK = true;
            MySqlCommand cmdCreateAcces = new MySqlCommand(string.Format(Requete_Create_Acces, pClePointControl, EchapperValeur(pCodeBar)));
            try
            {
                ExecuteNonQuery(cmdCreateAcces);
            }
            finally
            {
                if (cmdCreateAcces != null)
                    cmdCreateAcces.Dispose();
            }

            cmdCreateAcces = new MySqlCommand(string.Format(Requete_Update_Acces, pClePointControl, EchapperValeur(pCodeBar)));
            try
            {
                ExecuteNonQuery(cmdCreateAcces);
            }
            finally
            {
                if (cmdCreateAcces != null)
                    cmdCreateAcces.Dispose();
            }
            return blnOK;
        }

        /// <summary>
        /// The array is a flat list of triples, and only the middle item of each triple, the
        /// barcode, is read. For example, d1,B1,k1,d2,B2,k2 reads index 1 then index 4, which gives
        /// the text B1','B2',' before the fix-up below. A length that leaves a remainder of 1 when
        /// divided by 3 makes i + 1 run past the end.
        /// </summary>
        public bool CreateMultipleAcces(int pClePointControle, string[] dateCodebarCleArray)
        {
            if (dateCodebarCleArray == null) return false;
            if (dateCodebarCleArray.Length == 0) return false;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            StringBuilder sb = new StringBuilder();
            // Both the INSERT and the UPDATE go into one text separated by semicolons and run as a
            // single ExecuteNonQuery call. {0} and {1} appear twice each, and String.Format fills
            // both places.
            sb.Append(" INSERT INTO ACCES(CLE_POINTCONTROLE, CLE_LIGNERESERVATION, DATEACCES, HEUREACCES ) ");
            sb.Append(" SELECT  ");
            sb.Append("    {0}, ");
            sb.Append("    BILLETS.CLE_LIGNERESERVATION, ");
            sb.Append("    curDate(), ");
            sb.Append("    CURRENT_TIME() ");
            sb.Append(" FROM NOMBREACCES_BILLET BILLETS ");
            sb.Append(" WHERE ");
            sb.Append("    BILLETS.CodeBarre in ({1}); ");
            sb.Append(" UPDATE NOMBREACCES_BILLET ");
            sb.Append(" SET    ");
            sb.Append("    NBACCES=NBACCES+1, ");
            sb.Append("    MODIFIELE=now(), ");
            sb.Append("    PREMIERACCES=coalesce(PREMIERACCES,now()), ");
            sb.Append("    AGENT =(SELECT LIBELLE FROM POINTCONTROLE WHERE CLE={0}) ");
            sb.Append(" WHERE ");
            sb.Append("    NOMBREACCES_BILLET.CodeBarre in ({1}); ");

            StringBuilder sbCodeBarres = new StringBuilder();
            int length = dateCodebarCleArray.Length;
            for (int i = 0; i < length; i += 3)
            {
                sbCodeBarres.Append(EchapperValeur(dateCodebarCleArray[i + 1])).Append("','");
            }

            // Adds the opening quote and cuts the trailing two characters, a quote and a comma, so
            // B1','B2',' becomes 'B1','B2'. A barcode listed twice still matches each ticket row
            // only once through IN.
            if (sbCodeBarres.Length > 0)
            {
                sbCodeBarres.Insert(0, "'");
                sbCodeBarres.Length = sbCodeBarres.Length - 2;
            }

            MySqlCommand cmdCreateMAcces = new MySqlCommand(String.Format(sb.ToString(), pClePointControle, sbCodeBarres.ToString()));
            try
            {
                ExecuteNonQuery(cmdCreateMAcces);
            }
            finally
            {
                if (cmdCreateMAcces != null)
                    cmdCreateMAcces.Dispose();
            }

            sw.Stop();
            return true;
        }

        /// <summary>
        /// Undoes scans for the barcodes in the middle item of each triple. NBACCES goes down by
        /// one but stays at 0 once there. MODIFIELE and AGENT are updated, and PREMIERACCES is set
        /// to now if it was still null. ACCES rows are not removed.
        /// </summary>
        public bool DeleteMultipleAcces(int pClePointControle, string[] dateCodebarCleArray)
        {
            if (dateCodebarCleArray == null) return false;
            if (dateCodebarCleArray.Length == 0) return false;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            StringBuilder sb = new StringBuilder();

            sb.Append(" UPDATE NOMBREACCES_BILLET ");
            sb.Append(" SET    ");
            sb.Append("    NBACCES=CASE ");
            sb.Append("              WHEN NBACCES =0 THEN 0 ");
            sb.Append("              WHEN NBACCES >0 THEN NBACCES-1  ");
            sb.Append("            END, ");
            sb.Append("    MODIFIELE=now(), ");
            sb.Append("    PREMIERACCES=coalesce(PREMIERACCES,now()), ");
            sb.Append("    AGENT =(SELECT LIBELLE FROM POINTCONTROLE WHERE CLE={0}) ");
            sb.Append(" WHERE ");
            sb.Append("    NOMBREACCES_BILLET.CodeBarre in ({1}); ");

            StringBuilder sbCodeBarres = new StringBuilder();
            int length = dateCodebarCleArray.Length;
            // Collects the barcodes the same way as CreateMultipleAcces, reading index 1, 4, 7 and
            // so on.
            for (int i = 0; i < length; i += 3)
            {
                sbCodeBarres.Append(EchapperValeur(dateCodebarCleArray[i + 1])).Append("','");
            }

            if (sbCodeBarres.Length > 0)
                sbCodeBarres.Insert(0, "'");
            sbCodeBarres.Length = sbCodeBarres.Length - 2;
            MySqlCommand cmdDeleteMAcces = new MySqlCommand(String.Format(sb.ToString(), pClePointControle, sbCodeBarres.ToString()));

            try
            {
                ExecuteNonQuery(cmdDeleteMAcces);
            }
            finally
            {
                if (cmdDeleteMAcces != null)
                    cmdDeleteMAcces.Dispose();
            }

            sw.Stop();
            return true;
        }

        #endregion Compostage

        #region CKOnline

        /// <summary>
        /// Forwards to the five-argument overload. Only pClePointControle, pListeSeances, pMinDate,
        /// pMaxDate and pVenteDuJour reach the query, and pVenteDuJour becomes pBilletDuJour.
        /// </summary>
        public DataTable GetBillets(int pClePointControle,
              DateTime pMinDate,
              DateTime pMaxDate,
              bool pVenteDuJour,
            bool pRepDuJour,
              int pCleNorverex,
            string pListeSeances,
              DateTime pMinDateOpen)
        {
            return GetBillets(pClePointControle, pListeSeances, pMinDate, pMaxDate, pVenteDuJour);
        }

        /// <summary>
        /// Returns tickets of the listed sessions in the control point's hall whose MODIFIELE falls
        /// in the half-open window from pMinDate up to but excluding pMaxDate, together with
        /// computed scan status columns. Both dates are formatted as yyyy-MM-dd HH:mm:ss and the
        /// session list is quoted by ConstruireListeValeurs.
        /// </summary>
        public DataTable GetBillets(int pClePointControl, string pListeSeances, DateTime pMinDate, DateTime pMaxDate, bool pBilletDuJour)
        {
            DataTable resultat = new DataTable();

            StringBuilder query = new StringBuilder();

            query.Append(" SELECT ");
            query.Append("     REPRESENTATION.LIBELLE_REPRESENTATION AS LIBELLESEANCE, ");
            query.Append("     REPRESENTATION.CLE_REPRESENTATION AS CLENORVEREX, ");
            query.Append("     BILLET.CODEBARRE AS CODEBARRE, ");
            query.Append("     COALESCE(BILLET.NOM,'ANONYME') AS NOM , ");
            query.Append("     COALESCE(BILLET.PRENOM,'') AS PRENOM , ");
            query.Append("     COALESCE(BILLET.TELEPHONE,'') AS  TELEPHONE , ");
            // With a maximum of 0, a ticket counts as scanned after one access. Otherwise it
            // counts once the count reaches the maximum: with a maximum of 2, NBACCES 1 gives
            // false and 2 gives true.
            query.Append("     (PARAM_ACCES.NBREPASSAGEMAXBILLET=0 AND Billet.NBACCES>0 )OR  ( PARAM_ACCES.NBREPASSAGEMAXBILLET>0 AND Billet.NBACCES>=  PARAM_ACCES.NBREPASSAGEMAXBILLET)   AS COMPOSTAGE, ");
            // 1 when the reservation line status equals 2 or the ticket's SUPPRIMER flag is set,
            // otherwise 0.
            query.Append("     CASE WHEN LIGNE_RESERVATION.STATUT_LIGNERESERVATION<>2 AND BILLET.SUPPRIMER = 0 THEN 0 ELSE 1 END AS SUPPRESSION, ");
            // 1 only when a ticket may be scanned more than once.
            query.Append("     CASE WHEN PARAM_ACCES.NBREPASSAGEMAXBILLET>1 THEN 1 ELSE 0 END AS COMPOSTAGELOCAL, ");
            query.Append("     0 AS DUPLICATA , ");
            query.Append("     BILLET.ISOFFLINE AS ISOFFLINE, ");
            query.Append("     BILLET.PLACEMENT AS PLACEMENT, ");
            query.Append("     CAT.LIBELLE_CAT_TARIF AS LIBELLECOURT, ");
            // True for tickets created at or after pMinDate, the start of the window.
            query.Append("     Billet.CREELE>='{2}' AS ISNEW, ");
            query.Append("     BILLET.AGENT AS AGENT, ");
            query.Append("     BILLET.PREMIERACCES AS PREMIERACCES, ");
            query.Append("     BILLET.MODIFIELE AS MODIFIELE, ");
            query.Append("     BILLET.CREELE AS CREELE, ");
            query.Append("     PARAM_ACCES.NbrePassageMaxBillet as NbreAccesPossibles, ");
            // With a maximum of 0 this is always 1. Otherwise it is the maximum minus the
            // accesses, floored at 0, so a maximum of 3 with 1 access leaves 2.
            query.Append("     CASE WHEN PARAM_ACCES.NBREPASSAGEMAXBILLET = 0 THEN 1 ELSE CASE WHEN Billet.NbAcces < PARAM_ACCES.NBREPASSAGEMAXBILLET THEN PARAM_ACCES.NBREPASSAGEMAXBILLET - Billet.NbAcces  ELSE 0 END END as NbCompostageRestant ");
            query.Append(" FROM ");
            query.Append("     nombreacces_billet AS BILLET ");
            query.Append("     INNER JOIN CATEGORIE_TARIFAIRE CAT ON CAT.CLE_CAT_TARIF =BILLET.CLE_CAT_TARIF ");
            query.Append("     INNER JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION=BILLET.CLE_REPRESENTATION ");
            query.Append("     INNER JOIN LIGNE_RESERVATION ON LIGNE_RESERVATION.CLE_LIGNERESERVATION= BILLET.CLE_LIGNERESERVATION ");
            query.Append(" INNER JOIN place_representation pr ON LIGNE_RESERVATION.Cle_PlaceRepresentation=pr.CLE_PLACEREPRESENTATION");
            query.Append(" INNER JOIN plan_place pp ON pr.CLE_PLACE=pp.CLE_PLACE");
            // Restricts tickets to the hall of the given control point, whose key is also used as
            // {0} here.
            query.Append("     INNER JOIN POINTCONTROLE ON POINTCONTROLE.CLE_SALLE=BILLET.CLE_SALLE AND POINTCONTROLE.CLE={0} ");
            query.Append("     ,PARAM_ACCES ");
            query.Append(" WHERE ");
            query.Append("     (Billet.MODIFIELE>= '{2}' ");
            query.Append("     AND Billet.MODIFIELE< '{3}') ");
            query.Append(" AND   REPRESENTATION.CLE_REPRESENTATION in ({1}) ");
            // A control point with CLE_POINTACCES 0 sees tickets for every seat. Otherwise only
            // seats whose plan_place access point equals the control point's are kept.
            query.Append(" AND if(pointcontrole.CLE_POINTACCES=0,  1,pointcontrole.CLE_POINTACCES=pp.CLE_POINTACCES)");


            String finalQuery = query.ToString();
            MySqlCommand command = new MySqlCommand(String.Format(finalQuery,
                                                                                         pClePointControl,
                                                                                         ConstruireListeValeurs(pListeSeances),
                                                                                         pMinDate.ToString("yyyy-MM-dd HH:mm:ss"),
                                                                                         pMaxDate.ToString("yyyy-MM-dd HH:mm:ss")));

            try
            {
                // Appended after formatting, this adds a filter for tickets created after the
                // start of today's date on the server.
                if (pBilletDuJour)
                    command.CommandText += " AND (Billet.CREELE>curdate())";
                resultat = ExecuteCommande(command);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
            return resultat;
        }

        /// <summary>
        /// Reads now() from the server and parses it through its string form using the current
        /// culture. The initial DateTime.Now is always replaced by the parsed value, or an
        /// exception is thrown.
        /// </summary>
        public DateTime GetServerDate()
        {
            DateTime pDateReference = DateTime.Now;
            using (MySqlCommand MySqlCommand = new MySqlCommand("SELECT now()"))
            {
                Object objDateReference = ExecuteScalar(MySqlCommand);
                pDateReference = DateTime.Parse(Convert.ToString(objDateReference));
            }
            return pDateReference;
        }

        /// <summary>
        /// Quotes the session keys with ConstruireListeValeurs and returns the
        /// session-by-eligible-poste rows of Requete_GetRepCaisse.
        /// </summary>
        public DataTable GetIdRepIdCaisse(string pListeOidRep)
        {
            DataTable dtDonneesRep = new DataTable();
            using (MySqlCommand myCommand = new MySqlCommand(String.Format(Requete_GetRepCaisse, ConstruireListeValeurs(pListeOidRep))))
            {
                dtDonneesRep = ExecuteCommande(myCommand);
            }
            return dtDonneesRep;
        }

        /// <summary>
        /// Returns today's sessions and tariff categories for the control point, as built by
        /// Requete_GetSeances.
        /// </summary>
        public DataTable GetSeances(int pClePointControl)
        {
            DataTable listeSeances = new DataTable();
            using (MySqlCommand myCommand = new MySqlCommand(String.Format(Requete_GetSeances, pClePointControl)))
            {
                listeSeances = ExecuteCommande(myCommand);
            }
            return listeSeances;
        }

        /// <summary>
        /// Returns session keys as strings for the control point's hall. If either day flag is set,
        /// only today's sessions are kept; otherwise only the single session pCleDigitck is kept.
        /// The column aliased Cle is read as CLE, which works because DataTable column lookup falls
        /// back to a case-insensitive match.
        /// </summary>
        public List<string> GetListeSeanceOids(int pClePointControl, Int32 pCleDigitck, bool pBilletDuJour, bool pRepDuJour)
        {
            DataTable listeIdSeances = new DataTable();
            List<string> listeOidRepresentation = new List<string>();
            MySqlCommand cmdGetOid = new MySqlCommand(String.Format(Requete_GetListeSeanceOids, pClePointControl));
            try
            {
                if (pBilletDuJour || pRepDuJour)
                    cmdGetOid.CommandText += " AND REP.DATE_REPRESENTATION =CurDate() ";
                else
                    cmdGetOid.CommandText += String.Format(" AND REP.CLE_REPRESENTATION={0} ", pCleDigitck);

                listeIdSeances = ExecuteCommande(cmdGetOid);
            }
            finally
            {
                if (cmdGetOid != null)
                    cmdGetOid.Dispose();
            }
            foreach (DataRow dr in listeIdSeances.Rows)
            {
                listeOidRepresentation.Add(Convert.ToString(dr["CLE"]));
            }
            return listeOidRepresentation;
        }

        public DataRow GetBilletOnline(string pCodeBarre)
        {
            DataRow drRetour = null;
            return drRetour;
        }

        #endregion CKOnline

        /// <summary>
        /// Resolves the control point key from the escaped IP only. When no active point matches,
        /// ExecuteScalar returns null and the method throws ConfigurationErrorsException. When
        /// several match, the first row's key is used.
        /// </summary>
        public int GetClePointControl(String pIp, String pId)
        {
            int nCle = -1;
            MySqlCommand cmdCleControle = new MySqlCommand(String.Format(Requete_GetClePointControle, EchapperValeur(pIp)));

            Object objCleRetour = ExecuteScalar(cmdCleControle);

            if (objCleRetour == null)
                throw new ConfigurationErrorsException("IP INCONNUE");

            nCle = Convert.ToInt32(objCleRetour);

            return nCle;
        }

        #region CKImport

        public void ReconstruireIndexes()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Steps run in a fixed order, each on its own connection: truncate, then purge, then
        /// refill. The purge is skipped after a truncate because the table is already empty. The
        /// refill comes last so it writes into the cleared table. For example, true,true,true runs
        /// truncate then refill, and false,true,true deletes past sessions and then inserts
        /// upcoming tickets.
        /// </summary>
        public void MaintenanceTable(bool pTruncate, bool pReprise, bool pPurge){
          if (pTruncate) {
            MySqlCommand cmdTruncate = new MySqlCommand(Requete_Truncate);
            try {
              ExecuteNonQuery(cmdTruncate);
            } finally {
              if (cmdTruncate != null)
                cmdTruncate.Dispose();
            }
          }

          if (pPurge && !pTruncate) {
            MySqlCommand cmdPurge = new MySqlCommand(Requete_Purge);
            try {
              ExecuteNonQuery(cmdPurge);
            } finally {
              if (cmdPurge != null)
                cmdPurge.Dispose();
            }
          }

          if (pReprise) {
            MySqlCommand cmdReprise = new MySqlCommand(Requete_Reprise);
            try {
              ExecuteNonQuery(cmdReprise);
            } finally {
              if (cmdReprise != null)
                cmdReprise.Dispose();
            }
          }
        }

        public bool CreateAccesExterne(int pClePointControl, DateTime p_DateCompostage, string pCodeBar, string pCleNorverex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DataRow GetBilletOnlineExterne(int pClePointControl, string pCodeBarre)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion CKImport

    }
}
