/*
 * Internal holder of connection settings (Login, Password, WebServiceBaseUrl) and defaults such as
 * CategorieTarifaire, SerieParDefaut, FiliereVente, Contingent, Utilisateur and an integer
 * MargeNorverex, exposed as plain read-write properties.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    internal class ParametrageNorverex
    {
        /// <summary>
        /// Each property reads and writes its field directly, with no validation or trimming, so
        /// string fields stay null and m_margNorverex stays 0 until a setter runs.
        /// </summary>
        private string m_log;
        private string m_pwd;
        private string m_url;
        private string m_tarif;
        private string m_serie;
        private string m_contingent;
        private string m_contact;
        private string m_filiere;
        private string m_util;
        private int m_margNorverex;

        public string Login
        {
            get { return m_log; }
            set { m_log = value; }
        }

        public string Password
        {
            get { return m_pwd; }
            set { m_pwd = value; }
        }

        public string WebServiceBaseUrl
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public string CategorieTarifaire
        {
            get { return m_tarif; }
            set { m_tarif = value; }
        }

        public string SerieParDefaut
        {
            get { return m_serie; }
            set { m_serie = value; }
        }

        public string Contact
        {
            get { return m_contact; }
            set { m_contact = value; }
        }

        public string FiliereVente
        {
            get { return m_filiere; }
            set { m_filiere = value; }
        }

        public string Contingent
        {
            get { return m_contingent; }
            set { m_contingent = value; }
        }

        public string Utilisateur
        {
            get { return m_util; }
            set { m_util = value; }
        }

        /// <summary>
        /// Defaults to 0 and accepts any int, negatives included, because the setter does no range
        /// check.
        /// </summary>
        public int MargeNorverex
        {
            get { return m_margNorverex; }
            set { m_margNorverex = value; }
        }
    }
}
