/*
 * Reads and writes customers, bookings, seat statuses and cash movements in a MySQL database.
 * Every statement is built as a MySqlCommand and run through the class's ExecuteNonQuery or
 * ExecuteCommande. Customer records are created in CLIENT or CLIENT_NORVEREX, read back into
 * DataTables with fixed column aliases, and copied onto RESERVATION rows. Booking methods find
 * transmitted ('T') bookings, change their quantities and status, and delete empty ones. Where a
 * new key is needed, an INSERT is followed by SELECT last_insert_id(). Text values are bound
 * through AjouterParametre, while dates, times and amounts are formatted into the SQL text by
 * ClsmySql helpers.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Data;
using System.Text;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    {
        #region Gestion Clients BO
        /// <summary>
        /// Binds a string to a named parameter. A null value becomes DBNull.Value, so MySQL
        /// receives NULL, while an empty string is sent as an empty string. Every bound value in
        /// this file goes through here, so numeric keys and counts are turned into strings with
        /// ToString() before they arrive.
        /// </summary>
        private static void AjouterParametre(MySqlCommand commande, string nom, string valeur)
        {
            commande.Parameters.AddWithValue(nom, (object)valeur ?? DBNull.Value);
        }
        /// <summary>
        /// Crée une nouvelle fiche client 
        /// </summary>
        /// <param name="nom">Nom client</param>
        /// <param name="prenom">Prénom client</param>
        /// <param name="teldom"></param>
        /// <param name="telbureau"></param>
        /// <param name="portable"></param>
        /// <param name="adresse"></param>
        /// <param name="ligne1"></param>
        /// <param name="ligne2"></param>
        /// <param name="ligne3"></param>
        /// <param name="ligne4"></param>
        /// <param name="codepostal"></param>
        /// <param name="ville"></param>
        /// <param name="fax"></param>
        /// <param name="email"></param>
        /// <param name="cleUtilisateur"></param>
        /// <param name="commentaire"></param>
        /// <param name="ecrirePerso"></param>
        /// <param name="emailing"></param>
        /// <param name="dateBirth"></param>
        /// <param name="cleTypeContact"></param>
        /// <param name="cleCiv"></param>
        /// <param name="clePays"></param>
        /// <returns></returns>
        public string CreationFicheClient(string nom, string prenom, string teldom,
           string telbureau, string portable, string adresse,
           string ligne1, string ligne2, string ligne3, string ligne4, string codepostal,
           string ville, string fax, string email, long cleUtilisateur, string commentaire,
           bool ecrirePerso, bool emailing, DateTime dateBirth,
           string cleTypeContact, string cleCiv, string clePays)
        {
            // Creates a CLIENT row and returns its generated key as text. It returns an empty
            // string when the insert or the key lookup throws, or when the insert reports no row.
            // Civility and country keys are translated into database keys through the Norverex
            // lists before the insert.
            string LastID = string.Empty;
            string libCiv = "";
            string libPays = "";
            string clePaysforDB = "";
            string cleCivForDB = "";

            // Only the surname and first name go through RemoveDiacritics; the address, city and
            // other text fields are stored as given.
            nom = ClsmySql.RemoveDiacritics(nom);
            prenom = ClsmySql.RemoveDiacritics(prenom);

            // Both flags are stored as text, with -1 for true and 0 for false, so ecrirePerso =
            // true writes "-1" into ECRIRE_PERSO and emailing = false writes "0" into EMAILING.
            string ccpwp = string.Empty;
            //conversion du bool en string
            if (ecrirePerso)
                ccpwp = "-1";
            else
                ccpwp = "0";

            string newsletter = string.Empty;
            //conversion du bool en string
            if (emailing)
                newsletter = "-1";
            else
                newsletter = "0";

            // synchro de la civilite. On n'enregistre pas le libellé de la civilite
            // mais sa traduction en clé norverex
            try
            {
                // cleCiv is parsed as an integer and used as a key into ListCiviliteNorverex to
                // get the label. GetCleCiv then turns that label into the key written to
                // CLE_CIVILITE. A key absent from the list raises KeyNotFoundException, which is
                // caught below, and "0" is stored instead.
                libCiv = ListCiviliteNorverex[Convert.ToInt32(cleCiv)];
                cleCivForDB = GetCleCiv(libCiv);
            }
            catch (KeyNotFoundException kex)
            {
                cleCivForDB = "0";
            }
            // synchro du pays. On n'enregistre pas le nom du pays
            // mais sa traduction en clé norverex
            try
            {
                // The country follows the same two-step translation: key to name through
                // ListPaysNorverex, then name to database key through GetClePays. An unknown key
                // falls back to "0".
                libPays = ListPaysNorverex[Convert.ToInt32(clePays)];
                clePaysforDB = GetClePays(libPays);
            }
            catch (KeyNotFoundException kex)
            {
                clePaysforDB = "0";
            }

            //Insertion de la nouvelle fiche client
            try
            {
                
                // DATE_CREATION_CLIENT and DATE_MODIFICATION_CLIENT both take the server's
                // CURDATE(). The birth date is not bound as a parameter; ClsmySql.SqlDate formats
                // it into the statement text, so its form is whatever that helper produces.
                String Sql_COMMANDE = " INSERT INTO CLIENT " +
                                  " (CLE_CIVILITE " +
                                  " ,CLE_PAYS " +
                                  " ,NOM_CLIENT " +
                                  " ,PRENOM_CLIENT " +
                                  " ,TELDOM_CLIENT " +
                                  " ,TELBUREAU_CLIENT " +
                                  " , PORTABLE_CLIENT " +
                                  " , CLE_TYPECONTACT " +
                                  " ,ADRESSE_CLIENT " +
                                  " ,LIGNE1 " +
                                  " ,LIGNE2 " +
                                  " ,LIGNE3 " +
                                  " ,LIGNE4 " +
                                  " ,CODE_POSTAL_CLIENT " +
                                  " ,VILLE_CLIENT " +
                                  " ,FAX_CLIENT " +
                                  " ,EMAIL_CLIENT " +
                                  " ,DATE_CREATION_CLIENT " +
                                  " ,DATE_MODIFICATION_CLIENT " +
                                  " ,CLE_UTILISATEUR_CREATION_CLIENT " +
                                  " ,CLE_UTILISATEUR_MODIFICATION_CLIENT " +
                                  " ,COMMENTAIRE " +
                                  " ,ECRIRE_PERSO " +
                                  " ,EMAILING " +
                                  " ,DATE_NAISSANCE " +
                                  " )" +
                                  " VALUES ( " +
                                  " @cleCivilite , " +
                                  " @clePays , " +
                                  " @nom , " +
                                  " @prenom , " +
                                  " @teldom , " +
                                  " @telbureau , " +
                                  " @portable , " +
                                  " @cleTypeContact , " +
                                  " @adresse , " +
                                  " @ligne1 , " +
                                  " @ligne2 , " +
                                  " @ligne3 , " +
                                  " @ligne4 , " +
                                  " @codepostal , " +
                                  " @ville , " +
                                  " @fax , " +
                                  " @email , " +
                                  " CURDATE() , CURDATE() , "
                                  + " @cleUtilisateurCreation , "
                                  + " @cleUtilisateurModification , "
                                  + " @commentaire , "
                                  + " @ecrirePerso , "
                                  + " @emailing , "
                                  + ClsmySql.SqlDate(dateBirth) + " )";

                // Parameters are matched by name, so the order of the calls below does not matter,
                // but each @name in the text needs its own call here.
                MySqlCommand OleCommandeInsert = new MySqlCommand(Sql_COMMANDE);
                AjouterParametre(OleCommandeInsert, "@cleCivilite", cleCivForDB);
                AjouterParametre(OleCommandeInsert, "@clePays", clePaysforDB);
                AjouterParametre(OleCommandeInsert, "@nom", nom);
                AjouterParametre(OleCommandeInsert, "@prenom", prenom);
                AjouterParametre(OleCommandeInsert, "@teldom", teldom);
                AjouterParametre(OleCommandeInsert, "@telbureau", telbureau);
                AjouterParametre(OleCommandeInsert, "@portable", portable);
                AjouterParametre(OleCommandeInsert, "@cleTypeContact", cleTypeContact);
                AjouterParametre(OleCommandeInsert, "@adresse", adresse);
                AjouterParametre(OleCommandeInsert, "@ligne1", ligne1);
                AjouterParametre(OleCommandeInsert, "@ligne2", ligne2);
                AjouterParametre(OleCommandeInsert, "@ligne3", ligne3);
                AjouterParametre(OleCommandeInsert, "@ligne4", ligne4);
                AjouterParametre(OleCommandeInsert, "@codepostal", codepostal);
                AjouterParametre(OleCommandeInsert, "@ville", ville);
                AjouterParametre(OleCommandeInsert, "@fax", fax);
                AjouterParametre(OleCommandeInsert, "@email", email);
                // The same user key fills both the creating and the modifying user columns, so a
                // new record shows its creator as the last modifier too.
                AjouterParametre(OleCommandeInsert, "@cleUtilisateurCreation", cleUtilisateur.ToString());
                AjouterParametre(OleCommandeInsert, "@cleUtilisateurModification", cleUtilisateur.ToString());
                AjouterParametre(OleCommandeInsert, "@commentaire", commentaire);
                AjouterParametre(OleCommandeInsert, "@ecrirePerso", ccpwp);
                AjouterParametre(OleCommandeInsert, "@emailing", newsletter);
                int count = 0;
                // ExecuteNonQuery gives the affected row count. The new key is read only when that
                // count is above zero, so an insert reporting zero rows leaves LastID empty.
                count = ExecuteNonQuery(OleCommandeInsert);

                //recuperation du code du dernier enregistrement
                String Sql = " SELECT last_insert_id() As LastID";
                // LAST_INSERT_ID() reports the value generated on the connection that runs it.
                // This read therefore has to follow the INSERT directly, on the same connection,
                // for the key to belong to the new client.
                MySqlCommand OleCommandeSelect = new MySqlCommand(Sql);

                if (count > 0)
                {
                    DataTable table = new DataTable();
                    OleCommandeSelect.Parameters.Clear();

                    table = ExecuteCommande(OleCommandeSelect);

                    if (table.Rows.Count > 0)
                    {
                        DataRow LigneCode;
                        //set de l'ID retourné
                        LigneCode = table.Rows[0];
                        // The key comes back under the alias LastID and is converted to text; for
                        // example, a new auto-increment value of 4821 is returned as "4821".
                        LastID = LigneCode["LastID"].ToString();
                    }
                }
            }
            catch
            {
                // Any exception in the insert or the key lookup ends up here and is reported only
                // as an empty result. Callers must test for string.Empty; they cannot catch an
                // exception.
                LastID = string.Empty;
            }
            return LastID;
        }


        /// <summary>
        /// Cree une fiche client dans la table CLIENT_NORVEREX
        /// par synchronisation par stp
        /// </summary>
        /// <param name="nom">Nom client</param>
        /// <param name="prenom">Prénom client</param>
        /// <param name="teldom">Téléphone principal</param>
        /// <param name="telbureau">Téléphone secondaire</param>
        /// <param name="portable">Téléphone mobile</param>
        /// <param name="adresse">Adresse client</param>
        /// <param name="ligne1">Complément 1 Adresse</param>
        /// <param name="ligne2">Complément 2 Adresse</param>
        /// <param name="ligne3">Complément 3 Adresse</param>
        /// <param name="codepostal">Code Postal</param>
        /// <param name="ville">Ville</param>
        /// <param name="fax">Fax Client</param>
        /// <param name="email">Email Client</param>
        /// <param name="dateBirth">Date de naissance Client</param>
        /// <returns>Le code Client crée</returns>
        public string CreationClientWeb(string cleClient, 
            string nom, string prenom, string teldom,
           string telbureau, string portable, string adresse,
           string ligne1, string ligne2, string ligne3,
           string codepostal,
           string ville, string fax, string email,
           DateTime dateBirth,
             string cleTypeContact, string cleCivilite, string clePays)
        {
            #region Init. variables
            // Writes a partner customer into CLIENT_NORVEREX under the caller's cleClient,
            // replacing any row that already has that key. It returns the LAST_INSERT_ID() value
            // read afterwards, or an empty string when the insert reports no row. Unlike
            // CreationFicheClient, country and civility are stored as labels rather than keys, and
            // exceptions from the delete and insert are not caught.
            bool erreur = false;
            string cleClientCree = string.Empty;
            int count = 0;
            #endregion
            // 1er Etape. Check si existe dans la DB
            string chercheSql = "SELECT * FROM CLIENT_NORVEREX WHERE CLE_CLIENT=@cleClient";
            MySqlCommand OleCommandeTest = new MySqlCommand(chercheSql);
            AjouterParametre(OleCommandeTest, "@cleClient", cleClient);
            DataTable tableTest = new DataTable();
            try
            {
                // If the lookup throws, erreur is set and the method still goes on to the delete
                // and the insert, treating the key as possibly present.
                tableTest = ExecuteCommande(OleCommandeTest);
            }
            catch (Exception ex)
            {
                erreur = true;
            }

            // A row that already holds this key also sets erreur. When the lookup throws,
            // tableTest keeps the empty table created above, so the null test only covers
            // ExecuteCommande itself returning null.
            if (tableTest != null && tableTest.Rows.Count > 0)
                erreur = true;

            count = 0;
            // When erreur is set, every CLIENT_NORVEREX row with this key is deleted first, so the
            // insert acts as a replace. Calling twice with cleClient "123" leaves one row holding
            // the second call's data.
            if (erreur)
            {
                string sqlDelete = "DELETE FROM CLIENT_NORVEREX WHERE CLE_CLIENT = @cleClient";
                var deleteCommand = new MySqlCommand(sqlDelete);
                AjouterParametre(deleteCommand, "@cleClient", cleClient);
                count = ExecuteNonQuery(deleteCommand);
            }

            // The column mapping differs from the parameter names: adresse goes to ADRESSE1,
            // ligne1 to ADRESSE2 and ligne2 to ADRESSE3. INTEGRATION gets the literal 0, because
            // the char '0' joined to the string text yields "0 )".
            string SQL_INSERT = " INSERT INTO CLIENT_NORVEREX "
            + " (CLE_CLIENT "
            + " ,NOM "
            + " ,PRENOM "
            + " ,ADRESSE1 "
            + " ,ADRESSE2 "
            + " ,ADRESSE3 "
            + " ,CP "
            + " ,VILLE "
            + " ,PAYS "
            + " ,TELDOM "
            + " ,TELBUR "
            + " ,TELMOB "
            + " ,FAX "
            + " ,EMAIL "
            + " ,DTNAISS "
            + " ,CIV "
            + " ,TYPE_CONTACT "
            + " ,INTEGRATION "
            + " )"
            + " VALUES ( "
            + " @cleClient , "
            + " @nom , "
            + " @prenom , "
            + " @adresse1 , "
            + " @adresse2 , "
            + " @adresse3 , "
            + " @cp , "
            + " @ville , "
            + " @pays , "
            + " @teldom , "
            + " @telbur , "
            + " @telmob , "
            + " @fax , "
            + " @email , "
            + ClsmySql.SqlDate(dateBirth) + " , "
            + " @civ , "
            + " @typeContact , "
            + '0'+ " )";
            MySqlCommand OleCommandeInsert = new MySqlCommand(SQL_INSERT);
            AjouterParametre(OleCommandeInsert, "@cleClient", cleClient);
            AjouterParametre(OleCommandeInsert, "@nom", nom);
            AjouterParametre(OleCommandeInsert, "@prenom", prenom);
            AjouterParametre(OleCommandeInsert, "@adresse1", adresse);
            AjouterParametre(OleCommandeInsert, "@adresse2", ligne1);
            AjouterParametre(OleCommandeInsert, "@adresse3", ligne2);
            AjouterParametre(OleCommandeInsert, "@cp", codepostal);
            AjouterParametre(OleCommandeInsert, "@ville", ville);
            // PAYS and CIV receive the labels returned by GetPaysFromCle and
            // GetLibelleCiviliteFromCle, so this table holds readable names where CLIENT holds
            // keys.
            AjouterParametre(OleCommandeInsert, "@pays", GetPaysFromCle(clePays));
            AjouterParametre(OleCommandeInsert, "@teldom", teldom);
            AjouterParametre(OleCommandeInsert, "@telbur", telbureau);
            AjouterParametre(OleCommandeInsert, "@telmob", portable);
            AjouterParametre(OleCommandeInsert, "@fax", fax);
            AjouterParametre(OleCommandeInsert, "@email", email);
            AjouterParametre(OleCommandeInsert, "@civ", GetLibelleCiviliteFromCle(cleCivilite));
            AjouterParametre(OleCommandeInsert, "@typeContact", cleTypeContact);

            // count is overwritten here, so the delete's row count has no effect on whether the
            // key is read back.
            count = ExecuteNonQuery(OleCommandeInsert);


            // 3eme Etape. On recupere la cle genérée
            // Attention, Uniquement valable si l'attribution
            // est automatique
            String Sql = " SELECT last_insert_id() As LastID";
            MySqlCommand OleCommandeSelect = new MySqlCommand(Sql);

            // The generated key is read only when the insert affected a row; otherwise the empty
            // string set at the start is returned.
            if (count > 0)
            {
                DataTable table = new DataTable();
                OleCommandeSelect.Parameters.Clear();

                table = ExecuteCommande(OleCommandeSelect);

                if (table.Rows.Count > 0)
                {
                    DataRow LigneCode;
                    //set de l'ID retourné
                    LigneCode = table.Rows[0];
                    cleClientCree = LigneCode["LastID"].ToString();
                }
            }
            return cleClientCree;
        }

        /// <summary>
        /// Returns the CLIENT rows for the given key, with columns renamed to NOM, PRENOM,
        /// PORTABLE, ADRESSE, CODEPOSTAL, VILLE, FAX, EMAIL and PAYS. MajClientReservation reads
        /// these aliases by name, so renaming one breaks the copy. The LEFT JOIN keeps a client
        /// with no matching country, and COALESCE then gives PAYS an empty string instead of NULL.
        /// An unknown key gives an empty table.
        /// </summary>
        public DataTable GetInfosClient(string sCleClient)
        {
            //recuperation des infos du client pour copie vers reservation
            string strSql = " SELECT " 
                + " NOM_CLIENT AS 'NOM' " 
                + " ,PRENOM_CLIENT AS 'PRENOM' " 
                + " ,PORTABLE_CLIENT AS 'PORTABLE' " 
                + " ,ADRESSE_CLIENT AS 'ADRESSE' " 
                + " ,CODE_POSTAL_CLIENT AS 'CODEPOSTAL' " 
                + " ,VILLE_CLIENT AS 'VILLE' " 
                + " ,FAX_CLIENT AS 'FAX' " 
                + " ,EMAIL_CLIENT AS 'EMAIL' " 
                + " ,COALESCE( P.NOM_PAYS ,'') AS 'PAYS'"
                + " FROM CLIENT "
                + " LEFT JOIN PAYS P ON P.CLE_PAYS = CLIENT.CLE_PAYS "
                + " WHERE CLE_CLIENT = @cleClient";
            MySqlCommand OleCommande = new MySqlCommand(strSql);
            AjouterParametre(OleCommande, "@cleClient", sCleClient);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(OleCommande);

            return dt;
        }

        /// <summary>
        /// Copies the CLIENT details of lCleClient onto booking lCleReservation and returns true
        /// when the UPDATE reports at least one affected row. When the client has no row, no UPDATE
        /// runs and the result is false.
        /// </summary>
        public bool MajClientReservation(long lCleReservation, long lCleClient)
        {
            string strNomClient = string.Empty;
            int nRes = 0;
            //Recupere les infos client pour les recopier sur la reservation
            DataTable dtClient = null;
            dtClient = GetInfosClient(lCleClient.ToString());
            if (!(dtClient == null || dtClient.Rows.Count <= 0))
            {
                DataRow LigneValeur;
                LigneValeur = dtClient.Rows[0];

                //creation du nom client
                strNomClient = LigneValeur["NOM"].ToString();
                // NOM_RESERVATION is built as surname, space, first name; for example, NOM
                // "DUPONT" and PRENOM "Jean" give "DUPONT Jean". A NULL first name becomes an
                // empty string, which leaves "DUPONT " with its trailing space.
                strNomClient += " ";
                strNomClient += LigneValeur["PRENOM"].ToString();

                //complétion de la reservation
                string strChaineSQL = " UPDATE RESERVATION " 
                    + " SET CLE_CLIENT = @cleClient"
                    + " ,NOM_RESERVATION = @nomReservation"
                    + " ,ADRESSE_RESERVATION = @adresse"
                    + " ,CODE_POSTAL = @codePostal"
                    + " ,VILLE = @ville"
                    + " ,EMAIL_RESERVATION = @email"
                    + " ,PAYS =  @pays"
                    + " ,TEL_PORTABLE = @portable"
                + " WHERE CLE_RESERVATION =  @cleReservation";
                MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
                // The booking's CLE_CLIENT is set to the same key used for the lookup, and the
                // other columns come straight from the row. DBNull values become empty strings
                // through ToString(), so they are written as '' rather than NULL.
                AjouterParametre(OleCommande, "@cleClient", lCleClient.ToString());
                AjouterParametre(OleCommande, "@nomReservation", strNomClient);
                AjouterParametre(OleCommande, "@adresse", LigneValeur["ADRESSE"].ToString());
                AjouterParametre(OleCommande, "@codePostal", LigneValeur["CODEPOSTAL"].ToString());
                AjouterParametre(OleCommande, "@ville", LigneValeur["VILLE"].ToString());
                AjouterParametre(OleCommande, "@email", LigneValeur["EMAIL"].ToString());
                AjouterParametre(OleCommande, "@pays", LigneValeur["PAYS"].ToString());
                AjouterParametre(OleCommande, "@portable", LigneValeur["PORTABLE"].ToString());
                AjouterParametre(OleCommande, "@cleReservation", lCleReservation.ToString());
                nRes = ExecuteNonQuery(OleCommande);
            }

            return (nRes > 0);
        }

        /// <summary>
        /// Copies a customer's details onto a booking. isCleClient chooses the source: true reads
        /// CLIENT and false reads CLIENT_NORVEREX. A key of 0 returns false before any query runs.
        /// </summary>
        public bool MajClientReservation(long lCleReservation, long lCleClient, bool isCleClient)
        {
            if (lCleClient == 0)
                return false;
            string strNomClient = string.Empty;
            int nRes = 0;
            //Recupere les infos client pour les recopier sur la reservation
            DataTable dtClient = null;
            if (isCleClient)
                dtClient = GetInfosClient(lCleClient.ToString());
            else
                dtClient = GetInfosClientNorverex(lCleClient);

            if (!(dtClient == null || dtClient.Rows.Count <= 0))
            {
                DataRow LigneValeur;
                LigneValeur = dtClient.Rows[0];

                //creation du nom client
                strNomClient = LigneValeur["NOM"].ToString();
                // The name is built the same way as in the two-argument overload, as surname and
                // first name joined by one space.
                strNomClient += " ";
                strNomClient += LigneValeur["PRENOM"].ToString();

                //complétion de la reservation
                string strChaineSQL = " UPDATE RESERVATION "
                    + " SET CLE_CLIENT = @cleClient"
                    + " ,NOM_RESERVATION = @nomReservation"
                    + " ,ADRESSE_RESERVATION = @adresse"
                    + " ,CODE_POSTAL = @codePostal"
                    + " ,VILLE = @ville"
                    + " ,EMAIL_RESERVATION = @email"
                    + " ,PAYS =  @pays"
                    + " ,TEL_PORTABLE = @portable"
                + " WHERE CLE_RESERVATION =  @cleReservation";
                MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
                // CLE_CLIENT on the booking receives lCleClient whichever table the details came
                // from, so for a CLIENT_NORVEREX source it holds that table's key.
                AjouterParametre(OleCommande, "@cleClient", lCleClient.ToString());
                AjouterParametre(OleCommande, "@nomReservation", strNomClient);
                AjouterParametre(OleCommande, "@adresse", LigneValeur["ADRESSE"].ToString());
                AjouterParametre(OleCommande, "@codePostal", LigneValeur["CODEPOSTAL"].ToString());
                AjouterParametre(OleCommande, "@ville", LigneValeur["VILLE"].ToString());
                AjouterParametre(OleCommande, "@email", LigneValeur["EMAIL"].ToString());
                AjouterParametre(OleCommande, "@pays", LigneValeur["PAYS"].ToString());
                AjouterParametre(OleCommande, "@portable", LigneValeur["PORTABLE"].ToString());
                AjouterParametre(OleCommande, "@cleReservation", lCleReservation.ToString());
                nRes = ExecuteNonQuery(OleCommande);
            }

            // A false result covers two cases that are not told apart: no source row was found, or
            // the UPDATE touched no booking.
            return (nRes > 0);
        }

        /// <summary>
        /// Reads a partner customer from CLIENT_NORVEREX in the same column shape as
        /// GetInfosClient, so MajClientReservation can use either source unchanged. The key is a
        /// long, so the formatted value is always digits.
        /// </summary>
        private DataTable GetInfosClientNorverex(long cleClient)
        {
            //recuperation des infos du client pour copie vers reservation
            string strSql = string.Format(@"SELECT
    NOM AS 'NOM',
    PRENOM AS 'PRENOM',
    TELMOB AS 'PORTABLE',
    CONCAT(ADRESSE1, '\r\n', ADRESSE2) AS 'ADRESSE',
    CP AS 'CODEPOSTAL',
    VILLE AS 'VILLE',
    FAX AS 'FAX',
    EMAIL AS 'EMAIL',
    PAYS AS 'PAYS'
FROM CLIENT_NORVEREX
WHERE CLE_CLIENT = {0}", cleClient);
            // No parameters are added, because the key is already in the text through
            // string.Format. Inside the verbatim string, the backslashes of '\r\n' reach the
            // server, and MySQL decodes them into a carriage return and line feed that put
            // ADRESSE1 and ADRESSE2 on two lines. CONCAT yields NULL when either part is NULL, and
            // callers then see an empty ADRESSE.
            MySqlCommand OleCommande = new MySqlCommand(strSql);
            DataTable dt = new DataTable();
            dt = ExecuteCommande(OleCommande);
            return dt;
        }

        /// <summary>
        /// Met à jour les informations d'un client
        /// enregistré dans WPv11 et envoyé vers Norverex
        /// </summary>
        /// <param name="sCleClient"></param>
        /// <param name="sAdresse"></param>
        /// <param name="sCodePostal"></param>
        /// <param name="sVille"></param>
        /// <param name="sLigne2"></param>
        /// <param name="DateNaissance"></param>
        /// <param name="sFax"></param>
        /// <param name="sPortable"></param>
        /// <param name="sTelDom"></param>
        /// <returns></returns>
        public bool MajClient(string sCleClient, string sAdresse, string sCodePostal, string sVille, string sLigne2, DateTime DateNaissance, string sFax, string sPortable, string sTelDom)
        {
            // Overwrites one CLIENT row's address, postcode, city, LIGNE2, birth date, fax, mobile
            // and home phone, and returns true when at least one row is affected. A null argument
            // writes NULL through AjouterParametre, and the birth date is inlined through
            // ClsmySql.SqlDate. Name, email, country and the modification date and user keep their
            // values.
            int nRes = 0;
            //mise à jour du client
            string strChaineSQL = " UPDATE CLIENT "
                + " SET ADRESSE_CLIENT = @adresse"
                + " ,CODE_POSTAL_CLIENT = @codePostal"
                + " ,VILLE_CLIENT = @ville"
                + " ,LIGNE2 = @ligne2"
                + " ,DATE_NAISSANCE = " + ClsmySql.SqlDate(DateNaissance)
                + " ,FAX_CLIENT = @fax"
                + " ,PORTABLE_CLIENT =  @portable"
                + " ,TELDOM_CLIENT = @telDom"
                + " WHERE CLE_CLIENT = @cleClient";
            MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
            AjouterParametre(OleCommande, "@adresse", sAdresse);
            AjouterParametre(OleCommande, "@codePostal", sCodePostal);
            AjouterParametre(OleCommande, "@ville", sVille);
            AjouterParametre(OleCommande, "@ligne2", sLigne2);
            AjouterParametre(OleCommande, "@fax", sFax);
            AjouterParametre(OleCommande, "@portable", sPortable);
            AjouterParametre(OleCommande, "@telDom", sTelDom);
            AjouterParametre(OleCommande, "@cleClient", sCleClient);
            nRes = ExecuteNonQuery(OleCommande);

            return (nRes > 0);
        }
        #endregion

        #region Gestion Reservations BO
        /// <summary>
        /// Deletes every booking with status 'T' that has no LIGNE_RESERVATION rows. The LEFT JOIN
        /// keeps such bookings with NULL line columns, and COUNT on the line key ignores NULLs, so
        /// HAVING ... = 0 selects exactly those. For example, booking 10 with no lines is deleted,
        /// while booking 11 with two lines is kept.
        /// </summary>
        public void CleanReservationsTransmises()
        {
            StringBuilder query = new StringBuilder();
            string strRes = string.Empty;
            query.Append(" SELECT  r.Cle_Reservation ");
            query.Append(" FROM reservation r");
            query.Append("    LEFT JOIN ligne_reservation lr on lr.cle_reservation = r.cle_reservation ");
            query.Append(" WHERE r.statut_resa ='T'");
            query.Append(" GROUP BY r.Cle_Reservation");
            query.Append(" HAVING COUNT(lr.Cle_lignereservation) = 0");

            MySqlCommand OleCommande = new MySqlCommand(query.ToString());
            DataTable dtListeReservation = new DataTable();
            dtListeReservation = ExecuteCommande(OleCommande);

            // Each booking is removed by its own DELETE keyed on the value read above. Nothing is
            // returned, so the caller does not learn how many bookings were removed.
            foreach (DataRow rowReservation in dtListeReservation.Rows)
            {
                string sCleReservation = rowReservation["Cle_Reservation"].ToString();

                string strChaineSQL = "DELETE FROM RESERVATION WHERE CLE_RESERVATION = @cleReservation";
                MySqlCommand cmd = new MySqlCommand(strChaineSQL);
                AjouterParametre(cmd, "@cleReservation", sCleReservation);
                ExecuteNonQuery(cmd);
            }

        }

        /// <summary>
        /// Recupération de la clé réservation en fonction de la représentation, le contingent et la série
        /// (utilisé pour annulation de place synchro)
        /// </summary>
        /// <param name="sCleRepresentation"></param>
        /// <param name="sCleContingent"></param>
        /// <param name="sSerie"></param>
        /// <returns></returns>
        public DataTable GetReservationTransmise(string sCleRepresentation, string sCleContingent, string sSerie)
        {
            // Looks up transmitted ('T') bookings that own a line in status 6 whose seat, in
            // status 7, belongs to the given performance, contingent and series. A null or empty
            // performance or contingent key returns null rather than an empty table, so callers
            // must check for both.
            if (string.IsNullOrEmpty(sCleRepresentation) || string.IsNullOrEmpty(sCleContingent))
            {
                return null;
            }
            // CODE ["T"]
            string strCodeStatutResa = "T";

            // The line status 6 and seat status 7 are fixed in the join conditions, while the
            // booking status is bound as a parameter. GROUP BY CLE_RESERVATION folds several
            // matching lines of one booking into a single row, so a booking with three matching
            // lines appears once.
            string strSql = " SELECT " +
                "  R.CLE_RESERVATION " +
                "  FROM RESERVATION R " +
                "  INNER JOIN LIGNE_RESERVATION LR ON LR.CLE_RESERVATION = R.CLE_RESERVATION " +
                "      AND STATUT_LIGNERESERVATION = 6 " +
                "  INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_PLACEREPRESENTATION = LR.CLE_PLACEREPRESENTATION  " +
                "  AND PR.CLE_REPRESENTATION = @cleRepresentation" +
                "  AND PR.CLE_CONTINGENT = @cleContingent" +
                "  AND PR.CLE_SERIE = @serie" +
                "  AND PR.STATUT_PLACE = 7 " +
                "  WHERE R.STATUT_RESA = @statutResa" +
                " GROUP BY CLE_RESERVATION ";
            MySqlCommand OleCommande = new MySqlCommand(strSql);
            AjouterParametre(OleCommande, "@cleRepresentation", sCleRepresentation);
            AjouterParametre(OleCommande, "@cleContingent", sCleContingent);
            // The series is not checked beforehand. A null sSerie is bound as NULL, and because
            // PR.CLE_SERIE = NULL is never true in SQL, the query then returns no rows.
            AjouterParametre(OleCommande, "@serie", sSerie);
            AjouterParametre(OleCommande, "@statutResa", strCodeStatutResa);
            DataTable TableauResa = new DataTable();
            TableauResa = ExecuteCommande(OleCommande);

            return TableauResa;
        }

        /// <summary>
        /// Méthode surchargée qui agit en fonction du nom de la réservation
        /// </summary>
        /// <param name="sCleRepresentation"></param>
        /// <param name="sNomReservation"></param>
        /// <returns></returns>
        public DataTable GetReservationTransmise(string sCleRepresentation, string sNomReservation)
        {
            // Runs the same search as the three-argument overload, but matches seats on the
            // performance only and the booking on its exact NOM_RESERVATION, the "NOM PRENOM" text
            // that MajClientReservation writes. Only an empty performance key returns null; a null
            // name is bound as NULL and matches nothing.
            if (string.IsNullOrEmpty(sCleRepresentation)) return null;

            string strCodeStatutResa = "T";
            string strSql = " SELECT " +
                "  R.CLE_RESERVATION " +
                "  FROM RESERVATION R " +
                "  INNER JOIN LIGNE_RESERVATION LR ON LR.CLE_RESERVATION = R.CLE_RESERVATION " +
                "      AND STATUT_LIGNERESERVATION = 6 " +
                "  INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_PLACEREPRESENTATION "+
                "   = LR.CLE_PLACEREPRESENTATION  " +
                "  AND PR.CLE_REPRESENTATION = @cleRepresentation" +
                "  AND PR.STATUT_PLACE = 7 " +
                "  WHERE R.STATUT_RESA = @statutResa" +
                "  AND R.NOM_RESERVATION = @nomReservation" + 
                " GROUP BY CLE_RESERVATION ";
            MySqlCommand OleCommande = new MySqlCommand(strSql);
            AjouterParametre(OleCommande, "@cleRepresentation", sCleRepresentation);
            AjouterParametre(OleCommande, "@statutResa", strCodeStatutResa);
            AjouterParametre(OleCommande, "@nomReservation", sNomReservation);
            DataTable dtReservation = new DataTable();
            dtReservation = ExecuteCommande(OleCommande);

            return dtReservation;
        }

        /// <summary>
        /// Mise à jour des zones quantités et prix d'une réservation
        /// </summary>
        /// <param name="cleReservation"></param>
        /// <param name="quantite"></param>
        /// <param name="numStatut"></param>
        /// <returns></returns>
        public bool MajInfosReservation(long cleReservation, int quantite, string numStatut)
        {
            // Sets a booking's seat count and status and resets both amount columns to 0. The
            // returned flag reflects only this first UPDATE, not the locking step below.
            int nRes = 0;
            //maj des infos de la reservation
            string strChaineSQL = " UPDATE RESERVATION "
                + " SET MONTANT_FRANC = 0 "
                + " ,MONTANT_EURO = 0 "
                + " ,NB_PLACES = @nbPlaces"
                + " ,STATUT_RESA =  @statutResa"
            + " WHERE CLE_RESERVATION =  @cleReservation";
            MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
            AjouterParametre(OleCommande, "@nbPlaces", quantite.ToString());
            AjouterParametre(OleCommande, "@statutResa", numStatut);
            AjouterParametre(OleCommande, "@cleReservation", cleReservation.ToString());
            nRes = ExecuteNonQuery(OleCommande);

            // The comparison is ordinal and case-sensitive, so only the exact status "T" sets
            // VERROUILLEE to -1, on a booking whose status has just been written as "T"; "t" does
            // not lock it.
            if (numStatut.Equals("T"))
            {
                // maj VEROUILLEE CHK
                string strVerrou = " UPDATE RESERVATION "
                    + " SET VERROUILLEE=-1 "
                    + " WHERE CLE_RESERVATION =  @cleReservation";
                MySqlCommand cmdVerrou = new MySqlCommand(strVerrou);
                AjouterParametre(cmdVerrou, "@cleReservation", cleReservation.ToString());
                ExecuteNonQuery(cmdVerrou);
            }

            return (nRes > 0);

        }
        #endregion
        
        #region Gestion Representation
        /// <summary>
        /// Returns the performance, price category, franc and euro prices, and DROIT_GARDE amounts
        /// of one TARIF_REPRESENTATION row; an unknown tariff key gives an empty table.
        /// </summary>
        public DataTable GetInfosTarif(string cleTarif)
        {
            //recuperation de la cle de la representation correspondant au tarif
            string strChaineSQL = " SELECT CLE_REPRESENTATION "
            + " ,CLE_CAT_TARIF "
            + " ,PRIX_FRANC "
            + " ,PRIX_EURO "
            + " ,DROIT_GARDE_FRANC "
            + " ,DROIT_GARDE_EURO "
            + " FROM TARIF_REPRESENTATION "
            + " WHERE CLE_TARIF_REPRESENTATION = @cleTarif";
            MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
            AjouterParametre(OleCommande, "@cleTarif", cleTarif);
            DataTable dtInfosTarif = new DataTable();
            dtInfosTarif = ExecuteCommande(OleCommande);

            return dtInfosTarif;
        }

        /// <summary>
        /// Finds the tariff for a performance, price category and series, limited to rows with
        /// INTERFACE = 1 and WEB = 0. All matching rows are returned, and the caller picks the one
        /// to use.
        /// </summary>
        public DataTable GetInfosTarifFromRepCatTarifSerie(string cleRep, string cleCatTarif, string cleSerie)
        {
            //recuperation du tarif correspondant a la representation, la categorie et la serie
            string strChaineSQL = " SELECT CLE_REPRESENTATION "
            + " ,CLE_CAT_TARIF "
            + " ,PRIX_FRANC "
            + " ,PRIX_EURO "
            + " ,DROIT_GARDE_FRANC "
            + " ,DROIT_GARDE_EURO "
            + " FROM TARIF_REPRESENTATION "
            + " WHERE CLE_REPRESENTATION = @cleRep"
            + " AND CLE_CAT_TARIF= @cleCatTarif"
            + " AND CLE_SERIE= @cleSerie"
            +" AND INTERFACE = 1 AND WEB = 0";
            MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
            AjouterParametre(OleCommande, "@cleRep", cleRep);
            AjouterParametre(OleCommande, "@cleCatTarif", cleCatTarif);
            AjouterParametre(OleCommande, "@cleSerie", cleSerie);
            DataTable dtInfosTarif = new DataTable();
            dtInfosTarif = ExecuteCommande(OleCommande);

            return dtInfosTarif;
        }

        /// <summary>
        /// Le mouvment de caisse a une référence dur la reservation
        /// </summary>
        /// <param name="sCleModeReglement"></param>
        /// <param name="sCleReservation"></param>
        /// <param name="sCleUtilisateur"></param>
        public void MouvementCaisseSurResa(string sCleModeReglement, string sCleReservation, string sCleUtilisateur,
            DateTime date, DateTime heure, string sCleClient, bool utiliseCompteClient, out double montant, out string sCleMvtCaisse, out string sCleEncaissement)
        {
            // Records a booking's payment in three linked inserts: a MOUVEMENT_CAISSE row carrying
            // the booking totals, an ENCAISSEMENT row for the payment mode, and an ENC_CAISSE row
            // that joins the two keys. The out keys start at "0" and keep that value when an
            // insert reports no row; the link row is then still written with "0".
            sCleMvtCaisse = "0";
            sCleEncaissement = "0";
            string TypeMvt = "1";
            double montantResa = 0.0;
            double droitGarderesa = 0.0;
            string cleReglement = "0";

            TypeMvt = "1"; // vente !
            //1 ) calculer le montant total a encaisser pour la réservation
            GetMttResa(sCleReservation, out montantResa, out droitGarderesa);

            // montant hands the euro total from GetMttResa back to the caller; the DROIT_GARDE
            // total is only written to the movement.
            montant = montantResa;
            double droitgarde = droitGarderesa;
            // With utiliseCompteClient set, the payment-mode key becomes "0" for both the movement
            // and the ENCAISSEMENT row, and the conversion rate is looked up for "0" as well;
            // otherwise sCleModeReglement is used.
            cleReglement = utiliseCompteClient ? "0" : sCleModeReglement;

            //1 ) inserer le mouvement de caisse
            string strChaineSQL = " INSERT INTO MOUVEMENT_CAISSE SET "
            + " CLE_RESERVATION= @cleReservation"
            + " ,CLE_UTILISATEUR= @cleUtilisateur"
            + " ,CLE_MODEREGLEMENT= @cleModeReglement"
            + " ,TAUX_CONVERSION= @tauxConversion"
            + " ,TYPE_MVT= @typeMvt"
            + " ,DATE_MVT= " + ClsmySql.SqlDate(date)
            + " ,HEURE_MVT= " + ClsmySql.SqlHeure(heure)
            + " ,MONTANT_EURO= " + ClsmySql.SqlDouble(montant.ToString())
            + " ,MONTANT_FRANC= " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(montant).ToString())
            + " ,DROIT_GARDE_EURO= " + ClsmySql.SqlDouble(droitgarde.ToString())
            + " ,DROIT_GARDE_FRANC= " + ClsmySql.SqlDouble(ClsmySql.ConversionEuroFranc(droitgarde).ToString());
            // The amounts are inlined through ClsmySql.SqlDouble, and the franc columns take
            // ClsmySql.ConversionEuroFranc of the euro values; the date and time go in through
            // SqlDate and SqlHeure.
            MySqlCommand OleCommande = new MySqlCommand(strChaineSQL);
            AjouterParametre(OleCommande, "@cleReservation", sCleReservation);
            AjouterParametre(OleCommande, "@cleUtilisateur", sCleUtilisateur);
            AjouterParametre(OleCommande, "@cleModeReglement", cleReglement);
            AjouterParametre(OleCommande, "@tauxConversion", GetTauxConversionFromCleModeRegl(cleReglement));
            AjouterParametre(OleCommande, "@typeMvt", TypeMvt);

            int count = 0;
            count = ExecuteNonQuery(OleCommande);

            //recuperation du code du mouvement de caisse
            String SqlMvt = " SELECT last_insert_id() As LastID";
            MySqlCommand OleCommandeMvtCaisse = new MySqlCommand(SqlMvt);

            // Each LAST_INSERT_ID() read comes right after its own INSERT. If the ENCAISSEMENT
            // insert ran before this read, the read would return the encaissement key instead of
            // the movement key.
            if (count > 0)
            {
                DataTable tableMvt = new DataTable();
                OleCommandeMvtCaisse.Parameters.Clear();

                tableMvt = ExecuteCommande(OleCommandeMvtCaisse);

                if (tableMvt.Rows.Count > 0)
                {
                    DataRow LigneCode;
                    //set de l'ID retourné
                    LigneCode = tableMvt.Rows[0];
                    sCleMvtCaisse = LigneCode["LastID"].ToString();
                }
            }

            //2 - On insert un nouvel encaissem
            string StrSql = " INSERT INTO ENCAISSEMENT SET CLE_MODEREGLEMENT= @cleModeReglement";
            // The ENCAISSEMENT row stores only the payment mode; its link to the movement is made
            // by the ENC_CAISSE row below.
            MySqlCommand OleCommandeInsert = new MySqlCommand(StrSql);
            AjouterParametre(OleCommandeInsert, "@cleModeReglement", cleReglement);
            // count is reused for this insert, so the encaissement key is read only when this
            // second insert affected a row.
            count = ExecuteNonQuery(OleCommandeInsert);

            //recuperation du code du dernier enregistrement
            String Sql = " SELECT last_insert_id() As LastID";
            MySqlCommand OleCommande2 = new MySqlCommand(Sql);

            if (count > 0)
            {
                DataTable table = new DataTable();
                OleCommande2.Parameters.Clear();

                table = ExecuteCommande(OleCommande2);

                if (table.Rows.Count > 0)
                {
                    DataRow LigneCode;
                    //set de l'ID retourné
                    LigneCode = table.Rows[0];
                    sCleEncaissement = LigneCode["LastID"].ToString();
                }
            }

            // 3 - Maj MvtCaisse
            string SqlB = " INSERT INTO ENC_CAISSE SET CLE_ENCAISSEMENT= @cleEncaissement" +
                          " ,CLE_MVTCAISSE= @cleMvtCaisse";
            // The link row is inserted whatever the earlier counts were. Its row count is stored
            // in count, but the method returns nothing.
            MySqlCommand OleCommandeMaj = new MySqlCommand(SqlB);
            AjouterParametre(OleCommandeMaj, "@cleEncaissement", sCleEncaissement);
            AjouterParametre(OleCommandeMaj, "@cleMvtCaisse", sCleMvtCaisse);
            count = ExecuteNonQuery(OleCommandeMaj);
        }

        /// <summary>
        /// Reads the current statuses of a booking line and its seat, then sets the line to status
        /// 2 and the seat to status 7, and returns true when the UPDATE reports affected rows. The
        /// out values give the statuses as they were before the change, defaulting to "1" and "2"
        /// when no row matches. A line whose performance has STATUT_REPRESENTATION 1 is not found
        /// by the query, so it is left unchanged and the result is false.
        /// </summary>
        public bool ModificationStatutLigne(string sCleLigneReservation, out string sStatutLigneResa, out string sStatutPlaceRep)
        {
            sStatutLigneResa = "1";
            sStatutPlaceRep = "2";
            int nRes;

            StringBuilder query = new StringBuilder();
            query.Append("SELECT LR.STATUT_LIGNERESERVATION,PR.STATUT_PLACE ");
            query.Append(" FROM LIGNE_RESERVATION LR ");
            query.Append(" INNER JOIN PLACE_REPRESENTATION PR ON PR.CLE_PLACEREPRESENTATION = LR.CLE_PLACEREPRESENTATION ");
            query.Append(" INNER JOIN REPRESENTATION R ON R.CLE_REPRESENTATION = PR.CLE_REPRESENTATION ");
            query.Append(" WHERE R.STATUT_REPRESENTATION <> 1");
            query.Append(" AND LR.CLE_LIGNERESERVATION = @cleLigneReservation");
            MySqlCommand OleCommande = new MySqlCommand(query.ToString());
            AjouterParametre(OleCommande, "@cleLigneReservation", sCleLigneReservation);
            DataTable LaTable = new DataTable();
            LaTable = ExecuteCommande(OleCommande);

            if (LaTable.Rows.Count > 0)
            {
                //Recupère les statuts
                foreach (DataRow myRow in LaTable.Rows)
                {
                    sStatutLigneResa = myRow["STATUT_LIGNERESERVATION"].ToString();
                    sStatutPlaceRep = myRow["STATUT_PLACE"].ToString();
                }

                //update
                query = new StringBuilder();
                // The multi-table UPDATE changes both tables in one statement, joined on the seat
                // key. MySQL counts affected rows across both tables, and any count above 0 is
                // treated as success.
                query.Append("UPDATE LIGNE_RESERVATION,PLACE_REPRESENTATION ");
                query.Append(" SET LIGNE_RESERVATION.STATUT_LIGNERESERVATION=2");
                query.Append(" ,PLACE_REPRESENTATION.STATUT_PLACE=7");
                query.Append(" WHERE PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION=LIGNE_RESERVATION.CLE_PLACEREPRESENTATION");
                query.Append(" AND LIGNE_RESERVATION.CLE_LIGNERESERVATION=@cleLigneReservation");
                
                MySqlCommand OleCommandeUpdate = new MySqlCommand(query.ToString());
                AjouterParametre(OleCommandeUpdate, "@cleLigneReservation", sCleLigneReservation);
                nRes = 0;
                nRes = ExecuteNonQuery(OleCommandeUpdate);

                return (nRes > 0);
            }
            return false;
        }

        #endregion
    }
}
