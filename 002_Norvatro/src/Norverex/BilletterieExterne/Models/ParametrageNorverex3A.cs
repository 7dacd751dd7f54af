/*
 * Public settings record with a main Login, Password and WebServiceBaseUrl, a second credential
 * set suffixed Rapatriement, an integer Cle and a string CleClient, groups of string keys per
 * channel (CleCtg*, CleFiliereVente*, CleClient*), Num* values and boolean options. Every member
 * is a plain get/set property over a private field, so the object's state is whatever the last
 * caller assigned, with no checks and no derived values.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class ParametrageNorverex3A
    {
        /// <summary>
        /// Length constants for the main credentials; nothing in this class compares a value
        /// against them, so a Login or WebServiceBaseUrl of any length is stored as given, and any
        /// limit has to be applied by the code that fills or saves the object.
        /// </summary>
        public const int LoginLength = 50;
        public const int PasswordLength = 50;
        public const int WebServiceBaseUrlLength = 250;

        /// <summary>
        /// The same limits for the Rapatriement credentials, which the setters here do not enforce
        /// either.
        /// </summary>
        public const int LoginRapatriementLength = 50;
        public const int PasswordRapatriementLength = 50;
        public const int WebServiceForRapatriementUrlLength = 250;


        /// <summary>
        /// Reference-type fields start as null, not empty, so readers must handle null for any
        /// setting that was never assigned.
        /// </summary>
        private string m_Login;
        private string m_Password;
        private string m_WebServiceBaseUrl;
        /// <summary>
        /// Integer margin, 0 by default; the setter accepts any int, negatives included.
        /// </summary>
        private int m_MargeNorverex;

        /// <summary>
        /// Cle is an int defaulting to 0, while CleClient is a string defaulting to null; they are
        /// independent, and setting one does not update the other.
        /// </summary>
        private int m_Cle;
        private string m_CleClient;

        /// <summary>
        /// A second credential set, fully separate from Login, Password and WebServiceBaseUrl;
        /// filling the main ones leaves these null until they are set themselves.
        /// </summary>
        private string m_LoginRapatriement;
        private string m_PasswordRapatriement;
        private string m_WebServiceForRapatriementUrl;

        /// <summary>
        /// A single flag covering three channels together, false by default.
        /// </summary>
        private bool m_CanalVenteFnacNorverexTickenet;
        
        /// <summary>
        /// Per-channel category keys stored as strings; none is tied to another, so each must be
        /// set on its own.
        /// </summary>
        private string m_CleCtgNorverex;
        private string m_CleCtgNorverexGroupe;
        private string m_CleCtgNorverexGuichetTiers;
        private string m_CleCtgNorverexPro;
        private string m_CleCtgNorverexIndiv;
        private string m_CleCtgFnac;
        private string m_CleCtgTickenet;

        /// <summary>
        /// The option flags below all default to false, so an object created without loading
        /// settings has every option off.
        /// </summary>
        private string m_CleModeReglement;
        private bool m_bCreationFicheClient;
        private bool m_bIntegreEnMajuscule;
        private bool m_bEcrirePerso;
        private bool m_bEmailing;

        private string m_CleTypeClientNorverex;

        /// <summary>
        /// One key per channel, named in parallel with the CleCtg* and CleClient* groups; the three
        /// groups are separate fields with no cross-checking between them.
        /// </summary>
        private string m_CleFiliereVenteNorverex;
        private string m_CleFiliereVenteTickenet;
        private string m_CleFiliereVenteFnac;

        private string m_CleClientNorverex;
        private string m_CleClientTickenet;
        private string m_CleClientFnac;

        /// <summary>
        /// Num* values are strings, not numbers, so leading zeros or non-digit text are kept
        /// exactly as assigned.
        /// </summary>
        private string m_NumGroupe;
        private string m_NumGuichet;
        private string m_NumBToB;
        private string m_NumIndividuel;

        public string Login
        {
            get { return m_Login; }
            set { m_Login = value; }
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public string WebServiceBaseUrl
        {
            get { return m_WebServiceBaseUrl; }
            set { m_WebServiceBaseUrl = value; }
        }

        public int MargeNorverex
        {
            get { return m_MargeNorverex; }
            set { m_MargeNorverex = value; }
        }

        public int Cle
        {
            get { return m_Cle; }
            set { m_Cle = value; }
        }

        public string CleClient
        {
            get { return m_CleClient; }
            set { m_CleClient = value; }
        }

        public string LoginRapatriement
        {
            get { return m_LoginRapatriement; }
            set { m_LoginRapatriement = value; }
        }

        public string PasswordRapatriement
        {
            get { return m_PasswordRapatriement; }
            set { m_PasswordRapatriement = value; }
        }

        public string WebServiceForRapatriementUrl
        {
            get { return m_WebServiceForRapatriementUrl; }
            set { m_WebServiceForRapatriementUrl = value; }
        }

        public bool CanalVenteFnacNorverexTickenet
        {
            get { return m_CanalVenteFnacNorverexTickenet; }
            set { m_CanalVenteFnacNorverexTickenet = value; }
        }

        public string CleCtgNorverex
        {
            get { return m_CleCtgNorverex; }
            set { m_CleCtgNorverex = value; }
        }

        public string CleCtgNorverexGroupe
        {
            get { return m_CleCtgNorverexGroupe; }
            set { m_CleCtgNorverexGroupe = value; }
        }

        public string CleCtgNorverexGuichetTiers
        {
            get { return m_CleCtgNorverexGuichetTiers; }
            set { m_CleCtgNorverexGuichetTiers = value; }
        }

        public string CleCtgNorverexPro
        {
            get { return m_CleCtgNorverexPro; }
            set { m_CleCtgNorverexPro = value; }
        }

        public string CleCtgNorverexIndiv
        {
            get { return m_CleCtgNorverexIndiv; }
            set { m_CleCtgNorverexIndiv = value; }
        }

        public string CleCtgFnac
        {
            get { return m_CleCtgFnac; }
            set { m_CleCtgFnac = value; }
        }

        public string CleCtgTickenet
        {
            get { return m_CleCtgTickenet; }
            set { m_CleCtgTickenet = value; }
        }

        public string CleModeReglement
        {
            get { return m_CleModeReglement; }
            set { m_CleModeReglement = value; }
        }

        public bool CreationFicheClient
        {
            get { return m_bCreationFicheClient; }
            set { m_bCreationFicheClient = value; }
        }

        public bool IntegreEnMajuscule
        {
            get { return m_bIntegreEnMajuscule; }
            set { m_bIntegreEnMajuscule = value; }
        }

        public bool EcrirePerso
        {
            get { return m_bEcrirePerso; }
            set { m_bEcrirePerso = value; }
        }

        public bool Emailing
        {
            get { return m_bEmailing; }
            set { m_bEmailing = value; }
        }

        public string CleTypeClientNorverex
        {
            get { return m_CleTypeClientNorverex; }
            set { m_CleTypeClientNorverex = value; }
        }

        public string CleFiliereVenteNorverex
        {
            get { return m_CleFiliereVenteNorverex; }
            set { m_CleFiliereVenteNorverex = value; }
        }

        public string CleFiliereVenteTickenet
        {
            get { return m_CleFiliereVenteTickenet; }
            set { m_CleFiliereVenteTickenet = value; }
        }

        public string CleFiliereVenteFnac
        {
            get { return m_CleFiliereVenteFnac; }
            set { m_CleFiliereVenteFnac = value; }
        }

        public string CleClientNorverex
        {
            get { return m_CleClientNorverex; }
            set { m_CleClientNorverex = value; }
        }

        public string CleClientTickenet
        {
            get { return m_CleClientTickenet; }
            set { m_CleClientTickenet = value; }
        }

        public string CleClientFnac
        {
            get { return m_CleClientFnac; }
            set { m_CleClientFnac = value; }
        }

        public string NumGroupe
        {
            get { return m_NumGroupe; }
            set { m_NumGroupe = value; }
        }

        public string NumGuichet
        {
            get { return m_NumGuichet; }
            set { m_NumGuichet = value; }
        }

        public string NumBToB
        {
            get { return m_NumBToB; }
            set { m_NumBToB = value; }
        }

        public string NumIndividuel
        {
            get { return m_NumIndividuel; }
            set { m_NumIndividuel = value; }
        }
    }
}
