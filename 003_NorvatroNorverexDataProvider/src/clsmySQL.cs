using System;
using System.Text;
using MySql.Data.MySqlClient;
using System.Globalization;

namespace Norvatro.Norverex.DataProvider
{
    #region classMySql
    public class ClsmySql
    {
        #region constructeur
        /// <summary>
        /// constructeur de la class
        /// </summary>
        public ClsmySql()
        {	
		}
        #endregion

        #region méthodes


        /// <summary>
        /// Méthode de conversion de caractere pour les Double
        /// </summary>
        /// <param name="s">String à convertir</param>
        /// <returns>String avec les changement de caractere</returns>
        public static string SqlDouble(String s)
        {
            s = s.Replace(",", ".");
            return s;
        }
        
        #region conversion
        /// <summary>
        /// Méthode permettant de convertir un montant en euros en francs (arrondi à 2 décimales)
        /// </summary>
        /// <param name="montant">montant à convertire</param>
        /// <returns>montant converti</returns>
        public static double ConversionEuroFranc(double montant)
        {
            double resultat = Math.Round((montant * 6.55957), 2);

            return resultat;
        }
        #endregion

        #region conversion en string des variables contenant des infos sur le temps formaté pour MySql

        /// <summary>
        /// Méthode permettant de convertir une variable du type DATETIME en Base AAAA/MM/JJ
        /// pour MySQL
        /// </summary>
        /// <param name="date">variable à convertir</param>
        /// <returns>string au bon formet pour MySQL</returns>
        public static string SqlDate(DateTime date)
        {
            string dateString = date.ToString("yyyy/MM/dd");
            dateString = "'" + dateString + "'";
            return dateString;
        }

        /// <summary>
        /// Méthode permettant de convertir une variable du type DATETIME en Base AAAA/MM/JJ hh:mm:ss
        /// pour MySQL
        /// </summary>
        /// <param name="date">variable à convertir</param>
        /// <returns>string au bon formet pour MySQL</returns>
        public static string SqlDateTime(DateTime date)
        {
            string dateString = date.ToString("yyyy/MM/dd HH:mm:ss");
            dateString = "'" + dateString + "'";
            return dateString;
        }
        /// <summary>
        /// Méthode permettant de convertir une variable du type DATETIME en heure longue
        /// pour MySQL
        /// </summary>
        /// <param name="heure">variable à convertir</param>
        /// <returns>string au bon formet pour MySQL</returns>
        public static string SqlHeure(DateTime heure)
        {
            string heureString = heure.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            heureString ="'"+ heureString+"'";
            return heureString;
        }

        #endregion

        #region méthode de conversion de caractersws

        /// <summary>
        /// Méthode de conversion pour les caractère à convertire en String
        /// </summary>
        /// <param name="s">String à convertir</param>
        /// <returns>String avec les changement de caractere</returns>
        public static string SqlTexte(String s)
        {
            s = s.Replace("\\", "\\\\");
            s = s.Replace("'", "\\'");
            s = s.Replace("@", "\\@");
            s = "'" + s + "'";
            return s;
        }
        public static string RemoveDiacritics(string text)
        {
            string normalized = text.Normalize(NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();

            foreach (char character in normalized)
            {
                UnicodeCategory category = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(character);
                if (category != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(character);
                }
            }

            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
        #endregion

        #endregion
    }
    #endregion
}
