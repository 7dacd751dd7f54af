/*
 * Reads and writes ticketing data in MySQL: customer account movements and their history,
 * reservation lines, printed tickets and their access records, subscriptions, and transmitted
 * seats. Each method builds one SQL statement as a string, passing each value through a ClsmySql
 * formatting helper, and runs it through the class's ExecuteNonQuery or ExecuteCommande. The
 * insert methods share one sequence: run the INSERT, then, only if it reported affected rows, run
 * SELECT last_insert_id() and return that id as a string, or "0" otherwise. MAJChampCalcule
 * rebuilds a reservation's totals and status letter from its lines. Euro amounts are stored
 * together with a franc figure from ClsmySql.ConversionEuroFranc.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    {
        #region IDataProvider Members

        /// <summary>
        /// Inserts one customer account movement and returns its new key as a string, or "0" if the
        /// insert reported no affected rows or the id query returned nothing. Callers can therefore
        /// test for "0" to detect failure. The conversion rate is looked up from the payment mode
        /// key. SOLDE and SOLDE_FRANC start equal to the full movement amount, so a new movement
        /// begins fully unsettled.
        /// </summary>
        public string MouvementCompteClient(string sTypeMvt, string sCleModeReglement, string sCleReservation, string sCleAbo, string sCleAdhesion, string sCleLigneCommande, string sCleUtilisateur,
          string sCleClient, Double sMttE, string sLibelle, string sCleEncaissement, DateTime date, DateTime heure)
        {
            // "0" is the failure value returned when no id can be read.
            String _Champ = "0";
            double montant = sMttE;
            string sql = String.Empty;
            // MONTANT_FRANC and SOLDE_FRANC are both derived from the euro amount, so the franc
            // columns are never given independently.
            sql = " INSERT INTO MVT_COMPTE_CLIENT " +
            " SET " +
            " DATE_MVT = " + ClsmySql.SqlDate(date) +
            " ,HEURE_MVT = " + ClsmySql.SqlHeure(heure)+
            " ,CLE_UTILISATEUR = " + ClsmySql.SqlTexte(sCleUtilisateur) +
            " ,CLE_MODEREGLEMENT = " + ClsmySql.SqlTexte(sCleModeReglement) +
            " , TAUX_CONVERSION =  " + ClsmySql.SqlTexte(GetTauxConversionFromCleModeRegl(sCleModeReglement))+
            " , TYPE_MVT = " + ClsmySql.SqlTexte(sTypeMvt) +
            " , MONTANT_EURO = " + ClsmySql.SqlDouble(montant.ToString()) +
            " , MONTANT_FRANC = " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(montant).ToString()) +
            " , CLE_RESERVATION = " + ClsmySql.SqlTexte(sCleReservation) +
            " , CLE_ABONNEMENT = " + ClsmySql.SqlTexte(sCleAbo) +
            " , CLE_ADHESION = " + ClsmySql.SqlTexte(sCleAdhesion) +
            " , CLE_LIGNECOMMANDE = " + ClsmySql.SqlTexte(sCleLigneCommande) +
            " , CLE_CLIENT = " + ClsmySql.SqlTexte(sCleClient) +
            " , SOLDE = " + ClsmySql.SqlDouble(montant.ToString()) +
            " , SOLDE_FRANC = " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(montant).ToString()) +
            " , LIBELLE = " + ClsmySql.SqlTexte(sLibelle) +
            " , CLE_ENCAISSEMENT = " + ClsmySql.SqlTexte(sCleEncaissement);
            MySqlCommand cmd = new MySqlCommand(sql);
            int result = 0;
            // The id query must run after this INSERT and only when it succeeded. last_insert_id()
            // reports the id generated by the latest insert that MySQL saw on the connection that
            // runs the query.
            result = ExecuteNonQuery(cmd);
            //Insert d'une ligne dans la table MVT_COMPTE_CLIENT
            String sqlId = " SELECT last_insert_id() As LastID";
            MySqlCommand cmdId = new MySqlCommand(sqlId);
            // If the insert affected no rows, the id query is skipped so that a stale id from an
            // earlier insert is not returned.
            if (result > 0)
            {
               
                DataTable myTable = new DataTable();
                cmdId.Parameters.Clear();
                myTable = ExecuteCommande(cmdId);
                
                if (myTable.Rows.Count > 0)
                {
                    DataRow row = myTable.Rows[0];
                    _Champ = row["LastID"].ToString();
                }
            }
            return _Champ;
        }

        /// <summary>
        /// Records one history row that links a customer account movement (sCleMvtCpteClient) to
        /// the debit movement set against it (sCleMvtCpteClientDebit), with the amount in euros and
        /// francs. It returns the new history key, or "0" the same way as MouvementCompteClient.
        /// </summary>
        public string HistoriqueCompteClient(string sTypeMvt, string sCleModeReglement, string sCleMvtCpteClient, string sCleMvtCpteClientDebit, string sCleUtilisateur,
         Double sMttE, DateTime date, DateTime heure)
        {
            String _Champ = "0";
            int result = 0;
            string sql = String.Empty;
            sql = " INSERT INTO HISTORIQUE_CPTE_CLIENT  " +
            " SET " +
            " DATE_MVT = " + ClsmySql.SqlDate(date) +
            " ,HEURE_MVT = " + ClsmySql.SqlHeure(heure) +
            " , TYPE_MVT = " + ClsmySql.SqlTexte(sTypeMvt) +
            " ,CLE_UTILISATEUR = " + ClsmySql.SqlTexte(sCleUtilisateur) +
            " ,CLE_MODEREGLEMENT = " + ClsmySql.SqlTexte(sCleModeReglement) +
            " , TAUX_CONVERSION =  " + ClsmySql.SqlTexte(GetTauxConversionFromCleModeRegl(sCleModeReglement)) +
            " , MONTANT_EURO = " + ClsmySql.SqlDouble(sMttE.ToString()) +
            " , MONTANT_FRANC = " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(sMttE).ToString()) +
            " , CLE_MVT_COMPTE_CLIENT = " + ClsmySql.SqlTexte(sCleMvtCpteClient) +
            " , CLE_MVT_COMPTE_CLIENT_DEBIT = " + ClsmySql.SqlTexte(sCleMvtCpteClientDebit);
            MySqlCommand cmd = new MySqlCommand(sql);
            // As in the other inserts, the last_insert_id() read below depends on running right
            // after this statement.
            result = ExecuteNonQuery(cmd);
            //Insert d'une ligne dans la table HISTORIQUE_CPTE_CLIENT
            String sqlId = " SELECT last_insert_id() As LastID";
            MySqlCommand cmdId = new MySqlCommand(sqlId);
            if (result > 0)
            {
               
                DataTable myTable = new DataTable();
                cmdId.Parameters.Clear();
                myTable = ExecuteCommande(cmdId);
                
                if (myTable.Rows.Count > 0)
                {
                    DataRow row = myTable.Rows[0];
                    _Champ = row["LastID"].ToString();
                }
            }
            return _Champ;
        }
        /// <summary>
        /// Returns, through out parameters, the reservation total and its custody-fee part, both in
        /// euros, summed over the lines whose status is not 2. Both outputs are set to 0 first, so
        /// they are defined even if the query yields no row. Example: two counted lines with prices
        /// 10 and 15 and fees of 1 each give montant = 27 and dg = 2.
        /// </summary>
        public void GetMttResa(string sCleReservation, out double montant, out double dg)
        {
             montant = 0;
             dg = 0;
            // An aggregate with no GROUP BY returns exactly one row, and COALESCE turns the NULL
            // sum over no matching lines into 0. The loop below therefore assigns once.
            string sql = " SELECT COALESCE(SUM(PRIX_EURO+DROIT_GARDE_EURO),0) AS MONTANT " +
                         " ,COALESCE(SUM(DROIT_GARDE_EURO),0) AS DG " +
                         " FROM LIGNE_RESERVATION WHERE CLE_RESERVATION= " + ClsmySql.SqlTexte(sCleReservation)+
                         " AND STATUT_LIGNERESERVATION <> 2 ";
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable res = new DataTable();
            res = ExecuteCommande(cmd);
            foreach (DataRow row in res.Rows)
            {
                montant = Convert.ToDouble(row["MONTANT"].ToString());
                dg = Convert.ToDouble(row["DG"].ToString());
            }
        }
        /// <summary>
        /// Inserts a MOUVEMENT_LIGNE row that ties a reservation line to a cash movement, the user
        /// and a workstation number. It returns the new key, or "0" if nothing was inserted. The
        /// integer type and workstation are turned into strings and formatted as text values.
        /// </summary>
        public string CreateMouvementLigne(string sCleLigneReservation, string sCleMvtCaisse, string sCleUtilisateur, int typeMvt, DateTime date, DateTime heure, int poste)
        {
            int result = 0;
            String idMvtLigne = "0";
            string sql = string.Empty;
            sql = " INSERT INTO MOUVEMENT_LIGNE"+
                " SET "+
                " DATE_MVT= " + ClsmySql.SqlDate(date) +
                " ,HEURE_MVT= " + ClsmySql.SqlHeure(heure) +
                " ,CLE_UTILISATEUR=  " + ClsmySql.SqlTexte(sCleUtilisateur) +
                " ,TYPE_MVT=  " + ClsmySql.SqlTexte(typeMvt.ToString()) +
                " ,CLE_LIGNERESERVATION=  " + ClsmySql.SqlTexte(sCleLigneReservation) +
                " ,CLE_MVTCAISSE= " + ClsmySql.SqlTexte(sCleMvtCaisse) +
                " ,NUMPOSTE=  " + ClsmySql.SqlTexte(poste.ToString());
                MySqlCommand cmd = new MySqlCommand(sql);
                result = ExecuteNonQuery(cmd);
                String sqlId = " SELECT last_insert_id() As LastID";
                MySqlCommand cmdId = new MySqlCommand(sqlId);
                //Insert d'une ligne dans la table MOUVEMENT_LIGNE
                if (result > 0)
                {
                    
                    DataTable myTable = new DataTable();
                    cmdId.Parameters.Clear();
                    myTable = ExecuteCommande(cmdId);
                    
                    if (myTable.Rows.Count > 0)
                    {
                        DataRow row = myTable.Rows[0];
                        idMvtLigne = row["LastID"].ToString();
                    }
                }
                return idMvtLigne;
           
        }
        /// <summary>
        /// Returns the reservation key that owns a reservation line. It returns "0" for null or
        /// empty input without querying, and also when no line matches.
        /// </summary>
        public string GetResaForLigneResa(string ligneResa) {
            string _resa = "0";
            if (string.IsNullOrEmpty(ligneResa)) return "0";
            string sql = " SELECT " +
                         " Cle_Reservation " +
                         " FROM " +
                         " LIGNE_RESERVATION " +
                         " WHERE " +
                         " cle_lignereservation = " + ClsmySql.SqlTexte(ligneResa);
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable result = new DataTable();
            result = ExecuteCommande(cmd);
            if (result.Rows.Count > 0)
            {
                DataRow row = result.Rows[0];
                // Reads the first column by position, which is the only selected column.
                _resa = row[0].ToString();
            }
            return _resa;
        }
        /// <summary>
        /// Returns the reservation line key stored on a subscription line. It returns "0" for null
        /// or empty input, or when the subscription line does not exist.
        /// </summary>
        public string GetLigneResaFromLigneAbo(string LigneAbonne)
        {
            string _resa = "0";
            if (string.IsNullOrEmpty(LigneAbonne)) return "0";
            string sql = " SELECT " +
                             " CLE_LIGNERESERVATION " +
                             " FROM " +
                             " ligne_abonnement " +
                             " WHERE " +
                             " Cle_LigneAbo = " + ClsmySql.SqlTexte(LigneAbonne);
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable result = new DataTable();
            result = ExecuteCommande(cmd);
            if (result.Rows.Count > 0)
            {
                DataRow row = result.Rows[0];
                _resa = row[0].ToString();
            }
            return _resa;
        }
        /// <summary>
        /// Finds a cash movement key for the subscription that a subscription line belongs to,
        /// going from the line to its subscription to mouvement_caisse. It returns "0" for empty
        /// input or no match.
        /// </summary>
        public string GetMvtCaisseForLigneAbo(string LigneAbonne)
        {
            string _resa = "0";
            if (string.IsNullOrEmpty(LigneAbonne)) return "0";
            string sql = " SELECT " +
                             "  mc.Cle_MvtCaisse" +
                             " FROM " +
                             " ligne_abonnement la " +
                                " join abonnement a on la.Cle_Abo=a.Cle_Abo " +
                                " join mouvement_caisse mc on mc.Cle_Abo=a.Cle_Abo " +
                             " where la.Cle_LigneAbo =  " + ClsmySql.SqlTexte(LigneAbonne);
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable result = new DataTable();
            result = ExecuteCommande(cmd);
            // The joins can yield several cash movements for one subscription. With no ORDER BY,
            // the row taken first is whichever MySQL returns first.
            if (result.Rows.Count > 0)
            {
                DataRow row = result.Rows[0];
                _resa = row[0].ToString();
            }
            return _resa;
        }
        /// <summary>
        /// Records a printed ticket for a reservation line and returns its new key, or "0". The
        /// date and the time of printing both come from dateTransaction, and the workstation number
        /// is written as 0. InsertNombreAccesBillet reads these rows, so it has to run after this
        /// method.
        /// </summary>
        public string InsertBilletEdite(string sCleLigneReservation, string sCleUtilisateur, string sCleClientTiers, string sNumBilletExt, DateTime dateTransaction)
        {
            int result = 0;
            String idInsert = "0";
            string sql = string.Empty;
            sql = " INSERT INTO BILLET_EDITE " +
                " SET CLE_LIGNE_RESERVATION= " + ClsmySql.SqlTexte(sCleLigneReservation) +
                " ,CLE_UTILISATEUR= " + ClsmySql.SqlTexte(sCleUtilisateur) +
                " ,NUM_BILLET_EXTERIEUR= " + ClsmySql.SqlTexte(sNumBilletExt) +
                " ,NUM_POSTE=0   "+
                " ,DATE_EDITION= " + ClsmySql.SqlDate(dateTransaction) +
                " ,HEURE_EDITION= " + ClsmySql.SqlHeure(dateTransaction) +
                " ,CLE_CLIENTTIERS= " + ClsmySql.SqlTexte(sCleClientTiers); 
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            String sqlId = " SELECT last_insert_id() As LastID";
            MySqlCommand cmdId = new MySqlCommand(sqlId);
            //Insert d'une ligne dans la table BILLET_EDITE
            if (result > 0)
            {
                
                DataTable myTable = new DataTable();
                cmdId.Parameters.Clear();
                myTable = ExecuteCommande(cmdId);
                
                if (myTable.Rows.Count > 0)
                {
                    DataRow row = myTable.Rows[0];
                    idInsert = row["LastID"].ToString();
                }
            }
            return idInsert;
        }

        /// <summary>
        /// Builds an access-control row for each printed ticket of a reservation line with a single
        /// INSERT ... SELECT. The row holds the barcode, tariff category, performance, seat, hall
        /// and, when a third-party key is given, the contact's name and phone number. It returns
        /// the id from last_insert_id(), or "0" when the SELECT matched nothing.
        /// </summary>
        public string InsertNombreAccesBillet(string sCleLigneReservation, string sCleClientTiers, DateTime dateTransaction)
        {
            string idInsert = "0";
            int result = 0;
            string sql = String.Empty;
            sql = " INSERT INTO NOMBREACCES_BILLET";
            // The 19 target columns listed here must keep the same order and count as the select
            // list built after "SELECT ".
            sql += "("; 
            sql += "CLE_BILLET_EDITE,";
            sql += "CLE_LIGNERESERVATION,";
            sql += "Codebarre,";
            sql += "COMPOSTER,";
            sql += "SUPPRIMER,";
            sql += "DUPLICATA,";
            sql += "ISOFFLINE,";
            sql += "CLE_CAT_TARIF,";
            sql += "CLE_REPRESENTATION,";
            sql += "NOM,";
            sql += "PRENOM,";
            sql += "TELEPHONE,";
            sql += "PLACEMENT,";
            sql += "CLE_SALLE,";
            sql += "AGENT,";
            sql += "PREMIERACCES,";
            sql += "NBACCES,";
            sql += "MODIFIELE,";
            sql += "CREELE";
            sql += ")";
            sql += "SELECT ";
            sql += "BILLET_EDITE.CLE_BILLET_EDITE,";
            sql += "BILLET_EDITE.CLE_LIGNE_RESERVATION ,";
            // The barcode is the external ticket number when it is neither '' nor '0', and
            // otherwise the printed ticket key. Example: NUM_BILLET_EXTERIEUR '0' with
            // CLE_BILLET_EDITE 57 gives barcode "57".
            sql += "RTRIM(IF(BILLET_EDITE.NUM_BILLET_EXTERIEUR<>'' AND BILLET_EDITE.NUM_BILLET_EXTERIEUR<>'0',BILLET_EDITE.NUM_BILLET_EXTERIEUR,CLE_BILLET_EDITE)) as 'Codebarre', ";
            // The four zeros fill COMPOSTER, SUPPRIMER, DUPLICATA and ISOFFLINE in that order.
            sql += "0,";
            sql += "0,";
            sql += "0,";
            sql += "0,";
            sql += "LIGNE_RESERVATION.CLE_CAT_TARIF ,";
            sql += " REPRESENTATION.CLE_REPRESENTATION ,";
            // Convert.ToInt32 throws on a non-numeric key. A zero or negative key takes the else
            // branch and writes NULL name, first name and phone. This test must match the one
            // before the JOIN below, so that CONTACT is only selected when it is also joined.
            if (!string.IsNullOrEmpty(sCleClientTiers) && Convert.ToInt32(sCleClientTiers) > 0)
            {
                sql += "CONTACT.NOM,";
                sql += "CONTACT.PRENOM,";
                sql += "CONTACT.PORTABLE as TELEPHONE,";
            }
            else
            {
                sql += "Null, ";
                sql += "Null, ";
                sql += "Null, ";
            }
            // Placement comes from the seat number of the reserved performance seat, and the hall
            // from the performance.
            sql += "PLACE_REPRESENTATION.NUM_PLACE As Placement,";
            sql += "REPRESENTATION.CLESALLE as CLE_SALLE,";
            sql += "'3A' AS AGENT,";
            // PREMIERACCES starts NULL and NBACCES starts at 0, so the ticket starts with no
            // recorded entry. MODIFIELE and CREELE both receive the transaction date.
            sql += "null," + //PREMIERACCES
            "0," + //NBACCES
            ClsmySql.SqlDate(dateTransaction) + "," + //MODIFIELE
            ClsmySql.SqlDate(dateTransaction); //CREELE
            // The inner joins drop a ticket if any link (line, reservation, performance seat, seat
            // plan, performance) is missing, and such a ticket gets no access row.
            sql += " FROM BILLET_EDITE ";
            sql += " INNER JOIN LIGNE_RESERVATION ON LIGNE_RESERVATION.CLE_LIGNERESERVATION =BILLET_EDITE.CLE_LIGNE_RESERVATION ";
            sql += " INNER JOIN RESERVATION ON RESERVATION.CLE_RESERVATION=LIGNE_RESERVATION.CLE_RESERVATION ";
            sql += " INNER JOIN PLACE_REPRESENTATION ON LIGNE_RESERVATION.CLE_PLACEREPRESENTATION=PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION ";
            sql += " INNER JOIN PLAN_PLACE ON PLAN_PLACE.CLE_PLACE=PLACE_REPRESENTATION.CLE_PLACE ";
            sql += " INNER JOIN REPRESENTATION ON REPRESENTATION.CLE_REPRESENTATION=PLACE_REPRESENTATION.CLE_REPRESENTATION ";
            if (!string.IsNullOrEmpty(sCleClientTiers) && Convert.ToInt32(sCleClientTiers) > 0)
            {
                // CONTACT stacks the client with this key and the organisation with the same
                // numeric key. Each half fills the other's key with -1. The ON clause then matches
                // the client only when the reservation has a client, and the organisation only
                // when it has an organisation. As a LEFT JOIN, it leaves the contact columns NULL
                // when nothing matches.
                sql += " LEFT JOIN ";
                sql += "( ";
                sql += " SELECT CLIENT.CLE_CLIENT,-1 as CLE_ORGANISME, CLIENT.NOM_CLIENT AS NOM,CLIENT.PRENOM_CLIENT AS PRENOM ,CLIENT.PORTABLE_CLIENT AS PORTABLE ";
                sql += " FROM CLIENT ";
                sql += " WHERE CLIENT.CLE_CLIENT= " + Convert.ToInt32(sCleClientTiers);
                sql += " UNION ALL";
                sql += " SELECT -1 as CLE_CLIENT,ORGANISME.CLE_ORGANISME as CLE_ORGANISME, ORGANISME.NOM_ORGANISME AS NOM,'' AS PRENOM,'' AS PORTABLE ";
                sql += " FROM ORGANISME ";
                sql += " WHERE ORGANISME.CLE_ORGANISME= " + Convert.ToInt32(sCleClientTiers);
                sql += ") ";
                sql += " AS CONTACT ON (RESERVATION.CLE_CLIENT<>0 and  CONTACT.CLE_CLIENT = RESERVATION.CLE_CLIENT) OR (RESERVATION.CLE_ORGANISME<>0 and  CONTACT.CLE_ORGANISME = RESERVATION.CLE_ORGANISME) ";
            }
            sql += "WHERE ";
            // Every BILLET_EDITE row for this line is selected, so a reprinted line inserts one
            // access row per printed ticket. For a multi-row insert, MySQL's last_insert_id()
            // reports the first generated id.
            sql += "LIGNE_RESERVATION.CLE_LIGNERESERVATION  = " + ClsmySql.SqlTexte(sCleLigneReservation);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            String sqlId = " SELECT last_insert_id() As LastID";
            MySqlCommand cmdId = new MySqlCommand(sqlId);
            //Insert d'une ligne dans la table NOMBREACCES_BILLET
            if (result > 0)
            {
                
                DataTable myTable = new DataTable();
                cmdId.Parameters.Clear();
                myTable = ExecuteCommande(cmdId);
                
                if (myTable.Rows.Count > 0)
                {
                    DataRow row = myTable.Rows[0];
                    idInsert = row["LastID"].ToString();
                }
            }
            return idInsert;
        }
     
        /// <summary>
        /// Recomputes a reservation's place count, euro and franc totals and status letter from its
        /// lines, then writes them, with the sales channel and order key only when those are
        /// non-empty. It returns true when the UPDATE reported affected rows.
        /// </summary>
        public bool MAJChampCalcule(string sCleReservation, string sFiliereVente, string sCleCommande)
        {
            long Np = 0;
            double montant = 0;
            long Nan = 0;
            long Ne = 0;
            long Nr = 0;
            long Nre = 0;
            long Nc = 0;
            long Nx = 0;
            string strConfirmer = "";
            // Grouping by status gives at most one row per status. Each counter below therefore
            // ends at 0 or 1 and records whether that status is present, while the line count per
            // status is in NBP.
            string sqlR = " SELECT STATUT_LIGNERESERVATION " +
                                     " ,COUNT(CLE_LIGNERESERVATION)AS NBP " +
                                     " ,SUM(PRIX_EURO) AS E " +
                                     " ,SUM(DROIT_GARDE_EURO) AS E2 " +
                                     " FROM LIGNE_RESERVATION " +
                                     " WHERE CLE_RESERVATION= " + ClsmySql.SqlTexte(sCleReservation) +
                                     " GROUP BY STATUT_LIGNERESERVATION ";
            MySqlCommand cmdR = new MySqlCommand(sqlR);
            DataTable resR = new DataTable();
            resR = ExecuteCommande(cmdR);
            foreach (DataRow row in resR.Rows)
            {
                // Status 0 sets Nx, 1 sets Nc, 2 sets Nan, 3 sets Ne and 4 sets Nr. Any other
                // status value matches no case, but it still adds to the totals below.
                switch (Convert.ToInt32(row["STATUT_LIGNERESERVATION"].ToString()))
                {
                    case 0:
                        Nx++;
                        break;
                    case 1:
                        Nc++;
                        break;
                    case 2:
                        Nan++;
                        break;
                    case 3:
                        Ne++;
                        break;
                    case 4:
                        Nr++;
                        break;
                   
                }

                // Lines with status 2 are left out of the place count and amount, as in
                // GetMttResa. Example: 3 lines at status 1 (30 euros, fee 0) and 1 line at status
                // 2 give Np = 3 and montant = 30.
                if (Convert.ToInt32(row["STATUT_LIGNERESERVATION"].ToString()) != 2)
                {
                    Np = Np + Convert.ToInt32(row["NBP"].ToString());
                    montant = montant + Convert.ToDouble(row["E"].ToString());
                    montant = montant + Convert.ToDouble(row["E2"].ToString());
                }
            }
            // Precedence goes status 3, then 1, then 2 without 4; anything else uses the last
            // branch. Examples: statuses {3,1} give "e", {3} gives "E", {1,0} gives "p", {1} gives
            // "P", and {2} gives "A".
            if (Ne > 0)
            {
                if (Nc > 0 || Nx > 0 || Nr > 0)
                    strConfirmer = "e";
                else
                    strConfirmer = "E";
            }
            else
                if (Nc > 0)
            {
                if (Nx > 0 || Nr > 0)
                    strConfirmer = "p";
                else
                    strConfirmer = "P";

            }
            else
                if (Nan > 0 && Nr == 0)
                {
                    if (Nx == 0)
                        strConfirmer = "A";
                    else
                        if (Nre > 0)
                            strConfirmer = "R*";
                        else
                            strConfirmer = "R";
                }
                else
                {
                    // This branch is reached for no lines, only status 0 lines, or combinations
                    // with status 4 and no 1 or 3. Examples: {0} stays "R", {4} becomes "p", and
                    // {2,4} also becomes "p".
                    strConfirmer = "R";
                    if (Nr > 0)
                        strConfirmer = "p";
                    if (Nre > 0)
                        strConfirmer = "R*";
                }
            int result = 0;
            string sql = string.Empty;
            // The place count and status letter are written as text values, and MONTANT_FRANC is
            // derived from the euro total.
            sql = " UPDATE RESERVATION " +
            " SET MONTANT_FRANC= " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(montant).ToString()) +
            " ,MONTANT_EURO= " + ClsmySql.SqlDouble(montant.ToString()) +
            " ,NB_PLACES=  " + ClsmySql.SqlTexte(Np.ToString()) +
            " ,STATUT_RESA=  " + ClsmySql.SqlTexte(strConfirmer);
            if (!String.IsNullOrEmpty(sFiliereVente))
            {
                sql += " ,FILIERE_VENTE_RESERVATION=  " + ClsmySql.SqlTexte(sFiliereVente);
            }
            if(!String.IsNullOrEmpty(sCleCommande)){
                 sql += " ,CLE_COMMANDE=  " + ClsmySql.SqlTexte(sCleCommande);
            }
                
            sql += " WHERE CLE_RESERVATION=  " + ClsmySql.SqlTexte(sCleReservation);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            return result > 0 ? true : false;
           
        }

        /// <summary>
        /// Sets the order key on one subscription and returns true when the UPDATE reported
        /// affected rows.
        /// </summary>
        public bool MAJCommandeForAbo(string sCleAbonne, string sCleCommande)
        {
            int result = 0;
            string sql = string.Empty;
            sql = " UPDATE ABONNEMENT "  +
            " SET CLE_COMMANDE=  "+
            ClsmySql.SqlTexte(sCleCommande)+
            " WHERE Cle_Abo=  "+
            ClsmySql.SqlTexte(sCleAbonne);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            return result > 0 ? true : false;
        }

        /// <summary>
        /// Rewrites a reservation line's owner, tariff category, status, price and custody fee. The
        /// franc columns are derived from the euro values, and the method returns true when the
        /// UPDATE reported affected rows. The reservation's own totals are not touched here, so
        /// MAJChampCalcule has to run afterwards to bring them into line.
        /// </summary>
        public bool MajLigneReservation(string sCleLigneReservation, string sCleReservation, int statut, double prix, double dg, string sCleCategorieTarifaire)
        {
            int result = 0;
            string sql = string.Empty;
            sql = " UPDATE LIGNE_RESERVATION " +
            " SET CLE_RESERVATION= " + ClsmySql.SqlTexte(sCleReservation) +
            " ,CLE_CAT_TARIF=  " + ClsmySql.SqlTexte(sCleCategorieTarifaire) +
            " ,STATUT_LIGNERESERVATION=  " + ClsmySql.SqlTexte(statut.ToString()) +
            " ,PRIX_EURO= " + ClsmySql.SqlDouble(prix.ToString()) +
            " ,PRIX_FRANC= " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(prix).ToString()) +
            " ,DROIT_GARDE_EURO= " + ClsmySql.SqlDouble(dg.ToString()) +
            " ,DROIT_GARDE_FRANC= " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(dg).ToString()) +
            " WHERE CLE_LIGNERESERVATION=  " + ClsmySql.SqlTexte(sCleLigneReservation);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            return result > 0 ? true : false;
        }

        /// <summary>
        /// Links a reservation line to a subscription line. It returns true when the UPDATE
        /// reported affected rows.
        /// </summary>
        public bool MajLigneReservationPlaceAbo(string sCleLigneReservation, string sCleLigneAbonnement)
        {
            int result = 0;
            string sql = string.Empty;
            sql = " UPDATE LIGNE_RESERVATION " +
            " SET CLE_LIGNEABO= " + ClsmySql.SqlTexte(sCleLigneAbonnement)+
            " WHERE CLE_LIGNERESERVATION=  " + ClsmySql.SqlTexte(sCleLigneReservation);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            return result > 0 ? true : false;
        }

        /// <summary>
        /// Links a whole reservation to a subscription line, the same way as the line-level method
        /// above.
        /// </summary>
        public bool MajReservationPlaceAbo(string sCleReservation, string sCleLigneAbonnement)
        {
            int result = 0;
            string sql = string.Empty;
            sql = " UPDATE RESERVATION " +
            " SET CLE_LIGNEABO= " + ClsmySql.SqlTexte(sCleLigneAbonnement) +
            " WHERE CLE_RESERVATION=  " + ClsmySql.SqlTexte(sCleReservation);
            MySqlCommand cmd = new MySqlCommand(sql);
            result = ExecuteNonQuery(cmd);
            return result > 0 ? true : false;
        }

        /// <summary>
        /// Lists the performance seats with the given seat status in one series of a performance,
        /// with their reservation line and reservation keys. It only keeps lines with status 6
        /// whose reservation has status 'T'. An empty contingent key drops the contingent filter.
        /// </summary>
        public DataTable GetPlacesTransmisesNorverexByCtgSerie(string sCleRepresentation, string sCleContingent, string sCleSerie, int StatutTransmis)
        {
            string sql = string.Empty;
            sql = " SELECT PR.CLE_PLACEREPRESENTATION AS 'clePlaceRepresentation' " +
                    " , LR.CLE_LIGNERESERVATION AS 'cleLigneReservation' " +
                    " , LR.CLE_RESERVATION AS 'cleReservation' " +
                    " FROM PLACE_REPRESENTATION PR " +
                    " INNER JOIN LIGNE_RESERVATION LR ON LR.CLE_PLACEREPRESENTATION = PR.CLE_PLACEREPRESENTATION AND LR.STATUT_LIGNERESERVATION = 6 " +
                    " INNER JOIN RESERVATION R ON R.CLE_RESERVATION = LR.CLE_RESERVATION AND R.STATUT_RESA = 'T' " +
                    " WHERE PR.STATUT_PLACE = " + StatutTransmis;
            if (!String.IsNullOrEmpty(sCleContingent))
            {
                sql += " AND PR.CLE_CONTINGENT = " + ClsmySql.SqlTexte(sCleContingent);
            }
            sql += " AND PR.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(sCleRepresentation) +
                    " AND PR.CLE_SERIE = " + ClsmySql.SqlTexte(sCleSerie);
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable dtResult = new DataTable();
            dtResult = ExecuteCommande(cmd);
            return dtResult;
        }

        /// <summary>
        /// Same seat listing as the series variant, but over the whole performance and with no
        /// filter on line or reservation status. A seat with several reservation lines therefore
        /// appears once per line.
        /// </summary>
        public DataTable GetPlacesTransmisesNorverex(string sCleRepresentation, string sCleContingent, int StatutTransmis)
        {
            string sql = string.Empty;
            sql = " SELECT PR.CLE_PLACEREPRESENTATION AS 'clePlaceRepresentation' " +
                    " , LR.CLE_LIGNERESERVATION AS 'cleLigneReservation' " +
                    " , LR.CLE_RESERVATION AS 'cleReservation' " +
                    " FROM PLACE_REPRESENTATION PR " +
                    " INNER JOIN LIGNE_RESERVATION LR ON LR.CLE_PLACEREPRESENTATION = PR.CLE_PLACEREPRESENTATION " +
                    " WHERE PR.STATUT_PLACE = " + StatutTransmis;
            if (!String.IsNullOrEmpty(sCleContingent))
            {
                sql += " AND PR.CLE_CONTINGENT = " + ClsmySql.SqlTexte(sCleContingent);
            }
            sql += " AND PR.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(sCleRepresentation);
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable dtResult = new DataTable();
            dtResult = ExecuteCommande(cmd);
            return dtResult;
        }

        /// <summary>
        /// Deletes one reservation row by key. Any exception is caught and returns false, so false
        /// means either that no row was deleted or that the statement failed. Its lines are not
        /// deleted here.
        /// </summary>
        public bool DeleteReservation(string cle)
        {
            int result = 0;
            string sql = string.Empty;
                try
                {
                    sql = " DELETE FROM RESERVATION WHERE CLE_RESERVATION = " + ClsmySql.SqlTexte(cle);
                    MySqlCommand cmd = new MySqlCommand(sql);
                    result = ExecuteNonQuery(cmd);
                    return result > 0 ? true : false;
                }
                catch
                {
                    return false;
                }
        }

        /// <summary>
        /// Deletes one reservation line by key. As above, false covers both no match and any
        /// exception.
        /// </summary>
        public bool DeleteLigneReservation(string cle)
        {
            int result = 0;
            string sql = string.Empty;
            try
            {
                sql = " DELETE FROM LIGNE_RESERVATION WHERE CLE_LIGNERESERVATION = " + ClsmySql.SqlTexte(cle);
                MySqlCommand cmd = new MySqlCommand(sql);
                result = ExecuteNonQuery(cmd);
                return result > 0 ? true : false;
            }catch{
                return false;
            }
        }

        /// <summary>
        /// Lists the floors that have seats in the given performance, ordered by floor key.
        /// DISTINCT applies to the whole selected row, so each floor appears once, as long as each
        /// floor key has one label.
        /// </summary>
        public DataTable GetListeEtagesFromSeance(string cleSeance)
        {
            string sql = " SELECT DISTINCT(E.CLE_ETAGE),E.LIBELLE_ETAG"+"E "+
                         " FROM ETAGE E "+
                         " INNER JOIN PLACE_REPRESENTATION PR ON E.CLE_ETAGE = PR.CLE_ETAGE AND PR.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(cleSeance) +
                         " ORDER BY E"+".CLE_ETAGE ";
            MySqlCommand cmd = new MySqlCommand(sql);
            DataTable dtResult = new DataTable();
            dtResult = ExecuteCommande(cmd);
            return dtResult;
        }
        #endregion
    }
          
}
