/*
 * Reads reference data and seat inventory for the partner interface out of the MySQL ticketing
 * database. getListePaysCiviliteNorverex loads the embedded country and civility CSV resources
 * into ListPaysNorverex and ListCiviliteNorverex, and it must have run before GetPaysFromCle or
 * GetLibelleCiviliteFromCle. Those two methods turn a partner key into a partner label, then into
 * a local key through GetClePays or GetCleCiv, which insert the label when it is unknown, and
 * finally into the local label. The other methods build SQL text around an oidSeance key, a
 * contingent, status values and series lists, and return the DataTable from ExecuteCommande. Some
 * of them count seats per zone, series and contingent, some list numbered seats one row per seat,
 * and the IsSeanceNumeroteMixte overloads report whether a contingent holds any seat without a
 * number.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Reflection;
using MySql.Data.MySqlClient;
using System.Data;

namespace Norvatro.Norverex.DataProvider
{
    public partial class MySQLDataProvider : IDataProvider
    { 
         /// <summary>
         /// Fills both lookup dictionaries from embedded resources whose lines read "key;label", so
         /// "12;Label" adds 12 → "Label". A duplicate key makes Dictionary.Add throw, a non-integer
         /// first field makes int.Parse throw, and a line without ';' throws
         /// IndexOutOfRangeException on stringarray[1].
         /// </summary>
         public void getListePaysCiviliteNorverex()
         {
             // Both dictionaries are replaced rather than added to, so calling the method again
             // reloads them from scratch instead of throwing on keys that are already present.
             ListPaysNorverex = new Dictionary<int, string>();
             ListCiviliteNorverex = new Dictionary<int, string>();

             string line;
             string[] stringarray;

             // If no resource has this exact name, GetManifestResourceStream returns null and the
             // StreamReader constructor throws ArgumentNullException.
             using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Norvatro.Norverex.DataProvider.pays_norverex.csv"))
             {
                 using (TextReader reader = new StreamReader(stream))
                 {

                     // Reading stops at the end of the stream or at the first empty line, so any
                     // lines after a blank line are never loaded.
                     while (!string.IsNullOrEmpty((line = reader.ReadLine())))
                     {
                         // Only the first two ';' fields are used; any further fields on the line
                         // are ignored.
                         stringarray = line.Split(new char[] { ';' });
                         ListPaysNorverex.Add(int.Parse(stringarray[0]), stringarray[1]);
                     }
                 }
             }

             // Same format and failure rules as the country file, loaded into
             // ListCiviliteNorverex.
             using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Norvatro.Norverex.DataProvider.civ_norverex.csv"))
             {
                 using (TextReader reader = new StreamReader(stream))
                 {

                     while (!string.IsNullOrEmpty((line = reader.ReadLine())))
                     {
                         stringarray = line.Split(new char[] { ';' });
                         ListCiviliteNorverex.Add(int.Parse(stringarray[0]), stringarray[1]);
                     }
                 }
             }
         }

        /// <summary>
        /// Maps a partner civility key to a local label in three steps: the partner key gives the
        /// partner label through ListCiviliteNorverex, GetCleCiv turns that label into a local
        /// CLE_CIVILITE, and the query reads LIBELLE_CIVILITE for that key. Example: cle "2" gives
        /// a label, GetCleCiv returns "5", and the label of row 5 is returned. A null or empty key,
        /// an unknown key or an empty result all give "".
        /// </summary>
        public string GetLibelleCiviliteFromCle(string cle)
        {
            string retour = "";
            if (!string.IsNullOrEmpty(cle))
            {
                string civiliteNorverex;

                try
                {
                    // Relies on getListePaysCiviliteNorverex having filled the dictionary.
                    // Convert.ToInt32 throws FormatException on non-numeric text, and that
                    // exception is not caught, so only a numeric key that is missing from the
                    // dictionary becomes "".
                    civiliteNorverex = ListCiviliteNorverex[Convert.ToInt32(cle)];
                }
                catch (KeyNotFoundException )
                {
                    return "";
                }

                StringBuilder req = new StringBuilder();

                req.Append(" SELECT LIBELLE_CIVILITE ");
                req.Append(" FROM CIVILITE ");
                req.Append(" WHERE CLE_CIVILITE = ");
                // GetCleCiv inserts a CIVILITE row when the label is unknown, so this lookup can
                // write to the database before it reads.
                req.Append(ClsmySql.SqlTexte(GetCleCiv(civiliteNorverex)));

                MySqlCommand myCommand = new MySqlCommand(req.ToString());
                System.Data.DataTable dt = new System.Data.DataTable();
                dt = ExecuteCommande(myCommand);
                // Only the first row is read; when there are none, retour stays "".
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    retour = row["LIBELLE_CIVILITE"].ToString();
                }
            }
            return retour;
        }

        /// <summary>
        /// Returns the local CLE_CIVILITE whose label matches civilite exactly, and creates the row
        /// when none matches. It returns "0" for null or empty input, and also when the insert
        /// affects no row or the id read-back returns nothing.
        /// </summary>
        public string GetCleCiv(string civilite)
        {
            string cleCiviliteNorverex = "0";

            if (!string.IsNullOrEmpty(civilite))
            {
                StringBuilder req = new StringBuilder();

                req.Append(" SELECT CLE_CIVILITE ");
                req.Append(" FROM CIVILITE ");
                req.Append(" WHERE LIBELLE_CIVILITE = ");
                req.Append(ClsmySql.SqlTexte(civilite));

                MySqlCommand myCommand = new MySqlCommand(req.ToString());
                System.Data.DataTable dt = new System.Data.DataTable();
                dt = ExecuteCommande(myCommand);
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    // The assignment only feeds the return value; if several rows share the label,
                    // the first one returned wins.
                    return cleCiviliteNorverex = row["CLE_CIVILITE"].ToString();
                }
                else
                {
                    if (dt.Rows.Count == 0)
                    {
                        int nb = 0;
                        req = new StringBuilder();
                        // Only LIBELLE_CIVILITE is supplied, so the new key is the value MySQL
                        // generates for the row. It is read back with last_insert_id().
                        req.Append(" INSERT INTO CIVILITE (LIBELLE_CIVILITE) VALUES ( ");
                        req.Append(ClsmySql.SqlTexte(civilite));
                        req.Append(" )");
                        MySqlCommand myCommandInsert = new MySqlCommand(req.ToString());
                        nb = ExecuteNonQuery(myCommandInsert);
                        string lastqry = @" SELECT last_insert_id() As LastID";

                        MySqlCommand myCommandselect = new MySqlCommand(lastqry);
                        // The new id is queried only when the insert reports at least one affected
                        // row; otherwise the method falls through to "0".
                        if (nb > 0)
                        {
                            System.Data.DataTable dtnewpays = new System.Data.DataTable();
                            myCommandselect.Parameters.Clear();
                            dtnewpays = ExecuteCommande(myCommandselect);
                            if (dtnewpays.Rows.Count > 0)
                            {
                                DataRow newrow = dtnewpays.Rows[0];
                                // The generated id is returned as text, the same form as the
                                // SELECT branch.
                                return newrow["LastID"].ToString();
                            }
                        }
                    }


                }
            }
            return cleCiviliteNorverex;
        }

        /// <summary>
        /// The same three-step mapping for countries: partner key to partner country name through
        /// ListPaysNorverex, name to local CLE_PAYS through GetClePays, then CLE_PAYS to NOM_PAYS.
        /// An empty, unknown or unmatched key gives "".
        /// </summary>
        public string GetPaysFromCle(string cle)
        {
            string retour = "";

            if (!string.IsNullOrEmpty(cle))
            {
                string NorverexPays;

                try
                {
                    // As with civility, a non-numeric key throws FormatException here; only a
                    // missing numeric key is turned into "".
                    NorverexPays = ListPaysNorverex[Convert.ToInt32(cle)];
                }
                catch (KeyNotFoundException )
                {
                    return "";
                }

                StringBuilder req = new StringBuilder();

                req.Append(" SELECT NOM_PAYS ");
                req.Append(" FROM PAYS ");
                req.Append(" WHERE CLE_PAYS = ");
                // GetClePays can insert a PAYS row, so resolving an unknown country writes to the
                // database.
                req.Append(ClsmySql.SqlTexte(GetClePays(NorverexPays)));

                MySqlCommand myCommand = new MySqlCommand(req.ToString());
                System.Data.DataTable dt = new System.Data.DataTable();
                dt = ExecuteCommande(myCommand);
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    retour = row["NOM_PAYS"].ToString();
                }
            }
            return retour;
        }


        /// <summary>
        /// Returns CLE_PAYS for a country name. The lookup compares NOM_PAYS with the upper-cased
        /// input, so "France" is searched as "FRANCE". When nothing matches, the name is inserted
        /// after ClsmySql.RemoveDiacritics and without upper-casing, and the new id is returned. It
        /// returns "0" for empty input or a failed insert or read-back.
        /// </summary>
        public string GetClePays(string nomPays)
        {
            string cleClePaysNorverex = "0";

            if (!string.IsNullOrEmpty(nomPays))
            {
                StringBuilder req = new StringBuilder();

                req.Append(" SELECT CLE_PAYS ");
                req.Append(" FROM PAYS ");
                req.Append(" WHERE NOM_PAYS = ");
                req.Append(ClsmySql.SqlTexte(nomPays.ToUpper()));

                MySqlCommand myCommand = new MySqlCommand(req.ToString());
                System.Data.DataTable dt = new System.Data.DataTable();
                dt = ExecuteCommande(myCommand);
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    // The first matching row wins; the assignment only feeds the return value.
                    return cleClePaysNorverex = row["CLE_PAYS"].ToString();
                }
                else
                {
                    if (dt.Rows.Count == 0)
                    {
                        int nb = 0;
                        req = new StringBuilder();
                        req.Append(" INSERT INTO PAYS (NOM_PAYS) VALUES ( ");
                        req.Append(ClsmySql.SqlTexte(ClsmySql.RemoveDiacritics(nomPays)));
                        req.Append(" )");
                        MySqlCommand myCommandInsert = new MySqlCommand(req.ToString());
                        nb = ExecuteNonQuery(myCommandInsert);
                        string lastqry = @" SELECT last_insert_id() As LastID";

                        MySqlCommand myCommandselect = new MySqlCommand(lastqry);
                        if (nb > 0)
                        {
                            System.Data.DataTable dtnewpays = new System.Data.DataTable();
                            myCommandselect.Parameters.Clear();
                            dtnewpays = ExecuteCommande(myCommandselect);
                            if (dtnewpays.Rows.Count > 0)
                            {
                                DataRow newrow = dtnewpays.Rows[0];
                                return newrow["LastID"].ToString();
                            }
                        }
                    }


                }
            }
            return cleClePaysNorverex;
        }


        /// <summary>
        /// Returns at most one row describing the spectacle oidManifestation, with columns aliased
        /// to the partner's field names. The LEFT JOINs keep the spectacle when its genre or
        /// classifications are missing. COALESCE turns the missing genre and classification labels
        /// into "", but the two codes stay NULL. themeManifestation is always "". The parent
        /// classification is reached through the child's classification_parente.
        /// </summary>
        public DataTable GetInfosManifestations(string oidManifestation)
        {
            string reqstring = ""
                + " select "
                + " Cle_spectacle As oidManifestation, "
                + " Nom_spectacle As libelleManifestation, "
                + " Descriptif_spectacle As descriptifManifestation, "
                + " TVA_DEPART As tauxTVA, "
                + " COALESCE(Genre.libelle_genre, '') as activiteManifestation, "
                + " '' As themeManifestation, "
                + " parent.code As codeClassificationParente, "
                + " enfant.code As codeClassificationExterne, "
                + " COALESCE(parent.libelle,'') As libelleClassificationParente, "
                + "  COALESCE(enfant.libelle,'') As libellecodeClassificationExterne "
                + " FROM spectacle "
                + " LEFT JOIN Genre ON SPECTACLE.CLE_GENRE=GENRE.CLE_GENRE "
                + " LEFT JOIN classification_externe enfant ON enfant.cle_classification_externe =SPECTACLE.classification_externe "
                + " LEFT JOIN classification_externe parent ON parent.cle_classification_externe =enfant.classification_parente "
                + " WHERE SPECTACLE.cle_spectacle = " + ClsmySql.SqlTexte(oidManifestation) + "";
            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();

            dt = ExecuteCommande(myCommand);


            return dt;
        }

        /// <summary>
        /// Returns the hall and the date and time of one séance, and counts its
        /// PLACE_REPRESENTATION rows as capaciteEspace. The joins are inner, so a séance with no
        /// seat rows, or one whose CLESALLE matches no SALLE row, gives an empty table. GROUP BY on
        /// the single representation key folds all of its seats into one row.
        /// </summary>
        public DataTable GetInfosEspace(string oidSeance)
        {
            string reqstring = ""
                + " SELECT "
                + " REPRESENTATION.LIBELLE_REPRESENTATION As libelleSEANCE, "
                + " REPRESENTATION.DATE_REPRESENTATION As dateSEANCE, "
                + " REPRESENTATION.HEURE_REPRESENTATION As heureSEANCE, "
                + " SALLE.CLE_SALLE As oidEspace, "
                + " NOM_SALLE As libelleEspace, "
                + " ADRESSE_SALLE As adresseEspace, "
                + " CODE_POSTAL_SALLE As cpEspace, "
                + " VILLE_SALLE As villeEspace, "
                + " TYPE_SALLE As typeSalle, "
                + " count(PLACE_REPRESENTATION.CLE_REPRESENTATION ) As capaciteEspace "
                + " FROM SALLE "
                + " JOIN REPRESENTATION ON REPRESENTATION.CLESALLE = SALLE.CLE_SALLE "
                + " JOIN PLACE_REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION = REPRESENTATION.CLE_REPRESENTATION  "
                + " WHERE REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + " "
                +" GROUP BY PLACE_REPRESENTATION.CLE_REPRESENTATION ";


            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);
            myCommand.Parameters.Clear();

            return dt;
        }

        /// <summary>
        /// Counts seats per zone, series and contingent for one séance with STATUT_REPRESENTATION
        /// 0, the given seat status and the given contingent. A seat counts only if its series has
        /// a tariff row with INTERFACE 1, WEB 0 and PRIX_EURO not -1, in a category whose ABO_ADH
        /// is not -1.
        /// </summary>
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternes(string oidSeance, string contingent, int statutPlace)
        {
            // A seat joins once for each matching tariff row of its series, so COUNT(DISTINCT) is
            // needed. With two such tariffs, a plain COUNT would count every seat twice.
            string reqstring = " SELECT "
                + " REPRESENTATION.LIBELLE_REPRESENTATION As LibelleRepresentation, "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.CLE_CONTINGENT As CleContingent, "
                + " PLACE_REPRESENTATION.LIBELLE_CONTINGENT As LibelleContingent, "
                + " PLACE_REPRESENTATION.ZONE As ZONE, "
                + " PLACE_REPRESENTATION.CLE_SERIE AS CleSerie, "
                + " PLACE_REPRESENTATION.LIBELLE_SERIE AS LibelleSerie, "
                + " COUNT(Distinct(CLE_PLACEREPRESENTATION)) As Quantite "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  JOIN TARIF_REPRESENTATION ON TARIF_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION AND "
                + " TARIF_REPRESENTATION.CLE_SERIE=PLACE_REPRESENTATION.CLE_SERIE "
                + "  JOIN Categorie_Tarifaire "
                + " ON Categorie_Tarifaire.Cle_Cat_Tarif =TARIF_REPRESENTATION.Cle_CAT_TARIF "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION=0 "
                + " AND PLACE_REPRESENTATION.STATUT_PLACE= " + statutPlace + ""
                + " AND PLACE_REPRESENTATION.CLE_CONTINGENT = " + ClsmySql.SqlTexte(contingent) + ""
                + " AND TARIF_REPRESENTATION.INTERFACE = 1 "
                + " AND TARIF_REPRESENTATION.WEB = 0 "
                + " AND Categorie_Tarifaire.ABO_ADH<>-1  AND TARIF_REPRESENTATION.PRIX_EURO <>-1 "
                + " GROUP BY REPRESENTATION.Cle_Representation, "
                + " PLACE_REPRESENTATION.ZONE, "
                + " PLACE_REPRESENTATION.CLE_SERIE, "
                + " PLACE_REPRESENTATION.CLE_CONTINGENT "
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT,PLACE_REPRESENTATION.LIBELLE_SERIE ";

            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);
            myCommand.Parameters.Clear();

            return dt;
        }

        /// <summary>
        /// Lists the numbered seats of the contingent, meaning those with a NUM_PLACE that is
        /// neither NULL nor ''. The caller gives the representation and seat statuses, and the
        /// tariff filter is the same as in the count query. GROUP BY CLE_PLACEREPRESENTATION folds
        /// the duplicates that the tariff join produces into one row per seat.
        /// </summary>
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, string contingent, int statutRepresentation, int statutPlace)
        {
            // The representation status is passed through SqlTexte after ToString, while
            // statutPlace is concatenated as a bare integer.
            string reqstring = " SELECT "
                + " REPRESENTATION.LIBELLE_REPRESENTATION As LibelleRepresentation, "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION As ClePlaceRepresentation, "
                + " PLACE_REPRESENTATION.CLE_CONTINGENT As CleContingent, "
                + " PLACE_REPRESENTATION.LIBELLE_CONTINGENT As LibelleContingent, "
                + " PLACE_REPRESENTATION.ZONE As ZONE, "
                + " PLACE_REPRESENTATION.CLE_SERIE AS CleSerie, "
                + " PLACE_REPRESENTATION.CLE_ETAGE AS CleEtage, "
                + " PLACE_REPRESENTATION.LIBELLE_SERIE AS LibelleSerie, "
                + " PLACE_REPRESENTATION.NUM_PLACE AS numPlace "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  JOIN TARIF_REPRESENTATION ON TARIF_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION AND "
                + " TARIF_REPRESENTATION.CLE_SERIE=PLACE_REPRESENTATION.CLE_SERIE "
                + "  JOIN Categorie_Tarifaire "
                + " ON Categorie_Tarifaire.Cle_Cat_Tarif =TARIF_REPRESENTATION.Cle_CAT_TARIF "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION= " + ClsmySql.SqlTexte(statutRepresentation.ToString()) + "" 
                + " AND PLACE_REPRESENTATION.STATUT_PLACE= " + statutPlace + ""
                + " AND PLACE_REPRESENTATION.CLE_CONTINGENT = " + ClsmySql.SqlTexte(contingent) + ""
                + " AND COALESCE(PLACE_REPRESENTATION.NUM_PLACE,'')<>'' "
                + " AND TARIF_REPRESENTATION.INTERFACE = 1 "
                + " AND TARIF_REPRESENTATION.WEB = 0"
                + " AND Categorie_Tarifaire.ABO_ADH<>-1  AND TARIF_REPRESENTATION.PRIX_EURO <>-1 "
                + " GROUP BY PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION "
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT,PLACE_REPRESENTATION.LIBELLE_SERIE ";

            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);


            return dt;
        }

        /// <summary>
        /// Overload without a contingent and without the tariff join: it returns the numbered seats
        /// of every contingent for the séance and the two statuses, ordered by contingent and then
        /// series label.
        /// </summary>
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, 
            int statutRepresentation, int statutPlace)
        {
            string reqstring = " SELECT "
                + " REPRESENTATION.LIBELLE_REPRESENTATION As LibelleRepresentation, "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION As ClePlaceRepresentation, "
                + " PLACE_REPRESENTATION.CLE_CONTINGENT As CleContingent, "
                + " PLACE_REPRESENTATION.LIBELLE_CONTINGENT As LibelleContingent, "
                + " PLACE_REPRESENTATION.ZONE As ZONE, "
                + " PLACE_REPRESENTATION.CLE_SERIE AS CleSerie, "
                + " PLACE_REPRESENTATION.LIBELLE_SERIE AS LibelleSerie, "
                + " PLACE_REPRESENTATION.CLE_ETAGE AS CleEtage, "
                + " PLACE_REPRESENTATION.NUM_PLACE AS numPlace "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION= " + ClsmySql.SqlTexte(statutRepresentation.ToString()) + ""
                + " AND PLACE_REPRESENTATION.STATUT_PLACE= " + statutPlace + ""
                + " AND COALESCE(PLACE_REPRESENTATION.NUM_PLACE,'')<>'' "
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT,PLACE_REPRESENTATION.LIBELLE_SERIE ";

            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);


            return dt;
        }

        /// <summary>
        /// Numbered seats of one contingent, limited to the series in ListChoixSerie and without
        /// any tariff filter; the row shape is the same as in the other place queries.
        /// </summary>
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlaceAbo(string oidSeance, string contingent, 
            int statutRepresentation, int statutPlace,List<string> ListChoixSerie)
        {
            // Each series goes through SqlTexte and the results are joined with commas, so
            // ["3","7"] gives the two converted values separated by ",". A null list throws at
            // ConvertAll.
            string listSerie = string.Join(",", ListChoixSerie.ConvertAll(serie => ClsmySql.SqlTexte(serie)).ToArray());
            // An empty list would produce "IN ()", which MySQL rejects as a syntax error. "IN
            // (NULL)" is valid and matches no row, so the caller gets an empty table instead.
            if (ListChoixSerie.Count == 0) listSerie = "NULL";
            string reqstring = " SELECT "
                + " REPRESENTATION.LIBELLE_REPRESENTATION As LibelleRepresentation, "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION As ClePlaceRepresentation, "
                + " PLACE_REPRESENTATION.CLE_CONTINGENT As CleContingent, "
                + " PLACE_REPRESENTATION.LIBELLE_CONTINGENT As LibelleContingent, "
                + " PLACE_REPRESENTATION.ZONE As ZONE, "
                + " PLACE_REPRESENTATION.CLE_SERIE AS CleSerie, "
                + " PLACE_REPRESENTATION.LIBELLE_SERIE AS LibelleSerie, "
                + " PLACE_REPRESENTATION.CLE_ETAGE AS CleEtage, "
                + " PLACE_REPRESENTATION.NUM_PLACE AS numPlace "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION= " + ClsmySql.SqlTexte(statutRepresentation.ToString()) + ""
                + " AND PLACE_REPRESENTATION.STATUT_PLACE= " + statutPlace + ""
                + " AND COALESCE(PLACE_REPRESENTATION.NUM_PLACE,'')<>''"
                + " AND PLACE_REPRESENTATION.CLE_SERIE in (" + listSerie + ") "
                + " AND PLACE_REPRESENTATION.CLE_CONTINGENT = " + ClsmySql.SqlTexte(contingent) + ""
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT,PLACE_REPRESENTATION.LIBELLE_SERIE ";

            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);


            return dt;
        }
        /// <summary>
        /// Returns true when the contingent has at least one seat with STATUT_PLACE 0, in a
        /// representation with STATUT_REPRESENTATION 0, whose NUM_PLACE is NULL or ''. Seats with a
        /// number never count.
        /// </summary>
        public bool IsSeanceNumeroteMixte(string oidSeance, string contingent)
        {
            bool retour = false;
            string reqstring = " SELECT "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.NUM_PLACE AS numPlace, "
                + " PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION AS ClePlaceRepresentation "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION=0 "
                + " AND PLACE_REPRESENTATION.STATUT_PLACE=0 "
                +  " AND PLACE_REPRESENTATION.CLE_CONTINGENT = " + ClsmySql.SqlTexte(contingent) + ""
                + " AND COALESCE(PLACE_REPRESENTATION.NUM_PLACE,'')='' "
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT ";


            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();

            dt = ExecuteCommande(myCommand);

            // A null table or a table with no rows gives false; any row gives true.
            if (!(dt == null || dt.Rows.Count <= 0))
                retour = true;
            return retour;
        }

        /// <summary>
        /// Counts seats per zone, series and contingent, like the first count query, but limited to
        /// ListChoixSerie. There is no tariff join, so a plain COUNT of seat keys is used.
        /// </summary>
        public DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesAbo(string oidSeance, string contingent, int statutPlace, List<string> ListChoixSerie)
        {
            string listSerie = string.Join(",", ListChoixSerie.ConvertAll(serie => ClsmySql.SqlTexte(serie)).ToArray());
            // Same empty-list rule as above: "IN (NULL)" matches nothing, so the count table comes
            // back empty.
            if (ListChoixSerie.Count == 0) listSerie = "NULL";
            string reqstring = " SELECT "
                            + " REPRESENTATION.LIBELLE_REPRESENTATION As LibelleRepresentation, "
                            + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                            + " PLACE_REPRESENTATION.CLE_CONTINGENT As CleContingent, "
                            + " PLACE_REPRESENTATION.LIBELLE_CONTINGENT As LibelleContingent, "
                            + " PLACE_REPRESENTATION.ZONE As ZONE, "
                            + " PLACE_REPRESENTATION.CLE_SERIE AS CleSerie, "
                            + " PLACE_REPRESENTATION.LIBELLE_SERIE AS LibelleSerie, "
                            + " COUNT(CLE_PLACEREPRESENTATION) As Quantite "
                            + " FROM PLACE_REPRESENTATION "
                            + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                            + "  WHERE "
                            + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                            + " AND REPRESENTATION.STATUT_REPRESENTATION=0 "
                            + " AND PLACE_REPRESENTATION.STATUT_PLACE= " + statutPlace + ""
                            + " AND PLACE_REPRESENTATION.CLE_CONTINGENT = " + ClsmySql.SqlTexte(contingent) + ""
                            + " AND PLACE_REPRESENTATION.CLE_SERIE in (" + listSerie + ") "
                            + " GROUP BY REPRESENTATION.Cle_Representation, "
                            + " PLACE_REPRESENTATION.ZONE, "
                            + " PLACE_REPRESENTATION.CLE_SERIE, "
                            + " PLACE_REPRESENTATION.CLE_CONTINGENT "
                            + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT,PLACE_REPRESENTATION.LIBELLE_SERIE ";

            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();
            myCommand.Parameters.Clear();
            dt = ExecuteCommande(myCommand);
            myCommand.Parameters.Clear();

            return dt;

        }

        /// <summary>
        /// Checks several contingents at once for seats without a number. The seat status is 7
        /// here, not 0 as in the single-contingent overload; the representation status is still 0.
        /// </summary>
        public bool IsSeanceNumeroteMixte(string oidSeance, List<string> listContingent)
        {
            // The early returns cover a null or empty séance key and an empty contingent list,
            // which would otherwise produce "IN ( )".
            if (string.IsNullOrEmpty(oidSeance)) return false;
            if ((listContingent == null) || (listContingent.Count == 0)) return false;
            bool retour = false;

            string contingents = string.Empty;
            {
                // i only decides whether a comma goes before the item: ["A","B"] gives
                // SqlTexte("A") + "," + SqlTexte("B").
                int i = 0;
                foreach (var listContingentItem in listContingent)
                {
                    if (i > 0) contingents = contingents + ",";
                    contingents = contingents + ClsmySql.SqlTexte(listContingentItem);
                    ++i;
                }
            }

            string reqstring = " SELECT "
                + " REPRESENTATION.CLE_REPRESENTATION AS CleRepresentation, "
                + " PLACE_REPRESENTATION.NUM_PLACE AS numPlace, "
                + " PLACE_REPRESENTATION.CLE_PLACEREPRESENTATION AS ClePlaceRepresentation "
                + " FROM PLACE_REPRESENTATION "
                + "  JOIN REPRESENTATION ON PLACE_REPRESENTATION.CLE_REPRESENTATION=REPRESENTATION.CLE_REPRESENTATION "
                + "  WHERE "
                + "  REPRESENTATION.CLE_REPRESENTATION = " + ClsmySql.SqlTexte(oidSeance) + ""
                + " AND REPRESENTATION.STATUT_REPRESENTATION=0 "
                + " AND PLACE_REPRESENTATION.STATUT_PLACE=7 "
                + " AND PLACE_REPRESENTATION.CLE_CONTINGENT IN (" + contingents + " )"
                + " AND COALESCE(PLACE_REPRESENTATION.NUM_PLACE,'')='' "
                + " ORDER BY PLACE_REPRESENTATION.CLE_CONTINGENT ";


            MySqlCommand myCommand = new MySqlCommand(reqstring);
            System.Data.DataTable dt = new System.Data.DataTable();

            dt = ExecuteCommande(myCommand);

            // Any returned row means at least one seat without a number in these contingents, so
            // the result is true.
            if (!(dt == null || dt.Rows.Count <= 0))
                retour = true;
            return retour;
        }
    }
}
