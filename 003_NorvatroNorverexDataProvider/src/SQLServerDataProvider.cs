/*
 * Implements IDataProvider over a SQL Server database through one class whose public methods each
 * build a SqlCommand, either a stored-procedure call or inline T-SQL, and hand it to one of four
 * private executors. ExecuteCommande, ExecuteNonQuery and ExecuteScalar share the single
 * connection ctn, opening it and closing it around every call under the _syncObject lock.
 * ExecuteCommandeTimedOut instead opens its own connection from the stored connection string.
 * Lists of ids are spliced into IN clauses as quoted literals by ExecuteCommandeWithListOIDs, in
 * batches of 200 merged into one table. Many interface members return fixed values without
 * touching the database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Norvatro.Norverex.DataProvider
{
    /// <summary>
    /// Implementation of the IDataProvider interface for SQLServer (2008 or higher) Norverex database.
    /// </summary>
    public class SQLServerDataProvider : IDataProvider
    {
        #region STORED PROCEDURE
        /// <summary>
        /// Each name below is passed as CommandText together with CommandType.StoredProcedure, so
        /// it must match a procedure that exists in the target database, and the parameters each
        /// method adds must match that procedure's parameters by name.
        /// </summary>
        private static string Requete_GetListeAdhesion = "ps_GetListeAdhesionAcces";

        private static string Requete_CreateAcces = "ps_CreateAcces";
        private static string Requete_DeleteAcces = "ps_DeleteAcces";

        /// <summary>
        /// Called by CreateAccesExterne with the same four parameters that CreateAcces sends to
        /// ps_CreateAcces.
        /// </summary>
        private static string Requete_CreateAccesExterne = "ps_CreateAccesExterne";

        private static string Requete_GetIdRepIdCaisseAcces = "PS_GetIdRepIdCaisseAcces";

        /// <summary>
        /// Read by GetListeSeanceOids, which expects the result set to contain a column named Oid
        /// and fails on the first row if it does not.
        /// </summary>
        private static string Requete_GetListeSeanceId = "PS_GetListeSeanceId";

        private static string Requete_GetSeances = "ps_GetInfosSeances";

        /// <summary>
        /// Used by GetClePointControl, which reads the control point key back from an output
        /// parameter of this procedure rather than from a result set.
        /// </summary>
        private static string Requete_UpdatePointControlCypher = "ps_UpdatePointControlCypher";

        /// <summary>
        /// Both barcode lookups keep only the first row of the procedure's result, or return null
        /// when it gives no row; the external variant also sends the control point key.
        /// </summary>
        private static string Requete_GetBilletOnline = "ps_GetBilletOnline";
        private static string Requete_GetBilletOnlineExterne = "ps_GetBilletOnlineExterne";

        /// <summary>
        /// Used only by the five-argument GetBillets overload; the eight-argument overload names
        /// its procedure inline instead of through a constant.
        /// </summary>
        private static string Requete_GetBillets = "ps_GetListeBillets";

        /// <summary>
        /// Run by MaintenanceTable, which sets a 300-second command timeout on this call instead of
        /// relying on the executor defaults.
        /// </summary>
        private static string Requete_MaintenanceNombreAccesBillets = "ps_MaintenanceNombreAccesBillets";
        #endregion

        /// <summary>
        /// Implementing the interface
        /// </summary>
        private const string Requete_GetListeManifestations = "ps_GetListeManifestationsAcces";
        /// <summary>
        /// Both constants name stored procedures read through ExecuteCommandeTimedOut, which gives
        /// each call a private connection and a 25-second timeout.
        /// </summary>
        private const string Requete_GetListeSeances = "ps_GetListeSeancesForAPPS4Acces";

        /// <summary>
        /// Shared connection used by ExecuteCommande, ExecuteNonQuery and ExecuteScalar whenever
        /// the command has no connection of its own; it is created once in the constructor and then
        /// opened and closed around each call rather than held open between calls.
        /// </summary>
        private SqlConnection ctn = null;

        /// <summary>
        /// Generic lock for concurrent access to the database for write and read operations.
        /// </summary>
        private object _syncObject = new object();

        /// <summary>
        /// Kept so that ExecuteCommandeTimedOut can build an independent SqlConnection for each
        /// call instead of going through ctn.
        /// </summary>
        private string _ctnStr = string.Empty;


        /// <summary>
        /// Initializes a new instance of the SQLServerDataProvider class.
        /// </summary>
        public SQLServerDataProvider(string ctnStr)
        {
            // Rejects a null or empty connection string before any SqlConnection is built; a
            // string of only spaces is not caught by this check.
            if (((ctnStr == null) || (ctnStr.Equals(string.Empty))))
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider : Aucune chaîne de connexion de transmise");

            _ctnStr = ctnStr;
            // The connection is only constructed here; no round trip to the server happens until
            // the first executor call opens it.
            ctn = new SqlConnection(ctnStr);
        }

        /// <summary>
        /// Opens the shared connection only when its state is Closed, so a call that finds it
        /// already open reuses it as is; every call site holds _syncObject while calling this.
        /// </summary>
        private void openConnection()
        {
            if (ctn == null || ctn.State == ConnectionState.Closed)
                ctn.Open();
        }

        /// <summary>
        /// Closes the shared connection whenever it is in any state other than Closed; the
        /// executors call this from their finally blocks, so the connection is released after each
        /// command, whether it succeeded or threw.
        /// </summary>
        private void closeConnection()
        {
            if (ctn != null && ctn.State != ConnectionState.Closed)
                ctn.Close();
        }
      
        /// <summary>
        /// Reads the first row of ParametrageNorverex with all its columns. The query has no ORDER
        /// BY, so SQL Server picks which row comes first when the table holds several; an empty
        /// table yields a DataTable with its columns and no rows.
        /// </summary>
        public DataTable getDefaultParametrageNorverex()
        {
            return this.ExecuteCommande(new SqlCommand("SELECT TOP 1 p.* FROM ParametrageNorverex p"));
        }

        /// <summary>
        /// Returns a new empty table without querying, so callers get zero rows from this provider.
        /// </summary>
        public DataTable getPreferencesSites()
        {
            return new DataTable();
        }

        /// <summary>
        /// Runs a query and buffers its result in a new DataTable through SqlDataAdapter.Fill. A
        /// null command yields null rather than an empty table. The shared connection is opened and
        /// the command filled while _syncObject is held, so two threads never read through ctn at
        /// the same time; the finally block then closes it under the same lock. Any failure is
        /// rethrown as a plain Exception whose message is this method's prefix followed by the
        /// original message; the new exception carries no inner exception, so callers see only the
        /// text.
        /// </summary>
        private DataTable ExecuteCommande(SqlCommand pSqlCommande)
        {
            if (pSqlCommande == null)
            {
                return null;
            }
            try
            {
                lock (_syncObject)
                {
                    DataTable dataTable = new DataTable();
                    openConnection();
                    // A command that already carries a connection keeps it; only commands built
                    // without one, as every command in this class is, get bound to ctn.
                    if (pSqlCommande.Connection == null)
                        pSqlCommande.Connection = ctn;

                    // Sets a 60-second timeout on every query run here, overriding whatever
                    // timeout the caller put on the command.
                    pSqlCommande.CommandTimeout = 60;

                    // The adapter finds the connection already open, leaves it open after Fill,
                    // and the finally block below closes it.
                    SqlDataAdapter adapter = new SqlDataAdapter(pSqlCommande);
                    adapter.Fill(dataTable);
                    return dataTable;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommande : " + ex.Message);
            }
            finally
            {
                lock (_syncObject) { closeConnection(); }
            }
        }

        /// <summary>
        /// Works like ExecuteCommande but builds its own SqlConnection from _ctnStr for each call,
        /// sets a 25-second timeout and replaces any connection the command had. It still runs
        /// under _syncObject, so it is serialized with the shared-connection executors even though
        /// it never touches ctn. An error inside the using block is wrapped by the inner catch and
        /// then again by the outer one, so callers see the method prefix twice before the original
        /// message. The filled table is returned after both the lock and the using block have
        /// ended.
        /// </summary>
        private DataTable ExecuteCommandeTimedOut(SqlCommand pSqlCommande)
        {
            if (pSqlCommande == null)
            {
                return null;
            }
            try
            {
                DataTable dataTable = new DataTable();

                lock (_syncObject)
                {
                    using (SqlConnection myConnection = new SqlConnection(_ctnStr))
                    {
                        try
                        {
                            myConnection.Open();

                            // Unlike ExecuteCommande, the command's connection is overwritten
                            // here, so a command prepared for another connection still runs
                            // against this private one.
                            pSqlCommande.Connection = myConnection;
                            pSqlCommande.CommandTimeout = 25;

                            SqlDataAdapter adapter = new SqlDataAdapter(pSqlCommande);
                            adapter.Fill(dataTable);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommande : " + ex.Message);
                        }
                        finally
                        {
                            // The explicit Close runs before the using block disposes the
                            // connection; Dispose would close it as well, so the connection is
                            // released on both the success and the error path.
                            if (myConnection != null && myConnection.State == ConnectionState.Open)
                            {
                                myConnection.Close();
                            }
                        }
                    }
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommande : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs a command that returns no rows, such as an insert or a stored procedure with output
        /// parameters, on the shared connection under _syncObject. No timeout is set here, so the
        /// command keeps its own value: the SqlCommand default of 30 seconds, or the 300 seconds
        /// MaintenanceTable sets. Output parameter values are written back onto the command's
        /// SqlParameter objects, which is how GetClePointControl reads its result after this
        /// returns.
        /// </summary>
        private void ExecuteNonQuery(SqlCommand pSqlCommande)
        {
            int nombreLignesAffectees;
            if (pSqlCommande == null)
            {
                // A null command is ignored without any exception reaching the caller.
                return;
            }
            try
            {
                lock (_syncObject)
                {
                    openConnection();
                    if (pSqlCommande.Connection == null)
                        pSqlCommande.Connection = ctn;
                    nombreLignesAffectees = pSqlCommande.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteNonQuery : " + ex.Message);
            }
            finally
            {
                lock (_syncObject) { closeConnection(); }
            }
        }

        /// <summary>
        /// Returns the first column of the first row of the command's result, or null when the
        /// command is null; a result with no rows also gives null, as SqlCommand.ExecuteScalar
        /// does. Like ExecuteNonQuery it runs on the shared connection under the lock, closes it in
        /// finally and wraps any failure in a plain Exception with a text prefix.
        /// </summary>
        private object ExecuteScalar(SqlCommand pSqlCommande)
        {
            object functionReturnValue = null;

            if (pSqlCommande == null)
            {
                return functionReturnValue;
            }

            try
            {
                lock (_syncObject)
                {
                    openConnection();
                    if (pSqlCommande.Connection == null)
                        pSqlCommande.Connection = ctn;

                    functionReturnValue = pSqlCommande.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteNonQuery : " + ex.Message);
            }
            finally
            {
                lock (_syncObject) { closeConnection(); }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Permet de récupérer le résultat d'une requête où les critères recherchés dans la clause IN sont sous la forme :     
        /// - p_listOIDs : ('val1','val2','val3') 
        /// - p_paramName : @listXXXX
        /// </summary>
        /// <param name="p_query">Requête principale à exécuter : SELECT * FROM MAMATABLE WHERE OID IN( @listXXXX)</param>
        /// <param name="p_primaryKey">Clé de la requête à utiliser pour le tri dans l'objet DataTable de sortie</param>
        /// <param name="p_paramName">Parametre à remplacer : @listXXXX</param>
        /// <param name="p_listOIDs">Liste des OIDS</param>
        /// <returns>DataTable résultante de la requête</returns>
        public DataTable ExecuteCommandeWithListOIDs(string p_query, string p_primaryKey, string p_paramName, string[] p_listOIDs)
        {
            // Runs p_query once per batch of at most 200 ids, each time replacing the text
            // p_paramName with a quoted, comma-separated list for that batch, and merges every
            // batch result into one table keyed on p_primaryKey. For 450 ids there are three
            // batches covering indexes 0 to 199, 200 to 399 and 400 to 449. The ids become SQL
            // literals, not parameters, so each single quote inside an id is doubled before
            // splicing. All four arguments are required: an empty list or any null or empty string
            // argument throws instead of returning an empty table.
            DataTable functionReturnValue, dataTable;
            string query;
            int NB_ELEMENTS_MAX;
            int nbTours;
            string strListOIDs;
            int i, j;

            if (p_listOIDs == null || p_listOIDs.Length == 0)
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommandeWithListOIDs : Aucun OID de spécifié");

            if ((p_query == null) || (p_query == string.Empty))
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommandeWithListOIDs : Aucune requête de spécifiée");

            if ((p_primaryKey == null) || (p_primaryKey == string.Empty))
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommandeWithListOIDs : Aucune clé primaire de spécifiée");

            if ((p_paramName == null) || (p_paramName == string.Empty))
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommandeWithListOIDs : Aucun nom de paramètre à remplacer de spécifié");

            functionReturnValue = new DataTable();
            try
            {
                NB_ELEMENTS_MAX = 200;
                // Decimal division keeps the fraction so that Math.Ceiling counts a partial last
                // batch: 401 ids give 401 / 200 = 2.005, rounded up to 3 batches, while exactly
                // 400 ids give 2.
                nbTours = (int)Math.Ceiling((decimal)p_listOIDs.Length / (decimal)NB_ELEMENTS_MAX);
                // i is the position in p_listOIDs and is not reset between batches, so each batch
                // starts where the previous one stopped.
                i = 0;
                for (j = 1; j <= nbTours; j++)
                {
                    dataTable = new DataTable();

                    // Each batch string starts with an opening quote, and the separator ',' is
                    // added once the string holds more than that quote, so ids a and b give
                    // 'a','b' once the closing quote is appended.
                    strListOIDs = "'";
                    do
                    {
                        if (!(strListOIDs.Equals("'")))
                            strListOIDs = strListOIDs + "','";

                        // A null id becomes an empty literal, and an id such as O'Hara is written
                        // as O''Hara so the literal ends at the right place.
                        strListOIDs += (p_listOIDs[i] ?? string.Empty).Replace("'", "''");
                        i = i + 1;
                    }
                    while (!(i >= j * NB_ELEMENTS_MAX || i >= p_listOIDs.Length));
                    strListOIDs += "'";
                    // string.Replace swaps every occurrence of p_paramName in the query, so
                    // IN(@listSeances) becomes IN('a','b'); any longer text that begins with the
                    // same characters would be altered as well.
                    query = p_query.Replace(p_paramName, strListOIDs);

                    // Each batch is a separate round trip through ExecuteCommande, with its own
                    // open, fill and close of the shared connection and its own 60-second timeout.
                    dataTable = this.ExecuteCommande(new SqlCommand(query));

                    // The key is set on the accumulating table before each Merge so that Merge can
                    // match incoming rows on the p_primaryKey column, and a row returned by two
                    // batches is combined rather than added twice.
                    functionReturnValue.PrimaryKey = new DataColumn[] { functionReturnValue.Columns[p_primaryKey] };

                    functionReturnValue.Merge(dataTable);
                }
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                // Errors from any batch, including those already wrapped by ExecuteCommande, are
                // wrapped once more with this method's prefix, and the rows merged from earlier
                // batches are discarded with the exception.
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.ExecuteCommandeWithListOIDs : " + ex.Message);
            }
        }

        /// <summary>
        /// Selects the table AddMapping and GetMapping work on; each member maps to a table named
        /// Mapping followed by the member name, such as MappingSalle for Salle.
        /// </summary>
        public enum MappingTable { Manifestation, Seance, Tarif, GroupeTarif, Salle, PlanSalle, PlanSalleMultiple }

        /// <summary>
        /// Inserts one row linking the text id satId to the integer dgtId in the table chosen by
        /// mappingTable, and reports the outcome as a boolean instead of throwing. It returns false
        /// for an empty satId, for a dgtId below 1, for an enum value outside the seven members,
        /// and for any database error, which includes a duplicate row when the table enforces
        /// uniqueness. The INSERT lists no column names, so the values are matched to the table's
        /// columns by position.
        /// </summary>
        public bool AddMapping(string satId, int dgtId, int dgtOptionnalId, MappingTable mappingTable)
        {
            if ((string.IsNullOrEmpty(satId)) || (dgtId < 1))
                return false;

            StringBuilder requete = new StringBuilder("INSERT INTO ");

            switch (mappingTable)
            {
                case MappingTable.Seance:
                    requete.Append("MappingSeance");
                    break;
                case MappingTable.GroupeTarif:
                    requete.Append("MappingGroupeTarif");
                    break;
                case MappingTable.Manifestation:
                    requete.Append("MappingManifestation");
                    break;
                case MappingTable.PlanSalle:
                    requete.Append("MappingPlanSalle");
                    break;
                case MappingTable.PlanSalleMultiple:
                    requete.Append("MappingPlanSalleMultiple");
                    break;
                case MappingTable.Salle:
                    requete.Append("MappingSalle");
                    break;
                case MappingTable.Tarif:
                    requete.Append("MappingTarif");
                    break;
                default:
                    return false;
            }

            // Only MappingSeance takes a third value, the optional id; every other table receives
            // exactly two values, so dgtOptionnalId is ignored for them.
            if (MappingTable.Seance != mappingTable)
                requete.Append(" VALUES (@satId, @dgtId)");
            else
                requete.Append(" VALUES (@satId, @dgtId, @dgtOptId)");

            // Values travel as typed parameters, so satId is never part of the SQL text; only the
            // table name, taken from the fixed switch above, is concatenated.
            SqlCommand sql = new SqlCommand(requete.ToString());
            sql.Parameters.Add("@satId", SqlDbType.VarChar);
            // Parameters are addressed by index, so the Add calls must stay in the order @satId,
            // @dgtId, then @dgtOptId.
            sql.Parameters[0].Value = satId;
            sql.Parameters.Add("@dgtId", SqlDbType.Int);
            sql.Parameters[1].Value = dgtId;

            if (MappingTable.Seance == mappingTable)
            {
                sql.Parameters.Add("@dgtOptId", SqlDbType.Int);
                sql.Parameters[2].Value = dgtOptionnalId;
            }

            try
            {
                // ExecuteNonQuery wraps any failure in an Exception, which the catch below turns
                // into false; the caller cannot tell a duplicate from a lost connection.
                this.ExecuteNonQuery(sql);
                return true;
            }
            catch
            {
                // Il n'y a pas de retour si insert existe déjà ou s'il y a une erreur
                return false;
            }
        }

        /// <summary>
        /// Two-value form: it passes 0 as the optional id, which only matters when mappingTable is
        /// Seance, where 0 is then inserted as the third value.
        /// </summary>
        public bool AddMapping(string satId, int dgtId, MappingTable mappingTable)
        {
            return AddMapping(satId, dgtId, 0, mappingTable);
        }

        /// <summary>
        /// Overload that discards the optional id; for Seance the lookup still reads
        /// DGT_OPTIONAL_ID and then throws that value away.
        /// </summary>
        public bool GetMapping(string satId, MappingTable mappingTable, out int norverexId)
        {
            int dOptId = 0;
            return GetMapping(satId, mappingTable, out norverexId, out dOptId);
        }

        /// <summary>
        /// Looks up satId in the chosen mapping table and returns true with the ids set when a row
        /// exists. Both out values are zeroed first, so a caller sees 0 on every false path except
        /// the one noted below. The first returned row wins if several share the same SAT_ID.
        /// Column positions are fixed by the SELECT list: index 1 is DGT_ID and, for Seance only,
        /// index 2 is DGT_OPTIONAL_ID. Any failure, including a NULL in one of those columns, makes
        /// the int cast throw and the method return false.
        /// </summary>
        public bool GetMapping(string satId, MappingTable mappingTable, out int norverexId, out int optNorverexId)
        {
            norverexId = 0;
            optNorverexId = 0;

            StringBuilder requete = new StringBuilder("SELECT SAT_ID, DGT_ID");
            switch (mappingTable)
            {
                case MappingTable.Seance:
                    requete.Append(", DGT_OPTIONAL_ID FROM MappingSeance");
                    break;
                case MappingTable.GroupeTarif:
                    requete.Append(" FROM MappingGroupeTarif");
                    break;
                case MappingTable.Manifestation:
                    requete.Append(" FROM MappingManifestation");
                    break;
                case MappingTable.PlanSalle:
                    requete.Append(" FROM MappingPlanSalle");
                    break;
                case MappingTable.PlanSalleMultiple:
                    requete.Append(" FROM MappingPlanSalleMultiple");
                    break;
                case MappingTable.Salle:
                    requete.Append(" FROM MappingSalle");
                    break;
                case MappingTable.Tarif:
                    requete.Append(" FROM MappingTarif");
                    break;
                default:
                    return false;
            }

            requete.Append(" WHERE SAT_ID = @satId");

            try
            {
                SqlCommand sql = new SqlCommand(requete.ToString());
                sql.Parameters.Add("@satId", SqlDbType.VarChar);
                // A null satId is sent as DBNull, so the WHERE clause compares with NULL, matches
                // no row, and the method returns false.
                sql.Parameters[0].Value = (object)satId ?? DBNull.Value;
                DataTable dt = this.ExecuteCommande(sql);

                // The chain of checks amounts to a non-null table with at least one row, since
                // DefaultView.Table is the table dt itself.
                if ((dt != null) && (dt.DefaultView != null) && (dt.DefaultView.Table != null) && (dt.DefaultView.Table.Rows.Count > 0))
                {
                    // If DGT_ID casts but the Seance optional id then fails to cast, norverexId
                    // keeps the value already read while the method returns false.
                    norverexId = (int)dt.DefaultView.Table.Rows[0][1];
                    if (mappingTable == MappingTable.Seance)
                        optNorverexId = (int)dt.DefaultView.Table.Rows[0][2];
                    return true;
                }
                return false;
            }
            catch
            {
                // Il n'y a pas de retour si une erreur est rencontrée lors de la récupération du mapping
                return false;
            }
        }

        /// <summary>
        /// Returns the events linked to the given session ids, one row per event with columns read
        /// by name. Null or empty input returns null, not an empty table. Sessions are matched
        /// through v_seance.ArticleBilletterie, so several sessions of the same event give a single
        /// row, and the batching helper combines rows across batches on the id column. Two columns
        /// are constants: nbMaxSeatsPerTransaction is 1 and nbSeatsPerTicketLimitation is 2 for
        /// every event.
        /// </summary>
        public DataTable getManifestationsForSeances(string[] p_listSeances)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            try
            {
                //
                // Intégration de la requête dans une string
                // Les paramètres y sont définies de la manière suivante :
                //  - @listSeances 
                //      --> paramètre de type string qui doit respecter le format suivant : 
                //          '[oid01]','[oid02]',..' avec [oid01] et [oid02] des oids des séances
                //
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append("SELECT m.OID AS id,");

                strRequete.Append("       m.Libelle AS name,");

                // Champ fixé en dûr pour l'instant
                strRequete.Append("       1 AS nbMaxSeatsPerTransaction,");

                // Champ fixé en dûr pour l'instant
                strRequete.Append("       2 AS nbSeatsPerTicketLimitation,");

                // ISNULL turns a missing long description into an empty string so info is never
                // NULL, while vatRate has no such default and is NULL when no TauxTVA row matches.
                strRequete.Append("       ISNULL(m.DescriptionLongue,'') AS info,");

                strRequete.Append("       t.Taux AS vatRate,");

                strRequete.Append("       ISNULL(a.Libelle,'') as keywords1,");

                strRequete.Append("       ISNULL(th.Libelle,'') as keywords2,");

                // Règle temporaire, en cas de récupération de sous catégorie, on récupère la catégorie parente
                strRequete.Append("       cp.Code as category,");

                // category comes from the parent of the event's external classification and
                // subCategory from the classification itself; an event whose classification has no
                // parent gets a NULL category, because both joins are LEFT JOINs.
                strRequete.Append("       c.Code as subCategory");

                // The LEFT JOINs keep every matched event even when its VAT rate, activity, theme
                // or classification is missing; those columns then come back NULL or, for the two
                // keyword columns, as empty strings.
                strRequete.Append("  FROM v_manifestation m ");

                strRequete.Append("       LEFT JOIN TauxTVA t ON t.OID = m.TauxTVA");

                strRequete.Append("       LEFT JOIN Activite a ON m.Activite = a.OID");

                strRequete.Append("       LEFT JOIN Theme th ON th.OID = m.Theme");

                strRequete.Append("       LEFT JOIN ClassificationExterne c ON c.OID = m.ClassificationExterne");

                strRequete.Append("       LEFT JOIN ClassificationExterne cp ON cp.OID = c.ClassificationParente");

                strRequete.Append(" WHERE m.OID IN ");


                //
                // Le filtre n'est pas basé uniquement sur la table Manifestation 
                // mais sur les manifestations concernées par la liste de séances passée en filtre.
                //

                strRequete.Append("       (SELECT ArticleBilletterie");
                // The subquery turns session ids into event ids, and the placeholder sits inside
                // it, so the batching helper splits the work on sessions while the outer SELECT
                // returns events.
                strRequete.Append("          FROM v_seance");
                strRequete.Append("         WHERE OID IN(@listSeances))");

                //
                // La requête utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                // Wraps errors from the batching helper, so a failure carries this method's prefix
                // in front of the helper's and ExecuteCommande's prefixes.
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getManifestationsForSeances : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the venues of the given sessions, one row per venue and capacity value. Venues
        /// are read from both Espace and Salle through a UNION ALL, so a session whose Espace
        /// column points at either table is matched. Only venues with a Jauge row of Type 1 appear,
        /// and capacity is that Jauge quantity. Null or empty input returns null.
        /// </summary>
        public DataTable getEspacesForSeances(string[] p_listSeances)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            try
            {
                //
                // Intégration de la requête dans une string
                // Les paramètres y sont définies de la manière suivante :
                //  - @listSeances 
                //      --> paramètre de type string qui doit respecter le format suivant : 
                //          '[oid01]','[oid02]',..' avec [oid01] et [oid02] des oids des séances
                //
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append("SELECT e.OID AS id,");

                strRequete.Append("          e.Libelle AS name,");

                strRequete.Append("          ISNULL(e.Adresse,'') AS address,");

                // A missing postal code is replaced by 0, while a missing address or city falls
                // back to an empty string.
                strRequete.Append("          ISNULL(e.CodePostal,0) AS zipCode,");

                strRequete.Append("          ISNULL(e.Ville,'') AS city,");

                // Règle temporaire
                strRequete.Append("          1 AS countryId,");

                // countryId just above is the constant 1 for every venue. capacity is the quantity
                // of the Type 1 Jauge joined below; a venue with two such rows of different
                // quantities yields one row per quantity from the query.
                strRequete.Append("          j.Quantite AS capacity");

                strRequete.Append("  FROM (SELECT OID, CodePostal, Libelle, Adresse, Ville");
                strRequete.Append("           FROM Espace");
                strRequete.Append("         UNION ALL");
                strRequete.Append("         SELECT OID, CodePostal, Libelle, Adresse, Ville");
                strRequete.Append("           FROM Salle) e");

                strRequete.Append("       INNER JOIN v_seance s ON s.Espace = e.OID AND s.OID IN(@listSeances)");

                strRequete.Append("          INNER JOIN Jauge j ON e.OID = j.Espace AND j.Type = 1");

                // The GROUP BY collapses the duplicates created when several sessions share one
                // venue; the ISNULL expressions are repeated because SQL Server requires
                // non-aggregated output expressions to appear in the grouping.
                strRequete.Append(" GROUP BY e.OID,");

                strRequete.Append("          e.Libelle,");

                strRequete.Append("          ISNULL(e.Adresse,''),");

                strRequete.Append("          ISNULL(e.CodePostal,0),");

                strRequete.Append("          ISNULL(e.Ville,''),");

                strRequete.Append("          j.Quantite");

                //
                // La requête utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getEspacesForSeances : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the prices on sale for the given sessions, restricted to price groups of Type 4,
        /// to sales grids linked to each session, and to grids whose validity window contains the
        /// server's current time. The query yields one row per Tarif and session, and the final
        /// table is keyed on the tariff id. Amounts are scaled by 100, so a Prix of 12.50 becomes a
        /// basePrice of 1250. Optional filters on price group and series are added when the
        /// matching argument is non-empty. Null or empty session input returns null.
        /// </summary>
        public DataTable getTarifsForSeances(string[] p_listSeances, string p_categorieParDefaut, string p_serieParDefaut, int p_dgtMargin)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            try
            {
                //
                // Intégration de la requête dans une string
                // Les paramètres y sont définies de la manière suivante :
                //  - @listSeances 
                //      --> paramètre de type string qui doit respecter le format suivant : 
                //          '[oid01]','[oid02]',..' avec [oid01] et [oid02] des oids des séances
                //
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append("SELECT t.OID AS id, ");

                // Si la série est renseignée, on la récupère, sinon on concatène
                // le nom de la famille de tarif
                strRequete.Append("       CASE WHEN t.Serie IS NULL ");
                strRequete.Append("            THEN c.Libelle ");
                strRequete.Append("            ELSE s.Libelle + ' - ' + c.Libelle ");
                strRequete.Append("        END as name, ");

                // Si la série est renseignée, l'identifiant de la série est mis dans l'attribut
                // serieID et le champ nbSeatsPerPrice sera mis à zéro
                strRequete.Append("       s.OID as serieID, ");

                // Si la série est renseignée, alors il n'est pas possible de 
                // fixer le champ de la limitation par tarif.
                // On vérifie donc le champ SérieID quand on construit une requête. On "annulera"
                // le résultat si le champ est rempli.
                //
                strRequete.Append("       t.Prix*100 as basePrice, ");

                // The margin is written into the SQL text as a number, so p_dgtMargin = 150
                // produces 150 AS dgtMargin, the same literal on every row.
                strRequete.Append(p_dgtMargin.ToString());
                strRequete.Append("          AS dgtMargin, ");

                // DroitGarde is scaled by 100 like the base price, so 1.50 becomes 150 in
                // prodMargin.
                strRequete.Append("       t.DroitGarde*100 AS prodMargin, ");

                //
                // Si la série est renseignée, alors il n'est pas possible de 
                // fixer le champ des sièges disponibles.
                // On vérifie donc le champ SérieID quand on construit une requête. On "annulera"
                // le résultat si le champ est rempli.
                // 
                strRequete.Append("       CASE WHEN s.OID IS NULL THEN t.Quota ");
                // nbSeatsPerPrice and the two columns after it follow one rule: the tariff's own
                // Quota, NombreMini or NombreMaxi when no Serie row was joined, and 0 when one
                // was.
                strRequete.Append("            ELSE 0 ");
                strRequete.Append("        END AS nbSeatsPerPrice,");

                // nombre minimum de place à commander
                // si série est renseignée -> on met 0
                strRequete.Append("       CASE WHEN s.OID IS NULL THEN t.NombreMini ");
                strRequete.Append("            ELSE 0 ");
                strRequete.Append("        END AS nbMinSeatsPerPrice,");

                // nombre maxi de place à commander
                // si série est renseignée -> on met 0
                // INFO : lorsqu'un nbmaxi = 0 la donnée dans pos n'est pas prise en compte
                strRequete.Append("       CASE WHEN s.OID IS NULL THEN t.NombreMaxi ");
                strRequete.Append("            ELSE 0 ");
                strRequete.Append("        END AS nbMaxSeatsPerPrice,");

                // priceGroupId and priceGroupName come from the CategorieTarifaire row; only
                // categories of Type 4 get this far because of the join condition below.
                strRequete.Append("       c.OID as priceGroupId,");

                strRequete.Append("       c.Libelle as priceGroupName, ");

                //
                // Séance concernée
                //
                strRequete.Append("       Seance.OID as dateId ");

                //
                // Table principale
                //
                strRequete.Append("  FROM Tarif t ");

                //
                // Jointure avec la famille de tarif
                //
                strRequete.Append("       INNER JOIN CategorieTarifaire c ON c.OID = t.CategorieTarifaire AND c.Type = 4 ");
                // This filter and the series filter below extend the ON clause of the
                // CategorieTarifaire join, which, being an inner join, drops rows just as a WHERE
                // would. Both values are spliced as quoted literals with single quotes doubled, so
                // a key such as A'B is written as 'A''B'.
                if (((p_categorieParDefaut != null) && (!(p_categorieParDefaut.Equals(string.Empty)))))
                {
                    strRequete.Append(" AND t.CategorieTarifaire='");
                    strRequete.Append(p_categorieParDefaut.Replace("'", "''"));
                    strRequete.Append("'");
                }

                // A non-empty p_serieParDefaut keeps only tariffs of that series, which makes
                // serieID non-null when that Serie row exists and sets the three seat-count
                // columns to 0.
                if (((p_serieParDefaut != null) && (!(p_serieParDefaut.Equals(string.Empty)))))
                {
                    strRequete.Append(" AND t.Serie = '");
                    strRequete.Append(p_serieParDefaut.Replace("'", "''"));
                    strRequete.Append("'");
                }

                //
                // Jointure avec la grille tarifaire
                //
                strRequete.Append("       INNER JOIN GrilleVente AS GrilleVente ON t.GrilleTarifaire = GrilleVente.OID ");

                //
                // Jointure avec les articles et les séances concernées (pour les filtrer)
                //
                strRequete.Append("       INNER JOIN GrilleVente_Article ga ON ga.GrilleVente = GrilleVente.OID ");
                // Sessions are reached through GrilleVente_Article, so a tariff appears once for
                // each session its grid is linked to, and dateId tells those rows apart.
                strRequete.Append("       INNER JOIN v_seance AS Seance ON Seance.OID = ga.Article ");
                strRequete.Append("                                     AND Seance.OID IN(@listSeances)");

                //
                // Vérification de la période de validité de la grille tarifaire
                //
                strRequete.Append("                                     AND GETDATE() >=  CASE  WHEN GrilleVente.DelaiDebut=1 AND GrilleVente.DelaiDebutValidite > 0 ");
                strRequete.Append("                                                                 THEN  CASE  WHEN GrilleVente.UniteDebut = 0 ");
                strRequete.Append("                                                                                 THEN  DATEADD(second,GrilleVente.DelaiDebutValidite,Seance.Debut) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 1 ");
                strRequete.Append("                                                                                 THEN  DATEADD(minute,GrilleVente.DelaiDebutValidite,Seance.Debut) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 2 ");
                strRequete.Append("                                                                                 THEN  DATEADD(hour,GrilleVente.DelaiDebutValidite,Seance.Debut) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 3 ");
                // The session date is rebuilt from its year, month and day as text and converted
                // back to datetime, which drops the time of day before the extra day is added.
                strRequete.Append("                                                                                 THEN  DATEADD(week,GrilleVente.DelaiDebutValidite, DATEADD(day,1, convert(datetime,( CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ),101))) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 4 ");
                strRequete.Append("                                                                                 THEN  DATEADD(month,GrilleVente.DelaiDebutValidite, DATEADD(day,1, convert(datetime,( CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ),101))) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 5 ");
                strRequete.Append("                                                                                 THEN  DATEADD(year,GrilleVente.DelaiDebutValidite, DATEADD(day,1, convert(datetime,( CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ),101))) ");
                strRequete.Append("                                                                             WHEN GrilleVente.UniteDebut = 6 ");
                strRequete.Append("                                                                                 THEN  DATEADD(day,GrilleVente.DelaiDebutValidite, DATEADD(day,1, convert(datetime,( CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ),101))) ");
                // A UniteDebut outside 0 to 6 makes this inner CASE return NULL, and GETDATE()
                // compared with NULL is not true, so that tariff is left out for the session.
                strRequete.Append("                                                                       END ");

                // casse
                strRequete.Append("                                                             WHEN GrilleVente.DelaiDebut=1 and GrilleVente.DelaiDebutValidite = 0 ");
                // With DelaiDebut 1 and an offset of 0 the window opens at the session start;
                // every other combination, including DelaiDebut 1 with a negative offset, falls to
                // the ELSE branch and uses the fixed DateDebutValidite.
                strRequete.Append("                                                                 THEN Seance.Debut ");

                // prevente
                strRequete.Append("                                                             ELSE GrilleVente.DateDebutValidite ");
                strRequete.Append("                                                       END ");

                // End of the sales window, built like the start with UniteFin codes 0 to 6.
                // Negative and positive DelaiFinValidite values take identical branches, so in
                // unit 2 an offset of -2 closes sales two hours before the session start and 2
                // closes them two hours after; an offset of 0 closes at the start. With DelaiFin 0
                // the fixed DateFinValidite is used.
                strRequete.Append("                                      AND GETDATE() <=  CASE WHEN GrilleVente.DelaiFin = 1 and GrilleVente.DelaiFinValidite < 0 ");
                strRequete.Append("                                                                 THEN CASE WHEN GrilleVente.UniteFin = 0 ");
                strRequete.Append("                                                                               THEN  DATEADD(second,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 1 ");
                strRequete.Append("                                                                               THEN  DATEADD(minute,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 2 ");
                strRequete.Append("                                                                               THEN  DATEADD(hour,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 3 ");
                strRequete.Append("                                                                               THEN  DATEADD(week,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 4 ");
                strRequete.Append("                                                                               THEN  DATEADD(month,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 5 ");
                strRequete.Append("                                                                               THEN  DATEADD(year,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 6 ");
                strRequete.Append("                                                                               THEN  DATEADD(day,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                       END ");

                strRequete.Append("                                                             WHEN GrilleVente.DelaiFin = 1 and GrilleVente.DelaiFinValidite > 0 ");
                strRequete.Append("                                                                 THEN CASE WHEN GrilleVente.UniteFin = 0 ");
                strRequete.Append("                                                                               THEN  DATEADD(second,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 1 ");
                strRequete.Append("                                                                               THEN  DATEADD(minute,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 2 ");
                strRequete.Append("                                                                               THEN  DATEADD(hour,GrilleVente.DelaiFinValidite,seance.Debut) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 3 ");
                strRequete.Append("                                                                               THEN  DATEADD(week,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 4 ");
                strRequete.Append("                                                                               THEN  DATEADD(month,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 5 ");
                strRequete.Append("                                                                               THEN  DATEADD(year,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                           WHEN GrilleVente.UniteFin = 6 ");
                strRequete.Append("                                                                               THEN  DATEADD(day,GrilleVente.DelaiFinValidite, DATEADD(day,1, convert(datetime,CAST( year(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( month(Seance.Debut) as varchar(50) ) + CAST( '-' as varchar(50) ) + CAST( day(Seance.Debut) as varchar(50) ) ,101))) ");
                strRequete.Append("                                                                       END ");

                // casse
                strRequete.Append("                                                             WHEN GrilleVente.DelaiFin = 1 and GrilleVente.DelaiFinValidite = 0 ");
                strRequete.Append("                                                                 THEN seance.Debut ");

                // prevente
                strRequete.Append("                                                             WHEN GrilleVente.DelaiFin = 0 ");
                // This CASE has no ELSE, so a DelaiFin other than 0 or 1 yields NULL, the
                // comparison fails and the tariff is excluded.
                strRequete.Append("                                                                 THEN GrilleVente.DateFinValidite ");
                strRequete.Append("                                                        END ");

                //
                // Jointure pour récupérer la Série
                //
                strRequete.Append("      LEFT JOIN Serie s ON s.OID = t.Serie ");

                //
                // Les requêtes utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                // Wraps any error with this method's prefix in front of the helper's, keeping only
                // the message text.
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getTarifsForSeances : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns sale data for the given sessions, filtered to one filiere and one contingent.
        /// All three inputs are required: a null or empty list, filiere or contingent returns null.
        /// Each row carries the session dates, the event id, a venue id taken from Espace or Salle,
        /// a configType code and nbSeatsTotal, the summed stock and gauge quantities minus active
        /// blocks. nbSeatsPerTicket and barCodeType are the constant 1.
        /// </summary>
        public DataTable getSeances(string[] p_listSeances, string p_filiere, string p_contingent)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            //
            // Si pas de filière fournie, on ne retourne rien
            //
            if ((p_filiere == null) || (p_filiere == string.Empty))
                return null;

            //
            // Si pas de contingent fourni, on ne retourne rien
            //
            if ((p_contingent == null) || (p_contingent == string.Empty))
                return null;

            try
            {
                //
                // Intégration de la requête dans une string
                // Les paramètres y sont définies de la manière suivante :
                //  - @listSeances 
                //      --> paramètre de type string qui doit respecter le format suivant : 
                //          '[oid01]','[oid02]',..' avec [oid01] et [oid02] des oids des séances
                //
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append("SELECT s.OID AS id,");

                strRequete.Append("       s.ArticleBilletterie AS eventId,");

                strRequete.Append("       s.DateDebutVente AS salesStartDate,");

                strRequete.Append("       s.DateFinVente AS salesEndDate,");

                strRequete.Append("       s.Debut AS startDate,");

                strRequete.Append("       s.Fin AS endDate,");

                // Rajout d'un CASE afin de tester le type de la configuration du plan de la séance
                // plan simple = 1, plan multiple = 2, plan libre = 3
                strRequete.Append("       CASE WHEN e.OID IS NOT NULL THEN 1");
                // configType is 1 when the session's Espace matches an Espace row; otherwise it is
                // 3 when PlaceStock holds more than one distinct Zone for the matching Salle, and
                // 2 in every other case, including a Salle with a single zone or no PlaceStock
                // rows.
                strRequete.Append("               WHEN n.NbZones>1 THEN 3");
                strRequete.Append("               ELSE 2");
                strRequete.Append("           END AS configType,");

                strRequete.Append("          CASE WHEN e.OID IS NULL ");
                // venueId prefers the Espace match and falls back to the Salle with the same id; a
                // session matching neither table gets NULL.
                strRequete.Append("            THEN e2.OID ");
                strRequete.Append("            ELSE e.OID ");
                strRequete.Append("        END AS venueId,");

                strRequete.Append("       ISNULL(s.Designation,'') AS openingText,");

                // Nombre de places total
                strRequete.Append("       SUM(ISNULL(j.Quantite,0))-SUM(ISNULL(b.Quantite,0)) AS nbSeatsTotal,");

                // Nb places par commande limité à 1
                strRequete.Append("       1 AS nbSeatsPerTicket,");

                // Type code barre linéaire
                strRequete.Append("       1 AS barCodeType");

                // nbSeatsTotal subtracts the count of blocks with Statut 1 and Type 1 from the
                // total of PlaceStock and Jauge quantities in the requested contingent: with one
                // matching sales-parameter row, a gauge of 100 plus a stock row of 1 carrying one
                // such block gives 101 - 1 = 100.
                strRequete.Append("  FROM v_seance s");

                strRequete.Append("       INNER JOIN v_manifestation m ON s.ArticleBilletterie = m.OID AND s.OID IN(@listSeances)");

                // p_filiere here and p_contingent below are spliced into join conditions as quoted
                // literals with doubled single quotes, so only events with sales parameters for
                // that filiere and stock or gauge rows in that contingent remain.
                strRequete.Append("       INNER JOIN ParametresVenteBilletterie p ON p.Article = m.OID AND p.FiliereVente='");
                strRequete.Append(p_filiere.Replace("'", "''"));
                strRequete.Append("'");

                strRequete.Append("       INNER JOIN (SELECT OID,Quantite,Article,Contingent,Serie");
                strRequete.Append("                        FROM PlaceStock");
                strRequete.Append("                       UNION ALL");
                strRequete.Append("                      SELECT OID,Quantite,Article,Contingent,Serie");
                strRequete.Append("                        FROM Jauge");
                strRequete.Append("                      ) j ON j.Article = s.OID AND j.Contingent='");
                strRequete.Append(p_contingent.Replace("'", "''"));
                strRequete.Append("'");

                // The contingent must also be linked to the sales parameters of that filiere; a
                // stock or gauge row in a contingent not linked there drops out.
                strRequete.Append("          INNER JOIN ParametresVenteBilletterie_Contingent pc ON pc.ParametresVenteBilletterie = p.OID AND pc.Contingent = j.Contingent");

                // Blocks are counted per stock or gauge row before the join, so each j row
                // receives a single count instead of being repeated once per block.
                strRequete.Append("           LEFT JOIN (SELECT ProduitStock, ");
                strRequete.Append("                          COUNT(*) Quantite ");
                strRequete.Append("                     FROM Blocage ");
                strRequete.Append("                    WHERE Statut = 1 ");
                strRequete.Append("                      AND Type = 1");
                strRequete.Append("                    GROUP BY ProduitStock) b ON b.ProduitStock = j.OID");

                //
                // Un espace peut être non numéroté
                //
                strRequete.Append("        LEFT JOIN Espace e ON e.OID = s.Espace");

                //
                // Ou alors une salle
                //
                strRequete.Append("        LEFT JOIN Salle e2 ON e2.OID = s.Espace");

                // Counts distinct zones per Salle through PlaceStock.Stock; the result is only
                // used by the configType CASE.
                strRequete.Append("        LEFT JOIN (SELECT ps.Stock, ");
                strRequete.Append("                          COUNT(DISTINCT ps.Zone) AS NbZones ");
                strRequete.Append("                     FROM PlaceStock ps ");
                strRequete.Append("                    GROUP BY ps.Stock) n ON n.Stock = e2.OID");

                // The GROUP BY repeats the CASE expressions from the select list because SQL
                // Server requires each non-aggregated output expression to be grouped.
                strRequete.Append("  GROUP BY s.OID,");

                strRequete.Append("           s.ArticleBilletterie,");

                strRequete.Append("           s.DateDebutVente,");

                strRequete.Append("           s.DateFinVente,");

                strRequete.Append("           s.Debut,");

                strRequete.Append("           s.Fin,");

                strRequete.Append("           CASE WHEN e.OID IS NOT NULL THEN 1");
                strRequete.Append("                   WHEN n.NbZones>1 THEN 3");
                strRequete.Append("                   ELSE 2");
                strRequete.Append("               END,");

                strRequete.Append("              CASE WHEN e.OID IS NULL ");
                strRequete.Append("                THEN e2.OID ");
                strRequete.Append("                ELSE e.OID ");
                strRequete.Append("            END,");


                strRequete.Append("              s.Espace,");

                strRequete.Append("           s.Designation");

                //
                // La requête utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getSeances : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the individual places of the given sessions from PlaceStock, with their zone,
        /// series and session. p_filiere, p_contingent and p_serieParDefaut are optional here: each
        /// adds a quoted literal filter only when non-empty, unlike getSeances, which requires the
        /// first two. A place is returned only if it passes the block test at the end. Null or
        /// empty session input returns null.
        /// </summary>
        public DataTable getPlacesForSeances(string[] p_listSeances, string p_filiere, string p_contingent, string p_serieParDefaut)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            try
            {
                //
                // Intégration de la requête dans une string
                // Les paramètres y sont définies de la manière suivante :
                //  - @listSeances 
                //      --> paramètre de type string qui doit respecter le format suivant : 
                //          '[oid01]','[oid02]',..' avec [oid01] et [oid02] des oids des séances
                //
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append(" SELECT ps.OID AS id, ");
                strRequete.Append("        ps.NumeroBis, ");

                // les uploader ne traitent pas les zones sans identifiant
                strRequete.Append("        ps.Zone AS blockId, ");
                strRequete.Append("        ps.Serie AS serieId, ");

                strRequete.Append("        Seance.OID AS dateId ");

                strRequete.Append("   FROM PlaceStock ps ");

                //
                // Jointure pour filtrer les Places en fonction de la séance
                //
                strRequete.Append("       INNER JOIN v_seance AS Seance ON Seance.OID = ps.Article ");
                strRequete.Append("                                     AND Seance.OID IN(@listSeances)");

                // Filtre par série par défaut
                // Pourra être changé et écrite en fonction des futurs besoins
                if (((p_serieParDefaut != null) && (p_serieParDefaut != string.Empty)))
                {
                    // The series and contingent filters extend the ON clause of the session join;
                    // as it is an inner join, they drop rows just as a WHERE would.
                    strRequete.Append("                                 AND ps.Serie='");
                    strRequete.Append(p_serieParDefaut.Replace("'", "''"));
                    strRequete.Append("'");
                }

                // Si p_contingent vaut null, on ne prend pas en comtpe ce filtre.
                if (((p_contingent != null) && (p_contingent != string.Empty)))
                {
                    strRequete.Append("                                 AND ps.Contingent='");
                    strRequete.Append(p_contingent.Replace("'", "''"));
                    strRequete.Append("'");
                }

                // Places are kept if they have a contingent, or if they have none and the event's
                // sales parameters set IsHorsContingentAutorise to 1. When p_filiere is empty this
                // join matches every sales-parameter row of the event, so one place can come back
                // several times before the batching helper combines rows on id.
                strRequete.Append("       INNER JOIN ParametresVenteBilletterie p ON p.Article = Seance.ArticleBilletterie ");

                // Vérification l'autorisation du contingent pour les visiteurs, hors contingent
                // permet à sendTickets d'envoyer des places qui ne seraient pas rattachées à un contingent
                // ce qui arrive pour les sites avec que des placements libres
                strRequete.Append("                                                 AND (ps.Contingent IS NOT NULL OR (p.IsHorsContingentAutorise = 1 AND ps.Contingent IS NULL)) ");

                if (((p_filiere != null) && (p_filiere != string.Empty)))
                {
                    strRequete.Append("                                             AND p.FiliereVente='");
                    strRequete.Append(p_filiere.Replace("'", "''"));
                    strRequete.Append("'");
                }

                // A place passes if it has no Blocage row, or if at least one of its Blocage rows
                // has a Statut other than 1; a place whose blocks all have Statut 1 is excluded.
                strRequete.Append("       WHERE (NOT EXISTS (SELECT 1 FROM Blocage b WHERE b.ProduitStock = ps.OID) OR EXISTS (SELECT 1 FROM Blocage b WHERE b.ProduitStock = ps.OID AND b.Statut<>1))");

                //
                // La requête utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getPlacesForSeances : " + ex.Message);
            }
        }

        /// <summary>
        /// Méthode spécifique pour la notification des séances modifiées.
        /// Renvoi des informations différentes des autres méthodes.
        /// </summary>
        public DataTable getSeanceDetail(string[] p_listSeances)
        {
            //
            // Si pas de liste de séances fournie, on ne retourne rien
            //
            if ((p_listSeances == null) || (p_listSeances.Length == 0))
                return null;

            // Returns label, start, end, Espace and the configType code for the given sessions,
            // with the same code rule as getSeances: 1 for an Espace match, 3 for a Salle with
            // more than one distinct zone, otherwise 2. It applies no filiere, contingent or
            // sales-date filter, so any id found in v_seance is returned; null or empty input
            // returns null.
            try
            {
                StringBuilder strRequete = new StringBuilder();

                strRequete.Append(" SELECT s.OID as id, ");
                strRequete.Append("        s.Libelle, ");
                strRequete.Append("        s.Debut, ");
                strRequete.Append("        s.Fin, ");
                strRequete.Append("        s.Espace, ");

                // Rajout d'un CASE afin de tester le type de la configuration du plan de la séance
                // plan simple = 1, plan multiple = 2, plan libre = 3
                strRequete.Append("        CASE WHEN e.OID IS NOT NULL THEN 1");
                strRequete.Append("                WHEN n.NbZones>1 THEN 3");
                strRequete.Append("                ELSE 2");
                strRequete.Append("            END AS configType");

                strRequete.Append("  FROM v_seance s ");

                //
                // Un espace peut être non numéroté
                //
                strRequete.Append("        LEFT JOIN Espace e ON e.OID = s.Espace");

                //
                // Ou alors une salle
                //
                strRequete.Append("        LEFT JOIN Salle e2 ON e2.OID = s.Espace");

                strRequete.Append("        LEFT JOIN (SELECT ps.Stock, ");
                strRequete.Append("                          COUNT(DISTINCT ps.Zone) AS NbZones ");
                strRequete.Append("                     FROM PlaceStock ps ");
                strRequete.Append("                    GROUP BY ps.Stock) n ON n.Stock = e2.OID");

                // Here the placeholder sits directly in the WHERE clause, so each batch selects
                // exactly the sessions of that batch.
                strRequete.Append(" WHERE s.OID IN(@listSeances)");


                //
                // La requête utilisant la clause IN prenant en entrée des oids en chaîne de caractère avec une
                // séparation par (',')
                //
                return ExecuteCommandeWithListOIDs(strRequete.ToString(), "id", "@listSeances", p_listSeances);
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.getSeanceDetail : " + ex.Message);
            }
        }

        /// <summary>
        /// Calls the stored procedure with the control point key as an Int parameter and returns
        /// its result through the private-connection executor.
        /// </summary>
        public DataTable GetListeManifestations(int pClePointControl)
        {
            SqlCommand sql = new SqlCommand(Requete_GetListeManifestations);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            parClePointControl.Value = pClePointControl;

            sql.Parameters.Add(parClePointControl);
            // CommandType.StoredProcedure makes SqlClient treat the constant as a procedure name
            // rather than as SQL text.
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }

        public DataTable GetListeSeances(string pOidManisfestation, int pClePointControl)
        {
            SqlCommand sql = new SqlCommand(Requete_GetListeSeances);
            SqlParameter parOidManifestation = new SqlParameter("@OidManifestation", (object)pOidManisfestation);

            sql.Parameters.Add(parOidManifestation);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }

        public DataTable GetListesAdhesions(int pClePointControl, int pCleSeance)
        {
            SqlCommand sql = new SqlCommand(Requete_GetListeAdhesion);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parCleSeance = new SqlParameter("@CleSeance", (object)pCleSeance);
            parClePointControl.Value = pClePointControl;

            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parCleSeance);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommande(sql);
        }

        /// <summary>
        /// Expects dateCodebarCleArray as consecutive triples: a timestamp in yyyyMMddHHmmss form,
        /// a barcode and a key. A six-element array gives two CreateAcces calls, for indexes 0 to 2
        /// and 3 to 5. A length that is not a multiple of three makes the last, partial triple
        /// raise an IndexOutOfRangeException after the complete ones are written, and a null array
        /// throws at once. Each triple is a separate procedure call with no enclosing transaction,
        /// so a failure leaves earlier rows in place; true is returned only when every call
        /// succeeded.
        /// </summary>
        public bool CreateMultipleAcces(int pClePointControle, string[] dateCodebarCleArray)
        {
            int arrayLength = dateCodebarCleArray.Length;
            for (int i = 0; i < arrayLength; i += 3)
            {
                // ParseExact with a null provider uses the current culture, and the fourteen-digit
                // pattern must match exactly, so a value of any other shape throws a
                // FormatException.
                DateTime date = DateTime.ParseExact(dateCodebarCleArray[i], "yyyyMMddHHmmss", null);
                CreateAcces(pClePointControle, date, dateCodebarCleArray[i + 1], dateCodebarCleArray[i + 2]);
            }

            return true;
        }

        /// <summary>
        /// Records one scan through ps_CreateAcces. The return value is the constant true; a
        /// failure surfaces as an exception from ExecuteNonQuery instead. pCleNorverex is a string
        /// assigned to an Int parameter, so SqlClient converts it when the command runs and a
        /// non-numeric key makes the call fail.
        /// </summary>
        public bool CreateAcces(int pClePointControl, DateTime p_DateCompostage, string pCodeBar, string pCleNorverex)
        {
            bool enregOK = true;

            SqlCommand sql = new SqlCommand(Requete_CreateAcces);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parCodeBarre = new SqlParameter("@CodeBarre", SqlDbType.NVarChar);
            SqlParameter parDate = new SqlParameter("@Date", SqlDbType.DateTime);
            SqlParameter parCleDigick = new SqlParameter("@CleDigick", SqlDbType.Int);

            parClePointControl.Value = pClePointControl;
            parCodeBarre.Value = pCodeBar;
            parDate.Value = p_DateCompostage;
            parCleDigick.Value = pCleNorverex;

            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parCodeBarre);
            sql.Parameters.Add(parDate);
            sql.Parameters.Add(parCleDigick);
            sql.CommandType = CommandType.StoredProcedure;
            ExecuteNonQuery(sql);

            return enregOK;
        }

        /// <summary>
        /// Same triple layout as CreateMultipleAcces, but the timestamp at index i is not read:
        /// only the barcode at i+1 and the key at i+2 go to DeleteAcces. An incomplete final triple
        /// throws after the complete ones have been deleted.
        /// </summary>
        public bool DeleteMultipleAcces(int pClePointControle, string[] dateCodebarCleArray)
        {
            int arrayLength = dateCodebarCleArray.Length;
            for (int i = 0; i < arrayLength; i += 3)
            {
                DeleteAcces(pClePointControle, dateCodebarCleArray[i + 1], dateCodebarCleArray[i + 2]);
            }
            return true;
        }

        /// <summary>
        /// Deletes through ps_DeleteAcces with the same key conversion as CreateAcces; it returns
        /// true whenever no exception is thrown.
        /// </summary>
        public bool DeleteAcces(int pClePointControl, string pCodeBar, string pCleNorverex)
        {
            bool enregOK = true;

            SqlCommand sql = new SqlCommand(Requete_DeleteAcces);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parCodeBarre = new SqlParameter("@CodeBarre", SqlDbType.NVarChar);
            SqlParameter parCleDigick = new SqlParameter("@CleDigick", SqlDbType.Int);

            parClePointControl.Value = pClePointControl;
            parCodeBarre.Value = pCodeBar;
            parCleDigick.Value = pCleNorverex;

            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parCodeBarre);
            sql.Parameters.Add(parCleDigick);
            sql.CommandType = CommandType.StoredProcedure;
            ExecuteNonQuery(sql);

            return enregOK;
        }

        /// <summary>
        /// Same parameters and return rule as CreateAcces, sent to ps_CreateAccesExterne instead.
        /// </summary>
        public bool CreateAccesExterne(int pClePointControl, DateTime p_DateCompostage, string pCodeBar, string pCleNorverex)
        {
            bool enregOK = true;

            SqlCommand sql = new SqlCommand(Requete_CreateAccesExterne);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parCodeBarre = new SqlParameter("@CodeBarre", SqlDbType.NVarChar);
            SqlParameter parDate = new SqlParameter("@Date", SqlDbType.DateTime);
            SqlParameter parCleDigick = new SqlParameter("@CleDigick", SqlDbType.Int);

            parClePointControl.Value = pClePointControl;
            parCodeBarre.Value = pCodeBar;
            parDate.Value = p_DateCompostage;
            parCleDigick.Value = pCleNorverex;
            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parCodeBarre);
            sql.Parameters.Add(parDate);
            sql.Parameters.Add(parCleDigick);
            sql.CommandType = CommandType.StoredProcedure;
            ExecuteNonQuery(sql);

            return enregOK;
        }



        /// <summary>
        /// Fetches tickets for a control point through the procedure named inline; seven typed
        /// parameters are sent, and the call goes through the private-connection executor with its
        /// 25-second timeout.
        /// </summary>
        public DataTable GetBillets(int pClePointControle, DateTime pMinDate, DateTime pMaxDate, bool pVenteDuJour, bool pRepDuJour, int pCleNorverex, string pListeSeances, DateTime pMinDateOpen)
        {
            SqlCommand sql = new SqlCommand("ps_GetListeBilletsForAcces");
            SqlParameter parClePointControle = new SqlParameter("@ClePointControle", SqlDbType.Int);
            SqlParameter parMinDate = new SqlParameter("@MinDate", SqlDbType.DateTime);
            SqlParameter parMaxDate = new SqlParameter("@MaxDate", SqlDbType.DateTime);
            SqlParameter parVenteDuJour = new SqlParameter("@VenteDuJour", SqlDbType.Bit);
            SqlParameter parRepDuJour = new SqlParameter("@RepDuJour", SqlDbType.Bit);
            SqlParameter parCleNorverex = new SqlParameter("@CleNorverex", SqlDbType.Int);
            SqlParameter parMinDateOpen = new SqlParameter("@MinDateOpen", SqlDbType.DateTime);

            parClePointControle.Value = pClePointControle;
            parMinDate.Value = pMinDate;
            parMaxDate.Value = pMaxDate;
            parVenteDuJour.Value = pVenteDuJour;
            parRepDuJour.Value = pRepDuJour;
            parCleNorverex.Value = pCleNorverex;
            parMinDateOpen.Value = pMinDateOpen;

            sql.Parameters.Add(parClePointControle);
            sql.Parameters.Add(parMinDate);
            sql.Parameters.Add(parMaxDate);
            sql.Parameters.Add(parVenteDuJour);
            sql.Parameters.Add(parRepDuJour);
            sql.Parameters.Add(parCleNorverex);
            sql.Parameters.Add(parMinDateOpen);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }

       
        public DataTable GetBillets(int pClePointControl, string pListeSeances, DateTime pMinDate, DateTime pMaxDate, bool pBilletDuJour)
        {
            SqlCommand sql = new SqlCommand(Requete_GetBillets);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parListeSeances = new SqlParameter("@ListeSeances", SqlDbType.NVarChar);
            SqlParameter parMinDate = new SqlParameter("@MinDate", SqlDbType.DateTime);
            SqlParameter parMaxDate = new SqlParameter("@MaxDate", SqlDbType.DateTime);
            SqlParameter parVenteDuJour = new SqlParameter("@VenteDuJour", SqlDbType.Bit);


            parClePointControl.Value = pClePointControl;
            parMinDate.Value = pMinDate;
            parMaxDate.Value = pMaxDate;
            parListeSeances.Value = pListeSeances;
            parVenteDuJour.Value = pBilletDuJour;

            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parListeSeances);
            sql.Parameters.Add(parMinDate);
            sql.Parameters.Add(parMaxDate);
            sql.Parameters.Add(parVenteDuJour);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }


        /// <summary>
        /// Returns the session ids that the procedure reports for a control point, read as strings
        /// from the column Oid; a DBNull value becomes an empty string through Convert.ToString.
        /// The list is empty when the procedure returns no rows. Parameters are added in a
        /// different order from their assignments above, but the procedure matches them by name.
        /// </summary>
        public List<string> GetListeSeanceOids(int pClePointControl, int pCleDigitck, bool pBilletDuJour, bool pRepDuJour)
        {
            DataTable dt = new DataTable();
            List<string> ar = new List<string>();

            SqlCommand sql = new SqlCommand(Requete_GetListeSeanceId);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            SqlParameter parCleNorverex = new SqlParameter("@CleNorverex", SqlDbType.Int);
            SqlParameter parVenteDuJour = new SqlParameter("@VenteDuJour", SqlDbType.Bit);
            SqlParameter parRepDuJour = new SqlParameter("@RepDuJour", SqlDbType.Bit);

            parClePointControl.Value = pClePointControl;
            parCleNorverex.Value = pCleDigitck;
            parRepDuJour.Value = pRepDuJour;
            parVenteDuJour.Value = pBilletDuJour;

            sql.Parameters.Add(parClePointControl);
            sql.Parameters.Add(parCleNorverex);
            sql.Parameters.Add(parVenteDuJour);
            sql.Parameters.Add(parRepDuJour);


            sql.CommandType = CommandType.StoredProcedure;
            dt = ExecuteCommandeTimedOut(sql);

            // ExecuteCommandeTimedOut returns a table or throws for a non-null command, so dt.Rows
            // can be iterated without a null check.
            foreach (DataRow dr in dt.Rows)
            {
                ar.Add(Convert.ToString(dr["Oid"]));
            }
            return ar;

        }

        public DataTable GetIdRepIdCaisse(string pListeOidRep)
        {
            SqlCommand sql = new SqlCommand(Requete_GetIdRepIdCaisseAcces);
            SqlParameter parListeOidRep = new SqlParameter("@ListeSeances", SqlDbType.NVarChar);
            parListeOidRep.Value = pListeOidRep;

            sql.Parameters.Add(parListeOidRep);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }


        /// <summary>
        /// Returns the procedure's session information for one control point through the 25-second
        /// executor.
        /// </summary>
        public DataTable GetSeances(int pClePointControl)
        {
            SqlCommand sql = new SqlCommand(Requete_GetSeances);
            SqlParameter parClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);
            parClePointControl.Value = pClePointControl;

            sql.Parameters.Add(parClePointControl);
            sql.CommandType = CommandType.StoredProcedure;
            return ExecuteCommandeTimedOut(sql);
        }


        /// <summary>
        /// Looks up a barcode and returns the first row of the result, or null when no row comes
        /// back; the row stays attached to its DataTable, so its columns can be read by name.
        /// </summary>
        public DataRow GetBilletOnline(string pCodeBarre)
        {
            DataTable dt = new DataTable();
            DataRow dr = null;

            SqlCommand sql = new SqlCommand(Requete_GetBilletOnline);
            SqlParameter parCodeBarre = new SqlParameter("@CodeBarre", SqlDbType.NVarChar);
            parCodeBarre.Value = pCodeBarre;
            sql.Parameters.Add(parCodeBarre);
               sql.CommandType = CommandType.StoredProcedure;
            dt = ExecuteCommandeTimedOut(sql);

            if (dt.Rows.Count > 0)
                dr = dt.Rows[0];

            return dr;
        }

        /// <summary>
        /// Same as GetBilletOnline with the control point key added; null again means the procedure
        /// returned no row.
        /// </summary>
        public DataRow GetBilletOnlineExterne(int pClePointControl, string pCodeBarre)
        {
            DataTable dt = new DataTable();
            DataRow dr = null;

            SqlCommand sql = new SqlCommand(Requete_GetBilletOnlineExterne);
            SqlParameter parCodeBarre = new SqlParameter("@CodeBarre", SqlDbType.NVarChar);
            SqlParameter parClePointControle = new SqlParameter("@ClePointControl", SqlDbType.Int);
            parCodeBarre.Value = pCodeBarre;
            parClePointControle.Value = pClePointControl;
            sql.Parameters.Add(parCodeBarre);
            sql.Parameters.Add(parClePointControle);
            sql.CommandType = CommandType.StoredProcedure;

            dt = ExecuteCommandeTimedOut(sql);

            if (dt.Rows.Count > 0)
                dr = dt.Rows[0];

            return dr;
        }

        public int GetClePointControl(string pIp, string pId)
        {
            SqlCommand sql = new SqlCommand(Requete_UpdatePointControlCypher);
            SqlParameter parIp = new SqlParameter("@Ip", SqlDbType.NVarChar);
            SqlParameter parId = new SqlParameter("@Id", SqlDbType.NVarChar);
            SqlParameter outClePointControl = new SqlParameter("@ClePointControl", SqlDbType.Int);

            parIp.Value = pIp;
            parId.Value = pId;
            outClePointControl.Direction = ParameterDirection.Output;

            sql.Parameters.Add(parIp);
            sql.Parameters.Add(parId);
            sql.Parameters.Add(outClePointControl);
            sql.CommandType = CommandType.StoredProcedure;

            ExecuteNonQuery(sql);

            

            if (outClePointControl.Value is DBNull)
                throw new ConfigurationErrorsException("IP INCONNUE");

            // The unboxing cast requires the output to be an int; any other type throws an
            // InvalidCastException here.
            return (int)outClePointControl.Value;
        }

        /// <summary>
        /// Reads the database server's current time with SELECT GetDate(). Only the cast sits
        /// inside the try: an exception from ExecuteScalar propagates, while a null or non-DateTime
        /// result falls back to this machine's local DateTime.Now, so a caller can get a local time
        /// without being told.
        /// </summary>
        public DateTime GetServerDate()
        {
            SqlCommand cmd = new SqlCommand("Select GetDate()");
            object outParam = ExecuteScalar(cmd);

            try
            {
                return (DateTime)outParam;
            }
            catch (Exception)
            {
                return DateTime.Now;
            }

        }

        /// <summary>
        /// The empty body means calls through the interface have no effect on this provider.
        /// </summary>
        public void ReconstruireIndexes()
        {
            // Fonction inutile pour SQLServer
        }

        public void MaintenanceTable(bool pTruncate, bool pReprise, bool pPurge)
        {
            SqlCommand sql = new SqlCommand(Requete_MaintenanceNombreAccesBillets);
            SqlParameter parReprise = new SqlParameter("@Truncate", SqlDbType.Bit);
            SqlParameter parNombreAccesMax = new SqlParameter("@Reprise", SqlDbType.Bit);
            SqlParameter parPurge = new SqlParameter("@Purge", SqlDbType.Bit);

            parReprise.Value = pTruncate;
            parNombreAccesMax.Value = pReprise;
            parPurge.Value = pPurge;


            sql.Parameters.Add(parReprise);
            sql.Parameters.Add(parNombreAccesMax);
            sql.Parameters.Add(parPurge);
            sql.CommandType = CommandType.StoredProcedure;
            //augmentation du temps d'attente à 5min car cette opération se fait à la fin de la synchronisation et ne pas encore terminé
            sql.CommandTimeout = 300;

            ExecuteNonQuery(sql);        
        }

        /// <summary>
        /// Empty body: nothing is cleaned by this provider.
        /// </summary>
        public void CleanReservationsTransmises()
        {
        }

        public void getListePaysCiviliteNorverex()
        {//code désaffecté
        }

        /// <summary>
        /// From here up to MajSalle, every member returns a fixed value or the local current time
        /// without any database call: empty tables, empty strings, 0, false or true as written in
        /// each body, with out parameters set to fixed defaults. Callers using this provider get
        /// those values regardless of their arguments.
        /// </summary>
        public DataTable GetInfosManifestations(string oidManifestation)
        {
            return  new DataTable();
        }
        public DataTable GetInfosEspace(string oidSeance)
        {
            return new DataTable();
        }
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternes(string oidSeance,string contingent, int statutPlace)
        {
            return new DataTable();
        }
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlaceAbo(string oidSeance, string contingent, int statutRepresentation, int statutPlace, List<string> ListChoixSerie)
        {
            return new DataTable();
        }

        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesAbo(string oidSeance, string contingent, int statutPlace, List<string> ListChoixSerie)
        {
            return new DataTable();
        }

        public DataTable GetTarifsForNorverexTransmitAbo(string oidSeance, string cleContingent, bool isNumerote, List<string> ListChoixSerie, List<string> listOidCatTarif)
        {
            return new DataTable();
        }
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, string contingent, int statutRepresentation, int statutPlace)
        {
            return new DataTable();
        }

        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, int statutRepresentation, int statutPlace)
        {
            return new DataTable();
        }
        /// <summary>
        /// Both overloads return false for any session and contingent or list of contingents.
        /// </summary>
        public bool IsSeanceNumeroteMixte(string oidSeance, string contingent)
        {
           return false;
        }
        public bool IsSeanceNumeroteMixte(string oidSeance, List<string> listContingent)
        {
            return false;
        }
        public DataTable GetTarifsForNorverexTransmit(string oidSeance, string cleContingent, bool isNumerote)
        {
            return new DataTable();
        }
        public string GetLibelleContingent(string cleContingent)
        {
            return string.Empty;
        }
        public string GetLibelleFiliereVente(string cleFiliereVente)
        {
            return string.Empty;
        }
        public string GetModeReglement(int cleModeReglement, bool isVEL)
        {
           return string.Empty;
        }
        /// <summary>
        /// Returns false with both out labels set to empty strings, so a caller that tests the
        /// result takes its failure path.
        /// </summary>
        public bool GetLibelleContingentSerie(string cleContingent, string cleSerie, out string libelleCtg, out string libelleSerie)
        {
            libelleCtg = string.Empty;
            libelleSerie = string.Empty;
            return false;
        }
        public DataTable GetListPlaceRepresentation(string oidSeance, string oidContingent, string oidSerie, string zone)
        {
            return new DataTable();
        }
        public DataTable GetPlaceRepresentation(string oidSeance, string oidContingent, string oidSerie, string idPlace)
        {
            return new DataTable();
        }
        public DataTable GetListLigneReservationTransmis(string cleReservationTransmise)
        {
            return new DataTable();
        }
        public string CreateCommande(string cleClient, string nomCommande, string cleUtilisateur, DateTime dateTransaction)
        {
            return string.Empty;
        }
        /// <summary>
        /// The out values are fixed: cleModeRetrait is the string 0, the label is empty and isEdite
        /// is false, whatever cleModeRetraitNorverex holds.
        /// </summary>
        public void GetModeRetrait(int cleModeRetraitNorverex, out string cleModeRetrait, out string libelleModeRetrait, out bool isEdite)
        {
            cleModeRetrait = "0";
            libelleModeRetrait = string.Empty;
            isEdite = false;
        }
        public void GetLibelleModeRetraitDigi(int cleModeRetraitNorverex, out string libelleModeRetrait)
        {
            libelleModeRetrait = string.Empty;
        }
        public bool ReseravationExist(string sNumTransaction, string sRepresentation)
        {
            return false;
        }
        public DataTable GetLigneReservationAAnnuler(string sNumTransaction, string sRepresentation, string sBarCode)
        {
            return new DataTable();
        }
        public string GetCommande(string sNumTransaction)
        {
            return string.Empty;
        }
        public string CreateReservation(string adresse,long lCleCommande, long lCleRepresentation, long lCleUtilisateur, long lCleClient, string codepostal, string email, string nom, string pays, string telmob, string ville, string cleModeRetrait, long cleFiliereVente, string numTransaction, string libelleModeRetrait, string commentairePlace, DateTime Datereservation, DateTime HeureReservation)
        {
            return string.Empty;
        }
        public string CreateLigneReservation(long cleCatTarif, long clePlaceRepresentation, long cleReservation, long cleUtilisateur, double prix, double droitdeGarde, DateTime date, DateTime heure)
        {
            return string.Empty;
        }
        public int GetQuantiteResa(string sCleReservation)
        {
            return 0;
        }
        /// <summary>
        /// dtFrais is a new empty table rather than null, so a caller can read its Rows even though
        /// the method returns false.
        /// </summary>
        public bool GetRemboursementFrais(string sCleCommande, out DataTable dtFrais)
        {
            dtFrais = new DataTable();
            return false;
        }
        public DataTable GetSeancesPourRecuperationVente(List<string> seanceOids, DateTime dateReference)
        {
            return new DataTable();
        }
        public bool UpdateDateDernierRapatriement(string oidSeance, DateTime now)
        {
            return false;
        }
        public bool UpdateStatutSeance(string oidSeance, int numStatut)
        {
            return false;
        }
        public bool UpdateStatutLigneCommande(string sCleLigneCommande, int numStatut)
        {
            return false;
        }
        public long GetFirstCategorieTarifaire()
        {
            return 0;
        }
        public bool MajPlaceRepresentation(long cleRepresentation, string clePlaceRepresentation)
        {
            return false;
        }
        public bool MajStatutPlaceRepresentation(string clePlaceRepresentation, int numStatut, bool bSetHorsContingent)
        {
            return false;
        }
        public DataTable FindPersonneFromEmailNomPrenomWeb(string mail, string nom, string prenom, string tel, string telPortable)
        {
            return new DataTable();
        }
        public DataTable FindPersonneFromNomWeb(string nom)
        {
            return new DataTable();
        }
        public string GetCiviliteFromLibelle(string libelle)
        {
            return string.Empty;
        }
        public string CreationFicheClient(string nom, string prenom, string teldom, string telbureau, string portable, string adresse, string ligne1, string ligne2, string ligne3, string ligne4, string codepostal, string ville, string fax, string email, long cleUtilisateur, string commentaire, bool ecrirePerso, bool emailing, DateTime dateBirth, string cleTypeContact, string cleCiv, string clePays)
        {
            return string.Empty;
        }
        public string CreationClientWeb(string cleClient, string nom, string prenom, string teldom, string telbureau, string portable, string adresse, string ligne1, string ligne2, string ligne3, string codepostal,  string ville, string fax, string email, DateTime dateBirth, string cleTypeContact, string cleCiv, string clePays)
        {
            return string.Empty;
        }
        public bool MajClientReservation(long lCleReservation, long lCleClient)
        {
            return false;
        }
        public bool MajClientReservation(long lCleReservation, long lCleClient, bool isCleClient)
        {
            return false;
        }
        public DataTable GetReservationTransmise(string sCleRepresentation, string sCleContingent, string sSerie)
        {
            return new DataTable();
        }
        public DataTable GetReservationTransmise(string sCleRepresentation, string sNomReservation)
        {
            return new DataTable();
        }
        public bool MajInfosReservation(long cleReservation, int quantite, string numStatut)
        {
            return false;
        }
        public DataTable GetInfosTarif(string cleTarif)
        {
            return new DataTable();
        }
        public DataTable GetInfosTarifFromRepCatTarifSerie(string cleRep, string cleCatTarif, string cleSerie)
        {
            return new DataTable();
        }
        public string CreateMouvementLigne(string sCleLigneReservation, string sCleMvtCaisse, string sCleUtilisateur, int typeMvt, DateTime date, DateTime heure, int poste)
        {
            return string.Empty;
        }
        /// <summary>
        /// All three out values are zero or empty, and no cash movement is written.
        /// </summary>
        public void MouvementCaisseSurResa(string sCleModeReglement, string sCleReservation, string sCleUtilisateur, DateTime date, DateTime heure, string sCleClient, bool utiliseCompteClient, out double montant, out string sCleMvtCaisse, out string sCleEncaissement)
        {
            montant = 0;
            sCleMvtCaisse = string.Empty;
            sCleEncaissement = string.Empty;
        }
        /// <summary>
        /// Returns false while still setting the out statuses to the strings 1 and 2, so callers
        /// that read them regardless of the result get those fixed codes.
        /// </summary>
        public bool ModificationStatutLigne(string sCleLigneReservation, out string sStatutLigneResa, out string sStatutPlaceRep)
        {
            sStatutLigneResa = "1";
            sStatutPlaceRep = "2";
            return false;
        }
        public bool MAJChampCalcule(string sCleReservation, string sFiliereVente, string sCleCommande)
        {
            return false;
        }
        public bool MAJCommandeForAbo(string sCleAbonne, string sCleCommande)
        {
            return false;
        }
        public bool MajLigneReservation(string sCleLigneReservation, string sCleReservation, int statut, double prix, double dg, string sCleCategorieTarifaire)
        {
            return false;
        }
        public DataTable GetPlacesTransmisesNorverex(string sCleRepresentation, string sCleContingent, int StatutTransmis)
        {
            return new DataTable();
        }
        public DataTable GetPlacesTransmisesNorverexByCtgSerie(string sCleRepresentation, string sCleContingent, string sCleSerie, int StatutTransmis)
        {
            return new DataTable();
        }        
        public int GetJaugeQuantite(string cleRepresentation, string cleContingent)
        {
            return 0;
        }
        public int GetJaugeQuantiteByCtgSerie(string cleRepresentation, string cleContingent, string cleSerie)
        {
            return 0;
        }
        public bool DeleteReservation(string cle)
        {
            return false;
        }
        public bool DeleteLigneReservation(string cle)
        {
            return false;
        }
        public DataTable GetListeEtagesFromSeance(string cleSeance)
        {
            return new DataTable();
        }
        public bool GetIsNumerote(string sCleSalle)
        {
            return false;
        }
        public string InsertBilletEdite(string sCleLigneReservation, string sCleUtilisateur, string sCleClientTiers, string sNumBilletExt, DateTime dateTransaction)
        {
            return string.Empty;
        }
        public string InsertNombreAccesBillet(string sCleLigneReservation, string sCleClientTiers, DateTime dateTransaction)
        {
            return string.Empty;
        }
        public bool MajClient(string sCleClient, string sAdresse, string sCodePostal, string sVille, string sLigne2, DateTime DateNaissance, string sFax, string sPortable, string sTelDom)
        {
            return false;
        }
        public DataTable GetSpectacleTransmis()
        {
            return new DataTable();
        }
        public string MouvementCompteClient(string sTypeMvt, string sCleModeReglement, string sCleReservation, string sCleAbo, string sCleAdhesion, string sCleLigneCommande, string sCleUtilisateur, string sCleClient, double sMttE, string sLibelle, string sCleEncaissement, DateTime date, DateTime heure)
        {
            return string.Empty;
        }
        public string HistoriqueCompteClient(string sTypeMvt, string sCleModeReglement, string sCleMvtCpteClient, string sCleMvtCpteClientDebit, string sCleUtilisateur, double sMttE, DateTime date, DateTime heure)
        {
            return string.Empty;
        }
        /// <summary>
        /// Receives twelve lists of keys and does nothing with them; nothing is undone on this
        /// provider.
        /// </summary>
        public void RollBack(List<string> listLigneResa,
                             List<string> alListeResa,
                             List<string> alBilletEdite,
                             List<string> alNombreAccesBillet,
                             List<string> alMvtCaisse,
                             List<string> alCpteClient,
                             List<string> alMvmtLigne,
                             List<string> alCommande,
                             List<string> alLigneCommande,
                             List<string> alAbonnement,
                             List<string> alVentilation,
                             List<string> alAssocTicketReservations)
        {
        }

        public DataTable GetAllProduitAssocies(string sCleModeRetrait)
        {
            return new DataTable();
        }
        public string CreateLigneCommandeFrais(string sCleCommande, string sCleProduit, string sCleCatTarif, string cleUtilisateur, string sRepresentation, double montant, string sCleModeRetrait, double taux, DateTime dateTransaction)
        {
            return string.Empty;
        }
        public double GetMontantProduits(string sCleProduit, string sCleCatTarif)
        {
            return 0;
        }
        public double GetMontantTVA(string sCleProduit)
        {
            return 0;
        }
        /// <summary>
        /// Both out keys are the string 0 here, not an empty string as in MouvementCaisseSurResa.
        /// </summary>
        public void MouvementCaisse(string sCleModeReglement, string sCleReservation, string sCleUtilisateur, DateTime date, DateTime heure, double montant, double dg, string sCleLigneCommande, string sEmetteur, bool utiliseCompteClient, string sTypeMvtCaisse, out string sCleMvtCaisse, out string sCleEncaissement)
        {
            sCleMvtCaisse = "0";
            sCleEncaissement = "0";
        }
        public bool UpdateCompteClient(string cleCompteClient, string sClientUtilise)
        {
            return false;
        }
        public bool UpdateCompteClient(string cleCompteClient, double solde)
        {
            return false;
        }
        public bool UpdateOperationNorverex(int typeOperation, string cleRepresentation)
        {
            return false;
        }
        /// <summary>
        /// Returns the local current time for any syncType, so the last sync appears to have
        /// happened at the moment of the call.
        /// </summary>
        public DateTime GetLastSyncDate(SyncType syncType)
        {
            return DateTime.Now;
        }
        /// <summary>
        /// Reports success without storing syncDate, which keeps GetLastSyncDate returning the
        /// current time.
        /// </summary>
        public bool UpdateSyncDate(SyncType SyncType, DateTime syncDate)
        {
            return true;
        }

        public DataTable GetInfosFormuleAbo(string oidFormuleAbo)
        {
            return new DataTable();
        }

        public DataTable GetLignesFormuleAbo(string oidFormuleAbo)
        {
            return new DataTable();
        }
        public DataTable GetInfosChoixSpectacle(string sOidLigneFormuleAbo)
        {
            return new DataTable();
        }
        public DataTable GetInfosChoixRepresentation(string sOidLigneFormuleAbo)
        {
            return new DataTable();
        }
        public DataTable GetInfosChoixSerie(string sOidLigneFormuleAbo)
        {
            return new DataTable();
        }
        public DataTable GetTarifsForLigneAbonnementTransmit(string sOidLigneFormuleAbo, List<string> listOidCatTarif, List<string> ListChoixSerie)
        {
            return new DataTable();
        }
        public DataTable GetTarifsForAbonnementTransmit(string sOidFormuleAbo, List<string> listOidCatTarif, List<string> ListOidLigneFormuleAbo, List<string> listSeries)
        {
            return new DataTable();
        }
        public DataTable GetInfosAllotmentForDate(string sOidRepresentation)
        {
            return new DataTable();
        }
        public DataTable GetInfosAllotmentForEvent(string sOidSpectacle)
        {
            return new DataTable();
        }
        public DataTable GetTRepForSpec(string sOidLigneFormuleAbo, string OidSpectacle)
        {
            return new DataTable();
        }
        public DataTable GetTarifsForSeanceTransmit(string sOidLigneFormuleAbo, string oidSeance, List<string> listOidCatTarif, List<string> ListChoixSerie)
        {
            return new DataTable();
        }

        public DataTable GetTPriceCategoryForAbonnement(string sOidFormuleAbo)
        {
            return new DataTable();
        }

        public DataTable GetSeriesForAbonnement(List<string> listOidFormuleLigneAbo)
        {
            return new DataTable();
        }
        /// <summary>
        /// Returns an empty key without creating anything, whatever the twelve arguments hold.
        /// </summary>
        public string CreateAbonnement(string sLibelleAbo,
                                            string sCleFormuleAbo,
                                            string sCleCatTarif,
                                            double dMontantEuro,
                                            string sNbreAbo,
                                            string sNomPrenomAbo,
                                            string SModeRetrait,
                                            string sFilliereVente,
                                            string sStatutAbo,
                                            string sClientAbo,
                                            DateTime dateTransaction,
                                            string sCleCommandeForAbo)
        {
            return string.Empty;
        }
        public string CreateEncaissement()
        {
            return string.Empty;
        }
        public void CreateMouvementCaisseSurAbo(string sCleAbo
                                                       , string cleUtilisateur
                                                       , string sCleModeReglement
                                                       , bool bUtiliseCompteClient
                                                       , DateTime date
                                                       , out double montant
                                                       , out string sCleMvtCaisseAbo
                                                       , out string sCleEncaissementAbo)
        {
            montant = 0;
            sCleMvtCaisseAbo = string.Empty;
            sCleEncaissementAbo = string.Empty;
        }
        public string CreateEncCaisseAbo()
        {
            return string.Empty;
        }
        public string CreateLigneAbonnement(string sCleLigneFormuleAbo
                                                        , string sCleAbonnement
                                                        , string sCleRepresentation
                                                        , string sCleSerie
                                                        , string sSatatutLigne
                                                        , string sNumeroLigne
                                                        , double dMontant
                                                        , double dDroitgarde
                                                        , string sCleCategorieTarifaire
                                                        , string sCleLigneReservation)
        {
            return string.Empty;
        }
        /// <summary>
        /// Both subscription updates return true without writing anything, unlike many boolean
        /// members above that return false.
        /// </summary>
        public bool MajLigneReservationPlaceAbo(string sCleLigneReservation
                                                         , string sCleLigneAbonnement)
        {
            return true;
        }
        public bool MajReservationPlaceAbo(string sCleReservation
                                                         , string sCleLigneAbonnement)
        {
            return true;
        }
        public string GetResaForLigneResa(string ligneResa)
        {
            return string.Empty;
        }
        public string GetLigneResaFromLigneAbo(string LigneAbonne)
        {
            return string.Empty;
        }
        public string GetMvtCaisseForLigneAbo(string LigneAbonne)
        {
            return string.Empty;
        }
        public string CreateLigneVentilation(string sCleRepresentation,
                                                 string sCleAbonnement,
                                                 double montant,
                                                 double dDroitgarde,
                                                 DateTime Date,
                                                 string cleUtilisateur,
                                                 string sCleLigneAbonnement,
                                                 string sCleModeReglement,
                                                 bool utiliseCompteClient)
        {
            return string.Empty;
        }
        public bool GetStatutLigneResa(string ligneResa)
        {
            return false;
        }
        public int GetNbreRepTransmiseForAbo(string sCleFormuleAbo)
        {
            return 0;
        }
        public int GetNbreRepForAbo(string sCleFormuleAbo)
        {
            return 0;
        }
        public DataTable GetRepNonTransmisesForAbo(string cleFormuleAbo, string cleContingent)
        {
            return new DataTable();
        }
        public int GetNbreLigneForAllAbo(List<string> lstCleAbo)
        {
            return 0;
        }
        public bool UpdateStatutFormuleAbo(string sOidFormuleAbo, int numStatut)
        {
            return true;
        }
        public DataTable GetAllFormuilesAboTransmises()
        {
            return new DataTable();
        }
        public DataTable GetResaForTicketRapatrie(string sCleRepresentation, string numero ,string cleEtage, string sNumTransac)
        {
            return new DataTable();
        }
        public string isAbonnemntRapatrie(List<string> lstLigneResa)
        {
            return string.Empty;
        }
        public DataTable GetResaFormBilletEdite(string sBareCode)
        {
            return new DataTable();
        }
        public DataTable GetResaFormTicket(string sNumTransac, string sCleRepresentation)
        {
            return new DataTable();
        }
        public DataTable GetInfosLigneResaFromResa(string sCleResa)
        {
            return new DataTable();
        }
        public void RollBackAbonnement(string sCleAbo)
        {
        }
        public string GetResaFromTicket(string sTicketBareCode)
        {
            return string.Empty;
        }
        public string CreateAssocTicketReservations(string sTicketBareCode, string sCleResa, string sDateAchat, string sNumTransaction)
        {
            return string.Empty;
        }
        public string GetTauxConversionFromCleModeRegl(string sCleModeReglement)
        {
            return string.Empty;
        }
        public string GetCommandeForTransac(string sNumTransaction)
        {
            return string.Empty;
        }
        public string GetCatTarifForAbo(string sCleAbonnement)
        {
            return string.Empty;
        }
        public bool MajMontantAbo(string sCleAbonnement, double droitGardeAbo)
        {
            return true;
        }
        /// <summary>
        /// Reports true without changing any access flag.
        /// </summary>
        public bool MajAccesMultiple(bool actif, int cleAccesMultiple)
        {
            return true;
        }
        /// <summary>
        /// Log and journal creation both return empty keys, so nothing is recorded by this
        /// provider.
        /// </summary>
        public string CreateLog(int type, int cleUtilisateur, string message)
        {
            return string.Empty;
        }
        public string CreateJournal(int statutJournal, string titre, int cleLog, string referenceUnicite)
        {
            return string.Empty;
        }
        public string GetLastReferenceUniciteJournal(int statutJournal)
        {
            return string.Empty;
        }
        public string GetAccesMultipleEnCours()
        {
            return string.Empty;
        }
        public DataTable GetMouvementCompteClientNonSoldes(string sCleReservation)
        {
            return new DataTable();
        }
        public double GetSoldeMouvementCompteClient(string sCleMouvementCompteClient)
        {
            return 0;
        }
        /// <summary>
        /// Reports success for the date update without writing it.
        /// </summary>
        public bool UpdateDatesMiseEnVenteRepresentation(string sCleRepresentation, DateTime dateDebut, DateTime dateFin)
        {
            return true;
        }

        public bool MajSalle(string sCleSalle, string sAdresse, string sCodePostal, string sVille)
        {
            return true;
        }

        public DataTable GetSeancesForNorverexTransmit(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder sqlBuilder = new System.Text.StringBuilder();

            sqlBuilder.AppendLine("declare @date datetime");
            sqlBuilder.AppendLine("declare @debut datetime");
            sqlBuilder.AppendLine("declare @fin datetime");
            // The three SET statements are appended without line breaks; T-SQL accepts consecutive
            // statements on one line, so the batch still parses. @date is the local time of the
            // machine running this code, not the server's.
            sqlBuilder.Append("set @date = '" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            sqlBuilder.Append("set @debut = '" + debut.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            sqlBuilder.Append("set @fin = '" + fin.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            sqlBuilder.AppendLine();
            sqlBuilder.AppendLine();

            sqlBuilder.Append("declare @seance table");
            sqlBuilder.Append("(");
            sqlBuilder.Append("    oid uniqueidentifier,");
            sqlBuilder.Append("    libelle varchar(128),");
            sqlBuilder.Append("    debut datetime,");
            sqlBuilder.Append("    fin datetime,");
            sqlBuilder.Append("    ArticleBilletterie uniqueidentifier");
            sqlBuilder.Append(")");
            sqlBuilder.AppendLine();
            // Eligible sessions are those not deleted, not archived and with a Statut other than 1
            // and 2; the optional date clause appended next narrows them further.
            sqlBuilder.AppendLine("insert into @seance select oid, libelle, debut, fin, ArticleBilletterie from v_seance where Supprime = 0 and Archive = 0 and Statut not in (1, 2) ");

            // Three date modes: with neither past dates nor an interval, only sessions ending at
            // or after @date are kept; with an interval, sessions starting between @debut and @fin
            // inclusive, plus SeanceLibre rows still running; with past dates and no interval, no
            // date clause is added.
            if (!bDatesPassees && !bIntervalleEnabled)
            {
                sqlBuilder.AppendLine(" and ((fin  >= @date) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }
            else if (bIntervalleEnabled)
            {
                sqlBuilder.AppendLine(" and ((debut between @debut and @fin) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }

            sqlBuilder.AppendLine("declare @dispos table");
            sqlBuilder.Append("(");
            sqlBuilder.Append("dispos int,");
            sqlBuilder.Append("article uniqueidentifier,");
            sqlBuilder.Append("serie uniqueidentifier,");
            sqlBuilder.Append("contingent uniqueidentifier,");
            sqlBuilder.Append("LibelleSerie varchar(128)");
            sqlBuilder.Append(")");
            sqlBuilder.AppendLine();

            sqlBuilder.AppendLine("insert into @dispos");
            sqlBuilder.AppendLine("    select\tSUM([sr].Dispos) [dispos], ");
            sqlBuilder.Append("                [sr].Article, ");
            sqlBuilder.Append("                [sr].Serie, ");
            sqlBuilder.Append(" \t\t\t\t[sr].Contingent, ");
            sqlBuilder.Append(" \t\t\t\t[sr].Libelle [LibelleSerie]");
            sqlBuilder.AppendLine("    from (");
            // For each stock or gauge row, free seats are its Quantite minus the number of blocks
            // with Statut 1 and Type 1 attached to it; the outer query then sums these per
            // session, series and contingent. A gauge of 100 with 3 such blocks plus a stock row
            // of 1 with none gives 97 + 1 = 98 for that group.
            sqlBuilder.AppendLine("        select [ps].Quantite - count([bl].Cle) [Dispos],[ps].Article,[ps].Serie,[ps].Contingent,[Serie].Libelle");
            sqlBuilder.AppendLine(" \t\tfrom (");
            sqlBuilder.AppendLine(" \t\t    select\tPlaceStock.OID [OID],");
            sqlBuilder.Append(" \t\t\t\t        PlaceStock.Article [Article], ");
            sqlBuilder.Append(" \t\t\t\t\t\tPlaceStock.Contingent [Contingent],");
            sqlBuilder.Append(" \t\t\t\t\t\tPlaceStock.Serie [Serie],");
            sqlBuilder.Append(" \t\t\t\t\t\tPlaceStock.Quantite [Quantite]");
            sqlBuilder.AppendLine("            from PlaceStock [PlaceStock]");
            sqlBuilder.AppendLine(" \t\t\tinner join @seance seance on seance.oid = PlaceStock.Article");
            sqlBuilder.AppendLine(" \t\t\tunion all");
            sqlBuilder.AppendLine(" \t\t\tselect\tJauge.OID [OID],");
            sqlBuilder.Append(" \t\t\t\t        Jauge.Article [Article], ");
            sqlBuilder.Append(" \t\t\t\t\t\tJauge.Contingent [Contingent],");
            sqlBuilder.Append(" \t\t\t\t\t\tJauge.Serie [Serie],");
            sqlBuilder.Append(" \t\t\t\t\t\tJauge.Quantite [Quantite]");
            sqlBuilder.AppendLine("            from Jauge [Jauge]");
            sqlBuilder.AppendLine(" \t\t\tinner join @seance seance on seance.oid = Jauge.Article");
            sqlBuilder.AppendLine("        ) [ps]");
            sqlBuilder.AppendLine(" \t\tleft outer join  Blocage [bl] ");
            sqlBuilder.Append(" \t\t\t            on [bl].ProduitStock = [ps].OID ");
            sqlBuilder.Append(" \t\t\t\t\t\tand [bl].Statut = 1 ");
            sqlBuilder.Append(" \t\t\t\t\t\tand [bl].Type = 1");
            sqlBuilder.AppendLine("        left outer join  Serie ");
            sqlBuilder.Append(" \t\t\t            on [Serie].OID = [ps].Serie");
            sqlBuilder.AppendLine("        group by [ps].OID, [ps].Quantite, [ps].Article, [ps].Serie, [ps].Contingent, [Serie].Libelle ");
            sqlBuilder.AppendLine("    ) as sr");
            sqlBuilder.AppendLine(" \tgroup by [sr].Article, [sr].Serie, [sr].Contingent, [sr].Libelle ");
            sqlBuilder.AppendLine();
            
            sqlBuilder.AppendLine("declare @transmis table");
            sqlBuilder.Append("(");
            sqlBuilder.Append("Seance uniqueidentifier,");
            sqlBuilder.Append("Contingent uniqueidentifier,");
            sqlBuilder.Append("NbTransmis int");
            sqlBuilder.Append(")");
            sqlBuilder.AppendLine();

            sqlBuilder.AppendLine("insert into @transmis");
            sqlBuilder.AppendLine("    select\t[PlaceVente].Seance,");
            sqlBuilder.Append("                [PlaceVente].Contingent,");
            sqlBuilder.Append("                COUNT([PlaceVente].OID) [nbTransmis]");
            sqlBuilder.AppendLine("    from PlaceVente [PlaceVente]");
            sqlBuilder.AppendLine("    inner join @seance seance on seance.oid = [PlaceVente].Article");
            // Only PlaceVente rows with Statut 128 are counted into @transmis; every query in this
            // class that computes nbTransmis uses the same value.
            sqlBuilder.AppendLine("    where [PlaceVente].Statut = 128");
            sqlBuilder.AppendLine("    group by [PlaceVente].Seance, [PlaceVente].Contingent ");
            sqlBuilder.AppendLine();

            sqlBuilder.AppendLine("select\t[Seance].OID, ");
            sqlBuilder.Append("\t        [Seance].ArticleBilletterie [Manifestation],");
            sqlBuilder.Append("\t        [Seance].Libelle, [Seance].Debut, [Seance].Fin,");
            sqlBuilder.Append("\t        COALESCE([b].nbTransmis, 0) [Quantite],");
            sqlBuilder.Append("\t        COALESCE([dispos].dispos, 0) [Dispos],");
            sqlBuilder.Append("\t        [FiliereVente].Libelle [FiliereVente],");
            sqlBuilder.Append("\t        COALESCE([dispos].LibelleSerie, '') [LibelleSerie],");
            sqlBuilder.AppendLine("\t        [FiliereVente].Type [FiliereVenteType] ");

            sqlBuilder.AppendLine("from @seance seance");

            sqlBuilder.Append("inner join GrilleVente_Article");
            sqlBuilder.AppendLine("                on [GrilleVente_Article].Article = [Seance].OID ");

            sqlBuilder.Append("inner join GrilleVente");
            sqlBuilder.AppendLine("                on [GrilleVente].OID = [GrilleVente_Article].GrilleVente ");

            sqlBuilder.Append("inner join Tarif");
            sqlBuilder.AppendLine("                on [Tarif].GrilleTarifaire = [GrilleVente].OID");

            sqlBuilder.Append("inner join CategorieTarifaire [Categorie]");
            sqlBuilder.Append("                on [Categorie].OID = [Tarif].CategorieTarifaire ");
            // A price category of Type 5 to 11, neither archived nor deleted, is required, so a
            // session whose grids hold only other category types is not listed.
            sqlBuilder.Append("                and [Categorie].Type in (5, 6, 7, 8, 9, 10, 11 ) ");
            sqlBuilder.Append("                and [Categorie].Archive = 0 ");
            sqlBuilder.AppendLine("                and [Categorie].Supprime = 0");

            sqlBuilder.Append("inner join ParametresVenteBilletterie [ParametresVente]");
            sqlBuilder.AppendLine("                on [ParametresVente].Article = [Seance].ArticleBilletterie");

            sqlBuilder.Append("inner join FiliereVente\t\t");
            sqlBuilder.AppendLine("                on [ParametresVente].FiliereVente = [FiliereVente].OID ");
            // With bCanalVenteWeb, filiere Types 9 and 10 are added to the base set 8 and 11 to
            // 15; each query in this class that filters on filiere type uses these same two lists.
            if (bCanalVenteWeb)
                sqlBuilder.AppendLine("                and [FiliereVente].Type in (8, 9, 10, 11, 12, 13, 14, 15)");
            else
                sqlBuilder.AppendLine("                and [FiliereVente].Type in (8, 11, 12, 13, 14, 15)");

            sqlBuilder.Append("inner join ParametresVenteBilletterie_Contingent [ParametresVente_Contingent]");
            sqlBuilder.AppendLine("                on [ParametresVente_Contingent].ParametresVenteBilletterie = [ParametresVente].OID");

            sqlBuilder.Append("inner join Contingent");
            sqlBuilder.AppendLine("                on [Contingent].OID = [ParametresVente_Contingent].Contingent");

            sqlBuilder.Append("left outer join  @dispos as dispos");
            // Free seats are matched per contingent of the sales parameters, giving one row per
            // series in that contingent, and @transmis rows with a NULL contingent match every
            // contingent of the session.
            sqlBuilder.AppendLine("                on [dispos].article = [seance].OID and [dispos].Contingent = [ParametresVente_Contingent].Contingent");

            sqlBuilder.Append("left outer join  @transmis as b");
            sqlBuilder.AppendLine("                on [b].Seance = [Seance].OID and ([b].Contingent is null or [b].Contingent = [Contingent].OID)");

            sqlBuilder.AppendLine("group by [Seance].OID, [Seance].ArticleBilletterie, [Seance].Libelle, [Seance].Debut, [Seance].Fin, [b].nbTransmis, [dispos].dispos, [FiliereVente].Libelle, [dispos].LibelleSerie, [FiliereVente].Type");

            // A row survives only if its group has more than zero free seats and either no
            // transmitted count or a count of 0; a missing @dispos row gives NULL, which fails the
            // first test.
            sqlBuilder.AppendLine("having ([dispos].dispos > 0 and ([b].nbTransmis is null or [b].nbTransmis = 0))");
            
            SqlCommand sql = new SqlCommand(sqlBuilder.ToString());

            // Runs through ExecuteCommande with its 60-second timeout; the batch's table variables
            // exist only for that one execution.
            dt = this.ExecuteCommande(sql);

            return dt;
        }

        public DataTable GetSeancesAReTransmettre(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin)
        {
            string strListeManif = string.Empty;
            int nbLignes = p_tableManif.Rows.Count;

            strListeManif = "'";
            int ind = 0;

            // With two rows A and B the loop builds 'A and then 'A','B, and the quote appended
            // after the loop closes it as 'A','B'.
            foreach (DataRow drManif in p_tableManif.Rows)
            {
                if (!(strListeManif.Equals("'")) && ind < p_tableManif.Rows.Count)
                    strListeManif = strListeManif + "','";

                strListeManif += drManif["manifestationOid"].ToString().Replace("'", "''");
                ind++;
            }

            strListeManif = strListeManif + "'";

            DataTable functionReturnValue = new DataTable();

            //
            // Récupération de la liste des séances qui ont été 
            // intégrées depuis la dernière synchronisation
            //
            StringBuilder strRequete = new StringBuilder();
            strRequete.AppendLine("declare @date datetime");
            strRequete.AppendLine("declare @debut datetime");
            strRequete.AppendLine("declare @fin datetime");
            strRequete.Append("set @date = '" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            strRequete.Append("set @debut = '" + debut.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            strRequete.Append("set @fin = '" + fin.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            strRequete.AppendLine();
            strRequete.AppendLine();

            strRequete.Append("declare @seance table");
            strRequete.Append("(");
            strRequete.Append("    oid uniqueidentifier,");
            strRequete.Append("    libelle varchar(128),");
            strRequete.Append("    debut datetime,");
            strRequete.Append("    fin datetime,");
            strRequete.Append("    ArticleBilletterie uniqueidentifier,");
            strRequete.Append("    DateOperationInterface datetime");
            strRequete.Append(")");
            strRequete.AppendLine();
            // @seance also keeps DateOperationInterface, the reference time the change tests below
            // compare against.
            strRequete.AppendLine("insert into @seance select oid, libelle, debut, fin, ArticleBilletterie, DateOperationInterface from v_seance where Supprime = 0 and Archive = 0 and Statut not in (1, 2) ");

            if (!bDatesPassees && !bIntervalleEnabled)
            {
                strRequete.AppendLine(" and ((fin  >= @date) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }
            else if (bIntervalleEnabled)
            {
                strRequete.AppendLine(" and ((debut between @debut and @fin) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }

            strRequete.AppendLine("declare @DateModifie table");
            strRequete.AppendLine("(Seance uniqueidentifier,Contingent uniqueidentifier,NbModifie int, DateOperationInterface datetime)");
            strRequete.AppendLine("insert into @DateModifie");
            strRequete.AppendLine("select\t[PlaceVente].Seance,");
            strRequete.AppendLine("[PlaceVente].Contingent,  ");
            strRequete.AppendLine("COUNT([PlaceVente].OID) [NbModifie],");
            strRequete.AppendLine("seance.DateOperationInterface");
            strRequete.AppendLine("from PlaceVente [PlaceVente]");
            strRequete.AppendLine("inner join @seance seance on seance.oid = [PlaceVente].Article ");
            // @DateModifie counts places with Statut 128 whose modifiele is more than two minutes
            // after the session's DateOperationInterface; a place modified exactly two minutes
            // later is not counted.
            strRequete.AppendLine("where [PlaceVente].Statut = 128 and [PlaceVente].modifiele >  DATEADD(minute,2,seance.DateOperationInterface)");
            strRequete.AppendLine("group by [PlaceVente].Seance, [PlaceVente].Contingent ,seance.DateOperationInterface");

            strRequete.AppendLine(" select seance.oid,seance.ArticleBilletterie As Manifestation, seance.Libelle,seance.debut,seance.fin,FiliereVente.Type As Type ");
            strRequete.AppendLine(" ,COALESCE(b.nbTransmis, 0) As QuantiteTransmis, seance.dateoperationinterface,j.Quantite As quantiteJauge,bl.quantite As quantiteBloque,Tarif.modifiele As modifieleTarif,ParametresVente.modifiele  As modifieleParametresVente, dm.NbModifie ");
            strRequete.AppendLine(" from @seance seance ");
            strRequete.AppendLine(" INNER JOIN Grillevente_article AS GrilleVente ON GrilleVente.Article = seance.oid ");
            strRequete.AppendLine(" INNER JOIN Tarif AS Tarif ON Tarif.GrilleTarifaire = GrilleVente.GrilleVente ");
            strRequete.AppendLine(" INNER JOIN CategorieTarifaire Categorie ON Categorie.oid = Tarif.CategorieTarifaire ");
            strRequete.AppendLine("     AND Categorie.Type in (5, 6, 7, 8, 9, 10, 11 )");
            strRequete.AppendLine("     AND Categorie.Archive = 0 ");
            strRequete.AppendLine("     AND Categorie.Supprime = 0 ");
            strRequete.AppendLine(" INNER JOIN v_manifestation AS Manifestation ON seance.ArticleBilletterie = Manifestation.oid ");
            strRequete.AppendLine("     AND Manifestation.Archive = 0  ");
            strRequete.AppendLine("     AND Manifestation.Supprime = 0 ");
            // Only events that are not archived, not deleted and have an external classification
            // are considered.
            strRequete.AppendLine("     AND NOT Manifestation.ClassificationExterne IS NULL ");

            // With no rows in p_tableManif this filter is skipped, so every qualifying event is
            // searched rather than none.
            if (nbLignes > 0)
            {
                strRequete.AppendLine("\tAND Manifestation.oid in(" + strListeManif + ")");
            }

            strRequete.AppendLine(" INNER JOIN ParametresVenteBilletterie AS ParametresVente ON ParametresVente.Article = Manifestation.oid ");
            strRequete.AppendLine(" INNER JOIN FiliereVente AS FiliereVente ON ParametresVente.FiliereVente = FiliereVente.oid ");

            if (bCanalVenteWeb)  strRequete.AppendLine(" AND FiliereVente.Type in(8, 9, 10, 11, 12, 13, 14, 15) "); else  strRequete.AppendLine(" AND FiliereVente.Type in(8, 11, 12, 13, 14, 15) ");

            strRequete.AppendLine(" INNER JOIN ParametresVenteBilletterie_contingent ON ParametresVenteBilletterie_contingent.ParametresVenteBilletterie = ParametresVente.oid ");
            strRequete.AppendLine(" INNER JOIN ( ");
            strRequete.AppendLine("     SELECT oid,quantite,Article,Contingent ");
            strRequete.AppendLine("     FROM Placestock ");
            strRequete.AppendLine("     UNION ALL ");
            strRequete.AppendLine("     SELECT oid,quantite,Article,Contingent ");
            strRequete.AppendLine("     FROM Jauge ");
            strRequete.AppendLine("     ) j on j.Article = seance.oid and j.Contingent = ParametresVenteBilletterie_contingent.Contingent ");
            strRequete.AppendLine(" LEFT JOIN ( ");
            strRequete.AppendLine("     SELECT Produitstock, count(*) quantite ");
            strRequete.AppendLine("     FROM Blocage ");
            strRequete.AppendLine("     WHERE Statut=1 and Type = 1 ");
            strRequete.AppendLine("     Group by Produitstock ");
            strRequete.AppendLine("     ) bl on bl.Produitstock = j.oid ");
            strRequete.AppendLine(" LEFT JOIN ( ");
            strRequete.AppendLine("     SELECT PlaceVente.Seance, PlaceVente.Contingent, COUNT(PlaceVente.oid) AS nbTransmis ");
            strRequete.AppendLine("     FROM PlaceVente ");
            strRequete.AppendLine("     WHERE PlaceVente.Statut=128 ");
            strRequete.AppendLine("     GROUP BY PlaceVente.Seance, PlaceVente.Contingent ");
            strRequete.AppendLine("     ) b ");
            // Transmitted counts with a NULL contingent match every contingent, as in
            // GetSeancesForNorverexTransmit.
            strRequete.AppendLine(" ON b.Seance = seance.oid AND (b.Contingent IS NULL or b.Contingent = ParametresVenteBilletterie_contingent.Contingent) ");

            strRequete.AppendLine(" left outer join @DateModifie dm");
            strRequete.AppendLine("\t\t\ton [dm].Seance = [Seance].OID ");
            strRequete.AppendLine("\t\t\tand ([dm].Contingent is null ");
            strRequete.AppendLine("\t\t\tor [dm].Contingent = ParametresVenteBilletterie_contingent.Contingent)");

            strRequete.AppendLine(" GROUP BY seance.oid, ");
            strRequete.AppendLine(" Seance.ArticleBilletterie,Seance.Libelle, Seance.Debut, Seance.Fin ,b.nbTransmis,FiliereVente.Type, seance.dateoperationinterface ,j.Quantite,bl.quantite,Tarif.modifiele,ParametresVente.modifiele, dm.NbModifie  ");
            // The first test keeps rows that have a transmitted-count row; the alternatives then
            // require a tariff or sales-parameter change after DateOperationInterface, a gauge or
            // stock quantity above its active block count, or places modified after that time.
            // When a stock row has no blocks, bl.quantite is NULL and j.Quantite > bl.quantite is
            // not true for it.
            strRequete.AppendLine(" HAVING (b.nbTransmis is not null or b.nbTransmis > 0)  ");
            strRequete.AppendLine(" AND ( ");
            strRequete.AppendLine(" (Tarif.modifiele > seance.DateOperationInterface ) ");
            strRequete.AppendLine(" OR (j.Quantite > bl.quantite) ");
            strRequete.AppendLine(" OR (ParametresVente.modifiele > seance.DateOperationInterface ) ");
            strRequete.AppendLine(" OR (dm.NbModifie is not null and dm.NbModifie > 0) ");
            strRequete.AppendLine(" ) ");

            SqlCommand sql = new SqlCommand(strRequete.ToString());
            if (bIntervalleEnabled)
            {
                SqlParameter parDateDebut = new SqlParameter("@DateDebut", debut);
                SqlParameter parDateFin = new SqlParameter("@DateFin", fin);
                sql.Parameters.Add(parDateDebut);
                sql.Parameters.Add(parDateFin);
            }

            // Rows are grouped by every change value as well as by session, so one session can
            // appear in several rows.
            functionReturnValue = this.ExecuteCommande(sql);

            return functionReturnValue;
        }

        /// <summary>
        /// Lists the events, id and label, having at least one session with Statut 4 sold through
        /// the chosen filiere types, made unique by the GROUP BY and sorted by label. Unlike the
        /// other transmit queries, every value here travels as a SqlParameter. With neither past
        /// dates nor an interval, sessions ending from today's midnight on are kept, capped at
        /// today plus findPeriodDays when that is positive; with an interval, sessions starting
        /// between debut and fin; with past dates and no interval, no date clause.
        /// </summary>
        public DataTable GetManifestationsTransmisesANorverex(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays)
        {
            DataTable dt = new DataTable();
            string sqlRequest = string.Empty;
            SqlParameter parHighDate = null;

            sqlRequest += " select manif.Oid as manifestationOid, manif.Libelle as manifestationLibelle ";
            sqlRequest += " from v_manifestation as manif ";
            // The date conditions are appended to this join's ON clause, so they restrict which
            // sessions count for an event, and an event with no qualifying session drops out.
            sqlRequest += " inner join v_seance as seance on seance.ArticleBilletterie = manif.OID and seance.Statut = @StatutExporte ";

            if (!bDatesPassees && !bIntervalleEnabled)
            {
                // With findPeriodDays = 30, a session qualifies when its end falls between today
                // at midnight and midnight 30 days later; 0 or a negative value removes the upper
                // bound.
                if (findPeriodDays > 0)
                    sqlRequest += "     and ((seance.fin  >= @Date AND seance.fin <= @DateHaute) OR (seance.fin >= @Date AND seance.TableName = 'SeanceLibre') )";
                else
                    sqlRequest += "     and ((seance.fin  >= @Date) OR (seance.fin >= @Date AND seance.TableName = 'SeanceLibre') )";
            }
            else if (bIntervalleEnabled)
            {
                sqlRequest += "     and ((seance.debut between @DateDebut and @DateFin) OR (seance.fin >= @Date AND seance.TableName = 'SeanceLibre') )";
            }

            sqlRequest += " inner join ParametresVenteBilletterie as pvb on pvb.Article = manif.OID ";
            sqlRequest += " inner join FiliereVente as fv on pvb.FiliereVente = fv.Oid  ";
            if (bCanalVenteWeb)
            {
                sqlRequest += " and fv.Type in (8, 9, 10, 11, 12, 13, 14, 15) ";
            }
            else
            {
                sqlRequest += " and fv.Type in (8, 11, 12, 13, 14, 15) ";
            }

            sqlRequest += " Group by manif.Oid, manif.Libelle ";

            sqlRequest += " order by manif.Libelle ";

            SqlCommand sql = new SqlCommand(sqlRequest);

            SqlParameter parStatutExporte = new SqlParameter("@StatutExporte", SqlDbType.Int);
            // Status 4 is the only session status compared here, and it is sent as a parameter
            // rather than spliced.
            parStatutExporte.Value = 4;

            // Parameters are added only for the mode whose clause was written, so the SQL text and
            // the parameter list stay in step; @Date in both modes is today at midnight, not the
            // current time.
            if (!bDatesPassees && !bIntervalleEnabled)
            {
                SqlParameter parDate = new SqlParameter("@Date", System.DateTime.Today);
                sql.Parameters.Add(parDate);
                if (findPeriodDays > 0)
                {
                    parHighDate = new SqlParameter("@DateHaute", System.DateTime.Today.AddDays(findPeriodDays));
                    sql.Parameters.Add(parHighDate);
                }
            }
            else if (bIntervalleEnabled)
            {
                SqlParameter parDateDebut = new SqlParameter("@DateDebut", debut);
                SqlParameter parDateFin = new SqlParameter("@DateFin", fin);
                SqlParameter parDate = new SqlParameter("@Date", System.DateTime.Today);
                sql.Parameters.Add(parDateDebut);
                sql.Parameters.Add(parDateFin);
                sql.Parameters.Add(parDate);
            }
            sql.Parameters.Add(parStatutExporte);
            
            dt = this.ExecuteCommande(sql);

            return dt;
        }

        public DataTable GetSeancesTransmisesANorverex(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays)
        {
            string strListeManif = string.Empty;

            strListeManif = "'";
            int ind = 0;

            // On envoie la liste des manifestations à prendre en compte
            foreach (DataRow drManif in p_tableManif.Rows)
            {
                if (!(strListeManif.Equals("'")) && ind < p_tableManif.Rows.Count)
                    strListeManif = strListeManif + "','";

                strListeManif += drManif["manifestationOid"].ToString().Replace("'", "''");
                ind++;
            }

            strListeManif += "'";

            DataTable functionReturnValue = new DataTable();

            //
            // Récupération de la liste des séances qui ont été 
            // intégrées depuis la dernière synchronisation
            //
            StringBuilder strRequete = new StringBuilder();

            strRequete.AppendLine("declare @date datetime");
            strRequete.AppendLine("declare @debut datetime");
            strRequete.AppendLine("declare @fin datetime");

            if (findPeriodDays > 0)
                strRequete.AppendLine("declare @finHaute datetime");

            // Today's midnight is formatted with the invariant culture, which pins the ':' time
            // separator in the custom format; @debut and @fin below are formatted with the current
            // culture.
            strRequete.Append("set @date = '" + System.DateTime.Today.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'");
            strRequete.Append("set @debut = '" + debut.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            strRequete.Append("set @fin = '" + fin.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            if (findPeriodDays > 0)
                strRequete.Append("set @finHaute = '" + System.DateTime.Today.AddDays(findPeriodDays).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'");
            strRequete.AppendLine();

            strRequete.Append(" declare @seance table");
            strRequete.Append(" (");
            strRequete.Append(" \tOID uniqueidentifier,");
            strRequete.Append(" \tArticleBilletterie uniqueidentifier,");
            strRequete.Append(" \tLibelle varchar(128),");
            strRequete.Append(" \tDebut datetime,");
            strRequete.Append(" \tFin datetime");
            strRequete.Append(" )");
            strRequete.AppendLine();


            strRequete.AppendLine("insert into @seance ");
            strRequete.AppendLine("\tselect oid, articlebilletterie, libelle, debut, fin ");
            strRequete.Append("\tfrom v_seance");
            strRequete.Append("\twhere supprime = 0");
            strRequete.Append("\tand archive = 0");
            strRequete.Append("\tand statut not in (1,2)");
            // IN (NULL) never matches, because a comparison with NULL is not true, so an empty
            // p_tableManif selects no session.
            strRequete.Append("\tand articlebilletterie in (" + (p_tableManif.Rows.Count > 0 ? strListeManif : "NULL") + ")");

            if (!bDatesPassees && !bIntervalleEnabled)
            {
                // The upper bound @finHaute is declared and set above only when findPeriodDays >
                // 0, the same condition that writes this clause, so the variable exists whenever
                // it is referenced.
                if (findPeriodDays > 0)    
                    strRequete.AppendLine(" and ((fin  >= @date AND fin <= @finHaute) OR (fin >= @date AND TableName = 'SeanceLibre') )");
                else   
                    strRequete.AppendLine(" and ((fin  >= @date) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }
            else if (bIntervalleEnabled)
            {
                strRequete.AppendLine(" and ((debut between @debut and @fin) OR (fin >= @date AND TableName = 'SeanceLibre') )");
            }

            strRequete.AppendLine();

            strRequete.Append("declare @transmis table");
            strRequete.Append("(");
            strRequete.Append("\tSeance uniqueidentifier,");
            strRequete.Append("\tContingent uniqueidentifier,");
            strRequete.Append("\tNbTransmis int");
            strRequete.Append(")");
            strRequete.AppendLine();

            strRequete.Append("insert into @transmis");
            strRequete.Append("\tselect\t[PlaceVente].Seance,");
            strRequete.Append("\t\t\t[PlaceVente].Contingent,");
            strRequete.Append("\t\t\tCOUNT([PlaceVente].OID) [nbTransmis]");
            strRequete.Append("\tfrom PlaceVente [PlaceVente]");
            strRequete.Append("\tinner join @seance seance on seance.oid = [PlaceVente].Article");
            strRequete.Append("\twhere [PlaceVente].Statut = 128");
            strRequete.Append("\tgroup by [PlaceVente].Seance, [PlaceVente].Contingent");
            strRequete.AppendLine();


            strRequete.AppendLine("select\t[Seance].OID [seanceOid],");
            strRequete.Append("\t\t[Seance].ArticleBilletterie [manifestationOid],");
            strRequete.Append("\t\t[Seance].Libelle [seanceLibelle],");
            strRequete.Append("\t\t[Seance].Debut [seanceDebut],");
            strRequete.Append("\t\t[Seance].Fin [seanceFin],");
            strRequete.Append("\t\t[FiliereVente].Libelle [filiereVente],");
            strRequete.Append("\t\t[FiliereVente].Type [filiereType],");
            strRequete.Append("\t\tCOALESCE([b].nbTransmis, 0) [Quantite]");

            strRequete.AppendLine("from @seance seance");

            strRequete.AppendLine("inner join GrilleVente_Article");
            strRequete.AppendLine("\t\t\ton [GrilleVente_Article].Article = [Seance].OID ");

            strRequete.AppendLine("inner join GrilleVente");
            strRequete.AppendLine("\t\t\ton [GrilleVente_Article].GrilleVente = [GrilleVente].OID");

            strRequete.AppendLine("inner join Tarif");
            strRequete.AppendLine("\t\t\ton [Tarif].GrilleTarifaire = [GrilleVente].OID");

            strRequete.AppendLine("inner join CategorieTarifaire [Categorie]");
            strRequete.AppendLine("\t\t\ton  [Categorie].OID = [Tarif].CategorieTarifaire ");
            strRequete.AppendLine("\t\t\tand [Categorie].Type in (4, 5, 6, 7, 8, 9, 10, 11) ");
            strRequete.AppendLine("\t\t\tand [Categorie].Archive = 0 ");
            strRequete.AppendLine("\t\t\tand [Categorie].Supprime = 0");

            strRequete.AppendLine("join ParametresVenteBilletterie [ParametresVente]");
            strRequete.AppendLine("\t\t\ton [ParametresVente].Article = [Seance].ArticleBilletterie");

            strRequete.AppendLine("inner join FiliereVente");
            strRequete.AppendLine("\t\t\ton [ParametresVente].FiliereVente = [FiliereVente].OID ");

            if (bCanalVenteWeb)
                strRequete.AppendLine("\t\t\tand [FiliereVente].Type in (8, 9, 10, 11, 12, 13, 14, 15)");
            else
                strRequete.AppendLine("\t\t\tand [FiliereVente].Type in (8, 11, 12, 13, 14, 15)");

            strRequete.AppendLine("join ParametresVenteBilletterie_Contingent [ParametresVente_Contingent]");
            strRequete.AppendLine("\t\t\ton [ParametresVente_Contingent].ParametresVenteBilletterie = [ParametresVente].OID");

            strRequete.AppendLine("join Contingent");
            strRequete.AppendLine("\t\t\ton [Contingent].OID = [ParametresVente_Contingent].Contingent");

            strRequete.AppendLine("left outer join @transmis b");
            strRequete.AppendLine("\t\t\ton [b].Seance = [Seance].OID ");
            strRequete.AppendLine("\t\t\tand ([b].Contingent is null ");
            strRequete.AppendLine("\t\t\tor [b].Contingent = [Contingent].OID)");

            strRequete.AppendLine("group by [Seance].OID, [Seance].ArticleBilletterie, [Seance].Libelle, [Seance].Debut, [Seance].Fin, [b].nbTransmis, [FiliereVente].Libelle, [FiliereVente].Type");

            // Keeps only sessions with a row in @transmis; since COUNT gives at least 1 for each
            // such row, Quantite is then at least 1.
            strRequete.AppendLine("having ([b].nbTransmis is not null or [b].nbTransmis > 0)");
            strRequete.AppendLine(" order by [Seance].Debut");

            SqlCommand sql = new SqlCommand(strRequete.ToString());
            functionReturnValue = this.ExecuteCommande(sql);

            return functionReturnValue;
        }

        /// <summary>
        /// Computes the latest sales closing time of one session across every sales parameter set
        /// of its event in the chosen filiere types. For a set with closing management active and a
        /// non-zero delay, the delay is added to the session start in the unit coded 0 to 6:
        /// second, minute, hour, week, month, year, day; a zero delay closes at the start; inactive
        /// management uses the fixed DateFinVente. MAX picks the latest value. A null or empty id,
        /// no matching row or an unparsable result give DateTime.MinValue.
        /// </summary>
        public DateTime getDateFinVenteForNorverex(string p_seanceOid, bool bCanalVenteWeb)
        {
            string strRequete = string.Empty;
            DataTable dtDateFinVente = new DataTable();
            DateTime date = DateTime.MinValue;

            if (string.IsNullOrEmpty(p_seanceOid))
                return date;

            strRequete += "select Max( ";
            strRequete += "CASE   ";
            strRequete += "WHEN [pvb].IsGestionFermetureActive = 1 and [pvb].DelaiFermeture <> 0  ";
            strRequete += "THEN   ";
            strRequete += "CASE   ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 0  ";
            strRequete += "THEN  DATEADD(second,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 1  ";
            strRequete += "THEN  DATEADD(minute,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 2  ";
            strRequete += "THEN  DATEADD(hour,[pvb].DelaiFermeture,[seance].Debut)  ";
            // Unlike the tariff window in getTarifsForSeances, the week to day units here are
            // added to the session start itself, not to the following midnight, and a delay of -2
            // in unit 2 gives two hours before the start.
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 3  ";
            strRequete += "THEN  DATEADD(week,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 4  ";
            strRequete += "THEN  DATEADD(month,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 5  ";
            strRequete += "THEN  DATEADD(year,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "WHEN [pvb].UniteDelaiFermeture = 6  ";
            strRequete += "THEN  DATEADD(day,[pvb].DelaiFermeture,[seance].Debut)  ";
            strRequete += "END ";
            strRequete += "WHEN [pvb].IsGestionFermetureActive = 1 and [pvb].DelaiFermeture = 0  ";
            strRequete += "THEN [seance].Debut  ";
            strRequete += "WHEN [pvb].IsGestionFermetureActive = 0  ";
            strRequete += "THEN [pvb].DateFinVente  ";
            strRequete += "END  ) ";
            strRequete += "From v_seance seance ";
            strRequete += "Inner join v_manifestation manifestation on seance.ArticleBilletterie = manifestation.OID ";
            strRequete += "Inner Join ParametresVenteBilletterie pvb on pvb.Article = manifestation.Oid ";
            strRequete += "Inner Join FiliereVente fv on pvb.FiliereVente = fv.Oid ";
            strRequete += "Inner Join ParametresVenteBilletterie_Contingent on ParametresVenteBilletterie_Contingent.ParametresVenteBilletterie = pvb.OID ";
            strRequete += "INNER Join Contingent on ParametresVenteBilletterie_Contingent.Contingent = Contingent.Oid ";

            strRequete += " where seance.OID = @seanceOid";

            if (bCanalVenteWeb)
            {
                strRequete += " and fv.Type in(8,9,10,11,12,13,14,15)";
            }
            else
            {
                strRequete += " and fv.Type in(8,11,12,13,14,15)";
            }

            SqlCommand sql = new SqlCommand(strRequete);
            // The session id is sent as a parameter; AddWithValue infers an NVarChar type from the
            // string.
            sql.Parameters.AddWithValue("@seanceOid", p_seanceOid);
            dtDateFinVente = this.ExecuteCommande(sql);
            // An aggregate without GROUP BY returns one row, holding NULL when nothing matched;
            // that NULL reaches TryParse as an empty string, which fails and leaves date at
            // DateTime.MinValue.
            if (dtDateFinVente != null && dtDateFinVente.Rows.Count == 1)
            {
                // The value makes a round trip through ToString and TryParse in the current
                // culture, which keeps the date and time to the second and drops any fractional
                // seconds.
                DateTime.TryParse(dtDateFinVente.Rows[0][0].ToString(), out date);
            }
            return date;

        }

        /// <summary>
        /// Returns sessions starting after the server's current time that belong to events with an
        /// external classification, have a price category of Type 5 to 11, a filiere of the chosen
        /// types, more than zero seats left after active blocks, and no transmitted places.
        /// </summary>
        public DataTable GetSeanceToTransmit(bool bCanalVenteWeb, string oidSeance)
        {
            DataTable dt = new DataTable();
            string sqlRequest = " select seance.oid,seance.ArticleBilletterie As Manifestation, seance.Libelle,seance.debut,seance.fin ";

            sqlRequest += " ,COALESCE(b.nbTransmis, 0) As Quantite ";
            // nbSeatsTotal sums stock and gauge quantities over the contingents of the event's
            // sales parameters and subtracts active block counts, so 200 seats with 5 blocks give
            // 195.
            sqlRequest += " ,SUM(ISNULL(j.Quantite,0))-SUM(ISNULL(bl.Quantite,0)) AS nbSeatsTotal ";
            sqlRequest += " from v_seance seance ";
            sqlRequest += " INNER JOIN Grillevente_article AS GrilleVente ON GrilleVente.Article = seance.oid ";
            sqlRequest += "     AND seance.Supprime = 0 ";
            sqlRequest += "     AND seance.Archive = 0 ";
            sqlRequest += "     AND NOT seance.Statut IN(1, 2) ";
            // GETDATE() is the server's clock, so sessions that have already started are left out
            // even if they have not ended.
            sqlRequest += "     AND seance.debut >= GETDATE() ";
            sqlRequest += " INNER JOIN Tarif AS Tarif ON Tarif.GrilleTarifaire = GrilleVente.GrilleVente ";
            sqlRequest += " INNER JOIN CategorieTarifaire Categorie ON Categorie.oid = Tarif.CategorieTarifaire ";
            sqlRequest += "     AND Categorie.Type in (5, 6, 7, 8, 9, 10, 11 )";
            sqlRequest += "     AND Categorie.Archive = 0 ";
            sqlRequest += "     AND Categorie.Supprime = 0 ";
            sqlRequest += " INNER JOIN v_manifestation AS Manifestation ON seance.ArticleBilletterie = Manifestation.oid ";
            sqlRequest += "     AND Manifestation.Archive = 0  ";
            sqlRequest += "     AND Manifestation.Supprime = 0 ";
            sqlRequest += "     AND NOT Manifestation.ClassificationExterne IS NULL ";
            sqlRequest += " INNER JOIN ParametresVenteBilletterie AS ParametresVente ON ParametresVente.Article = Manifestation.oid ";
            sqlRequest += " INNER JOIN FiliereVente AS FiliereVente ON ParametresVente.FiliereVente = FiliereVente.oid ";

            if (bCanalVenteWeb)
                sqlRequest += " AND FiliereVente.Type in(8, 9, 10, 11, 12, 13, 14, 15) ";
            else
                sqlRequest += " AND FiliereVente.Type in(8, 11, 12, 13, 14, 15) ";

            sqlRequest += " INNER JOIN ParametresVenteBilletterie_contingent ON ParametresVenteBilletterie_contingent.ParametresVenteBilletterie = ParametresVente.oid ";
            sqlRequest += " INNER JOIN ( ";
            sqlRequest += "     SELECT oid,quantite,Article,Contingent ";
            sqlRequest += "     FROM Placestock ";
            sqlRequest += "     UNION ALL ";
            sqlRequest += "     SELECT oid,quantite,Article,Contingent ";
            sqlRequest += "     FROM Jauge ";
            sqlRequest += "     ) j on j.Article = seance.oid and j.Contingent = ParametresVenteBilletterie_contingent.Contingent ";
            sqlRequest += " LEFT JOIN ( ";
            sqlRequest += "     SELECT Produitstock, count(*) quantite ";
            sqlRequest += "     FROM Blocage ";
            sqlRequest += "     WHERE Statut=1 and Type = 1 ";
            sqlRequest += "     Group by Produitstock ";
            sqlRequest += "     ) bl on bl.Produitstock = j.oid ";
            sqlRequest += " LEFT JOIN ( ";
            sqlRequest += "     SELECT PlaceVente.Seance, PlaceVente.Contingent, COUNT(PlaceVente.oid) AS nbTransmis ";
            sqlRequest += "     FROM PlaceVente ";
            sqlRequest += "     WHERE PlaceVente.Statut=128 ";
            sqlRequest += "     GROUP BY PlaceVente.Seance, PlaceVente.Contingent ";
            sqlRequest += "     ) b ";
            sqlRequest += " ON b.Seance = seance.oid AND (b.Contingent IS NULL or b.Contingent = ParametresVenteBilletterie_contingent.Contingent) ";
            sqlRequest += " GROUP BY seance.oid, ";
            sqlRequest += " Seance.ArticleBilletterie,Seance.Libelle, Seance.Debut, Seance.Fin ,b.nbTransmis ";
            // The HAVING repeats the sum expression because SQL Server does not accept select-list
            // aliases there.
            sqlRequest += " HAVING (SUM(ISNULL(j.Quantite,0))-SUM(ISNULL(bl.Quantite,0)) > 0 and (b.nbTransmis is null or b.nbTransmis = 0)) ";

            SqlCommand sql = new SqlCommand(sqlRequest);
            dt = this.ExecuteCommande(sql);

            return dt;
        }

        /// <summary>
        /// Get seance informations.
        /// </summary>
        /// <param name="cleSeance">Oid Seance</param>
        /// <returns>DataTable contain these columns: oidSeance, startDate, endDate, designationSeance</returns>
        public DataTable GetInfosSeance(string cleSeance)
        {
            // A null or empty id returns null instead of an empty table; otherwise the result has
            // one row per v_seance match, and none when the id is unknown.
            if (string.IsNullOrEmpty(cleSeance))
                return null;

            DataTable functionReturnValue = new DataTable();
            try
            {
                StringBuilder strRequete = new StringBuilder();
                strRequete.Append(" SELECT s.OID AS oidSeance, ");
                strRequete.Append("       s.Debut AS startDate, ");
                strRequete.Append("       s.Fin AS endDate, ");
                strRequete.Append("       s.Libelle AS designationSeance ");
                strRequete.Append(" FROM v_seance s ");
                strRequete.Append(" where s.OID = @cleSeance");

                SqlCommand sql = new SqlCommand(strRequete.ToString());
                // The id is passed as a parameter, so it never becomes part of the SQL text.
                sql.Parameters.AddWithValue("@cleSeance", cleSeance);
                functionReturnValue = ExecuteCommande(sql);
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.DataProvider.SQLServerDataProvider.GetInfosSeance : " + ex.Message);
            }
        }

        /// <summary>
        /// Both contingent queries return empty tables without calling the database.
        /// </summary>
        public DataTable GetContingentTransmit(bool bCanalVenteWeb, string oidSeance)
        {
            return new DataTable();
        }

        public DataTable GetContingentATransmettre(bool bCanalVenteWeb, string sCleRepresentation)
        {
            return new DataTable();
        }
    }
}
