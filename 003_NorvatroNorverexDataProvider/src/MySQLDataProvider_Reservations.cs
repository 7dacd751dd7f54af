/*
 * Reads and writes reservation data in a MySQL database: orders, reservations and their lines,
 * place states, withdrawal modes, customers and representation recovery dates. Each method builds
 * its SQL text by concatenating values, mostly formatted through ClsmySql helpers, and wraps it in
 * a MySqlCommand. Queries run through ExecuteCommande, which returns a DataTable, and updates and
 * inserts run through ExecuteNonQuery, which returns a row count. The create methods follow the
 * order, reservation, line chain: CreateReservation takes an order key and CreateLigneReservation
 * a reservation key, the kinds of key CreateCommande and CreateReservation return by reading
 * last_insert_id(). Status values link the methods: MajPlaceRepresentation moves a free place (0)
 * to 7 and CreateLigneReservation writes lines at 6, which the read queries then filter on, while
 * several lookups leave out lines at status 2 and reservations at "A".
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using MySql.Data.MySqlClient;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    {
        #region IDataProvider Membres

        /// <summary>
        /// Counts the places of one representation that are at status 7 in the given contingent and
        /// series, but only while the representation's STATUT_REPRESENTATION is 0; the count is the
        /// number of returned rows, one per place. Example: three matching places give 3, but if
        /// UpdateStatutSeance has set the representation to another status, the join filter drops
        /// every row and the result is 0.
        /// </summary>
        public int GetJaugeQuantiteByCtgSerie(string cleRepresentation, string cleContingent, string cleSerie)
        {
            int resultat = 0;

            string sSelect = " SELECT  CLE_PLACEREPRESENTATION As ClePlaceRepresentation " +
                             " FROM PLACE_REPRESENTATION " +
                             " JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION " +
                             "  WHERE    " +
                             " REPRESENTATION.CLE_REPRESENTATION =  " + ClsmySql.SqlTexte(cleRepresentation) + 
                           " AND REPRESENTATION.STATUT_REPRESENTATION=0 " +
                           " AND PLACE_REPRESENTATION.STATUT_PLACE = 7 " +
                           " AND PLACE_REPRESENTATION.CLE_CONTINGENT =  " + ClsmySql.SqlTexte(cleContingent) + " AND PLACE_REPRESENTATION.CLE_SERIE =  " + ClsmySql.SqlTexte(cleSerie);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            // A null table from ExecuteCommande leaves the result at 0 instead of throwing on
            // Rows.
            if (dt != null)
            {
                resultat = dt.Rows.Count;
            }
            return resultat;
        }

        /// <summary>
        /// Lists the status-6 lines of one reservation, which is the status CreateLigneReservation
        /// writes, with their place, floor key and seat number. The inner join keeps a line only
        /// when its place is at status 7, so a line whose place was moved to another status by
        /// MajStatutPlaceRepresentation drops out. A null NUM_PLACE comes back as an empty string,
        /// so callers read text rather than DBNull.
        /// </summary>
        public DataTable GetListLigneReservationTransmis(string cleReservationTransmise)
        {
            string sSelect = " SELECT LR.CLE_LIGNERESERVATION AS 'CleLigneReservation' " +
                             " ,LR.CLE_PLACEREPRESENTATION AS 'ClePlaceRepresentation' " +
                             " ,PR.CLE_ETAGE AS 'CleEtage' " +
                             " ,COALESCE(PR.NUM_PLACE, '') AS 'NumPlace' " +
                             " FROM LIGNE_RESERVATION LR " +
                             " INNER JOIN PLACE_REPRESENTATION PR " +
                             " ON PR.CLE_PLACEREPRESENTATION = LR.CLE_PLACEREPRESENTATION " +
                             " AND PR.STATUT_PLACE = 7 " +
                             " WHERE LR.CLE_RESERVATION =  " + ClsmySql.SqlTexte(cleReservationTransmise) +
                             " AND LR.STATUT_LIGNERESERVATION = 6 ";

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            return dt;
        }

        /// <summary>
        /// Inserts one COMMANDE row and returns its new key as text. It returns an empty string
        /// when the insert reported no affected row or the key query returned nothing.
        /// Cle_Organisme is fixed at 0, and the address, phone, comment, postal code and city
        /// columns are set to empty strings. Both the date and the time columns are taken from
        /// dateTransaction.
        /// </summary>
        public string CreateCommande(string cleClient, string nomCommande, string cleUtilisateur, DateTime dateTransaction)
        {
            string scommande = " INSERT INTO COMMANDE " +
                              " (Cle_Client " +
                              ",Cle_Organisme " +
                              ",Date_Commande " +
                              ",Heure_Commande " +
                              ", Cle_Utilisateur " +
                              ",Nom_Commande " +
                              ",Adresse_Commande " +
                              ", Telephone_Commande " +
                              ",Commentaire_Commande " +
                              ",Code_Postal_Commande " +
                              ",Ville_Commande) " +
                              "  VALUES ( " +
                              ClsmySql.SqlTexte(cleClient) +
                              " , " +
                              " 0" +
                              ", " +
                              ClsmySql.SqlDate(dateTransaction) +
                              " , " +
                              ClsmySql.SqlHeure(dateTransaction) +
                              " , " +
                              ClsmySql.SqlTexte(cleUtilisateur)+
                              " , " +
                              ClsmySql.SqlTexte(nomCommande)+
                              " , " +
                              "''" +
                              ", " +
                              "''"+
                              ", " +
                              "''"+
                              ", " +
                              "''"+
                              ", " +
                              "''" +
                              " )";
            MySqlCommand cmdcommande = new MySqlCommand(scommande);
            int nResult = 0;
            cmdcommande.Parameters.Clear();
            nResult = ExecuteNonQuery(cmdcommande);
            cmdcommande.Parameters.Clear();
            string scleCommande = " SELECT last_insert_id() As LastID";

            MySqlCommand cmdcommandeCle = new MySqlCommand(scleCommande);
            string idCommande = string.Empty;
            // The key is read back only after a successful insert, because last_insert_id()
            // reports the id from the most recent insert and could otherwise give the id from an
            // earlier statement.
            if (nResult > 0)
            {
                DataTable dt = new DataTable();
                cmdcommandeCle.Parameters.Clear();
                dt = ExecuteCommande(cmdcommandeCle);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    idCommande = dr["LastID"].ToString();
                }
            }
            return idCommande;
        }

        /// <summary>
        /// Maps an external withdrawal-mode number to the local MODERETRAIT row through its
        /// CLE_NORVEREX column. When no row matches, the out values keep their defaults: key "0",
        /// an empty label and isEdite false. When several rows match, the first returned row is
        /// used.
        /// </summary>
        public void GetModeRetrait(int cleModeRetraitNorverex, out string cleModeRetrait, out string libelleModeRetrait, out bool isEdite)
        {
            cleModeRetrait = "0";
            libelleModeRetrait = string.Empty;
            isEdite = false;
            string sSelect = " SELECT LIBELLE AS libelleModeRetrait, CLE AS cleModeRetrait, STATUT_EDITE AS isEdite FROM MODERETRAIT " +
                            " WHERE CLE_NORVEREX =  " + ClsmySql.SqlTexte(cleModeRetraitNorverex.ToString());

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                cleModeRetrait = dt.Rows[0]["cleModeRetrait"].ToString();
                libelleModeRetrait = dt.Rows[0]["libelleModeRetrait"].ToString();
                // STATUT_EDITE is compared as text, and only "-1" gives true. Example: a column
                // value of -1 converts to "-1" and sets isEdite, while 1 converts to "1" and
                // leaves it false.
                isEdite = (dt.Rows[0]["isEdite"].ToString() == "-1" ? true : false);
            }
        }

        /// <summary>
        /// Looks up only the label in mode_retrait_norverex, using the same external number as
        /// GetModeRetrait. The label stays empty when nothing matches.
        /// </summary>
        public void GetLibelleModeRetraitDigi(int cleModeRetraitNorverex, out string libelleModeRetrait)
        {
            libelleModeRetrait = string.Empty;
            string sSelect = " SELECT LIBELLE AS libelleModeRetrait FROM mode_retrait_norverex " +
                            " WHERE CLE_MODERETRAIT_NORVEREX =  " + ClsmySql.SqlTexte(cleModeRetraitNorverex.ToString());

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                libelleModeRetrait = dt.Rows[0]["libelleModeRetrait"].ToString();
            }
        }

        /// <summary>
        /// Returns true when a reservation with this transaction number and representation has at
        /// least one line that is not at status 2. The reservation's own STATUT_RESA is not
        /// checked. A reservation whose lines are all at status 2 counts as absent, because the
        /// inner join removes it completely.
        /// </summary>
        public bool ReseravationExist(string sNumTransaction, string sRepresentation)
        {
            string sSelect = string.Empty;

            sSelect = " SELECT R.CLE_RESERVATION FROM RESERVATION R ";
            sSelect += " INNER JOIN LIGNE_RESERVATION LR ON LR.CLE_RESERVATION = R.CLE_RESERVATION AND LR.STATUT_LIGNERESERVATION<> 2 ";
            sSelect += " WHERE R.NUM_TRANSACTION = ";
            sSelect += ClsmySql.SqlTexte(sNumTransaction);
            sSelect += " AND R.CLE_REPRESENTATION =  ";
            sSelect += ClsmySql.SqlTexte(sRepresentation);

            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand(sSelect);
            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
                return true;
            else return false;
        }

        /// <summary>
        /// Finds the lines to cancel for one scanned ticket. A line is returned only if it belongs
        /// to a reservation with this transaction and representation that is not at status "A", has
        /// a BILLET_EDITE row whose external number equals sBarCode, and is not at line status 2.
        /// Each matching ticket row gives one result row with prices, keys and the line's
        /// CLE_LIGNEABO. An unknown bar code gives an empty table.
        /// </summary>
        public DataTable GetLigneReservationAAnnuler(string sNumTransaction, string sRepresentation, string sBarCode)
        {
            //statut resa == Annulée = A
            string sStatutResaAnnule = "A";

            string sSelect = string.Empty;

            sSelect = " SELECT LR.CLE_RESERVATION, LR.CLE_PLACEREPRESENTATION, LR.CLE_LIGNERESERVATION, LR.PRIX_EURO, LR.DROIT_GARDE_EURO, BE.CLE_BILLET_EDITE, R.CLE_COMMANDE, LR.CLE_LIGNEABO FROM LIGNE_RESERVATION LR ";
            sSelect += " INNER JOIN RESERVATION R ON LR.CLE_RESERVATION = R.CLE_RESERVATION AND R.NUM_TRANSACTION = ";
            sSelect += ClsmySql.SqlTexte(sNumTransaction);
            sSelect += " AND R.CLE_REPRESENTATION =  ";
            sSelect += ClsmySql.SqlTexte(sRepresentation);
            sSelect += " AND R.STATUT_RESA <> ";
            sSelect += ClsmySql.SqlTexte(sStatutResaAnnule);
            sSelect += " INNER JOIN BILLET_EDITE BE ON BE.CLE_LIGNE_RESERVATION = LR.CLE_LIGNERESERVATION AND BE.NUM_BILLET_EXTERIEUR = ";
            sSelect += ClsmySql.SqlTexte(sBarCode);
            sSelect += " WHERE LR.STATUT_LIGNERESERVATION<> 2 ";

            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand(sSelect);
            dt = ExecuteCommande(cmd);            

            return dt;
        }

        /// <summary>
        /// Returns the order key of a reservation that carries this transaction number and is not
        /// at status "A", or an empty string if there is none. When several reservations share the
        /// transaction, the join returns one row per reservation and only the first row's key is
        /// used.
        /// </summary>
        public string GetCommande(string sNumTransaction)
        {
            //statut resa == Annulée = A
            string sStatutResaAnnule = "A";

            string sCommande = string.Empty;
            string sSelect = string.Empty;

            sSelect = " SELECT COMMANDE.CLE_COMMANDE FROM COMMANDE ";
            sSelect += " INNER JOIN RESERVATION R ON R.CLE_COMMANDE = COMMANDE.CLE_COMMANDE AND R.STATUT_RESA <> ";
            sSelect += ClsmySql.SqlTexte(sStatutResaAnnule);
            sSelect += " AND R.NUM_TRANSACTION =  ";
            sSelect += ClsmySql.SqlTexte(sNumTransaction);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                sCommande = dt.Rows[0]["CLE_COMMANDE"].ToString();
            }
            return sCommande;
        }

        /// <summary>
        /// Inserts one RESERVATION row and returns its new key as text, or an empty string when
        /// nothing was inserted. Two extra lookups run while the statement text is being built,
        /// before the insert: RetourneNumeroReservation supplies NUM_RESA, and LibelleFiliereVente
        /// turns the sales-channel key into its label.
        /// </summary>
        public string CreateReservation(string adresse, long lCleCommande, long lCleRepresentation, long lCleUtilisateur, long lCleClient, string codepostal, string email, string nom, string pays, string telmob, string ville, string cleModeRetrait, long cleFiliereVente, string numTransaction, string libelleModeRetrait, string commentairePlace, DateTime Datereservation, DateTime HeureReservation)
        {
            // The stored comment has four parts, each on its own line: a fixed header, the
            // transaction number, the withdrawal-mode label and the caller's free text. Example:
            // numTransaction "T1", label "Guichet" and comment "Rang A" give "Réservation Web",
            // "NUM_TRANSACTION=T1", "MODE DE RETRAIT=Guichet" and "Rang A".
            StringBuilder builderCommentaire = new StringBuilder();
            builderCommentaire.Append("Réservation Web");
            builderCommentaire.Append(Environment.NewLine);
            builderCommentaire.Append("NUM_TRANSACTION=");
            builderCommentaire.Append(numTransaction);
            builderCommentaire.Append(Environment.NewLine);
            builderCommentaire.Append("MODE DE RETRAIT=");
            builderCommentaire.Append(libelleModeRetrait);
            builderCommentaire.Append(Environment.NewLine);
            builderCommentaire.Append(commentairePlace);
            
            // NUM_RESA is written as a bare number, equal to the highest number already stored for
            // the representation plus one. cleModeRetrait must not be null, because ToString() is
            // called on it.
            string sReservation = " INSERT INTO RESERVATION " +
                              " (ADRESSE_RESERVATION " +
                              " ,CLE_COMMANDE " +
                              " ,CLE_REPRESENTATION " +
                              " ,CLE_UTILISATEUR " +
                              " ,CLE_CLIENT " +
                              " ,CODE_POSTAL " +
                              " ,DATE_RESERVATION " +
                              " ,HEURE_RESERVATION " +
                              " ,EMAIL_RESERVATION " +
                              " ,NOM_RESERVATION " +
                              " ,NUM_RESA " +
                              " ,PAYS " +
                              " ,TEL_PORTABLE " +
                              ",VILLE" +
                              ",CLEMODERETRAIT" +
                              ",FILIERE_VENTE_RESERVATION"+
                              ",COMMENTAIRE_RESERVATION"+
                              ",NUM_TRANSACTION" +    
                              ") " +
                              " VALUES ( " +
                              ClsmySql.SqlTexte(adresse) +
                              " , " +
                              ClsmySql.SqlTexte(lCleCommande.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(lCleRepresentation.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(lCleUtilisateur.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(lCleClient.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(codepostal) +
                              " , " +
                              ClsmySql.SqlDate(Datereservation) +
                              " , " +
                              ClsmySql.SqlHeure(HeureReservation) +
                              " , " +
                              ClsmySql.SqlTexte(email) +
                              " , " +
                              ClsmySql.SqlTexte(nom) +
                              " , " +
                              RetourneNumeroReservation(lCleRepresentation).ToString() +
                              " , " +
                              ClsmySql.SqlTexte(pays) +
                              " , " +
                              ClsmySql.SqlTexte(telmob) +
                              " , " +
                              ClsmySql.SqlTexte(ville) +
                              " , " +
                              ClsmySql.SqlTexte(cleModeRetrait.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(LibelleFiliereVente(cleFiliereVente)) +
                              " , " +
                              ClsmySql.SqlTexte(builderCommentaire.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(numTransaction) +
                              " )";
            MySqlCommand cmdReservation = new MySqlCommand(sReservation);
            int nResult = 0;
            cmdReservation.Parameters.Clear();
            nResult = ExecuteNonQuery(cmdReservation);
            cmdReservation.Parameters.Clear();

            string sself = " SELECT last_insert_id() As LastID";

            MySqlCommand cmdReservationCle = new MySqlCommand(sself);
            string idCommande = string.Empty;
            // Uses the same read-back as CreateCommande: the new key is queried only when the
            // insert affected a row.
            if (nResult > 0)
            {
                DataTable dt = new DataTable();
                cmdReservationCle.Parameters.Clear();
                dt = ExecuteCommande(cmdReservationCle);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    idCommande = dr["LastID"].ToString();
                }
            }
            return idCommande;
        }

        /// <summary>
        /// Inserts one LIGNE_RESERVATION row with status 6 and VENTE_WEB -1, and returns its key as
        /// text or an empty string when the insert affected no row. Status 6 is the value
        /// GetListLigneReservationTransmis filters on, so lines created here appear there once
        /// their place is at status 7.
        /// </summary>
        public string CreateLigneReservation(long cleCatTarif, long clePlaceRepresentation, long cleReservation, long cleUtilisateur, double prix, double droitdeGarde, DateTime date, DateTime heure)
        {
            string cleLigneResa = string.Empty;
            // prix and droitdeGarde are converted to text with double.ToString() before they reach
            // SqlDouble, so their decimal separator follows the current thread culture.
            string sLigneReservation = " INSERT INTO LIGNE_RESERVATION " +
                              " (CLE_CAT_TARIF " +
                              " ,CLE_PLACEREPRESENTATION " +
                              " ,CLE_RESERVATION " +
                              " ,CLE_UTILISATEUR " +
                              ", PRIX_EURO " +
                              ", DROIT_GARDE_EURO " +
                              " ,DATE_LIGNERESERVATION " +
                              " ,HEURE_LIGNERESERVATION " +
                              " ,STATUT_LIGNERESERVATION " +
                              ",VENTE_WEB "+
                              ")" +
                              " VALUES ( " +
                              ClsmySql.SqlTexte(cleCatTarif.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(clePlaceRepresentation.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(cleReservation.ToString()) +
                              " , " +
                              ClsmySql.SqlTexte(cleUtilisateur.ToString()) +
                              " , " +
                              ClsmySql.SqlDouble(prix.ToString()) +
                              " , " +
                              ClsmySql.SqlDouble(droitdeGarde.ToString()) +
                              " , " +
                              ClsmySql.SqlDate(date) +
                              " , " +
                              ClsmySql.SqlHeure(heure) +
                              " , " +
                              "6" +
                              " , " +
                              "-1"+
                              " )";
            MySqlCommand cmdLigneReservation = new MySqlCommand(sLigneReservation);
            int nResult = 0;

            nResult = ExecuteNonQuery(cmdLigneReservation);

            string sself = " SELECT last_insert_id() As LastID";

            MySqlCommand cmdLigneReservationCle = new MySqlCommand(sself);
            if (nResult > 0)
            {
                DataTable dt = new DataTable();
                cmdLigneReservationCle.Parameters.Clear();
                dt = ExecuteCommande(cmdLigneReservationCle);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    cleLigneResa = dr["LastID"].ToString();
                }
            }
            return cleLigneResa;
        }

        /// <summary>
        /// Counts the lines of a reservation that are not at status 2. A null or empty key returns
        /// 0 without running a query.
        /// </summary>
        public int GetQuantiteResa(string sCleReservation)
        {
            int nQuantite = 0;

            if (string.IsNullOrEmpty(sCleReservation)) return 0;

            // Because of GROUP BY, the query returns no row at all when nothing matches, and the
            // Rows.Count check turns that into 0. Example: two active lines and one line at status
            // 2 give a single row holding 2.
            string sSelect = " SELECT  COUNT(CLE_LIGNERESERVATION) " +
                            " FROM LIGNE_RESERVATION " +
                            " WHERE CLE_RESERVATION = " + ClsmySql.SqlTexte(sCleReservation) + " AND STATUT_LIGNERESERVATION <> 2 " +
                            " GROUP BY CLE_RESERVATION ";

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                nQuantite = Convert.ToInt32(dr[0].ToString());
            }
            return nQuantite;
        }

        /// <summary>
        /// Decides whether an order's fees can be refunded. The result is true only when none of
        /// the order's reservations remains outside status "A". In that case dtFrais receives the
        /// order lines that are not at status 2 and have a non-zero product key, with their price
        /// exposed as FRAIS. Otherwise dtFrais is an empty table and the result is false.
        /// </summary>
        public bool GetRemboursementFrais(string sCleCommande, out DataTable dtFrais)
        {
            DataTable dt = new DataTable();
            bool isRembourse = false;

            //statut resa == Annulée = A
            string sStatutResaAnnule = "A";

            string sSelect = "SELECT CLE_RESERVATION FROM RESERVATION WHERE CLE_COMMANDE = " + ClsmySql.SqlTexte(sCleCommande);
            sSelect += " AND STATUT_RESA <> ";
            sSelect += ClsmySql.SqlTexte(sStatutResaAnnule);
            MySqlCommand cmdResa = new MySqlCommand(sSelect);
            DataTable dtResa = new DataTable();
            try
            {
                dtResa = ExecuteCommande(cmdResa);
            }
            catch (Exception)
            {
                dtFrais = dt;
                return false;
            }

            // A null result is handled the same way as no remaining reservation. Example: an order
            // whose two reservations are both at "A" returns no row here, so its fee lines are
            // fetched and true is returned.
            if (dtResa == null || dtResa.Rows.Count == 0)
            {
                isRembourse = true;

                sSelect = "SELECT LC.CLE_LIGNECOMMANDE, LC.PRIX_EURO AS FRAIS FROM LIGNE_COMMANDE LC ";
                sSelect += " WHERE CLE_COMMANDE =  ";
                sSelect += ClsmySql.SqlTexte(sCleCommande);
                sSelect += " AND STATUT_LIGNE <> 2 ";
                sSelect += " AND CLE_PRODUIT <> 0 ";

                MySqlCommand cmd = new MySqlCommand(sSelect);
                dt = ExecuteCommande(cmd);
            }
            dtFrais = dt;
            return isRembourse;
        }

        /// <summary>
        /// Computes the next NUM_RESA for a representation as the highest stored number plus one.
        /// When none exist it returns 1, because COALESCE turns the empty MAX into 0. A key of 0
        /// returns 0 without a query. Example: stored numbers 3, 7 and 41 give 42.
        /// </summary>
        private long RetourneNumeroReservation(long cleRepresentation)
        {
            long numeroResa = 1;

            if (cleRepresentation == 0)
                return 0;

            string sSelect = " SELECT  COALESCE(MAX(NUM_RESA),0) " +
                           " FROM RESERVATION " +
                           " WHERE RESERVATION.CLE_REPRESENTATION= " + ClsmySql.SqlTexte(cleRepresentation.ToString());

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // The maximum is parsed as Int32 before it is widened to long, so it must fit in
                // that range.
                numeroResa = Convert.ToInt32(dr[0].ToString()) + 1;
            }

            return numeroResa;

        }

        /// <summary>
        /// Returns the sales-channel label for a key, or an empty string when the key is 0 or no
        /// row matches. CreateReservation stores this label in FILIERE_VENTE_RESERVATION.
        /// </summary>
        private string LibelleFiliereVente(long cleFiliereVente)
        {
            string libelleFiliereVente = "";

            if (cleFiliereVente == 0)
                return "";

            string sSelect = " SELECT  LIBELLE_FILIERE_VENTE " +
                           " FROM FILIERE_VENTE " +
                           " WHERE CLE_FILIERE_VENTE =  " + ClsmySql.SqlTexte(cleFiliereVente.ToString());

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                libelleFiliereVente = dr["LIBELLE_FILIERE_VENTE"].ToString();
            }
            return libelleFiliereVente;
        }

        /// <summary>
        /// Lists the representations among the given keys that are due for sales recovery. A
        /// representation qualifies when its last recovery date is before dateReference or still
        /// null, and its VEL_DATE_DEBUT_VENTE is before dateReference formatted with SqlDate.
        /// DISTINCT keeps one row per key even when the list repeats a key. After
        /// UpdateDateDernierRapatriement sets a representation's date to now, it drops out of later
        /// calls whose reference is not after that time.
        /// </summary>
        public DataTable GetSeancesPourRecuperationVente(List<string> seanceOids, DateTime dateReference)
        {
            // Each key is escaped with MySqlHelper.EscapeString and wrapped in single quotes, and
            // null keys become empty strings. Example: ["12", "15"] gives '12','15'. An empty list
            // gives '', so the IN clause can match only an empty key. A null list throws before
            // any query runs.
            string sseancesOids = "'" + string.Join("','", seanceOids.ConvertAll(oid => MySqlHelper.EscapeString(oid ?? string.Empty)).ToArray()) + "'";
            string sSelect = " SELECT  DISTINCT Representation.CLE_REPRESENTATION AS OID " +
                            ",  Representation.DATE_DERNIER_RAPATRIEMENT  AS DateDernierRapatriementVenteExterieur " +
                            "  FROM    REPRESENTATION as Representation" +
                            " WHERE   Representation.CLE_REPRESENTATION in " +
                            " ( " + sseancesOids + " ) " +
                            " AND     (Representation.DATE_DERNIER_RAPATRIEMENT <" + ClsmySql.SqlDateTime(dateReference) + " OR Representation.DATE_DERNIER_RAPATRIEMENT is NULL)" +
                            " AND     Representation.VEL_DATE_DEBUT_VENTE < " + ClsmySql.SqlDate(dateReference);
            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            cmd.Parameters.Clear();

            dt = ExecuteCommande(cmd);
            cmd.Parameters.Clear();

            return dt;
        }

        /// <summary>
        /// Sets the last recovery time of one representation. It returns true when the update
        /// affected a row, and false for an unknown key.
        /// </summary>
        public bool UpdateDateDernierRapatriement(string cleSeance, DateTime now)
        {
            string sSelect = " UPDATE  REPRESENTATION " +
               " SET DATE_DERNIER_RAPATRIEMENT = " + ClsmySql.SqlDateTime(now) + 
               " WHERE CLE_REPRESENTATION = " + ClsmySql.SqlTexte(cleSeance);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            int nResult = 0;

            cmd.Parameters.Clear();

            nResult = ExecuteNonQuery(cmd);
            cmd.Parameters.Clear();
            return (nResult > 0);
        }

        /// <summary>
        /// Writes numStatut directly into STATUT_REPRESENTATION. GetJaugeQuantiteByCtgSerie counts
        /// places only while this value is 0. Returns true when a row was affected.
        /// </summary>
        public bool UpdateStatutSeance(string oidSeance, int numStatut)
        {
            string sSelect = " UPDATE  REPRESENTATION " +
               " SET STATUT_REPRESENTATION = " + numStatut +
               " WHERE CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            int nResult = 0;

            cmd.Parameters.Clear();

            nResult = ExecuteNonQuery(cmd);
            cmd.Parameters.Clear();
            return (nResult > 0);
        }

        /// <summary>
        /// Sets STATUT_LIGNE on one order line. GetRemboursementFrais skips lines at status 2, so
        /// setting 2 removes a fee line from its result.
        /// </summary>
        public bool UpdateStatutLigneCommande(string sCleLigneCommande, int numStatut)
        {
            string sSelect = " UPDATE  LIGNE_COMMANDE " +
              " SET STATUT_LIGNE = " + numStatut +
              " WHERE CLE_LIGNECOMMANDE = " + ClsmySql.SqlTexte(sCleLigneCommande);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            int nResult = 0;
            nResult = ExecuteNonQuery(cmd);
            return (nResult > 0);
        }

        /// <summary>
        /// Returns the key of one CATEGORIE_TARIFAIRE row, or 0 when the table is empty. The query
        /// has no ORDER BY, so the server decides which row LIMIT 1 returns.
        /// </summary>
        public long GetFirstCategorieTarifaire()
        {
            long lCleCatTarif = 0;

            //On map sur la 1ère ligne... pas génial mais bon...
            string sSelect = " SELECT CLE_CAT_TARIF  FROM CATEGORIE_TARIFAIRE LIMIT 1 ";

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                lCleCatTarif = Convert.ToInt32(dr["CLE_CAT_TARIF"].ToString());
            }

            return lCleCatTarif;
        }

        //Cette méthode va permettre de verrouiller la place sélectionnée sur la séance... et ainsi de pouvoir ensuite la passer "Transmise"...
        public bool MajPlaceRepresentation(long cleRepresentation, string clePlaceRepresentation)
        {
            // Because the WHERE clause requires status 0, this is a single check-and-set: the
            // place moves to 7 only if it is still free, and the affected-row count tells the
            // caller whether this call took it. Example: a place already at 7 matches no row, so
            // nothing changes and false is returned. The representation key must also match, so a
            // place key from another representation is left untouched.
            string sSelect = " UPDATE PLACE_REPRESENTATION " +
               " SET STATUT_PLACE=7" +
               " WHERE STATUT_PLACE= 0 " +//libre
               " AND CLE_PLACEREPRESENTATION = " + ClsmySql.SqlTexte(clePlaceRepresentation) +
               " AND CLE_REPRESENTATION = " + ClsmySql.SqlTexte(cleRepresentation.ToString());
            
            MySqlCommand cmd = new MySqlCommand(sSelect);
            int nResult = 0;
            nResult = ExecuteNonQuery(cmd);
            return (nResult > 0);
        }

        //cette méthode va permettre de changer le status d'une place... notamment au moment des annulations ou autres...
        public bool MajStatutPlaceRepresentation(string clePlaceRepresentation, int numStatut, bool bSetHorsContingent)
        {
            // Sets any status on a place, identified by its place key alone, whatever its current
            // status. Returns true when a row was affected.
            string sSelect = string.Empty;
            string libContingent = "HORS CONTINGENT";

            sSelect = " UPDATE PLACE_REPRESENTATION ";
            sSelect += " SET STATUT_PLACE= " + numStatut;
            // With bSetHorsContingent, the place is also detached from its contingent: the
            // contingent key and colour are set to 0 and the label to "HORS CONTINGENT".
            // GetJaugeQuantiteByCtgSerie then no longer counts it under its former contingent.
            if (bSetHorsContingent)
            {
                sSelect += " ,CLE_CONTINGENT= " + 0;
                sSelect += " ,LIBELLE_CONTINGENT= " + ClsmySql.SqlTexte(libContingent);
                sSelect += " ,COULEUR_CONTINGENT= " + 0;
            }
            sSelect += " WHERE CLE_PLACEREPRESENTATION = ";
            sSelect += ClsmySql.SqlTexte(clePlaceRepresentation);

            MySqlCommand cmd = new MySqlCommand(sSelect);
            int nResult = 0;
            nResult = ExecuteNonQuery(cmd);
            return (nResult > 0);
        }

        /// <summary>
        /// Finds clients with SUPPRIME_CLIENT 0 whose last name and first name match and who also
        /// match on email, home phone or mobile. Name, first name and email are compared with LIKE,
        /// so % or _ inside them act as wildcards, while the phone values use exact equality. A
        /// null birth date is returned as the current date.
        /// </summary>
        public DataTable FindPersonneFromEmailNomPrenomWeb(string mail, string nom, string prenom, string tel, string telPortable)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(" SELECT CLE_CLIENT ");
            builder.Append(" ,CLE_CIVILITE ");
            builder.Append(" ,CLE_PAYS ");
            builder.Append(" ,ADRESSE_CLIENT ");
            builder.Append(" ,CODE_POSTAL_CLIENT ");
            builder.Append(" ,VILLE_CLIENT ");
            builder.Append(" ,LIGNE2 ");
            builder.Append(" ,COALESCE(DATE_NAISSANCE,CURDATE()) AS DATE_NAISSANCE ");
            builder.Append(" ,FAX_CLIENT ");
            builder.Append(" ,PORTABLE_CLIENT ");
            builder.Append(" ,TELDOM_CLIENT ");
            builder.Append(" FROM CLIENT ");
            builder.Append(" WHERE NOM_CLIENT LIKE ");
            builder.Append(ClsmySql.SqlTexte(nom));
            builder.Append(" AND PRENOM_CLIENT LIKE ");
            builder.Append(ClsmySql.SqlTexte(prenom));
            // The parenthesis opened here groups the email test with the optional phone tests, so
            // the name filters and SUPPRIME_CLIENT apply to every alternative. Example: an empty
            // tel and a given telPortable produce "( EMAIL_CLIENT LIKE … OR PORTABLE_CLIENT = …
            // )". When both phones are empty, the group holds only the email test.
            builder.Append(" AND ( EMAIL_CLIENT LIKE ");
            builder.Append(ClsmySql.SqlTexte(mail));
            if(!string.IsNullOrEmpty(tel))
            {
                builder.Append(" OR TELDOM_CLIENT = ");
                builder.Append(ClsmySql.SqlTexte(tel));
            }
            if(!string.IsNullOrEmpty(telPortable))
            {
                builder.Append(" OR PORTABLE_CLIENT = ");
                builder.Append(ClsmySql.SqlTexte(telPortable));
            }
            builder.Append(")");
            builder.Append(" AND SUPPRIME_CLIENT = 0 ");            

            MySqlCommand cmd = new MySqlCommand(builder.ToString());
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            return dt;
        }

        /// <summary>
        /// Searches clients with SUPPRIME_CLIENT 0 by exact last name only. Unlike
        /// FindPersonneFromEmailNomPrenomWeb, it returns no civility or country key. A null birth
        /// date also comes back as the current date.
        /// </summary>
        public DataTable FindPersonneFromNomWeb(string nom)
        {
            string sSelect = " SELECT CLE_CLIENT " +
                            " ,ADRESSE_CLIENT " +
                             " ,CODE_POSTAL_CLIENT " +
                             " ,VILLE_CLIENT " +
                             " ,LIGNE2 " +
                             " ,COALESCE(DATE_NAISSANCE,CURDATE()) AS DATE_NAISSANCE " +
                             " ,FAX_CLIENT " +
                             " ,PORTABLE_CLIENT " +
                             " ,TELDOM_CLIENT " +
                             " FROM CLIENT " +
                             " WHERE NOM_CLIENT = " + ClsmySql.SqlTexte(nom) +
                            " AND SUPPRIME_CLIENT = 0 ";

            MySqlCommand cmd = new MySqlCommand(sSelect);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(cmd);
            return dt;
        }

        /// <summary>
        /// Returns the CLE_CIVILITE of the first civility whose label matches with LIKE. It returns
        /// "0" when the label is null or empty, or when nothing matches.
        /// </summary>
        public string GetCiviliteFromLibelle(string libelle)
        {
            string idCivilite = "0";

            if (string.IsNullOrEmpty(libelle)) return idCivilite;

            StringBuilder builder = new StringBuilder();

            builder.Append(" SELECT CLE_CIVILITE ");
            builder.Append(" FROM CIVILITE ");
            builder.Append(" WHERE LIBELLE_CIVILITE LIKE ");
            builder.Append(ClsmySql.SqlTexte(libelle));

            MySqlCommand cmd = new MySqlCommand(builder.ToString());
            DataTable dt = new DataTable();

            dt = ExecuteCommande(cmd);
            if (dt.Rows.Count > 0)
            {
                idCivilite = dt.Rows[0]["CLE_CIVILITE"].ToString();
            }

            return idCivilite;
        }
        #endregion
    }
}
