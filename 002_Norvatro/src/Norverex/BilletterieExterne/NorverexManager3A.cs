/*
 * Acts as the COM-visible entry point that links the local ticketing database, reached through an
 * IDataProvider, with the external Norverex web services, reached through NorverexWebDriver3A. One
 * of the Init methods must run first: each builds the data provider, the parametrage and the
 * driver through initialize, and InitRapatriement also attaches the download and integration
 * handlers. Outbound, SendContingent and SendAbonnement push events, venues, prices, quotas, seats
 * and subscription packs, then lock the sent seats in a local holding reservation;
 * LibereContingent later withdraws those allotments and frees the seats the partner did not sell.
 * Inbound, the rapatriement methods fetch sold and deleted tickets and raise
 * RaiseVentesDownloaded, whose handler integrates them through SaveSoldTickets, which journals
 * every created key in the list fields so it can roll back. Messages go to two subscriber events
 * through Log or LogExterne.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;
using Norvatro.Norverex.BilletterieExterne.Models;
using System.Globalization;
using Norvatro.Norverex.DataProvider;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;
using SyncType = Norvatro.Norverex.BilletterieExterne.Models.SyncType;
using Norvatro.Norverex.BilletterieExterne.Interfaces;

namespace Norvatro.Norverex.BilletterieExterne
{

    /// <summary>
    /// Classe D'entrée dans la dll.
    /// Doit être déclarée en tant qu objet COM afin de pouvoir 
    /// être utilisée dans l interface billetterie norvatro
    /// </summary>
    [ComSourceInterfaces(typeof(INorverexManager3A))]
    [Guid("532F05D1-3317-4f00-B5D9-6CBB208B6B58")]
    [ComVisible(true)]
    public class NorverexManager3A : INorverexManager
    {
        #region Static variables

        /// <summary>
        /// Assembly version tag gotten from file info
        /// </summary>
        private static string assemblyVersion;

        /// <summary>
        /// Assembly version getter
        /// </summary>
        public static string AssemblyVersion
        {
            get
            {
                // The version is read on first use and cached in the static field; because the
                // cache test is IsNullOrEmpty, a file whose product version is empty is read again
                // on every call.
                if (string.IsNullOrEmpty(assemblyVersion))
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    // FileVersionInfo reads the version resource of the DLL file on disk at
                    // assembly.Location, so the value returned is the file's product version
                    // string, which is what appears at the top of every send, release and
                    // rapatriement log.
                    FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                    assemblyVersion = fileVersionInfo.ProductVersion;
                }
                return assemblyVersion;
            }
        }



        /// <summary>
        /// Rapatriement default date 
        /// </summary>
        private static DateTime rapatriementDefaultDate = DateTime.MinValue;

        /// <summary>
        /// Rapatriement dfeault date getter
        /// </summary>
        public static DateTime RapatriementDefaultDate
        {
            get
            {
                // DateTime.MinValue marks the field as not yet set, so the first read replaces it
                // once with the fixed default built here; RapatrierVentesGlobal compares the
                // stored receive cursor with this value and refuses to run while they are equal.
                if (rapatriementDefaultDate.Equals(DateTime.MinValue))
                    rapatriementDefaultDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
                return rapatriementDefaultDate;
            }
        }

        #endregion

        #region variables
        /// <summary>
        /// Seance selections filled through AddParametreSeance and read by SendContingent,
        /// RapatrierVentes and liberer; every Init method replaces it with an empty list, so
        /// selections must be added after initialisation, not before.
        /// </summary>
        public List<CParametreSeances> ListParametreSeances;
        /// <summary>
        /// Working list that SendAbonnement rebuilds for each subscription line from that line's
        /// price rows; AddParametreSeanceAbo appends to it while skipping exact duplicates.
        /// </summary>
        public List<CParametreSeances> ListParametreSeancesAbo;
        /// <summary>
        /// Subscription formula key mapped to the price category keys selected for it, filled by
        /// AddParametreAbo and consumed by SendAbonnement; among the Init methods only
        /// InitTransmission resets it.
        /// </summary>
        public Dictionary<string, List<string>> ListParametreAbo;


        /// <summary>
        /// Log event carrying the text, possibly timestamped, in Arg1 and the entry type name in
        /// Arg2; Log and LogExterne raise it only when a handler is attached.
        /// </summary>
        public event MyEventWithArgsHandler MyEventWithArgs;

        /// <summary>
        /// Read from the LIBERE_HC preference in initialize: false when that column is "1", true
        /// for any other value. annulePlaceVente passes its negation to
        /// MajStatutPlaceRepresentation when it frees a seat.
        /// </summary>
        private bool bFixeCtg = false;
        /// <summary>
        /// True when the UTILISE_COMPTECLIENT preference is "1"; UtiliseCC returns it for every
        /// sales channel other than the three fixed ids it tests, which always use customer
        /// accounts.
        /// </summary>
        private bool bUtiliseCompteClient = false;
        /// <summary>
        /// Set to true by both RapatrierVentesGlobal overloads and to false by RapatrierVentes;
        /// OnIntegrationVentesTerminated advances the receive cursor only when it is true.
        /// </summary>
        public bool bIsRapatriementGlobal;
        /// <summary>
        /// End of the download window: it is sent to the driver download, stamped as last
        /// rapatriement date on integrated seances and written as the new receive cursor.
        /// RapatriementGlobalVentes receives it by ref and moves it earlier when the batch limit
        /// cuts the sales.
        /// </summary>
        public DateTime dateStartRapatriement;
        /// <summary>
        /// Outcome of the last integration, written by SaveSoldTickets or set true by a global
        /// download that found nothing; liberer refuses to free any seat while it is false.
        /// </summary>
        public bool bRapatriementSucces;
        /// <summary>
        /// Count of deleted tickets gathered by the last global download; OnVentesDownloaded uses
        /// it to advance the cursor when the partner returned no sale to integrate.
        /// </summary>
        public int nbTicketsAnnules;

        /// <summary>
        /// Paramètre permettant d'intégrer les frais de retrait des revendeurs dans les ventes
        /// </summary>
        private bool bIntegrerFraisRetraitRevendeur = true;

        /// <summary>
        /// Paramètre permettant d'avoir des informations détaillées dans le log sous forme de chaîne de caratères sans caractères saut de lignes (remplace \n par des espaces)
        /// </summary>
        private bool informationsDetaillees = false;

        //liste des place représentations provenant d'un conflit.
        List<String> ListClePlaceRepresentationConflit;
        /// <summary>
        /// Number of partner conflicts already matched to local seats; annulePlaceVente increments
        /// it and compares it with the partner's conflict count, and LibereContingent resets it
        /// before each pass and each contingent.
        /// </summary>
        int nbConflitsDejaTraites = 0;


        /// <summary>
        /// Undo journal of SaveSoldTickets: each entry joins a seat reservation line key and its
        /// holding reservation key with a dash. This list and the ones below are cleared at the
        /// start of every integration run and passed to DataProvider.RollBack when any step fails.
        /// </summary>
        private List<string> listLigneResa = new List<string>();
        private List<string> listResa = new List<string>();
        private List<string> listBilletEdite = new List<string>();
        private List<string> listNombreAccesBillet = new List<string>();
        private List<string> listMvtCaisse = new List<string>();
        private List<string> listCptClient = new List<string>();
        private List<string> listMvmtLigne = new List<string>();
        private List<string> listCommande = new List<string>();
        private List<string> listLigneCommande = new List<string>();
        private List<string> listAbonnement = new List<string>();
        private List<string> listVentilation = new List<string>();
        /// <summary>
        /// Keys of the ticket-to-reservation links created during integration; journaled like the
        /// others so RollBack can remove them.
        /// </summary>
        private List<string> listAssocTicketReservations = new List<string>();
        /// <summary>
        /// Entries of the form lineKey-oldStatus-newStatus appended by AnnulationLigneReservation
        /// for each status change it attempts; SaveSoldTickets clears it per run, but it is not
        /// among the lists handed to RollBack.
        /// </summary>
        private ArrayList alListeLigneResaDelete = new ArrayList();
        /// <summary>
        /// Customer-account history keys created during integration; cleared per run alongside the
        /// undo journals but, like the list above, not passed to RollBack.
        /// </summary>
        private ArrayList alHistoCpteClient = new ArrayList();
        private ArrayList alEncaissement = new ArrayList();
        private ArrayList alMvtCaisseAbo = new ArrayList();
        private ArrayList alMvtEncCaisseAbo = new ArrayList();
        /// <summary>
        /// Web service client created at the end of initialize; its log events are relayed through
        /// driver_LogEvent and SendAbonnement clears its identifier caches before each formula.
        /// </summary>
        private NorverexWebDriver3A driver;
        /// <summary>
        /// Credentials, endpoints and contingent, client and channel mappings read from the default
        /// parametrage row; helpers such as GetClientUtiliseFromSalesChannelId and the channel
        /// checks read it directly, so an Init method must have run first.
        /// </summary>
        private ParametrageNorverex3A paramNorverex;
        /// <summary>
        /// User key kept as text; it is parsed with Convert.ToInt32 wherever a numeric key is
        /// needed, so it must hold a value that fits in a 32-bit integer.
        /// </summary>
        private string cleUtilisateur;
        /// <summary>
        /// Maximum number of tickets kept by one global download; read from LIMITE_RAPATRIEMENT,
        /// and 200 when the preferences table is empty or that value cannot be read.
        /// </summary>
        private int limiteRapatriement;
        /// <summary>
        /// Database access chosen in initialize from the DataBaseType; every local read and write
        /// of this class, and of the driver, goes through this instance.
        /// </summary>
        private IDataProvider m_dataProvider;
        #endregion

        #region properties
        
        public bool FixeCtg
        {
            get { return bFixeCtg; }
            set { bFixeCtg = value;}
        }

        public bool UtiliseCompteClient
        {
            get { return bUtiliseCompteClient; }
            set { bUtiliseCompteClient = value; }
        }
        public int LimiteRapatriement {
            get { return limiteRapatriement; }
            set { limiteRapatriement = value; }
        }

        /// <summary>
        /// Read-only: the driver is only ever created by initialize, so it stays null until an Init
        /// method or CheckWebServiceConnection has run.
        /// </summary>
        public NorverexWebDriver3A Driver
        {
            get { return driver; }
        }

        public ParametrageNorverex3A ParamNorverex {
            get { return paramNorverex; }
            set { paramNorverex = value; }
        }

        public string CleUtilisateur
        {
            get { return cleUtilisateur; }
            set { cleUtilisateur = value; }
        }

        /// <summary>
        /// Read-only access to the provider built in initialize; the send, rapatriement and release
        /// methods all go through this property or the field behind it.
        /// </summary>
        public IDataProvider DataProvider
        {
            get { return m_dataProvider; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructeur par défaut de la classe
        /// </summary>
        public NorverexManager3A()
        {}

        #endregion

        #region Destructor

        /// <summary>
        /// The finalizer detaches the two rapatriement handlers; RapatrierVentes and
        /// RapatriementGlobalVentes already detach them after each download, and removing an absent
        /// handler does nothing.
        /// </summary>
        ~NorverexManager3A()
        {
            UnRegisterHandlers();
        }
        #endregion

        #region public method
        /// <summary>
        /// Wires a finished download to integration and a finished integration to the cursor
        /// update; InitRapatriement calls it. Calling it twice attaches each handler twice, so one
        /// download would then integrate twice.
        /// </summary>
        public void RegisterHandlers()
        {
            RaiseVentesDownloaded += OnVentesDownloaded;
            RaiseVentesIntegrated += OnIntegrationVentesTerminated;
        }

        /// <summary>
        /// Removing a handler that is not attached is a no-op, so this is safe to call after every
        /// download and again from the finalizer.
        /// </summary>
        public void UnRegisterHandlers()
        {
            RaiseVentesDownloaded -= OnVentesDownloaded;
            RaiseVentesIntegrated -= OnIntegrationVentesTerminated;
        }

       

        /// <summary>
        /// Adds a manifestation, seance and contingent triple unless the same three keys are
        /// already present, compared with ordinal string equality, and creates the list on first
        /// use. Example: adding (10, 55, 3) twice keeps one entry, while (10, 55, 4) adds a second
        /// entry for the same seance.
        /// </summary>
        public void AddParametreSeance(string cleSpectacle, string cleRepresentation, string cleContingent)
        {
            CParametreSeances obj;
            if (ListParametreSeances == null)
                ListParametreSeances = new List<CParametreSeances>();
            foreach (CParametreSeances item in ListParametreSeances)
            {
                if (string.Equals(item.CleManifestation, cleSpectacle)
                        && string.Equals(item.CleSeance, cleRepresentation)
                        && string.Equals(item.CleContingent, cleContingent))
                    return;
            }
            obj = new CParametreSeances();
            obj.CleManifestation = cleSpectacle;
            obj.CleSeance = cleRepresentation;
            obj.CleContingent = cleContingent;
            ListParametreSeances.Add(obj);
        }

        /// <summary>
        /// Same duplicate-free add as AddParametreSeance, but on the subscription working list that
        /// SendAbonnement rebuilds before each subscription line.
        /// </summary>
        public void AddParametreSeanceAbo(string cleSpectacle, string cleRepresentation, string cleContingent)
        {
            CParametreSeances obj;
            if (ListParametreSeancesAbo == null)
                ListParametreSeancesAbo = new List<CParametreSeances>();
            foreach (CParametreSeances item in ListParametreSeancesAbo)
            {
                if (string.Equals(item.CleManifestation, cleSpectacle)
                        && string.Equals(item.CleSeance, cleRepresentation)
                        && string.Equals(item.CleContingent, cleContingent))
                    return;
            }
            obj = new CParametreSeances();
            obj.CleManifestation = cleSpectacle;
            obj.CleSeance = cleRepresentation;
            obj.CleContingent = cleContingent;
            ListParametreSeancesAbo.Add(obj);
        }

        /// <summary>
        /// Builds the provider and parametrage through initialize, then probes both endpoints with
        /// a separate driver instance: the transmission URL with its own login and password, and
        /// the rapatriement URL with its pair. Both probes must succeed; the second is not tried
        /// when the first fails, and any failure is logged as one error and returns false.
        /// </summary>
        public bool CheckWebServiceConnection(string p_ctnString, int p_type)
        {
            // The integer is turned into a DataBaseType by parsing its decimal text; Enum.Parse
            // accepts any integer this way, and initialize then rejects every value other than
            // MySQL and SQLServer.
            initialize(p_ctnString, (DataBaseType)Enum.Parse(typeof(DataBaseType), p_type.ToString()));
            NorverexWebDriver3A wd = new NorverexWebDriver3A(ParamNorverex);
            if( wd.TestConnectionToNorverexEvent(ParamNorverex.WebServiceBaseUrl, ParamNorverex.Login, ParamNorverex.Password) &&
                wd.TestConnectionToNorverexAccessControl(ParamNorverex.WebServiceForRapatriementUrl, ParamNorverex.LoginRapatriement, ParamNorverex.PasswordRapatriement))
                return true;
            else
            {
                Log("ERROR : Connexion vers le web service de transmission échouée", EventLogEntryType.Error);
                return false;
            }
        }
        /// <summary>
        /// Initialisation des parametres necessaires pour la filiere multi revendeurs Norverex
        /// </summary>
        public void InitManager(string p_ctnString, int p_type, string cleUtilisateur) {
            // Minimal setup: stores the user key, resets the seance selection and builds provider,
            // parametrage and driver, without attaching the rapatriement handlers.
            CleUtilisateur = cleUtilisateur;
            ListParametreSeances = new List<CParametreSeances>();
            initialize(p_ctnString, (DataBaseType)Enum.Parse(typeof(DataBaseType), p_type.ToString()));
        }
        /// <summary>
        /// Initialisation des parametres necessaires pour la filiere multi revendeurs Norverex
        /// </summary>
        public void InitTransmission(string p_ctnString, int p_type, string cleUtilisateur, bool informationsDetaillees)
        {
            // Setup for sending: besides the seance selection it resets the subscription selection
            // used by SendAbonnement, and it sets the detailed-log flag before initialize, so
            // messages relayed from the new driver already follow it.
            CleUtilisateur = cleUtilisateur;
            ListParametreSeances = new List<CParametreSeances>();
            ListParametreAbo = new Dictionary<string, List<string>>();
            InformationsDetaillees = informationsDetaillees;
            initialize(p_ctnString, (DataBaseType)Enum.Parse(typeof(DataBaseType), p_type.ToString()));
        }

        /// <summary>
        /// Initialisation des parametres necessaires pour la filiere multi revendeurs Norverex
        /// </summary>
        public void InitRapatriement(string p_ctnString, int p_type, string cleUtilisateur, bool integrerFraisRetraitRevendeur, bool informationsDetaillees)
        {
            // Setup for downloading sales: stores whether reseller withdrawal fees are integrated,
            // initializes, and finally attaches the handlers; without them DownloadVentesNorverex
            // raises its event to nobody and no integration happens.
            CleUtilisateur = cleUtilisateur;
            IntegrerFraisRetraitRevendeur = integrerFraisRetraitRevendeur;
            ListParametreSeances = new List<CParametreSeances>();
            InformationsDetaillees = informationsDetaillees;
            initialize(p_ctnString, (DataBaseType)Enum.Parse(typeof(DataBaseType), p_type.ToString()));
            RegisterHandlers();
        }
        /// <summary>
        /// Initialisation des parametres necessaires pour la filiere multi revendeurs Norverex
        /// </summary>
        public void InitLiberation(string p_ctnString, int p_type, string cleUtilisateur)
        {
            // Setup used before liberer: stores the user key and resets the seance selection,
            // without attaching the rapatriement handlers; liberer still requires
            // bRapatriementSucces to be true on this same instance.
            CleUtilisateur = cleUtilisateur;
            ListParametreSeances = new List<CParametreSeances>();
            initialize(p_ctnString, (DataBaseType)Enum.Parse(typeof(DataBaseType), p_type.ToString()));
        }

        /// <summary>
        /// Initialisation du driver Norverex
        /// </summary>
        private void initialize(string p_ctnString, DataBaseType p_type)
        {
            // Creates the data provider, loads the default parametrage and site preferences, then
            // builds the driver. Any failure before the driver step is rethrown as a plain
            // Exception whose message is the original message with a fixed prefix, so callers lose
            // the original exception type and stack.
            try
            {
                if (p_ctnString == null)
                    Log("ERROR : Aucune connexion à la base de données n'a été transmise.", EventLogEntryType.Error);

                // Only MySQL and SQL Server have a provider; any other type throws here and is
                // rewrapped by the outer catch.
                switch (p_type)
                {
                    case DataBaseType.MySQL:
                        m_dataProvider = new MySQLDataProvider(p_ctnString);
                        break;
                    case DataBaseType.SQLServer:
                        m_dataProvider = new SQLServerDataProvider(p_ctnString);
                        break;
                    default:
                        throw new Exception("ERROR : Type de base passé en paramètre inconnu");
                }

                // Loads the single default parametrage row; a null result is turned into an
                // exception, which the outer catch rewraps.
                ParamNorverex = DefaultParametrageNorverex(this.DataProvider);
                if (ParamNorverex == null)
                    throw new Exception("ERROR : Impossible de récupérer le paramétrage de Norverex");

                DataTable dtPref = null;
                if (this.DataProvider != null)
                    dtPref = this.DataProvider.getPreferencesSites();

                try
                {
                    // Only the first preferences row is read. Example: LIBERE_HC "1" gives FixeCtg
                    // false and any other value true; UTILISE_COMPTECLIENT "1" turns customer
                    // accounts on; LIMITE_RAPATRIEMENT 500 caps each global download at 500
                    // tickets.
                    if (dtPref != null && dtPref.Rows != null && dtPref.Rows.Count > 0)
                    {
                        DataRow row = dtPref.Rows[0];
                        FixeCtg = (row["LIBERE_HC"].ToString() == "1" ? false : true);
                        UtiliseCompteClient = (row["UTILISE_COMPTECLIENT"].ToString() == "1" ? true : false);
                        LimiteRapatriement = Convert.ToInt32(row["LIMITE_RAPATRIEMENT"]);
                    }
                    else
                        LimiteRapatriement = 200;
                }
                catch (Exception)
                {
                    // A missing column or non-numeric limit lands here; only the limit falls back
                    // to 200, while FixeCtg and UtiliseCompteClient keep whatever was assigned
                    // before the failing line.
                    LimiteRapatriement = 200;
                }

            }
            catch (Exception ex)
            {
                throw new Exception("A Norvatro.Norverex.BilletterieExterne.NorverexTransmit.initialize : " + ex.Message);
            }

            // The driver is created after the try, once the parametrage is known, and its log
            // events are forwarded through driver_LogEvent to the same subscribers as this class's
            // own messages.
            this.driver = new NorverexWebDriver3A(ParamNorverex, this.DataProvider);
            this.driver.LogEvent += new NorverexWebDriver3A.LogEventHandler(driver_LogEvent);

        }

        /// <summary>
        /// Récupère le Paramétrage Norverex par défaut dans la base de données
        /// </summary>
        /// <returns>paramètrages trouvés</returns>
        private ParametrageNorverex3A DefaultParametrageNorverex(IDataProvider dataProvider)
        {
            // Copies the first row of the default parametrage table onto a ParametrageNorverex3A.
            // Flag columns use "-1" for true: for example TYPE_VENTE -1 sets
            // CanalVenteFnacNorverexTickenet, which makes both send methods mark prices as not
            // priceable. Any exception is rethrown as a new Exception whose message carries a
            // fixed prefix.
            try
            {
                if (dataProvider == null)
                    Log("ERROR : Aucune conenxion à la base de transmise", EventLogEntryType.Error);

                DataTable dt = dataProvider.getDefaultParametrageNorverex();

                if (dt == null || dt.Rows.Count == 0)
                    Log("ERROR : Aucun paramétrage de Norverex n'a été trouvé", EventLogEntryType.Error);

                DataRow dr = dt.Rows[0];
                ParametrageNorverex3A p = new ParametrageNorverex3A();
                p.CleClient = dr["CLE_UTILISATEUR"].ToString();
                // The transmission login and password are used for sending and the rapatriement
                // pair for downloads, as CheckWebServiceConnection tests them separately.
                p.Login = dr["USER_TRANSMISSION"].ToString(); 
                p.Password = dr["PWD_TRANSMISSION"].ToString();
                p.WebServiceBaseUrl = dr["URL_TRANSMISSION"].ToString();
                /******************** RAPATRIEMENT ********************/
                p.WebServiceForRapatriementUrl = dr["URL_RAPATRIEMENT"].ToString();
                p.LoginRapatriement = dr["USER_RAPATRIEMENT"].ToString();
                p.PasswordRapatriement = dr["PWD_RAPATRIEMENT"].ToString();
                /******************** RAPATRIEMENT ********************/
                p.CanalVenteFnacNorverexTickenet = (dr["TYPE_VENTE"].ToString() == "-1" ? true : false);
                // Contingent keys per sales channel; GetClientUtilise and GetFiliereVente compare
                // a contingent key against these fields to choose the customer and the sales
                // channel.
                p.CleCtgNorverex = dr["CLE_CONTINGENT"].ToString();
                p.CleCtgNorverexGroupe = dr["CLE_CTG_GROUPE"].ToString();
                p.CleCtgNorverexGuichetTiers = dr["CLE_CTG_GUICHETTIERS"].ToString();
                p.CleCtgNorverexPro = dr["CLE_CTG_PRO"].ToString();
                p.CleCtgNorverexIndiv = dr["CLE_CTG_INDIV"].ToString();
                p.CleCtgFnac = dr["CLE_CONTINGENT_FNAC"].ToString();
                p.CleCtgTickenet = dr["CLE_CONTINGENT_TICKENET"].ToString();
                p.CleModeReglement = dr["CLE_MODE_REGLEMENT"].ToString();
                p.CreationFicheClient = (dr["CREATION_FICHE"].ToString() == "-1" ? true : false);
                p.IntegreEnMajuscule = (dr["INTEGRATION_MAJUSCULE"].ToString() == "-1" ? true : false);
                p.EcrirePerso = (dr["ECRIRE_PERSO"].ToString() == "-1" ? true : false);
                p.Emailing = (dr["EMAILING"].ToString() == "-1" ? true : false);
                p.CleTypeClientNorverex = dr["TYPE_CONTACT_NORVEREX"].ToString();
                /******************** FILIERES VENTES ********************/ 
                p.CleFiliereVenteNorverex = dr["CLE_FILIEREVENTE_NORVEREX"].ToString();
                p.CleFiliereVenteTickenet = dr["CLE_FILIEREVENTE_TICKENET"].ToString();
                p.CleFiliereVenteFnac = dr["CLE_FILIEREVENTE_FNAC"].ToString();
                /******************** CLIENTS ASSOCIES ********************/
                p.CleClientNorverex = dr["CLE_CLIENT_NORVEREX"].ToString();
                p.CleClientTickenet = dr["CLE_CLIENT_TICKENET"].ToString();
                p.CleClientFnac = dr["CLE_CLIENT_FNAC"].ToString();
                /******************** IDENTIFIANT REVENDEURS ********************/
                p.NumBToB = dr["NUM_BTOB"].ToString();
                // Channel numbers kept as text: a sale whose salesChannelId, written as text,
                // equals NumBToB, NumGroupe, NumGuichet or NumIndividuel is skipped by integration
                // and mapped to CleClientNorverex by GetClientUtiliseFromSalesChannelId.
                p.NumGroupe = dr["NUM_GROUPE"].ToString();
                p.NumGuichet = dr["NUM_GUICHET"].ToString();
                p.NumIndividuel = dr["NUM_INDIVIDUEL"].ToString();

                return p;
            }
            catch (Exception ex)
            {
                throw new Exception("A DefaultParametrageNorverex : " + ex.Message);
            }

        }
        #endregion

        #region EVENT
        /// <summary>
        /// Second log channel: Log and LogExterne pass it the message without any timestamp prefix,
        /// the entry type and always true.
        /// </summary>
        public event UpdateLogWindow UpdateLogWindowEvent;
        #endregion

        #region method to send contingent
        /// <summary>
        /// Regroups the flat selection into manifestation key, then seance key, then distinct
        /// contingent keys. Example: (M1,S1,C1), (M1,S1,C2) and (M1,S2,C1) become M1 with S1
        /// holding [C1, C2] and S2 holding [C1]; a repeated triple adds nothing.
        /// </summary>
        private Dictionary<string, SeanceAndContingent> getListeSeanceSelectionnees(List<CParametreSeances> paramSeances)
        {
            Dictionary<string, SeanceAndContingent> retour = new Dictionary<string, SeanceAndContingent>();
            string CleManif, CleSeance, CleContingent;

            foreach (CParametreSeances obj in paramSeances)
            {
                CleManif = obj.CleManifestation;
                CleSeance = obj.CleSeance;
                CleContingent = obj.CleContingent;
                if (!retour.ContainsKey(CleManif))
                    retour.Add(CleManif, new SeanceAndContingent());
                if (!retour[CleManif].ContainsKey(CleSeance))
                    retour[CleManif].Add(CleSeance, new List<string>());
                if (!retour[CleManif][CleSeance].Contains(CleContingent))
                    retour[CleManif][CleSeance].Add(CleContingent);
            }
            return retour;
        }

        /// <summary>
        /// Envoie les contingents sélectionnés pour Digitck 
        /// </summary>
        /// <returns>Vrai ou faux suivant le résultat</returns>
        public bool SendContingent()
        {
            // Sends each selected manifestation, then for each seance its venue, prices, quotas
            // and seats, and locks the transmitted seats locally. Work is sequential and stops at
            // the first hard failure with false; seances already sent stay sent and locked, since
            // nothing is undone. A contingent without price categories is only skipped.
            List<CParametreSeances> paramSeances = ListParametreSeances;
            Dictionary<string, SeanceAndContingent> listeOidsSeances = getListeSeanceSelectionnees(paramSeances);
            bool isEspaceEnvoye = false;
            DataTable dt_QuantiteFilieresEtContingentsDeType = null;
            List<SOAPDEPriceQuota> listQuota = null;
            SOAPDEEventIdentifier deEvent = null;
            SOAPDEVenueIdentifier deVenue = null;
            Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> deListPrices = null;

            string seanceOid;
            bool isNonNumerote = false;
            bool isNumerote = false;
            string realTicketingCode = string.Empty;
            string libelleContingent = string.Empty;
            int iManifestation = 1;
            int iSeance = 1;
            Log(string.Format("*************** DLLS NORVEREX VERSION {0} ***************", AssemblyVersion), EventLogEntryType.Information);

            //Connexion à Norverex.
            if (!Driver.Connect())
            {
                // Without a connection nothing is sent and the selection is left untouched.
                Log("ERROR : Impossible de se connecter au service norverex. Veuillez recommencer ou contacter votre administrateur réseau", EventLogEntryType.Error);
                return false;
            }


            // One iteration per manifestation: its event is sent once and the returned identifier
            // is reused for every seance below it.
            foreach (KeyValuePair<string, SeanceAndContingent> kvpSeance in listeOidsSeances)
            {
                Log(string.Format("Envoi de la manifestation {0}/{1} ..... ", iManifestation, listeOidsSeances.Keys.Count), EventLogEntryType.Information);
                DataTable dt_Manifestation = DataProvider.GetInfosManifestations(kvpSeance.Key);
                if (dt_Manifestation != null && dt_Manifestation.Rows.Count > 0)
                {
                    DataRow dr_Manifestation = dt_Manifestation.Rows[0];
                    Log(string.Format("Manifestation : {0} ({1}) ..... ", dr_Manifestation["libelleManifestation"].ToString(), dr_Manifestation["oidManifestation"].ToString()), EventLogEntryType.Information);
                }

                // sendEvent receives the table even when the lookup found no row; a null
                // identifier back aborts the whole send.
                deEvent = Driver.sendEvent(dt_Manifestation);
                Log("Terminé", EventLogEntryType.Information);
                iManifestation++;
                if (deEvent == null)
                    return false;

                // The seance counter restarts for each manifestation and only feeds the progress
                // messages.
                iSeance = 1;
                foreach (KeyValuePair<string, List<string>> kvpSeanceContingent in kvpSeance.Value)
                {
                    seanceOid = kvpSeanceContingent.Key;
                    DataTable dt_Seance = null;
                    dt_Seance = DataProvider.GetInfosSeance(seanceOid);
                    if (dt_Seance != null && dt_Seance.Rows.Count > 0)
                    {
                        DataRow dr_Seance = dt_Seance.Rows[0];
                        Log(string.Format("Représentation : {0} ({1}) ..... ", dr_Seance["designationSeance"].ToString(), dr_Seance["oidSeance"].ToString()), EventLogEntryType.Information);
                    }

#region Gestion de l espace associé avec le partenaire

                    listQuota = null;
                    DataTable dt_Espace = null;
                    // realTicketingCode is never changed from empty in this method, so this
                    // condition is true for every seance: the venue is fetched and sent each time,
                    // which also keeps dt_Espace filled for the check below.
                    if (deVenue == null || (deVenue != null && (string.IsNullOrEmpty(deVenue.partnerId) || deVenue.partnerId != realTicketingCode)))
                    {
                        Log("Envoi de l'espace associé ..... ", EventLogEntryType.Information);
                        // Récupération des informations de l'espace associé à la séance et initialisation de l'identifiant de l'espace au partenaire
                        dt_Espace = DataProvider.GetInfosEspace(seanceOid);

                        // sendEspace returns the venue identifier through its out parameter;
                        // sendDate uses it when registering the seance.
                        isEspaceEnvoye = Driver.sendEspace(dt_Espace, out deVenue);
                        Log("Terminé", EventLogEntryType.Information);
                        if (!isEspaceEnvoye)
                        {
                            Log("ERROR : Espace associé non déterminé chez le partenaire. Opération annulée", EventLogEntryType.Error);
                            return false;
                        }

                    }
                    // An empty venue table ends the whole send with false, not just this seance.
                    if (dt_Espace == null || dt_Espace.Rows.Count == 0) return false; //on ne transmet pas la séance

                    //Envoi des contingents
                    DataRow dtrEspacePro = dt_Espace.Rows[0];
                    // typeSalle 0 sets isNonNumerote and 2 sets isNumerote; any other value leaves
                    // both false and only the quota path runs once. Within this method
                    // isNonNumerote selects the seat-by-seat path (seat quantities,
                    // sendPricesPlace, sendAllotment, lockPlacesNumerote) and its absence selects
                    // the quota path (sendPricesNonPlace, lockPlacesNonNumerote).
                    int typeSalle = Convert.ToInt32(dtrEspacePro["typeSalle"].ToString());
                    string typeSalleLabel = "Non numéroté";
                    isNonNumerote = (typeSalle == 0 ? true : false);
                    isNumerote = (typeSalle == 2 ? true : false);
                    typeSalleLabel = isNonNumerote ? "Numérotée" : "Non numérotée";
                    typeSalleLabel = isNumerote ? "Mixte" : typeSalleLabel;
                    Log(string.Format("Type de salle : {0} ", typeSalleLabel), EventLogEntryType.Information);

                    int numberEtage = 1;
                    foreach (string oidContingentSerie in kvpSeanceContingent.Value)
                    {
                        // isNumerote, isNonNumerote and numberEtage are not reset between
                        // contingents of one seance, so once a contingent switches to two passes,
                        // the following contingents of the same seance run two passes as well.
                        if (isNumerote)
                            numberEtage = 2;//transmission en deux paquet pour mixte.
                        else if (isNonNumerote && DataProvider.IsSeanceNumeroteMixte(seanceOid, oidContingentSerie))
                        {
                            numberEtage = 2;
                            isNumerote = true;//On envoi le numéroté en premier
                        }
                        // In two-pass mode pass 0 sets isNonNumerote and runs the seat-by-seat
                        // path, and pass 1 clears it and runs the quota path. Example: a type 2
                        // seance with contingent C1 queries quantities twice, once per path.
                        for (int cpt = 0; cpt < numberEtage; cpt++)
                        {
                            if (isNumerote)
                            {
                                isNonNumerote = (cpt == 0 ? true : false);
                                string txtNumerote = isNonNumerote ? "Transmission des places pour le numéroté." : "Transmission des places pour le non numéroté.";
                                Log(string.Format("{0}", txtNumerote), EventLogEntryType.Information);
                            }
                            libelleContingent = DataProvider.GetLibelleContingent(oidContingentSerie);

                            //Méthode du requeteur qui récupère les places et les contingents pour les filieres externes
                            if (isNonNumerote)
                                dt_QuantiteFilieresEtContingentsDeType = DataProvider.GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(seanceOid, oidContingentSerie, 0, 0);
                            else
                                dt_QuantiteFilieresEtContingentsDeType = DataProvider.GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternes(seanceOid, oidContingentSerie, 0);


                            // No seats or quantities for this pass is only logged; nothing is
                            // priced, sent or locked, and the loop moves on.
                            if (dt_QuantiteFilieresEtContingentsDeType == null || dt_QuantiteFilieresEtContingentsDeType.Rows.Count == 0)
                            {                                
                                if (isNonNumerote)
                                    Log("Aucune place trouvée pour le numéroté.", EventLogEntryType.Information);
                                else
                                    Log("Aucune place trouvée pour le non numéroté.", EventLogEntryType.Information);
                            }
                            else
                            {
                                /**** Récupération des tarifs de la séance ****/
                                DataTable dt_Tarifs = DataProvider.GetTarifsForNorverexTransmit(seanceOid, oidContingentSerie, isNonNumerote);
                                // A contingent without tariffs is skipped with a warning; when it
                                // is the seance's only contingent the seance sends nothing, yet
                                // UpdateOperationNorverex still runs for it after the loops.
                                if (dt_Tarifs == null || dt_Tarifs.Rows.Count == 0)
                                {
                                    Log(string.Format("WARNING : Aucune catégorie tarifaire trouvée pour le contingent {0}, celle-ci peut être mal paramétrée. Le contingent ne sera pas transmis.", libelleContingent), EventLogEntryType.Warning);
                                    if (kvpSeanceContingent.Value.Count == 1)
                                        Log(string.Format("WARNING : La représentation ne peut être transmise sans catégorie tarifaire. Opération abandonnée."), EventLogEntryType.Warning);
                                    continue;
                                }

                                /**** Envoi des TARIFS ****/
                                Log(string.Format("Envoi des tarifs pour la billetterie {0} ..... ", libelleContingent), EventLogEntryType.Information);
                                // Prices are priceable unless the parametrage flag
                                // CanalVenteFnacNorverexTickenet, read from TYPE_VENTE -1, is set.
                                Boolean Priceable = true;
                                if (ParamNorverex != null)
                                    Priceable = !ParamNorverex.CanalVenteFnacNorverexTickenet;

                                // The seat path keeps the returned price identifiers per
                                // contingent and series for sendAllotment; the quota path ignores
                                // its return value. Both fill listQuota by ref, and sendDate then
                                // sends those quotas.
                                if (isNonNumerote)
                                    deListPrices = driver.sendPricesPlace(seanceOid, dt_QuantiteFilieresEtContingentsDeType, dt_Tarifs, ref listQuota, Priceable);
                                else
                                    driver.sendPricesNonPlace(seanceOid, dt_QuantiteFilieresEtContingentsDeType, dt_Tarifs, ref listQuota, Priceable);
                                Log("Terminé", EventLogEntryType.Information);
                                // Only the seat path checks its price result; a null there ends
                                // the send before the seance is registered.
                                if (isNonNumerote && deListPrices == null)
                                {
                                    Log("ERROR : Erreur lors de la transmission des tarifs.", EventLogEntryType.Error);
                                    return false;
                                }
                               
                                /**** Envoi des Séances ****/
                                Log(string.Format("Envoi des quotas {2} pour la représentation {0}/{1} ..... ", iSeance, kvpSeance.Value.Count, libelleContingent), EventLogEntryType.Information);
                                SOAPDEDateIdentifier deDate = null;
                                #region Try to send date with gestion conflit
                                // sendDate registers the seance with its quotas under the event
                                // and venue; a driver exception is logged and ends the whole send.
                                try
                                {
                                    deDate = driver.sendDate(dt_Seance, listQuota, deEvent, deVenue, isNonNumerote);
                                }
                                catch (Exception ex)
                                {
                                    Log(ex.Message, EventLogEntryType.Error);
                                    return false;
                                }
                                #endregion

                                if (deDate == null)
                                {
                                    Log("ERROR : Erreur lors de l'envoi de la représentation.", EventLogEntryType.Error);
                                    return false;
                                }

                                Log("Terminé", EventLogEntryType.Information);

                                /**** Envoi des PLACES ****/
                                if (isNonNumerote)
                                {
                                    Log(string.Format("Envoi des places pour la billetterie {0}.....", libelleContingent), EventLogEntryType.Information);
                                    List<SOAPDEAllotmentResult> deListAllotments = null;
                                    #region Envoi Place with gestion conflict
                                    // sendAllotment sends the seats priced by deListPrices for
                                    // this seance date; an exception or an empty confirmation ends
                                    // the send before any local lock is taken.
                                    try
                                    {
                                        deListAllotments = driver.sendAllotment(dt_Seance, deDate, dt_QuantiteFilieresEtContingentsDeType, deListPrices);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log(ex.Message, EventLogEntryType.Error);
                                        return false;
                                    }
                                    #endregion
                                    if (deListAllotments == null || deListAllotments.Count == 0)
                                    {
                                        Log("ERROR : Le partenaire n'a pas confirmé la réception du contingent. Opération annulée.", EventLogEntryType.Error);
                                        return false;
                                    }
                                    Log("Terminé", EventLogEntryType.Information);
                                    Log("Blocage des places transmises ....", EventLogEntryType.Information);
                                    // Seats are locked locally only after the partner confirmed
                                    // the allotment.
                                    this.lockPlacesNumerote(seanceOid, listQuota, dt_QuantiteFilieresEtContingentsDeType);
                                    Log("Terminé", EventLogEntryType.Information);
                                }
                                else
                                {
                                    Log("Blocage des places transmises ....", EventLogEntryType.Information);
                                    // The quota path has no allotment confirmation, so seats are
                                    // locked right after sendDate succeeded.
                                    this.lockPlacesNonNumerote(seanceOid, listQuota, dt_QuantiteFilieresEtContingentsDeType);
                                    Log("Terminé", EventLogEntryType.Information);
                                }
                            }
                        }
                    }
                    // Runs once per seance after all its contingents, whether or not any
                    // contingent was actually sent.
                    this.DataProvider.UpdateOperationNorverex(2, seanceOid);
                    iSeance++;
#endregion
                }
            }
            return true;
        }

        /// <summary>
        /// Locks seats sent as quotas: for each row with a positive Quantite it creates a holding
        /// reservation tagged "Norverex session" for the parametrage client, adds one line per seat
        /// returned by GetListPlaceRepresentation, marks each seat, then stores the seat count with
        /// status "T". The returned value is the outcome of the last row processed.
        /// </summary>
        private bool lockPlacesNonNumerote(string p_oidSeance, List<SOAPDEPriceQuota> p_listePrices, DataTable p_tableQuantitesParFilieresEtContingents)
        {
            bool returnCode = false;
            DataTable dt_LignesResa = null;
            foreach (DataRow dr in p_tableQuantitesParFilieresEtContingents.Rows)
            {
                // Rows with zero or negative quantity are skipped entirely, so no empty holding
                // reservation is created for them.
                if (Convert.ToInt32(dr["Quantite"]) <= 0)continue;                

                dt_LignesResa = DataProvider.GetListPlaceRepresentation(dr["CleRepresentation"].ToString(), dr["CleContingent"].ToString(), dr["CleSerie"].ToString(), dr["ZONE"].ToString() );
                string oidDivers = "Norverex session";
                // Keys go through Convert.ToInt32 before widening to long, so a key above
                // Int32.MaxValue throws OverflowException instead of being accepted.
                long cleRepresentation = Convert.ToInt32(dr["CleRepresentation"]);
                long cleUtilisateur = Convert.ToInt32(CleUtilisateur);
                long cleClient = Convert.ToInt32(ParamNorverex.CleClient);

                string sCleReservation = DataProvider.CreateReservation("", 0, cleRepresentation, cleUtilisateur, cleClient, "", "", oidDivers, "", "", "", "0", 0, "", "", "", DateTime.Now, DateTime.Now);
                long cleReservation = Convert.ToInt32(sCleReservation);
                // Every locked line gets the first price category; integration later rewrites the
                // category, price and fee through MajLigneReservation when the seat is sold.
                long cleCategorie = DataProvider.GetFirstCategorieTarifaire();
                Double CleMvtCaisse = 0;
                Double cleMvtCC = 0;
                string cleLigneResa = string.Empty;
                int nbPlace = 0;
                // A zero or negative reservation key from CreateReservation, or no seat rows,
                // leaves the seats of that row unlocked.
                if (dt_LignesResa != null && dt_LignesResa.Rows.Count > 0 && cleReservation > 0)
                {
                    foreach (DataRow dtLigneResa in dt_LignesResa.Rows)
                    {
                        long cleLignePlace = Convert.ToInt32(dtLigneResa["ClePlaceRepresentation"].ToString());
                        cleLigneResa = DataProvider.CreateLigneReservation(cleCategorie, cleLignePlace, cleReservation, cleUtilisateur, CleMvtCaisse, cleMvtCC, DateTime.Now, DateTime.Now);                        
                        returnCode = DataProvider.MajPlaceRepresentation(cleRepresentation, cleLignePlace.ToString());
                        nbPlace++;
                    }
                }

                // The header is updated only when the last seat update succeeded. Example: three
                // seats give nbPlace 3 and MajInfosReservation(key, 3, "T").
                if (returnCode)
                {
                    returnCode = DataProvider.MajInfosReservation(cleReservation, nbPlace, "T");
                }

                if (returnCode)
                {
                    Log("Envoi réussi", EventLogEntryType.Information);
                }
                else
                {
                    Log("Echec de l'envoi", EventLogEntryType.Information);
                }
            }
            return returnCode;

        }

        /// <summary>
        /// Locks seats sent one by one: reuses the seance's existing "Norverex session" reservation
        /// when GetReservationTransmise finds one, otherwise creates it, then adds one line per row
        /// of the seat table. Every row is a seat here, so unlike the quota variant there is no
        /// quantity filter.
        /// </summary>
        private bool lockPlacesNumerote(string p_oidSeance, List<SOAPDEPriceQuota> p_listePrices, DataTable p_tableQuantitesParFilieresEtContingents)
        {
            bool returnCode = false;

            if (p_tableQuantitesParFilieresEtContingents == null || p_tableQuantitesParFilieresEtContingents.Rows.Count <= 0)
                return returnCode;

            string oidDivers = "Norverex session";
            // The seance id is parsed as the representation key, so a non-numeric or oversized id
            // throws.
            long cleRepresentation = Convert.ToInt32(p_oidSeance);
            long cleUtilisateur = Convert.ToInt32(CleUtilisateur);
            long cleClient = Convert.ToInt32(ParamNorverex.CleClient);

            string sCleReservation = string.Empty;
            DataTable dt_res = this.DataProvider.GetReservationTransmise(p_oidSeance, oidDivers);
            // The first column of the first row is taken as the reservation key.
            if (dt_res.Rows.Count > 0)
                sCleReservation = dt_res.DefaultView[0][0].ToString();

            if (string.IsNullOrEmpty(sCleReservation))
                sCleReservation = DataProvider.CreateReservation("", 0, cleRepresentation, cleUtilisateur, cleClient, "", "", oidDivers, "", "", "", "0", 0, "", "", "", DateTime.Now, DateTime.Now);//divers type de vente

            long cleReservation = Convert.ToInt32(sCleReservation);
            long cleCategorie = DataProvider.GetFirstCategorieTarifaire();
            Double CleMvtCaisse = 0;
            Double cleMvtCC = 0;
            string cleLigneResa = string.Empty;
            int nbPlace = 0;
            if (cleReservation > 0)
            {
                foreach (DataRow dtLigneResa in p_tableQuantitesParFilieresEtContingents.Rows)
                {
                    long cleLignePlace = Convert.ToInt32(dtLigneResa["ClePlaceRepresentation"].ToString());
                    cleLigneResa = DataProvider.CreateLigneReservation(cleCategorie, cleLignePlace, cleReservation, cleUtilisateur, CleMvtCaisse, cleMvtCC, DateTime.Now, DateTime.Now);                    
                    returnCode = DataProvider.MajPlaceRepresentation(cleRepresentation, cleLignePlace.ToString());
                    nbPlace++;
                }
            }
            if (returnCode)
            {
                returnCode = DataProvider.MajInfosReservation(cleReservation, nbPlace, "T");
            }
            if (returnCode)
            {
                Log("Envoi réussi", EventLogEntryType.Information);
            }
            else
            {
                Log("Echec de l'envoi", EventLogEntryType.Information);
            }

            return returnCode;

        }

        /// <summary>
        /// Collects price category keys per subscription formula without duplicates. Example:
        /// (A1,T1), (A1,T1), (A1,T2) leave A1 with [T1, T2].
        /// </summary>
        public void AddParametreAbo(string aCleabo, string aCleCatTarif)
        {
            if (ListParametreAbo == null)
                ListParametreAbo = new Dictionary<string, List<string>>();
            if (ListParametreAbo.ContainsKey(aCleabo))
            {
                if (!ListParametreAbo[aCleabo].Contains(aCleCatTarif))
                    ListParametreAbo[aCleabo].Add(aCleCatTarif);
            }
            else
            {
                List<string> liste = new List<string>();
                liste.Add(aCleCatTarif);
                ListParametreAbo.Add(aCleabo, liste);
            }
        }

        /// <summary>
        /// Envoie les formules d'abonnement sélectionnées pour Norverex 
        /// </summary>
        /// <returns>Vrai ou faux suivant le résultat</returns>
        public bool SendAbonnement()
        {
            // Sends each selected subscription formula as a pack: for every line it sends the line
            // prices, the line's seance choices and the pack line, then sends the formula prices
            // and the pack and marks the formula transmitted. A failing formula is logged and
            // skipped while the others continue, so only a connection failure returns false;
            // ListParametreAbo must have been filled beforehand.
            Dictionary<string, List<string>> listeOidsAbo = ListParametreAbo;
            Log(string.Format("*************** DLLS NORVEREX VERSION {0} ***************", AssemblyVersion), EventLogEntryType.Information);

            int iAbo = 1;
            //Connexion à Norverex.
            if (!driver.Connect())
            {
                Log("ERROR : Impossible de se connecter au service norverex. Veuillez recommencer ou contacter votre administrateur réseau", EventLogEntryType.Error);
                return false;
            }

            bool Priceable = true;
            if (ParamNorverex != null)
                Priceable = !ParamNorverex.CanalVenteFnacNorverexTickenet;
            List<SOAPDEPackLine> listLigneAbo = null;

            // The total number of lines across all selected formulas is logged bare, and
            // numeroLigne is logged bare after each sent line. Example: two formulas of three
            // lines log 6, then 1 through 6.
            int nbPacksLine = DataProvider.GetNbreLigneForAllAbo(new List<string>(listeOidsAbo.Keys));
            int numeroLigne = 0;
            Log(nbPacksLine.ToString(), EventLogEntryType.Information);
            int totalAbo = listeOidsAbo.Keys.Count;
            foreach (KeyValuePair<string, List<string>> kvpAbo in listeOidsAbo)
            {
                string oidAbo = kvpAbo.Key;
                List<string> lstOidsCategorieTarif = kvpAbo.Value;
                // The driver caches are emptied per formula, so identifiers cached while sending
                // one formula are not reused for the next.
                viderCacheDriver();
                listLigneAbo = new List<SOAPDEPackLine>();
                String nomFo = string.Empty;
                String calcMinMax = string.Empty;

                //Récupération des informations de l'abonnement
                DataTable dtInfoFormuleAbo = DataProvider.GetInfosFormuleAbo(oidAbo);
                if (dtInfoFormuleAbo == null || dtInfoFormuleAbo.Rows.Count == 0)
                {
                    Log(string.Format("ERROR : Erreur dans la formule d'abonnement {0}/{1} ..... ", iAbo, totalAbo), EventLogEntryType.Error);
                    Log("Terminé", EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }
                DataRow drInfoFormuleAbo = dtInfoFormuleAbo.Rows[0];
                nomFo = Convert.ToString(drInfoFormuleAbo["libelleFormuleAbo"]);
                // SPECTACLE_IDENTIQUE is passed unchanged to sendPack as calcMinMax.
                calcMinMax = Convert.ToString(drInfoFormuleAbo["SPECTACLE_IDENTIQUE"]);
                int minLine = Convert.ToInt32(drInfoFormuleAbo["minPackLine"]);
                // maxPackLine is converted to an integer and back to text, and that text is logged
                // bare whenever a formula or line is abandoned.
                string maxStrLine = Convert.ToInt32(drInfoFormuleAbo["maxPackLine"]).ToString();
                Log(string.Format("************* Vérification de la formule d'abonnement : {0} ({1}) ..... *************", nomFo, oidAbo), EventLogEntryType.Information);

                //Récupération des informations sur les séances de la formule abonnement pour vérification des places non transmises
                DataTable dt_RepNonTransmisesForAbo = this.DataProvider.GetRepNonTransmisesForAbo(oidAbo, this.ParamNorverex != null ? this.ParamNorverex.CleCtgNorverexIndiv : string.Empty);
                if (dt_RepNonTransmisesForAbo.Rows.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format("Les représentations suivantes de la formule abonnement {0} contiennent des places non transmises:", nomFo));

                    foreach (DataRow item in dt_RepNonTransmisesForAbo.Rows)
                    {
                        sb.AppendLine(string.Format(" - {0}[Cle={1}] : {2} places", Convert.ToString(item["Libelle"]),  Convert.ToString(item["Representation"]), Convert.ToString(item["NbPlaceLibre"])));
                    }

                    // With only an OK button the dialog returns OK once dismissed, so a formula
                    // with untransmitted seats is always skipped after the warning; the call
                    // blocks the calling thread until the user closes it.
                    if (MessageBox.Show(sb.ToString(), "Attention", MessageBoxButtons.OK) == DialogResult.OK)
                    {
                        Log(maxStrLine, EventLogEntryType.Information);
                        Log("Terminé", EventLogEntryType.Information);
                        iAbo++;
                        continue;
                    }
                    
                }
                Log(string.Format("Envoi de la formule d'abonnement {0}/{1} ..... ", iAbo, totalAbo), EventLogEntryType.Information);
                // Holds this formula's line keys and positions under the single key oidAbo; it is
                // read again after the line loop to fetch series and pack tariffs.
                Dictionary<string, Dictionary<string, int>> listOidsCatTarifAndPosition = new Dictionary<string, Dictionary<string, int>>();

                //Envoi des lignes de la formule abonnement
                DataTable dtInfoLigneAbo = DataProvider.GetLignesFormuleAbo(oidAbo);
                if (dtInfoLigneAbo == null || dtInfoLigneAbo.Rows.Count == 0)
                {
                    Log(string.Format("ERROR : Erreur d'envoi des lignes de la  formule d'abonnement {0}/{1} ..... ", iAbo, totalAbo), EventLogEntryType.Error);
                    Log("Terminé", EventLogEntryType.Information);
                    Log(maxStrLine, EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }

                // Maps each line key to its position; a duplicate line key would make
                // Dictionary.Add throw, and that exception leaves SendAbonnement since this loop
                // is outside any try.
                Dictionary<string, int> dicoLigneAbo = new Dictionary<string, int>();
                foreach (DataRow drInfoLigneAbo in dtInfoLigneAbo.Rows)
                {
                    dicoLigneAbo.Add(Convert.ToString(drInfoLigneAbo["OidLigneFormuleAbo"]), Convert.ToInt32(drInfoLigneAbo["position"]));
                }
                listOidsCatTarifAndPosition.Add(oidAbo, dicoLigneAbo);
                int i = 1;
                // isModificationKO is true while the lines go well: every failure path sets it to
                // false and breaks, which abandons the rest of the formula.
                bool isModificationKO = true;
                foreach (KeyValuePair<string, int> kvpLigneAbo in dicoLigneAbo)
                {
                    string oidLigneAbo = kvpLigneAbo.Key;
                    int position = kvpLigneAbo.Value;
                    isModificationKO = true;
                    Log(string.Format("Envoi de la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                    Log(string.Format("Récupération des informations des spectacles de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                    // Each of the three lookups, shows, seances and series choices, must return
                    // rows; an empty result abandons the whole formula.
                    DataTable dtInfoChoixSpectacle = DataProvider.GetInfosChoixSpectacle(oidLigneAbo);
                    if (dtInfoChoixSpectacle == null || dtInfoChoixSpectacle.Rows.Count == 0)
                    {
                        Log(string.Format("ERROR : Erreur de récupération des informations  des spectacles de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Error);
                        Log("Terminé", EventLogEntryType.Information);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }

                    Log(string.Format("Récupération des informations  des seances de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                    DataTable dtInfoChoixRepresentation = DataProvider.GetInfosChoixRepresentation(oidLigneAbo);
                    if (dtInfoChoixRepresentation == null || dtInfoChoixRepresentation.Rows.Count == 0)
                    {
                        Log(string.Format("ERROR : Erreur de récupération des informations  des spectacles de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Error);
                        Log("Terminé", EventLogEntryType.Information);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }

                    Log(string.Format("Récupération des informations  des choix series de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                    DataTable dtInfoChoixSerie = DataProvider.GetInfosChoixSerie(oidLigneAbo);
                    if (dtInfoChoixSerie == null || dtInfoChoixSerie.Rows.Count == 0)
                    {
                        Log(string.Format("ERROR : Erreur de Récupération des informations  des choix series de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                        Log("Terminé", EventLogEntryType.Information);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }

                    List<string> listOidsSeries = new List<string>();
                    foreach (DataRow item in dtInfoChoixSerie.Rows)
                    {
                        listOidsSeries.Add(item["OidSeries"].ToString());
                    }

                    Log(string.Format("Récupération des tarifs de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Information);
                    // Line tariffs are limited to the categories selected for this formula in
                    // ListParametreAbo and to the series chosen for the line.
                    DataTable dtInfoTarif = this.DataProvider.GetTarifsForLigneAbonnementTransmit(oidLigneAbo, lstOidsCategorieTarif, listOidsSeries);
                    if (dtInfoTarif == null || dtInfoTarif.Rows.Count == 0)
                    {
                        Log(string.Format("ERROR : Erreur récupération des tarifs de  la ligne formule d'abonnement {0}/{1} ..... ", i, position), EventLogEntryType.Error);
                        i++;
                        Log(maxStrLine, EventLogEntryType.Information);
                        isModificationKO = false;
                        break;
                    }

                    List<SOAPDEPrice> listePricesLA;
                    #region Envoi des tarifs ligne abonnement with gestion conflit
                    try
                    {
                        // A driver exception here, and in the two sends below, is logged and
                        // abandons the formula rather than the whole run.
                        listePricesLA = driver.sendPricesAbo(dtInfoTarif, Priceable);
                    }
                    catch (Exception ex)
                    {
                        Log(ex.Message, EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }
                    #endregion
                    if (listePricesLA == null || listePricesLA.Count == 0)
                    {
                        Log("Erreur lors de l'envoi des tarifs.", EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }
                    List<SOAPDEPackLineValue> listePackLineValue;
                    List<string> listSeries = new List<string>();
                    // Rebuilt for each line from the tariff rows' eventId, dateId and
                    // cleContingent, then regrouped as manifestation, seance and contingents for
                    // sendPackLineValue.
                    ListParametreSeancesAbo = new List<CParametreSeances>();
                    foreach (DataRow drtarif in dtInfoTarif.Rows)
                    {

                        AddParametreSeanceAbo(drtarif["eventId"].ToString(), drtarif["dateId"].ToString(), drtarif["cleContingent"].ToString());
                    }
                    List<CParametreSeances> paramSeances = ListParametreSeancesAbo;
                    Dictionary<string, SeanceAndContingent> listeOidsSeances = getListeSeanceSelectionnees(paramSeances);
                    #region Envoi valeurs ligne abonnement with gestion conflit
                    try
                    {
                        listePackLineValue = driver.sendPackLineValue(oidAbo, oidLigneAbo, listeOidsSeances, listOidsSeries, lstOidsCategorieTarif, Priceable);
                    }
                    catch (Exception ex)
                    {
                        Log(ex.Message, EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }
                    #endregion
                    if (listePackLineValue == null)
                    {
                        Log("ERROR : Erreur lors de l'envoi des choix de la ligne de la formule d'abonnement.", EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }

                    SOAPDEPackLine packLine;
                    #region encoi packleine with gestion conflit
                    try
                    {
                        // The second argument is true when position is at most minPackLine.
                        // Example: minPackLine 2 gives true for positions 1 and 2 and false for
                        // position 3.
                        packLine = driver.sendPackLine(oidLigneAbo, (position > minLine) ? false : true, position.ToString(), listePackLineValue, listePricesLA);
                    }
                    catch (Exception ex)
                    {
                        Log(ex.Message, EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }
                    #endregion
                    if (packLine == null)
                    {
                        Log("ERROR : Erreur lors de l'envoi de la ligne de la formule d'abonnement.", EventLogEntryType.Error);
                        Log(maxStrLine, EventLogEntryType.Information);
                        i++;
                        isModificationKO = false;
                        break;
                    }

                    listLigneAbo.Add(packLine);
                    numeroLigne++;
                    Log(numeroLigne.ToString(), EventLogEntryType.Information);
                    i++;
                }

                if (!isModificationKO)
                {
                    Log(string.Format("ERROR : Envoi de  la formule d'abonnement {0} terminé avec erreurs..... ", nomFo), EventLogEntryType.Information);

                    iAbo++;
                    continue;
                }

                /**** Envoi du PACK ****/
                SOAPDEPackIdentifier deDatePack = null;
                List<SOAPDEPrice> deListPricesPack = null;

                // Series of every line of the formula, combined with the selected categories to
                // fetch the formula-level tariffs.
                DataTable dt_Series = this.DataProvider.GetSeriesForAbonnement(new List<string>(listOidsCatTarifAndPosition[oidAbo].Keys));
                List<string> listOidsSeries1 = new List<string>();
                foreach (DataRow item in dt_Series.Rows)
                {
                    listOidsSeries1.Add(item["OidSeries"].ToString());
                }

                Log(string.Format("Récupération des  tarifs de  la formule d'abonnement {0} ", nomFo), EventLogEntryType.Information);
                DataTable dt_TarifForAbo = this.DataProvider.GetTarifsForAbonnementTransmit(oidAbo, lstOidsCategorieTarif, new List<string>(listOidsCatTarifAndPosition[oidAbo].Keys), listOidsSeries1);
                if (dt_TarifForAbo == null || dt_TarifForAbo.Rows.Count == 0)
                {
                    Log("ERROR : Aucun tarif trouvé pour la formule d'abonnement", EventLogEntryType.Error);
                    Log(maxStrLine, EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }

                Log("Envoi des  tarifs de  la formule d'abonnement", EventLogEntryType.Information);
                try
                {
                    deListPricesPack = driver.sendPricesAbo(dt_TarifForAbo, Priceable);
                }
                catch (Exception ex)
                {
                    Log(ex.Message, EventLogEntryType.Error);
                    Log("ERROR : Erreur lors de l'envoi des  tarifs de  la formule d'abonnement", EventLogEntryType.Information);
                    Log(maxStrLine, EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }

                Log(string.Format("Envoi de  la formule d'abonnement {0} ..... ", nomFo), EventLogEntryType.Information);
                // The pack is sent with the lines built above, an increment limit of 1, a minimum
                // increment of 0, the SPECTACLE_IDENTIQUE value, the formula name and the formula
                // prices.
                const int incrementLimit = 1;//Nombre valeur de variation min et max pour le pack
                const int incrementMiniLimit = 0;
                try
                {
                    deDatePack = driver.sendPack(oidAbo, listLigneAbo, incrementLimit, incrementMiniLimit, calcMinMax, nomFo, deListPricesPack);
                }
                catch (Exception ex)
                {
                    Log(ex.Message, EventLogEntryType.Error);
                    Log(maxStrLine, EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }
                if (deDatePack == null)
                {
                    Log(string.Format("ERROR : Erreur lors de l'envoi de la formule d'abonnement {0}.", nomFo), EventLogEntryType.Error);
                    Log(maxStrLine, EventLogEntryType.Information);
                    iAbo++;
                    continue;
                }

                Log("Mise à jour du statut  de  la formule d'abonnement  ..... ", EventLogEntryType.Information);
                // Status 1 is written only after sendPack returned an identifier; LibereContingent
                // later recomputes it as 1 or 0 by comparing transmitted and total
                // representations.
                DataProvider.UpdateStatutFormuleAbo(oidAbo, 1);
                Log(string.Format("Envoi de  la formule d'abonnement {0} terminé avec succès..... ", nomFo), EventLogEntryType.Information);
                iAbo++;
            }
            // Returns true after a successful connection even when every formula failed;
            // individual failures appear only in the log.
            return true;
        }

        /// <summary>
        /// Empties every identifier cache the driver exposes; SendAbonnement calls it before each
        /// formula.
        /// </summary>
        private void viderCacheDriver()
        {
            driver.dicSeancesAllotCache.Clear();
            driver.dicSeancesQuotaCache.Clear();
            driver.dicCanalVenteCache.Clear();
            driver.dicSerieCache.Clear();
            driver.dicCatTarifCache.Clear();
            driver.dicTarifCache.Clear();
            driver.dicDateIdCache.Clear();
            driver.dicBlockIdCache.Clear();
            driver.dicSeatCache.Clear();
        }

        /// <summary>
        /// Rapatriement des ventes norverex
        /// </summary>
        public void RapatrierVentes()
        {
             // Downloads sales for the selected seances rather than a date range; clearing
             // bIsRapatriementGlobal keeps the integration handler from moving the receive cursor.
             // Integration runs synchronously inside the download event, so it has finished when
             // the handlers are detached, and InitRapatriement must run again before another
             // download.
             bIsRapatriementGlobal = false;

             List<string> listeOidsSeances = new List<string>();

             foreach (CParametreSeances item in ListParametreSeances)
             {
                 listeOidsSeances.Add(item.CleSeance.ToString());
             }

            List<PackTicket> lstPack = new List<PackTicket>();
            DownloadVentesNorverex(listeOidsSeances, lstPack, new DateTime());//Si date est default les dates récupéré par norverex seront utilisés
            UnRegisterHandlers();
        }

        #endregion

        #region Rapatriement
        private delegate bool DownloadVenteDelegate(Dictionary<DateTime, List<string>> listSeances, DateTime fin);

        private delegate bool IntegrationVenteDelegate(List<ACMTicket> listTickets, DateTime now);

        /// <summary>
        /// Téléchargements des ventes norverex
        /// </summary>
        public NorverexEventArgs DownloadVentesNorverex(
            List<string> listeOidsSeances, List<PackTicket> lstPackNorverex3A, DateTime lastDownloadDate)
        {
            // Resolves seance keys to partner date identifiers, downloads the tickets and raises
            // RaiseVentesDownloaded; with handlers attached, OnVentesDownloaded integrates the
            // sales before this method returns. Returns the event arguments on success and null on
            // failure.
            if (lstPackNorverex3A.Count == 0) Log("Aucune formule d'abonnement a télécharger", EventLogEntryType.Information);
            // With no seance and no pack ticket the method returns null without raising the event,
            // so neither integration nor a cursor update happens.
            if ((listeOidsSeances == null || listeOidsSeances.Count == 0) && lstPackNorverex3A.Count == 0) return null;
           
            Dictionary<DateTime, List<string>> listDates = new Dictionary<DateTime, List<string>>();

            bool requestSuccessful = false;
            NorverexEventArgs ea = null;
            try
            {
                //Construction d'un seul DateOid pour tous les évènements
                listDates.Add(lastDownloadDate, listeOidsSeances);
                // All seances share one dictionary entry keyed by lastDownloadDate, which the
                // driver resolves into partner date identifiers.
                Dictionary<DateTime, List<SOAPDEDateIdentifier>> soapDateIds = driver.GetDgtAccessControlDateIdentifier(listDates);
                // dateStartRapatriement, not lastDownloadDate, is passed to the driver download
                // together with the pack tickets; the tickets are then read back from
                // driver.VenteResult.
                requestSuccessful = driver.DownloadVentesNorverex(soapDateIds, lstPackNorverex3A, dateStartRapatriement);
                ea = requestSuccessful
                    ? new NorverexEventArgs(soapDateIds, (List<ACMTicket>)driver.VenteResult, true, string.Empty)
                    : new NorverexEventArgs(soapDateIds, null, false, "Erreur de connexion avec le web service.\r\n");
            }
            catch (Exception ex)
            {
                // An exception becomes failed arguments carrying the exception text, so the
                // handler logs the error instead of integrating.
                requestSuccessful = false;
                Log(ex.ToString(), EventLogEntryType.Error);
                ea = new NorverexEventArgs(null, null, false, ex.ToString());
            }

            #region Envoi du résultat du téléchargement
            // The event is copied to a local before the null test, so a handler removed between
            // the test and the call cannot cause a null invocation.
            VentesDownloadEventHandler h = RaiseVentesDownloaded;
            if (h != null)
            {
                h(this, ea);
            }
            #endregion

            return requestSuccessful ? ea : null;
        }

        /// <summary>
        /// Integration des ventes norverex
        /// </summary>
        public NorverexEventArgs IntegreVentes(Dictionary<DateTime, List<SOAPDEDateIdentifier>> seancesIds, List<ACMTicket> soldTickets, DateTime dateStartRapatriement)
        {
            // Integrates downloaded tickets and, on success, stamps every seance that has a
            // partner id with dateStartRapatriement as its last rapatriement date. Raises
            // RaiseVentesIntegrated with only the success flag and returns the same arguments;
            // exceptions are logged and reported as failure.
            Log("Intégration des billets en cours...", EventLogEntryType.Information);
            bool isSavingSuccessful = false;
            NorverexEventArgs da;
            try
            {
                isSavingSuccessful = IntegrationVentes(seancesIds, soldTickets, dateStartRapatriement);
                if (isSavingSuccessful)
                {
                    foreach (List<SOAPDEDateIdentifier> dateIds in seancesIds.Values)// for each dataOid
                    {
                        foreach (SOAPDEDateIdentifier dateId in dateIds)
                        {
                            // A date identifier without a partner id has no local seance to stamp
                            // and is skipped.
                            if (string.IsNullOrEmpty(dateId.partnerId))
                            {
                                //error date non paramétré chez partenaire
                                continue;
                            }
                            DataProvider.UpdateDateDernierRapatriement(dateId.partnerId, dateStartRapatriement);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log(ex.ToString(), EventLogEntryType.Error);
                isSavingSuccessful = false;
            }

            VentesIntegrationEventHandler h = RaiseVentesIntegrated;
            da = new NorverexEventArgs(null, null, isSavingSuccessful, "");
            if (h != null)
                h(this, da);
            return da;
        }

        /// <summary>
        /// Intégration des ventes norverex
        /// </summary>
        public bool IntegrationVentes(Dictionary<DateTime, List<SOAPDEDateIdentifier>> seancesIds, List<ACMTicket> soldTickets, DateTime lastUpdateDate)
        {
            // Returns false when no ticket came back; otherwise groups tickets by transaction and
            // delegates to SaveSoldTickets. Exceptions are logged and also yield false.
            Log("Démarrage de l'intégration des ventes sur la filière norverex", EventLogEntryType.Information);
            
            if (soldTickets == null || soldTickets.Count == 0)
            {
                Log("ERROR : Aucune vente n'a été récupérée", EventLogEntryType.Information);
                return false;
            }
            
            try
            {
                // Gestion des packs
                Dictionary<int, List<ACMTicket>> packCounterGroupByTransactionId = OrderTicketsByTransaction(soldTickets);
                if( packCounterGroupByTransactionId != null && packCounterGroupByTransactionId.Count > 0)
                    return SaveSoldTickets(seancesIds, packCounterGroupByTransactionId, lastUpdateDate); 
            }
            catch (Exception ex)
            {
                Log(ex.ToString(), EventLogEntryType.Error);
            }
            return false;
        }

        //Ordonne les tickets par transaction
        private Dictionary<int, List<ACMTicket>> OrderTicketsByTransaction(List<ACMTicket> tickets)
        {
            // Buckets tickets by transactionId, keeping input order inside each bucket. Example:
            // tickets 7, 8 and 9 in transactions 100, 101 and 100 give 100 with [7, 9] and 101
            // with [8].
            Dictionary<int, List<ACMTicket>> transactions = new Dictionary<int, List<ACMTicket>>();
            foreach (ACMTicket ticket in tickets)
            {
                if (!transactions.ContainsKey(ticket.transactionId))
                    transactions.Add(ticket.transactionId, new List<ACMTicket>());
                transactions[ticket.transactionId].Add(ticket);
            }
            return transactions;
        }

        //Si toutes les filières sont annulées dans la transaction
        private bool transactionIsCanceled(KeyValuePair<int, List<ACMTicket>> transaction)
        {
            // True only when every ticket is cancelled; an empty transaction also counts as
            // cancelled because the loop never returns false.
            foreach (ACMTicket ticket in transaction.Value)
            {
                if (!ticket.isCancelled) return false;
            }
            return true;
        }
        //Si toutes les filières sont supprimées dans la transaction
        private bool transactionIsDeleted(KeyValuePair<int, List<ACMTicket>> transaction)
        {
            // True only when every ticket is deleted, and likewise true for an empty transaction.
            foreach (ACMTicket ticket in transaction.Value)
            {
                if (!ticket.isDeleted) return false;
            }
            return true;
        }

        //Annule les lignes réservations d'une transaction supprimée et rembourse les montants
        private void cancelTransaction(KeyValuePair<int,List<ACMTicket>> transaction, Dictionary<int,TarifFiliereContingent3A> listTarifFiliereContingent)
        {
            // Reverses a fully deleted transaction: each ticket's reservation line, found by
            // transaction, representation and barcode, is cancelled and its seat returned to the
            // holding reservation of its contingent and series. One negative cash movement then
            // covers prices plus custody fees, per-line movements of type 3 follow, order fees are
            // refunded and, with customer accounts, balances are offset. Subscription lines are
            // never cancelled.
            double mttTotal = 0;
            double fraisTotal = 0;
            ACMTicket infosTransaction = null;
            string sCleReservation = "";
            string sCleCommande = "";
            List<string> listLigneResa = new List<string>();
            foreach (ACMTicket ticket in transaction.Value)
            {
                infosTransaction = ticket;
                // The line lookup uses only ticket fields; the seat supplies just the priceId that
                // selects the contingent and series receiving the freed seat.
                foreach (SOAPDACnorverexSeat seat in ticket.seatList)
                {
                    bool lrAnnulee = false;
                    // Tickets without a local representation id are skipped.
                    if (ticket == null || ticket.NorvatroId == null)
                        continue;
                    string cleRep = ticket.NorvatroId;
                    DataTable dt_LigneResa = DataProvider.GetLigneReservationAAnnuler(ticket.transactionId.ToString(), cleRep, ticket.barcode);
                    if (dt_LigneResa != null && dt_LigneResa.Rows.Count > 0)
                    {
                        Log(string.Format("*************** TRANSACTION  (id = {0}) ***************", ticket.transactionId.ToString()), EventLogEntryType.Information);
                        Log(string.Format("Annulation de la ligne réservation (CleRep = {0}, CodeBarre = {1})", cleRep, ticket.barcode), EventLogEntryType.Information);

                        string cleLigneResa = dt_LigneResa.Rows[0]["CLE_LIGNERESERVATION"].ToString();
                        string clePlaceRep = dt_LigneResa.Rows[0]["CLE_PLACEREPRESENTATION"].ToString();
                        sCleReservation = dt_LigneResa.Rows[0]["CLE_RESERVATION"].ToString();
                        sCleCommande = dt_LigneResa.Rows[0]["CLE_COMMANDE"].ToString();
                        string cleLigneAbo = dt_LigneResa.Rows[0]["CLE_LIGNEABO"].ToString();
                        string cleLigneResaTransmise = string.Empty;
                        double prix = 0;
                        // Amounts accumulate over the whole transaction: each found line adds
                        // price plus custody fee to mttTotal and the fee alone to fraisTotal, and
                        // unparsable values count as 0. Example: two lines at 20.00 with 1.50 fees
                        // give mttTotal 43.00 and fraisTotal 3.00.
                        double.TryParse(dt_LigneResa.Rows[0]["PRIX_EURO"].ToString(), out prix);
                        double fraisDroitGarde = 0;
                        double.TryParse(dt_LigneResa.Rows[0]["DROIT_GARDE_EURO"].ToString(), out fraisDroitGarde);
                        fraisTotal += fraisDroitGarde;
                        prix += fraisDroitGarde;
                        mttTotal += prix;
                        // The line is queued for the refund movements below even when its
                        // cancellation fails or it belongs to a subscription.
                        listLigneResa.Add(cleLigneResa);

                        // A CLE_LIGNEABO of "0" marks a line that belongs to no subscription; only
                        // those are cancelled.
                        if (cleLigneAbo == "0")
                        {
                            if (!string.IsNullOrEmpty(cleLigneResa))
                                lrAnnulee = AnnulationLigneReservation(sCleReservation, cleLigneResa, CleUtilisateur, DateTime.Now, DateTime.Now);
                            if (lrAnnulee)
                            {
                                // listTarifFiliereContingent must contain seat.priceId; a missing
                                // id throws KeyNotFoundException, which reaches the catch of
                                // SaveSoldTickets and rolls back the whole run.
                                string cle_contingent = listTarifFiliereContingent[seat.priceId].ContingentOid.ToString();
                                string cle_serie_contingent = listTarifFiliereContingent[seat.priceId].SerieOid.ToString();
                                long cleCategorie = DataProvider.GetFirstCategorieTarifaire();

                                DataTable dtReadTransmis = DataProvider.GetReservationTransmise(cleRep, cle_contingent, cle_serie_contingent);
                                // A null lookup skips returning this seat to a holding reservation
                                // and skips the success message, although the line was already
                                // cancelled.
                                if (dtReadTransmis == null) continue;
                                if (dtReadTransmis.Rows.Count < 1)
                                    cleLigneResaTransmise = string.Empty;
                                else
                                    cleLigneResaTransmise = dtReadTransmis.DefaultView[0][0].ToString();

                                // Without a holding reservation for that contingent and series, a
                                // new "Norverex session" reservation is created to receive the
                                // seat.
                                if (string.IsNullOrEmpty(cleLigneResaTransmise))
                                {
                                    string oidDivers = "Norverex session";
                                    long cleRepresentation = Convert.ToInt32(cleRep);
                                    long cleUtilisateur = Convert.ToInt32(CleUtilisateur);
                                    long cleClient = Convert.ToInt32(ParamNorverex.CleClient);
                                    cleLigneResaTransmise = DataProvider.CreateReservation(string.Empty, 0L, cleRepresentation, cleUtilisateur, cleClient, string.Empty, string.Empty, oidDivers, string.Empty, string.Empty, string.Empty, "0", 0L, string.Empty, string.Empty, string.Empty, DateTime.Now, DateTime.Now);//divers type de vente
                                }
                                if (!string.IsNullOrEmpty(cleLigneResaTransmise))
                                {
                                    // The freed seat gets a new line in the holding reservation
                                    // with the first price category, and the holding reservation's
                                    // count is refreshed from GetQuantiteResa with status "T".
                                    string cleLigneResa2 = DataProvider.CreateLigneReservation(cleCategorie, Convert.ToInt32(clePlaceRep), Convert.ToInt32(cleLigneResaTransmise), Convert.ToInt32(CleUtilisateur), 0, 0, DateTime.Now, DateTime.Now);
                                    int nbPlaces = DataProvider.GetQuantiteResa(cleLigneResaTransmise);
                                    DataProvider.MajInfosReservation(Convert.ToInt32(cleLigneResaTransmise), nbPlaces, "T");
                                }
                                Log("Annulation effectuée", EventLogEntryType.Information);
                            }
                            else
                            {
                                Log("Pas de mise à jour de la ligne réservation (ligne non trouvée, représentation clôturée, ...)", EventLogEntryType.Information);
                            }
                        }
                        else
                        {
                            Log("Pas d'annulation possible d'une ligne réservation liée à un abonnement", EventLogEntryType.Information);
                        }
                    }
                    else
                    {
                        Log("Pas de ligne réservation à annuler", EventLogEntryType.Information);
                    }
                }
            }
           
            // Money is reversed once per transaction, using the last ticket seen for channel,
            // payment mode and vendor name, and the last reservation and order keys read.
            if (listLigneResa.Count > 0)
            {
                bool utiliseCC = UtiliseCC(infosTransaction.salesChannelId);
                string sCleMvtCaisse = "0";
                string sCleMvtCompteClient = "0";
                string sCleMvtCompteClientGrille = "0";
                string sCleModeReglement = GetModeReglement(infosTransaction);
                string sNomBorne = infosTransaction.NorverexUser.GetNomPrenom();
                // The total is recorded as a negative amount with the fees part passed separately;
                // "3" is also the movement-line type written for each line just below.
                DataProvider.MouvementCaisse(sCleModeReglement, sCleReservation, CleUtilisateur, DateTime.Now, DateTime.Now, -mttTotal, -fraisTotal, "0", sNomBorne, utiliseCC, "3", out sCleMvtCaisse, out sCleMvtCompteClientGrille);
                foreach (string cleligneResa in listLigneResa)
                {
                    sCleMvtCompteClient = CreationMouvementLigne(cleligneResa, sCleMvtCaisse, CleUtilisateur, 3, DateTime.Now, DateTime.Now);
                }

                //remboursement des frais 
                DataTable dtResultatRemFrais = new DataTable();
                // Fees on the order lines are refunded one by one: each line gets status 2, its
                // amount is added to mttTotal for the account credit, and a separate negative cash
                // movement is written when the fee is positive.
                bool hasRemboursementFrais = this.DataProvider.GetRemboursementFrais(sCleCommande, out dtResultatRemFrais);
                double montantResa = 0;
                string cleMvtCaisse = "0";
                string cleMvtCC = "0";
                if (hasRemboursementFrais)
                {
                    if (dtResultatRemFrais != null)
                    {
                        foreach (DataRow row in dtResultatRemFrais.Rows)
                        {
                            montantResa = Convert.ToDouble(row["FRAIS"].ToString());
                            mttTotal += montantResa;
                            string oidLignecommande = row["CLE_LIGNECOMMANDE"].ToString();
                            this.DataProvider.UpdateStatutLigneCommande(oidLignecommande, 2);
                            if (montantResa > 0)
                            {
                                this.DataProvider.MouvementCaisse(sCleModeReglement, "0", CleUtilisateur, DateTime.Now, DateTime.Now, -montantResa, 0, oidLignecommande, sNomBorne, utiliseCC, "3", out cleMvtCaisse, out cleMvtCC);
                            }
                        }
                    }
                }

                string cleClientUtilise = GetClientUtiliseFromSalesChannelId(infosTransaction.salesChannelId);
                if (utiliseCC)
                {
                    // A credit movement for the full refunded total goes to the client chosen from
                    // the sales channel, followed by its history entry.
                    string sCleMvtCC = this.DataProvider.MouvementCompteClient("C",  "0", sCleReservation, "0", "0", "0", CleUtilisateur, cleClientUtilise, mttTotal, "Remboursement multi-revendeurs", sCleMvtCompteClientGrille, DateTime.Now, DateTime.Now);
                    string sCleHistoCC = this.DataProvider.HistoriqueCompteClient("I", "0", sCleMvtCC, "0", CleUtilisateur, mttTotal, DateTime.Now, DateTime.Now);
                    DataTable dt_ScldeSoldeNulDispo = this.DataProvider.GetMouvementCompteClientNonSoldes(sCleReservation);
                    if (dt_ScldeSoldeNulDispo != null)
                    {
                        foreach (DataRow drSoldedispo in dt_ScldeSoldeNulDispo.Rows)
                        {
                            string cleCC = drSoldedispo["CLE_MVT_COMPTE_CLIENT"].ToString();
                            string strSoldeCC = drSoldedispo["SOLDE"].ToString();
                            // Each unsettled debit on the reservation is offset against the
                            // credit, and each history entry records new balance minus previous
                            // balance. Example: credit 50 and debit -30 set the debit to 0 and the
                            // credit to 50 + (-30) = 20; a debit of -80 instead becomes 50 + (-80)
                            // = -30 while the credit goes to 0.
                            if (Math.Abs(Convert.ToDouble(strSoldeCC)) <= mttTotal)
                            {
                                //Partie remboursement
                                //MAJ du compte client à debiter
                                double solde = this.DataProvider.GetSoldeMouvementCompteClient(cleCC);
                                double soldeMvt = 0;
                                double resteMvt = soldeMvt - solde;
                                this.DataProvider.UpdateCompteClient(cleCC, soldeMvt);
                                this.DataProvider.HistoriqueCompteClient("U","0",cleCC,sCleMvtCC, CleUtilisateur, resteMvt, DateTime.Now,DateTime.Now);

                                //MAJ du compte client <=> crédite le client
                                solde = this.DataProvider.GetSoldeMouvementCompteClient(sCleMvtCC);
                                soldeMvt = mttTotal + Convert.ToDouble(strSoldeCC);
                                resteMvt = soldeMvt - solde;
                                this.DataProvider.UpdateCompteClient(sCleMvtCC, soldeMvt);
                                this.DataProvider.HistoriqueCompteClient("U", "0", sCleMvtCC, cleCC, CleUtilisateur, resteMvt, DateTime.Now, DateTime.Now);


                            }
                            else
                            {
                                //Partie Remboursement
                                //MAJ du compte client <=> debite sur le client
                                double solde = this.DataProvider.GetSoldeMouvementCompteClient(cleCC);
                                double soldeMvt = mttTotal+Convert.ToDouble(strSoldeCC);
                                double resteMvt = soldeMvt - solde;
                                this.DataProvider.UpdateCompteClient(cleCC, soldeMvt);
                                this.DataProvider.HistoriqueCompteClient("U","0",cleCC,sCleMvtCC,CleUtilisateur,resteMvt,DateTime.Now,DateTime.Now);

                                //MAJ du compte client à créditer
                                solde = this.DataProvider.GetSoldeMouvementCompteClient(sCleMvtCC);
                                soldeMvt = 0;
                                resteMvt = soldeMvt-solde;
                                this.DataProvider.UpdateCompteClient(sCleMvtCC, soldeMvt);
                                this.DataProvider.HistoriqueCompteClient("U", "0", sCleMvtCC, cleCC,CleUtilisateur,resteMvt,DateTime.Now,DateTime.Now);


                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Annule une ligne réservation, recrée un mouvement ligne, et modifie les montants totaux de la réservation
        /// </summary>
        /// <param name="sCleReservation"></param>
        /// <param name="sCleLigneReservation"></param>
        /// <param name="sCleUtilisateur"></param>
        private bool AnnulationLigneReservation(string sCleReservation, string sCleLigneReservation, string sCleUtilisateur, DateTime date, DateTime heure)
        {
            // ModificationStatutLigne changes the line status and outputs the old and new
            // statuses, which replace the "1" and "2" set here; the change is journaled, and on
            // success a movement line of type 2 is written and the reservation's computed fields
            // are refreshed.
            bool retour = false;
            string sStatutOld = "1"; //Vendu
            string sStatutNew = "2"; //Annulé

            retour = this.DataProvider.ModificationStatutLigne(sCleLigneReservation, out sStatutOld, out sStatutNew);
            //Trace la modification de la ligne pour faire l'annulation dans le soft aprés traitement
            if (alListeLigneResaDelete != null)
                alListeLigneResaDelete.Add(sCleLigneReservation + "-" + sStatutOld + "-" + sStatutNew);

            if (retour)
                CreationMouvementLigne(sCleLigneReservation, "0", sCleUtilisateur, 2, date, heure);


            //Maj des calculés
            if (retour && !string.IsNullOrEmpty(sCleReservation))
                this.DataProvider.MAJChampCalcule(sCleReservation, "", "");

            return retour;
        }

        //Verifie que toutes les filières sont du multi revendeurs
        //renvoie false si il y a un ticket de vente directe sinon true
        private bool verifySalesChannelTransaction(KeyValuePair<int, List<ACMTicket>> transaction)
        {
            // Returns false as soon as one ticket is on one of the three fixed channel ids also
            // tested by isResellersSalesChannel, or on a channel number configured in the
            // parametrage; such transactions are skipped by integration. Null tickets are ignored,
            // and an empty transaction passes.
            string salesChannelIdStr = string.Empty;
            foreach (ACMTicket ticket in transaction.Value)
            {
                if (ticket == null) continue;
                if (ticket.salesChannelId == 372 || ticket.salesChannelId == 1329 || ticket.salesChannelId == 1479)
                    return false;
                salesChannelIdStr = ticket.salesChannelId.ToString();
                if (salesChannelIdStr.Equals(ParamNorverex.NumBToB) || salesChannelIdStr.Equals(ParamNorverex.NumGroupe) || salesChannelIdStr.Equals(ParamNorverex.NumGuichet) || salesChannelIdStr.Equals(ParamNorverex.NumIndividuel))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Per-ticket form of the same channel test; a null ticket passes.
        /// </summary>
        private bool verifySalesChannelTicket(ACMTicket ticket)
        {
            if (ticket == null) return true;
            if (ticket.salesChannelId == 372 || ticket.salesChannelId == 1329 || ticket.salesChannelId == 1479)
                return false;
            string salesChannelIdStr = ticket.salesChannelId.ToString();
            if (salesChannelIdStr.Equals(ParamNorverex.NumBToB) || salesChannelIdStr.Equals(ParamNorverex.NumGroupe) || salesChannelIdStr.Equals(ParamNorverex.NumGuichet) || salesChannelIdStr.Equals(ParamNorverex.NumIndividuel))
                return false;
            return true;

        }
        /// <summary>
        /// Sauvegarde des ventes rapatriées et ventilations des sommes selon tarifs
        /// </summary>
        /// <param name="seancesIds">Liste des dateOid des séances</param>
        /// <param name="transactionTickets">Tickets associés aux transactions</param>
        /// <param name="lastUpdateDate"></param>
        /// <returns></returns>
        private bool SaveSoldTickets(Dictionary<DateTime, List<SOAPDEDateIdentifier>> seancesIds, Dictionary<int, List<ACMTicket>> transactionTickets, DateTime lastUpdateDate)
        {
            // Integrates grouped tickets in three passes per transaction: ordinary tickets create
            // or reuse a reservation per seance and take their seat from the holding reservation,
            // pack tickets then build subscriptions from their components' seat lines, and finally
            // cash and customer-account movements are written. The first failure stops the run and
            // RollBack receives every journaled key; CleanReservationsTransmises always runs
            // afterwards.
            bool saveSuccessful = true;
            // The journals are emptied so RollBack only undoes what this run created.
            listLigneResa.Clear();
            listResa.Clear();
            listBilletEdite.Clear();
            listNombreAccesBillet.Clear();
            listMvtCaisse.Clear();
            listCptClient.Clear();
            listMvmtLigne.Clear();
            listCommande.Clear();
            listLigneCommande.Clear();
            listAbonnement.Clear();
            listVentilation.Clear();
            listAssocTicketReservations.Clear();
            alListeLigneResaDelete.Clear();
            alHistoCpteClient.Clear();
            Dictionary<int, TarifFiliereContingent3A> listTarifFiliereContingent = null;
            List<SOAPDEDateIdentifier> dates = new List<SOAPDEDateIdentifier>();
            string sCleCodeReglement = "0";
            string sCleReservation = string.Empty;
            string cle_resa_place_abo = string.Empty;
            string cleResaTransmise = string.Empty;
            string sCleCommande = string.Empty;
            string cleFiliere = string.Empty;
            string clientUtilise = string.Empty;
            bool isCodeBar = false;
            string codeEPass = "0";
            bool utiliserCC = false;
            try
            {
                //Civilité pour la création des fiches
                this.DataProvider.getListePaysCiviliteNorverex();

                // Distinct partner date identifiers from all keys are gathered so prices are
                // fetched once; Contains relies on the equality of the identifier type.
                foreach (List<SOAPDEDateIdentifier> dateIds in seancesIds.Values)
                {
                    foreach (SOAPDEDateIdentifier dateId in dateIds)
                    {
                        if (!dates.Contains(dateId)) dates.Add(dateId);
                    }
                }

                // Maps each partner price id to its local contingent, series, tariff and price
                // category; every seat below is resolved through it.
                listTarifFiliereContingent = driver.getListePricesOfSeances(dates);


                string seanceOid = string.Empty;
                //Regroupement des tickets par transaction
                Dictionary<int, Dictionary<int, List<ACMTicket>>> listSeancesPackByTransaction = new Dictionary<int, Dictionary<int, List<ACMTicket>>>();
                // Groups pack tickets per transaction and, as a side effect, rewrites each pack
                // ticket's seat amount to the sum of its components and may add an entry for its
                // price id to listTarifFiliereContingent.
                listSeancesPackByTransaction = GetSeancesPackByTransaction(transactionTickets, listTarifFiliereContingent);

                //Cela permet de récupérer le numéro de réservation lorsque l'abonnement a le même numéro de transaction que les billets qui le compose

                Dictionary<int, string> dicoCleResaSalleRang = new Dictionary<int, string>();
                // Pack ticket id mapped to the seat lines of its components; together with the
                // dictionary declared just above, which maps a component id to its seat line, it
                // lives for the whole run, so a pack can use components integrated earlier in the
                // run.
                Dictionary<int, List<string>> dicoCleLigneResaSalleRang = new Dictionary<int, List<string>>();
                // Component ticket id mapped to the reservation holding its seat, moved under the
                // subscription line later.
                Dictionary<int, string> dicoDateResa = new Dictionary<int, string>();
                // Seance date id mapped to the reservation created for it in the current
                // transaction; cleared per transaction, so non-pack tickets of one seance and
                // transaction share a reservation.
                Dictionary<int, string> dicoCleResaDateId = new Dictionary<int, string>();
                // Component ticket id mapped to its custody fee, summed into the subscription
                // amount.
                Dictionary<int, double> dicoCleResaFraisDG = new Dictionary<int, double>();
                // Component ticket id mapped to its line status for the subscription: 5 when the
                // withdrawal mode issues a barcode, 2 otherwise.
                Dictionary<int, int> dicoCleResaStatut = new Dictionary<int, int>();

                foreach (KeyValuePair<int, List<ACMTicket>> transaction in transactionTickets)
                {
                    if (!saveSuccessful) break;
                    // Cancellation is tested before deletion, so a transaction whose tickets are
                    // all both cancelled and deleted is skipped, not reversed.
                    if (transactionIsCanceled(transaction)) continue;
                    if (transactionIsDeleted(transaction))
                    {
                        cancelTransaction(transaction, listTarifFiliereContingent);
                        continue;
                    }
                    if (!verifySalesChannelTransaction(transaction)) continue;
                    Log(string.Format("*************** TRANSACTION  (id = {0}) ***************", transaction.Key), EventLogEntryType.Information);

                    dicoCleResaDateId.Clear();
                    sCleReservation = string.Empty;
                    sCleCommande = string.Empty;
                    cleFiliere = string.Empty;
                    clientUtilise = string.Empty;
                    string clePartenaire = string.Empty;
                    List<string> listCleLigneResa = new List<string>();
                    List<string> listCleResaPlace = new List<string>();
                    List<string> listCleResaPlaceAbo = new List<string>();
                    List<string> listCleLignePlaceAbo = new List<string>();
                    List<string> listCleProd = new List<string>();
                    utiliserCC = false;

                    //Récupère la commande si elle existe
                    if (string.IsNullOrEmpty(sCleCommande))
                        sCleCommande = this.DataProvider.GetCommande(transaction.Key.ToString());

                    foreach (ACMTicket ticket in transaction.Value)
                    {
                        if (!saveSuccessful) break;
                        cle_resa_place_abo = string.Empty;
                        // The pack ticket itself is the one whose id equals packBilletId; it is
                        // handled in the second pass, once its components have seat lines.
                        if (ticket.packId != 0 && ticket.id == ticket.packBilletId)
                        {
                            //Les tickets pack sont intégrés après les billets qui les composent
                            continue;
                        }

                        cleFiliere = GetFiliereVenteFromSalesChannelId(ticket.salesChannelId);
                        cleResaTransmise = string.Empty;
                        // A ticket without seats aborts the whole run.
                        if (ticket.seatList == null || ticket.seatList.Length == 0)
                        {
                            Log(string.Format("ERROR : Une vente sans billet a été remontée."), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }

                        if (ticket.isCancelled || ticket.isDeleted)
                        {
                            continue;
                        }
                        if (!verifySalesChannelTicket(ticket))
                        {
                            continue;
                        }

                        Log(string.Format("Intégration du ticket (id = {0}, packId={1}, packBilletId={2} )", ticket.id, ticket.packId, ticket.packBilletId), EventLogEntryType.Information);
                        // A non-pack ticket whose seance date is already mapped keeps the seance
                        // and reservation left by the previous ticket; otherwise both are taken
                        // fresh from this ticket, and every pack component starts with an empty
                        // reservation key.
                        if (ticket.packId == 0 && !dicoCleResaDateId.ContainsKey(ticket.dateId))
                        {
                            seanceOid = ticket.NorvatroId;
                            sCleReservation = string.Empty;
                        }
                        else
                        {
                            if (ticket.packId != 0)
                            {
                                seanceOid = ticket.NorvatroId;
                                sCleReservation = string.Empty;
                            }
                        }

                        DataTable dtSeance = this.DataProvider.GetInfosSeance(seanceOid);
                        if (dtSeance == null || dtSeance.Rows.Count < 1)
                            Log(string.Format("ERROR : Representation non trouvée (id = {0})", ticket.NorvatroId), EventLogEntryType.Error);
                        if (dtSeance == null || dtSeance.Rows.Count == 0)
                        {
                            Log(string.Format("ERROR : La représentation '{0}' n'a pas été retrouvée.", ticket.NorvatroId), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }
                        DataRow rSeanceInfos = dtSeance.Rows[0];
                        long cleUtilisateur = Convert.ToInt32(CleUtilisateur);
                        long cle_rep = Convert.ToInt32(seanceOid);
                        int distributionMethod = ticket.distributionMethod;
                        isCodeBar = false;
                        codeEPass = "0";
                        string codeGT = string.Empty;
                        DataTable dt_TMO = null;
                        // GetModeRetrait maps the partner distribution method to a withdrawal
                        // code, a GT code and whether a barcode is issued; code "0" means no
                        // mapping and aborts the run.
                        this.DataProvider.GetModeRetrait(distributionMethod, out codeEPass, out codeGT, out isCodeBar);
                        if (codeEPass == "0")
                        {
                            string tmo = string.Empty;
                            this.DataProvider.GetLibelleModeRetraitDigi(distributionMethod, out tmo);
                            Log(string.Format("ERROR : Mode de retrait non paramétré ({0})", tmo), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }
                        // For the three fixed reseller channels the withdrawal fee products are
                        // loaded only when IntegrerFraisRetraitRevendeur is set; otherwise dt_TMO
                        // stays null and no fee order line is created. Other channels always load
                        // them.
                        if (isResellersSalesChannel(ticket.salesChannelId))
                        {
                            // Si les frais de retrait ne doivent pas être intégrés alors on considère que le produit associé au tarif est 0.
                            if (IntegrerFraisRetraitRevendeur)
                                dt_TMO = this.DataProvider.GetAllProduitAssocies(codeEPass);
                        }
                        else
                            dt_TMO = this.DataProvider.GetAllProduitAssocies(codeEPass);

                        // The payment mode comes from the ticket's paymentPlatform when positive,
                        // otherwise from the parametrage default; an empty result aborts.
                        sCleCodeReglement = GetModeReglement(ticket);

                        if (string.IsNullOrEmpty(sCleCodeReglement))
                        {
                            Log(string.Format("ERROR : Aucune correspondance trouvée pour le mode de règlement norverex ({0}) avec un mode de règlement 3A...", ticket.paymentPlatform), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }

                        // A result of "0" from the driver aborts the run; an empty result is
                        // checked again by ticket id with GetResaFromTicket, and any key found
                        // means the ticket was integrated before.
                        cle_resa_place_abo = driver.resaForTicketRapatrie(ticket, isCodeBar);
                        if (string.Equals(cle_resa_place_abo, "0"))
                        {
                            saveSuccessful = false;
                            break;
                        }
                        //verif si TicketDejaExiste
                        if (string.IsNullOrEmpty(cle_resa_place_abo))
                        {
                            cle_resa_place_abo = this.DataProvider.GetResaFromTicket(ticket.id.ToString());
                        }
                        // An already integrated ticket is skipped, except a pack component: its
                        // existing seat line, status, reservation and custody fee are recorded so
                        // the pack can still be built in the second pass.
                        if (!string.IsNullOrEmpty(cle_resa_place_abo))
                        {
                            Log(string.Format("Ticket déjà intégré (id = {0}, packId={1}, packBilletId={2} )", ticket.id, ticket.packId, ticket.packBilletId), EventLogEntryType.Information);
                            if (ticket.packId == 0)
                                continue;

                            DataTable dtInfoResa = this.DataProvider.GetInfosLigneResaFromResa(cle_resa_place_abo);
                            if (dtInfoResa == null)
                            {
                                Log(string.Format("ERROR : Impossible de trouver la ligne de réservation pour la resa ({0})", cle_resa_place_abo), EventLogEntryType.Error);
                                saveSuccessful = false;
                                break;
                            }
                            // The reservation found must hold a single line; more than one aborts
                            // the run.
                            if (dtInfoResa.Rows.Count > 1)
                            {
                                Log(string.Format("ERROR : Plusieurs lignes de  réservations  trouvées (resa = {0})", cle_resa_place_abo), EventLogEntryType.Error);
                                saveSuccessful = false;
                                break;
                            }

                            double montatnttDG = Convert.ToDouble(dtInfoResa.Rows[0]["DROIT_GARDE_EURO"].ToString());
                            string cleLignePlace = dtInfoResa.Rows[0]["CleLigneReservation"].ToString();
                            if (ticket.packId != 0 && !dicoCleResaSalleRang.ContainsKey(ticket.id))
                            {
                                dicoCleResaSalleRang.Add(ticket.id, cleLignePlace);
                                if (dicoCleLigneResaSalleRang.ContainsKey(ticket.packBilletId))
                                    dicoCleLigneResaSalleRang[ticket.packBilletId].Add(cleLignePlace);
                                else {
                                    dicoCleLigneResaSalleRang.Add(ticket.packBilletId, new List<string>());
                                    dicoCleLigneResaSalleRang[ticket.packBilletId].Add(cleLignePlace);
                                }
                            }

                            if (!dicoCleResaStatut.ContainsKey(ticket.id))
                            {
                                if (isCodeBar)
                                    dicoCleResaStatut.Add(ticket.id, 5);
                                else
                                    dicoCleResaStatut.Add(ticket.id, 2);
                            }

                            if (!dicoDateResa.ContainsKey(ticket.id))
                            {
                                dicoDateResa.Add(ticket.id, cle_resa_place_abo);
                            }
                            if (!dicoCleResaFraisDG.ContainsKey(ticket.id))
                                dicoCleResaFraisDG.Add(ticket.id, montatnttDG);


                        }
                        else
                        {
                            if (saveSuccessful)
                            {
                                ArrayList alArrayCompteClientTest = new ArrayList();
                                utiliserCC = UtiliseCC(ticket.salesChannelId);

                                // First ticket of a reservation group: creates the reservation
                                // with the withdrawal code and the transaction id, dated
                                // lastUpdateDate, links the ticket to it and journals both keys.
                                if (string.IsNullOrEmpty(sCleReservation))
                                {
                                    // Création d'une réservation par représentation
                                    sCleReservation = this.DataProvider.CreateReservation("", 0L, cle_rep, cleUtilisateur, 0L, "", "", "", "", "", "", codeEPass, 0L, Convert.ToString(ticket.transactionId), codeGT, "", lastUpdateDate, lastUpdateDate);
                                    string cleAssocTicketReservation = this.DataProvider.CreateAssocTicketReservations(ticket.id.ToString(), sCleReservation, ticket.dateOfPurchase, ticket.transactionId.ToString());
                                    listResa.Add(sCleReservation);
                                    listAssocTicketReservations.Add(cleAssocTicketReservation);
                                    listCleResaPlace.Add(sCleReservation);
                                    // Pack components are listed in listCleProd, which later skips
                                    // the per-reservation cash movement because they are paid
                                    // through the subscription.
                                    if (ticket.packId != 0)
                                    {
                                        listCleProd.Add(sCleReservation);
                                        dicoDateResa.Add(ticket.id, sCleReservation);
                                    }
                                    else
                                        dicoCleResaDateId.Add(ticket.dateId, sCleReservation);

                                    // This check runs after the reservation was created; the abort
                                    // then leaves that reservation to RollBack with the rest.
                                    if (ticket.NorverexUser == null)
                                    {
                                        Log(string.Format("Norverex User est vide : norverexUserId = {0}", ticket.userId), EventLogEntryType.Error);
                                        saveSuccessful = false;
                                        break;
                                    }
                                    //Ajoute les infos du contact à la fiche client
                                    clePartenaire = AddContactToReservation(ticket, sCleReservation);

                                    string sNomBorneVente = ticket.NorverexUser.GetNomPrenom();
                                    // Création de la commande
                                    if (string.IsNullOrEmpty(sCleCommande))
                                    {
                                        // One order per transaction, created with the first
                                        // reservation when GetCommande found none; the withdrawal
                                        // fee products become its lines.
                                        sCleCommande = this.DataProvider.CreateCommande(clePartenaire, sNomBorneVente, CleUtilisateur, lastUpdateDate);
                                        listCommande.Add(sCleCommande);

                                        //Création des produits de la commande
                                        if (dt_TMO != null && dt_TMO.Rows.Count > 0)
                                        {
                                            string sCleLigneCommande = "0";
                                            double montantTMO = 0;
                                            // 2.1 is only an initial value; GetMontantTVA replaces
                                            // it for each product before the line is created.
                                            double tauxTva = 2.1;
                                            string sCleMvtCaisseFrais = string.Empty;
                                            string sCleMvtCompteClientGrilleFrais = string.Empty;
                                            foreach (DataRow rProduit in dt_TMO.Rows)
                                            {
                                                montantTMO = this.DataProvider.GetMontantProduits(rProduit["CLE_PRODUIT"].ToString(), rProduit["CLE_CAT_TARIF"].ToString());
                                                tauxTva = this.DataProvider.GetMontantTVA(rProduit["CLE_PRODUIT"].ToString());
                                                sCleLigneCommande = this.DataProvider.CreateLigneCommandeFrais(sCleCommande, rProduit["CLE_PRODUIT"].ToString(), rProduit["CLE_CAT_TARIF"].ToString(), CleUtilisateur, seanceOid, montantTMO, codeEPass, tauxTva, lastUpdateDate);
                                                listLigneCommande.Add(sCleLigneCommande);

                                                sCleMvtCompteClientGrilleFrais = "0";
                                                sCleMvtCaisseFrais = "0";
                                                // Each fee line gets its own cash movement of type
                                                // "1" for the full amount; with customer accounts a
                                                // debit of the negated amount and its history entry
                                                // follow.
                                                this.DataProvider.MouvementCaisse(sCleCodeReglement, "0", CleUtilisateur, lastUpdateDate, lastUpdateDate, montantTMO, 0, sCleLigneCommande, sNomBorneVente, utiliserCC, "1", out sCleMvtCaisseFrais, out sCleMvtCompteClientGrilleFrais);
                                                listMvtCaisse.Add(sCleMvtCaisseFrais);

                                                if (utiliserCC)
                                                {
                                                    montantTMO = montantTMO * (-1);
                                                    // The fee debit is written with client "0" and
                                                    // queued in alArrayCompteClientTest, so the seat
                                                    // loop can move it to the channel's client when
                                                    // clientUtilise is still empty at that point.
                                                    string sCleMvtCompteClientTMO = this.DataProvider.MouvementCompteClient("D", "0", "0", "0", "0", "0", CleUtilisateur, "0", montantTMO, "Paiement multi-revendeurs", sCleMvtCompteClientGrilleFrais, lastUpdateDate, lastUpdateDate);
                                                    listCptClient.Add(sCleMvtCompteClientTMO);
                                                    alArrayCompteClientTest.Add(sCleMvtCompteClientTMO);
                                                    string sCleHistoCompteClientTMO = this.DataProvider.HistoriqueCompteClient("I", "0", sCleMvtCompteClientTMO, "0", CleUtilisateur, montantTMO, lastUpdateDate, lastUpdateDate);
                                                    alHistoCpteClient.Add(sCleHistoCompteClientTMO);
                                                }
                                            }
                                        }
                                    }
                                }
                                else 
                                {
                                    // Later tickets of the same seance date are only linked to the
                                    // existing reservation.
                                    if (dicoCleResaDateId.ContainsKey(ticket.dateId))
                                        listAssocTicketReservations.Add(this.DataProvider.CreateAssocTicketReservations(ticket.id.ToString(), sCleReservation, ticket.dateOfPurchase, ticket.transactionId.ToString()));
                                
                                }

                                foreach (SOAPDACnorverexSeat seat in ticket.seatList)
                                {
                                    // Every seat price must be known; an unknown price id aborts
                                    // the run.
                                    if (listTarifFiliereContingent == null || !listTarifFiliereContingent.ContainsKey(seat.priceId))
                                    {
                                        Log(string.Format("ERROR : Tarif non trouvé (id = {0})", seat.priceId), EventLogEntryType.Error);
                                        saveSuccessful = false;
                                        break;
                                    }

                                    string Contingentoid = listTarifFiliereContingent[seat.priceId].ContingentOid.ToString();
                                    string SerieOid = listTarifFiliereContingent[seat.priceId].SerieOid.ToString();
                                    string CaTrif = string.Empty;
                                    if (listTarifFiliereContingent[seat.priceId].CategorieTarifaireOid != null)
                                        CaTrif = listTarifFiliereContingent[seat.priceId].CategorieTarifaireOid.ToString();
                                    if (string.IsNullOrEmpty(cleFiliere))
                                    {
                                        cleFiliere = GetFiliereVenteFromSalesChannelId(ticket.salesChannelId);
                                    }
                                    
                                    // The client is resolved once per transaction from the first
                                    // seat processed; the current ticket's queued fee debits are
                                    // then moved to that client when customer accounts are used.
                                    if (string.IsNullOrEmpty(clientUtilise))
                                    {
                                        clientUtilise = GetClientUtiliseFromSalesChannelId(ticket.salesChannelId);
                                        if (!string.IsNullOrEmpty(clientUtilise) && utiliserCC)
                                        {
                                            foreach (string sCptClient in alArrayCompteClientTest)
                                            {
                                                this.DataProvider.UpdateCompteClient(sCptClient, clientUtilise);
                                            }
                                        }
                                    }

                                    // The holding reservation is looked up for the first seat of
                                    // the ticket and reused for its other seats; it must exist
                                    // exactly once.
                                    if (string.IsNullOrEmpty(cleResaTransmise))
                                    {
                                        DataTable dt_ResaTransmise = this.DataProvider.GetReservationTransmise(seanceOid, Contingentoid, SerieOid);
                                        if (dt_ResaTransmise == null)
                                        {
                                            Log(string.Format("ERROR : Impossible de trouver la réservation transmise (CleRepresentation = {0}, CleContingent = {1}, CleSerie = {2})", seanceOid, Contingentoid, SerieOid), EventLogEntryType.Error);
                                            saveSuccessful = false;
                                            break;
                                        }
                                        if (dt_ResaTransmise.Rows.Count > 1)
                                        {
                                            Log(string.Format("ERROR : Plusieurs réservations transmises trouvées (CleRepresentation = {0}, CleContingent = {1}, CleSerie = {2})", seanceOid, Contingentoid, SerieOid), EventLogEntryType.Error);
                                            saveSuccessful = false;
                                            break;
                                        }

                                        if (dt_ResaTransmise.Rows.Count < 1)
                                            cleResaTransmise = string.Empty;
                                        else
                                            cleResaTransmise = dt_ResaTransmise.DefaultView[0][0].ToString();
                                    }

                                    if (string.IsNullOrEmpty(cleResaTransmise))
                                    {
                                        Log(string.Format("ERROR : Réservation de transmission non trouvée (CleRepresentation = {0}, CleContingent = {1}, CleSerie = {2})", seanceOid, Contingentoid, SerieOid), EventLogEntryType.Error);
                                        saveSuccessful = false;
                                        break;
                                    }

                                    string Tarifoid = listTarifFiliereContingent[seat.priceId].TarifOid.ToString();

                                    //******************************** PLACE *************************************
                                    DataTable dt_TarifForIdentif = new DataTable();
                                    // Confirms that the seance, category and series combination
                                    // exists and supplies the category key and custody fee written
                                    // on the line.
                                    dt_TarifForIdentif = this.DataProvider.GetInfosTarifFromRepCatTarifSerie(seanceOid, CaTrif, SerieOid);
                                    if (dt_TarifForIdentif == null || dt_TarifForIdentif.Rows.Count < 1)
                                    {
                                        Log(string.Format("ERROR : Combinaison non trouvée (CleRepresentation = {0},CategorieTarifaire = {1},CleSerie = {2})", seanceOid, CaTrif, SerieOid), EventLogEntryType.Error);
                                        saveSuccessful = false;
                                        break;
                                    }

                                     
                                    DataRow drPlace = null;
                                    string logGDV = "*** Rep ({0}), Cpte client ({1}), Client = ({2}), Resa = ({3}), Commande = ({4}), Ctg = ({5}), Serie = ({6}), Filière = ({7}), Resa T = ({8}), Salle = ({9}), Rang = ({10}), Num = ({11})";
                                    Log(string.Format(logGDV, seanceOid, utiliserCC, clePartenaire, sCleReservation, sCleCommande, Contingentoid, SerieOid, cleFiliere, cleResaTransmise, rSeanceInfos["oidSalle"].ToString(), seat.row, seat.number), EventLogEntryType.Information);
                                    // The driver picks the matching seat line inside the holding
                                    // reservation from the hall, the seat's row and number and the
                                    // barcode flag.
                                    drPlace = Driver.GetLigneReservationFromReservationTransmise(rSeanceInfos["oidSalle"].ToString(), cleResaTransmise, seat, isCodeBar);
                                    if (drPlace == null)
                                    {
                                        Log(string.Format("ERROR : Place représentation non trouvée"), EventLogEntryType.Error);
                                        saveSuccessful = false;
                                        break;
                                    }

                                    if (ticket.packId != 0 && !dicoCleResaSalleRang.ContainsKey(ticket.id))
                                    {
                                        dicoCleResaSalleRang.Add(ticket.id, drPlace["CleLigneReservation"].ToString());
                                        if (dicoCleLigneResaSalleRang.ContainsKey(ticket.packBilletId))
                                            dicoCleLigneResaSalleRang[ticket.packBilletId].Add(drPlace["CleLigneReservation"].ToString());
                                        else
                                        {
                                            dicoCleLigneResaSalleRang.Add(ticket.packBilletId, new List<string>());
                                            dicoCleLigneResaSalleRang[ticket.packBilletId].Add(drPlace["CleLigneReservation"].ToString());
                                        }
                                    }
                                    Log("Récupération des informations pour encaissement", EventLogEntryType.Information);
                                    if (ticket.packId == 0)
                                    {
                                        listCleLigneResa.Add(drPlace["CleLigneReservation"].ToString());
                                    }

                                    // The journal entry seatLine-holdingReservation gives RollBack
                                    // what it needs to put the seat back into the holding
                                    // reservation.
                                    listLigneResa.Add(drPlace["CleLigneReservation"].ToString() + "-" + cleResaTransmise);

                                    // Partner amounts are in cents. Example: baseAmountCents 2550
                                    // gives a price of 25.50.
                                    double price = seat.baseAmountCents / 100.0;

                                    string sCatTarif = dt_TarifForIdentif.Rows[0]["CLE_CAT_TARIF"].ToString();
                                    double montatnttDG = 0.0;
                                    double.TryParse(dt_TarifForIdentif.Rows[0]["DROIT_GARDE_EURO"].ToString(), out montatnttDG);
                                    // A custody fee stored as -1 is taken as no fee.
                                    if (montatnttDG == -1)
                                        montatnttDG = 0.0;
                                    if (ticket.packId != 0 && !dicoCleResaFraisDG.ContainsKey(ticket.id))
                                        dicoCleResaFraisDG.Add(ticket.id, montatnttDG);

                                    // Status 3 with a barcode, 1 otherwise; the line is moved into
                                    // the ticket's reservation with this status, price, fee and
                                    // category.
                                    int statut = isCodeBar ? 3 : 1;


                                    Log("Mise à jour du statut de la ligne de la réservation", EventLogEntryType.Information);
                                    this.DataProvider.MajLigneReservation(drPlace["CleLigneReservation"].ToString(), sCleReservation, statut, price, montatnttDG, sCatTarif);

                                    // Barcode sales also get an edited-ticket record and an
                                    // access-count record, both journaled for rollback.
                                    if (isCodeBar)
                                    {
                                        Log("Création des données pour le contrôle d'accès", EventLogEntryType.Information);
                                        //BilletEdite

                                        string sOidBilletEdite = "0";
                                        sOidBilletEdite = this.DataProvider.InsertBilletEdite(drPlace["CleLigneReservation"].ToString(), CleUtilisateur, clePartenaire, ticket.barcode, lastUpdateDate);
                                        listBilletEdite.Add(sOidBilletEdite);

                                        //NombreAccesBillet
                                        string sOidNbAccesBillet = "0";
                                        sOidNbAccesBillet = this.DataProvider.InsertNombreAccesBillet(drPlace["CleLigneReservation"].ToString(), clePartenaire, lastUpdateDate);
                                        listNombreAccesBillet.Add(sOidNbAccesBillet);
                                    }


                                    if (ticket.packId != 0 && !dicoCleResaStatut.ContainsKey(ticket.id))
                                    {
                                        if (isCodeBar)
                                            dicoCleResaStatut.Add(ticket.id, 5);
                                        else
                                            dicoCleResaStatut.Add(ticket.id, 2);
                                    }
                                }

                                // After a pack component the reservation key is cleared, so the
                                // next component gets its own reservation.
                                if (ticket.packId != 0)
                                {
                                    sCleReservation = string.Empty;
                                }
                            }
                        }
                    }

                    // Second pass, pack tickets only, and only those whose components produced
                    // seat lines: each creates one subscription from the formula, then one
                    // subscription line and ventilation per component in sorted order, and pads
                    // empty lines up to maxPackLine.
                    foreach (ACMTicket ticket in transaction.Value)
                    {
                        if (!saveSuccessful) break;
                        if (ticket.packId == 0 || ticket.id != ticket.packBilletId) continue;
                        if (!dicoCleLigneResaSalleRang.ContainsKey(ticket.packBilletId)) continue;

                        cleFiliere = GetFiliereVenteFromSalesChannelId(ticket.salesChannelId);
                        cleResaTransmise = string.Empty;
                        if (ticket.seatList == null || ticket.seatList.Length == 0)
                        {
                            Log(string.Format("ERROR : Une vente pack sans billet a été remontée {0}.", ticket.NorvatroId), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }
                        // A pack ticket must carry exactly one seat, whose amount
                        // GetSeancesPackByTransaction set to the sum of its components.
                        if (ticket.seatList.Length > 1)
                        {
                            Log(string.Format("ERROR : Une vente pack avec plusieurs billets a été remontée {0}.", ticket.NorvatroId), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }
                        if (ticket.isCancelled || ticket.isDeleted) continue;
                        if (!verifySalesChannelTicket(ticket)) continue;
                        if (dicoCleLigneResaSalleRang.Count == 0) continue;
                        if (dicoCleLigneResaSalleRang[ticket.packBilletId].Count == 0) continue;

                        //ligneAbonnement
                        Log(string.Format("Intégration du ticket pack (id = {0}, packId={1}, packBilletId={2} )", ticket.id, ticket.packId, ticket.packBilletId), EventLogEntryType.Information);


                        // If these seat lines already belong to a subscription, that subscription
                        // is rolled back here and rebuilt below.
                        string oidAboRapatrie = this.DataProvider.isAbonnemntRapatrie(dicoCleLigneResaSalleRang[ticket.packBilletId]);
                        if (!string.IsNullOrEmpty(oidAboRapatrie))
                        {
                            Log(string.Format("Ticket pack déjà intégré (id = {0}, packId={1}, packBilletId={2} )", ticket.id, ticket.packId, ticket.packBilletId), EventLogEntryType.Information);
                            this.DataProvider.RollBackAbonnement(oidAboRapatrie);
                        }

                        string cle_abonnement = string.Empty;

                        long cleUtilisateur = Convert.ToInt32(CleUtilisateur);
                        int distributionMethod = ticket.distributionMethod;
                        string sCatTarif = string.Empty;
                        if (listTarifFiliereContingent[ticket.seatList[0].priceId].CategorieTarifaireOid != null)
                            sCatTarif = listTarifFiliereContingent[ticket.seatList[0].priceId].CategorieTarifaireOid.ToString();

                        //Recupérer les infos la FormuleAbo
                        DataTable drInfoFoAbo = this.DataProvider.GetInfosFormuleAbo(ticket.NorvatroId);
                        if (drInfoFoAbo == null || drInfoFoAbo.Rows.Count == 0)
                        {
                            Log(string.Format("ERROR : Formule d'abonnement non trouvée (id = {0})", ticket.NorvatroId), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }

                        //Retrait
                        isCodeBar = false;
                        codeEPass = "0";
                        string codeGT= string.Empty;
                        DataTable dt_TMO = null;
                        this.DataProvider.GetModeRetrait(distributionMethod, out codeEPass, out codeGT, out isCodeBar);
                        if (codeEPass == "0")
                        {
                            string tmo = string.Empty;
                            this.DataProvider.GetLibelleModeRetraitDigi(distributionMethod, out tmo);
                            Log(string.Format("ERROR : Mode de retrait non paramétré ({0})", tmo), EventLogEntryType.Error);
                            saveSuccessful = false;
                            break;
                        }
                        if (isResellersSalesChannel(ticket.salesChannelId))
                        {
                            // Si les frais de retrait ne doivent pas être intégrés alors on considère que le produit associé au tarif est 0.
                            if (IntegrerFraisRetraitRevendeur)
                                dt_TMO = this.DataProvider.GetAllProduitAssocies(codeEPass);
                        }
                        else dt_TMO = this.DataProvider.GetAllProduitAssocies(codeEPass);

                        if (saveSuccessful)
                        {
                            ArrayList alArrayCompteClientTest = new ArrayList();

                            sCleCodeReglement = GetModeReglement(ticket);
                            utiliserCC = UtiliseCC(ticket.salesChannelId);
                            if (string.IsNullOrEmpty(cleFiliere))
                            {
                                cleFiliere = GetFiliereVenteFromSalesChannelId(ticket.salesChannelId);
                            }
                            if (string.IsNullOrEmpty(clientUtilise))
                            {
                                clientUtilise = GetClientUtiliseFromSalesChannelId(ticket.salesChannelId);
                                if (!string.IsNullOrEmpty(clientUtilise) && utiliserCC)
                                {
                                    foreach (string sCptClient in alArrayCompteClientTest)
                                    {
                                        this.DataProvider.UpdateCompteClient(sCptClient, clientUtilise);
                                    }
                                }
                            }
                          
                            // cle_abonnement starts empty for every pack ticket, so one
                            // subscription is created per pack ticket.
                            if (string.IsNullOrEmpty(cle_abonnement))
                            {
                                if (ticket.NorverexUser == null)
                                {
                                    Log(string.Format("Norverex User est vide : norverexUserId = {0}", ticket.userId), EventLogEntryType.Error);
                                    saveSuccessful = false;
                                    break;
                                }
                                clePartenaire = AddContact(ticket);
                                string sNomBorneVente = ticket.NorverexUser.GetNomPrenom();

                                int statut = isCodeBar ? 3 : 1;

                                // The subscription price is the pack seat amount in cents divided
                                // by 100, that is the sum of its components.
                                cle_abonnement = this.DataProvider.CreateAbonnement(drInfoFoAbo.Rows[0]["libelleFormuleAbo"].ToString(), drInfoFoAbo.Rows[0]["oidFormuleAbo"].ToString(), listTarifFiliereContingent[ticket.seatList[0].priceId].CategorieTarifaireOid, ticket.seatList[0].baseAmountCents / 100.0, ticket.seatList.Length.ToString(), sNomBorneVente, codeEPass, cleFiliere, statut.ToString(), clePartenaire, lastUpdateDate, "0");
                                listAbonnement.Add(cle_abonnement);
                                listCleResaPlaceAbo.Add(cle_abonnement);

                                DataTable dtResultat = this.DataProvider.GetLignesFormuleAbo(drInfoFoAbo.Rows[0]["oidFormuleAbo"].ToString());
                                // Components come from the sorted group of this pack; position
                                // counts them from 1, skipping the pack ticket itself, and picks
                                // the formula line at row position − 1. Example: three components
                                // create lines at positions 1, 2 and 3 from rows 0, 1 and 2.
                                foreach (KeyValuePair<int, List<ACMTicket>> lstTickType in listSeancesPackByTransaction[transaction.Key])
                                {
                                    if (ticket.packBilletId == lstTickType.Key) { 
                                        int position = 0;
                                        double fraisTotalLigneAbo = 0;
                                        foreach (ACMTicket lstTicketType in lstTickType.Value)
                                        {
                                            if (lstTicketType.id == lstTickType.Key)
                                                continue;
                                            position++;
                                            
                                            // The components' custody fees add up to the amount
                                            // later passed to MajMontantAbo.
                                            fraisTotalLigneAbo += dicoCleResaFraisDG[lstTicketType.id];
                                            string cle_ligne_abo = this.DataProvider.CreateLigneAbonnement(dtResultat.Rows[position - 1]["OidLigneFormuleAbo"].ToString(), cle_abonnement, lstTicketType.NorvatroId, listTarifFiliereContingent[lstTicketType.seatList[0].priceId].SerieOid, dicoCleResaStatut[lstTicketType.id].ToString(), position.ToString(), lstTicketType.seatList[0].baseAmountCents / 100.0, dicoCleResaFraisDG[lstTicketType.id], listTarifFiliereContingent[lstTicketType.seatList[0].priceId].CategorieTarifaireOid, dicoCleResaSalleRang[lstTicketType.id]);
                                            string cle_ventilation = this.DataProvider.CreateLigneVentilation(lstTicketType.NorvatroId, cle_abonnement, lstTicketType.seatList[0].baseAmountCents / 100.0, dicoCleResaFraisDG[lstTicketType.id], lastUpdateDate, CleUtilisateur, cle_ligne_abo, sCleCodeReglement, utiliserCC);
                                            listVentilation.Add(cle_ventilation);

                                            // Moves the component's seat line and its reservation
                                            // under the new subscription line; a failure aborts
                                            // the run.
                                            if (!this.DataProvider.MajLigneReservationPlaceAbo(dicoCleResaSalleRang[lstTicketType.id], cle_ligne_abo) || !this.DataProvider.MajReservationPlaceAbo(dicoDateResa[lstTicketType.id], cle_ligne_abo))
                                            {
                                                saveSuccessful = false;
                                                break;
                                            }
                                            listCleLignePlaceAbo.Add(cle_ligne_abo);
                                        }
                                        // Example: maxPackLine 5 with three components adds empty
                                        // lines at positions 4 and 5 with zero amounts and the
                                        // subscription's category.
                                        if (Convert.ToInt32(drInfoFoAbo.Rows[0]["maxPackLine"]) > position)
                                        {
                                            string sCatTarifAbo = this.DataProvider.GetCatTarifForAbo(cle_abonnement);

                                            //ajout place VTE à quantiter max
                                            for (int inc = position + 1; inc <= Convert.ToInt32(drInfoFoAbo.Rows[0]["maxPackLine"]); inc++)
                                            {
                                                string cle_ligne_abo = this.DataProvider.CreateLigneAbonnement(dtResultat.Rows[inc - 1]["OidLigneFormuleAbo"].ToString(), cle_abonnement, "0", "0", "0", inc.ToString(), 0, 0, sCatTarifAbo, "0");
                                            }
                                        }
                                        //Mise à  jour du montant de l'abo 

                                        if (fraisTotalLigneAbo != 0)
                                        {
                                            if (!this.DataProvider.MajMontantAbo(cle_abonnement, fraisTotalLigneAbo))
                                            {
                                                saveSuccessful = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Third pass, only when both passes succeeded: cash and account movements.
                    // dicoMvtCaisse maps each paid reservation to its cash movement so line
                    // movements can reference it.
                    Dictionary<string, string> dicoMvtCaisse = new Dictionary<string, string>();
                    if (saveSuccessful)
                    {
                        string cleMvtCaisse = "0";
                        Double prixTTC = 0;
                        string cleMvtCompteClient = "0";
                        string sCleMvtLigne = "0";
                        string sCleMvtCaisseAbo = "0";
                        string sCleMvtCT = "0";
                        /* Encaissement des réservations et mouvements lignes réservations */
                        foreach (string cleResa in listCleResaPlace)
                        {
                            Log(string.Format("Encaissement Resa {0} - Etape 1/2", cleResa), EventLogEntryType.Information);
                            this.DataProvider.MAJChampCalcule(cleResa, cleFiliere, sCleCommande);

                            // Pack component reservations get their computed fields refreshed but
                            // no cash movement; they are paid through the subscription.
                            if (!listCleProd.Contains(cleResa))
                            {
                                Log(string.Format("Encaissement Resa {0} - Etape 2/2", cleResa), EventLogEntryType.Information);
                                // MouvementCaisseSurResa returns the total including tax and the
                                // movement keys; with customer accounts that total is debited,
                                // negated, on clientUtilise.
                                this.DataProvider.MouvementCaisseSurResa(sCleCodeReglement, cleResa, CleUtilisateur, lastUpdateDate, lastUpdateDate, clientUtilise, utiliserCC, out prixTTC, out cleMvtCaisse, out cleMvtCompteClient);
                                dicoMvtCaisse.Add(cleResa, cleMvtCaisse);
                                listMvtCaisse.Add(cleMvtCaisse);
                                if (utiliserCC)
                                {
                                    prixTTC = prixTTC * (-1);
                                    Log(string.Format("Mouvement compte client Resa {0} - Etape 1/2", cleResa), EventLogEntryType.Information);
                                    string sCleMvtCompteClient = this.DataProvider.MouvementCompteClient("D", "0", cleResa, "0", "0", "0", CleUtilisateur, clientUtilise, prixTTC, "Paiement multi-revendeurs", cleMvtCompteClient, lastUpdateDate, lastUpdateDate);
                                    listCptClient.Add(sCleMvtCompteClient);
                                    Log(string.Format("Mouvement compte client Resa {0} - Etape 2/2", cleResa), EventLogEntryType.Information);
                                    string sCleHistoCompteClient = this.DataProvider.HistoriqueCompteClient("I", "0", sCleMvtCompteClient, "0", CleUtilisateur, prixTTC, lastUpdateDate, lastUpdateDate);
                                    alHistoCpteClient.Add(sCleHistoCompteClient);

                                }
                            }
                        }

                        // Each seat line gets a creation movement (type 0), then a collection
                        // movement (type 1) tied to its reservation's cash movement, plus type 8
                        // when GetStatutLigneResa reports a pack.
                        foreach (string sCleLigneResa in listCleLigneResa)
                        {
                            Log(string.Format("Mouvement de ligne {0}", sCleLigneResa), EventLogEntryType.Information);
                            sCleMvtLigne = CreationMouvementLigne(sCleLigneResa, "0", CleUtilisateur, 0, lastUpdateDate, lastUpdateDate);
                            listMvmtLigne.Add(sCleMvtLigne);
                            string sCleMvtCaisse = dicoMvtCaisse[this.DataProvider.GetResaForLigneResa(sCleLigneResa)];
                            sCleMvtLigne = CreationMouvementLigne(sCleLigneResa, sCleMvtCaisse, CleUtilisateur, 1, lastUpdateDate, lastUpdateDate);
                            listMvmtLigne.Add(sCleMvtLigne);
                            bool isPack = this.DataProvider.GetStatutLigneResa(sCleLigneResa);
                            if (isPack) {
                                sCleMvtLigne = CreationMouvementLigne(sCleLigneResa, "0", CleUtilisateur, 8, lastUpdateDate, lastUpdateDate);
                                listMvmtLigne.Add(sCleMvtLigne);
                            }
                        }

                        // Each subscription is attached to the order and collected in one cash
                        // movement; with customer accounts its total is debited, negated, with a
                        // history entry.
                        foreach (string sCleAbo in listCleResaPlaceAbo)
                        {
                            this.DataProvider.MAJCommandeForAbo(sCleAbo, sCleCommande);

                            Log(string.Format("Encaissement Abonné {0} - Etape 1/1", sCleAbo), EventLogEntryType.Information);
                            this.DataProvider.CreateMouvementCaisseSurAbo(sCleAbo, CleUtilisateur, sCleCodeReglement, utiliserCC, lastUpdateDate, out prixTTC, out sCleMvtCaisseAbo, out sCleMvtCT);
                            listMvtCaisse.Add(sCleMvtCaisseAbo);
                            if (utiliserCC)
                            {
                                prixTTC = prixTTC * (-1);
                                Log(string.Format("Mouvement compte client Abo {0} - Etape 1/2", sCleAbo), EventLogEntryType.Information);
                                string sCleMvtCompteClient = this.DataProvider.MouvementCompteClient("D", "0", "0", sCleAbo, "0", "0", CleUtilisateur, clientUtilise, prixTTC, "Paiement Abonnement", sCleMvtCT, lastUpdateDate, lastUpdateDate);
                                listCptClient.Add(sCleMvtCompteClient);
                                Log(string.Format("Mouvement compte client Abo {0} - Etape 2/2", sCleAbo), EventLogEntryType.Information);
                                string sCleHistoCompteClient = this.DataProvider.HistoriqueCompteClient("I", "0", sCleMvtCompteClient, "0", CleUtilisateur, prixTTC, lastUpdateDate, lastUpdateDate);
                                alHistoCpteClient.Add(sCleHistoCompteClient);
                            }
                        }

                        // Same movement sequence for the seat line under each subscription line,
                        // tied to the subscription line's own cash movement.
                        foreach (string sCleLigneResa in listCleLignePlaceAbo)
                        {
                            Log(string.Format("Mouvement de ligne de la ligne d'abonnement {0} - Etape 1/2", sCleLigneResa), EventLogEntryType.Information);
                            string sCleLigneResaPlace = this.DataProvider.GetLigneResaFromLigneAbo(sCleLigneResa);
                            sCleMvtLigne = CreationMouvementLigne(sCleLigneResaPlace, "0", CleUtilisateur, 0, lastUpdateDate, lastUpdateDate);
                            listMvmtLigne.Add(sCleMvtLigne);

                            Log(string.Format("Mouvement de ligne de la ligne d'abonnement {0} - Etape 2/2", sCleLigneResa), EventLogEntryType.Information);
                            string sCleMvtCaisseLigneAbo = this.DataProvider.GetMvtCaisseForLigneAbo(sCleLigneResa);
                            sCleMvtLigne = CreationMouvementLigne(sCleLigneResaPlace, sCleMvtCaisseLigneAbo, CleUtilisateur, 1, lastUpdateDate, lastUpdateDate);
                            listMvmtLigne.Add(sCleMvtLigne);

                            bool isPack = this.DataProvider.GetStatutLigneResa(sCleLigneResaPlace);
                            if (isPack)
                            {
                                Log(string.Format("Mouvement de ligne de la ligne d'abonnement {0} - Etape 3/3", sCleLigneResa), EventLogEntryType.Information);
                                sCleMvtLigne = CreationMouvementLigne(sCleLigneResaPlace, "0", CleUtilisateur, 8, lastUpdateDate, lastUpdateDate);
                                listMvmtLigne.Add(sCleMvtLigne);
                            }
                        }
                    }
                }
                // A failure in any transaction undoes everything journaled in this run, including
                // transactions integrated successfully before it.
                if (!saveSuccessful)
                {
                    this.DataProvider.RollBack(listLigneResa, listResa, listBilletEdite, listNombreAccesBillet, listMvtCaisse, listCptClient, listMvmtLigne, listCommande, listLigneCommande, listAbonnement, listVentilation, listAssocTicketReservations);
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("Exception : {0} / Message : {1} / StackTrace : {2}", ex, ex.Message, ex.StackTrace), EventLogEntryType.Error);
                saveSuccessful = false;
                this.DataProvider.RollBack(listLigneResa, listResa, listBilletEdite, listNombreAccesBillet, listMvtCaisse, listCptClient, listMvmtLigne, listCommande, listLigneCommande, listAbonnement, listVentilation, listAssocTicketReservations);
            }
            finally
            {
                Log("Nettoyage des infos de transmission", EventLogEntryType.Information);
                // Runs whether integration succeeded or not.
                this.DataProvider.CleanReservationsTransmises();
            }
            bRapatriementSucces = saveSuccessful ? true : false;
            Log(bRapatriementSucces.ToString().ToUpper(), EventLogEntryType.Information);

            return saveSuccessful;
        }
        /// <summary>
        /// True for the three fixed channel ids also tested by the channel checks and by UtiliseCC.
        /// </summary>
        private bool isResellersSalesChannel(int salesChannelId)
        {
            return (salesChannelId == 372 || salesChannelId == 1329 || salesChannelId == 1479) ? true : false;
        }
        private void addLigneReservationToList(string ligneReservation)
        {
            listLigneResa.Add(ligneReservation);
        }

        //Récupère les packs par transaction
        private Dictionary<int,Dictionary<int,List<ACMTicket>>> GetSeancesPackByTransaction(Dictionary<int,List<ACMTicket>> transactionTickets, Dictionary<int, TarifFiliereContingent3A> listTarifFiliereContingent)
        {
            // Applies the same skip rules as SaveSoldTickets, then groups each kept transaction's
            // pack tickets by packBilletId, sorted with Common.Compare. For each group the pack
            // ticket's first seat amount becomes the sum of the components' first-seat amounts,
            // and an unknown pack price id gets a tariff entry holding only a category. Example:
            // components at 1500 and 2000 cents give the pack ticket 3500.
            Dictionary<int,List<ACMTicket>> listPackByTransaction = new Dictionary<int, List<ACMTicket>>();
            Dictionary<int, Dictionary<int, List<ACMTicket>>> transactions = new Dictionary<int, Dictionary<int, List<ACMTicket>>>();

            foreach (KeyValuePair<int,List<ACMTicket>> item in transactionTickets)
            {
                listPackByTransaction = new Dictionary<int, List<ACMTicket>>();
                if (transactionIsCanceled(item)) continue;
                if (transactionIsDeleted(item))
                {
                    continue;
                }
                if (!verifySalesChannelTransaction(item)) continue;

                foreach (ACMTicket ticket in item.Value)
                {
                    // Only tickets with a pack id are grouped; the components and the pack ticket
                    // share the same packBilletId.
                    if (ticket.packId == 0) continue;
                    if (listPackByTransaction.ContainsKey(ticket.packBilletId))
                        listPackByTransaction[ticket.packBilletId].Add(ticket);
                    else
                    {
                        List<ACMTicket> listACMPackByTransaction = new List<ACMTicket>();
                        listACMPackByTransaction.Add(ticket);
                        listPackByTransaction.Add(ticket.packBilletId, listACMPackByTransaction);
                    }

                }
                foreach (KeyValuePair<int, List<ACMTicket>> pack in listPackByTransaction)
                {
                    pack.Value.Sort(Common.Compare);
                }
                transactions.Add(item.Key, listPackByTransaction);
            }

            foreach (Dictionary<int, List<ACMTicket>> pack in transactions.Values)
            {
                foreach (List<ACMTicket> tickets in pack.Values)
                {
                    string cat_tarif_abo = string.Empty;
                    int prix_total = 0;
                    foreach (ACMTicket ticket in tickets)
                    {
                        if (ticket.id != ticket.packBilletId)
                        {
                            prix_total += ticket.seatList[0].baseAmountCents;
                            // The category kept for the pack entry is the one of the last
                            // component.
                            cat_tarif_abo = listTarifFiliereContingent[ticket.seatList[0].priceId].CategorieTarifaireOid;
                        }
                    }
                    foreach (ACMTicket ticket in tickets)
                    {
                        if (ticket.id == ticket.packBilletId)
                        {
                            //Ajustement du prix à afficher dans le Journal en faisant la somme des prix des tickets et en créeant un tarif faux
                            ticket.seatList[0].baseAmountCents = prix_total;

                            if (!listTarifFiliereContingent.ContainsKey(ticket.seatList[0].priceId))
                            {
                                TarifFiliereContingent3A fakeTarif = new TarifFiliereContingent3A();
                                fakeTarif.CategorieTarifaireOid = cat_tarif_abo;
                                fakeTarif.ContingentOid = string.Empty;
                                fakeTarif.SerieOid = string.Empty;
                                fakeTarif.TarifOid = string.Empty;

                                // This adds to the dictionary SaveSoldTickets uses, so its later
                                // lookups of the pack price id succeed.
                                listTarifFiliereContingent.Add(ticket.seatList[0].priceId, fakeTarif);
                            }
                            break;
                        }
                    }
                }
            }

            return transactions;
        }

        //récupère la clé client à utilisé
        private string GetClientUtilise(string sCleContingent)
        {
            // Maps a contingent key to the client of its sales channel, falling back to
            // CleUtilisateur for any other contingent.
            if (sCleContingent == ParamNorverex.CleCtgNorverex || sCleContingent == ParamNorverex.CleCtgNorverexGroupe || sCleContingent == ParamNorverex.CleCtgNorverexGuichetTiers || sCleContingent == ParamNorverex.CleCtgNorverexIndiv || sCleContingent == ParamNorverex.CleCtgNorverexPro) //Revendeur Norverex
                return ParamNorverex.CleClientNorverex;
            else if (sCleContingent == ParamNorverex.CleCtgTickenet)
                return ParamNorverex.CleClientTickenet;
            else if (sCleContingent == ParamNorverex.CleCtgFnac)
                return ParamNorverex.CleClientFnac;
            else
                return CleUtilisateur;
        }

        //récupère la clé client à utilisé
        private string GetClientUtiliseFromSalesChannelId(int salesChannelId)
        {
            // Configured channel numbers are tested first and map to CleClientNorverex, as does
            // 372; 1329 maps to CleClientFnac, 1479 to CleClientTickenet, and anything else to
            // "0".
            string salesChannelIdStr = salesChannelId.ToString();
            if (salesChannelIdStr.Equals(ParamNorverex.NumBToB) || salesChannelIdStr.Equals(ParamNorverex.NumGroupe) || salesChannelIdStr.Equals(ParamNorverex.NumGuichet) || salesChannelIdStr.Equals(ParamNorverex.NumIndividuel))//Revendeur Norverex
                return ParamNorverex.CleClientNorverex;
            else if (salesChannelId == 372)
                return ParamNorverex.CleClientNorverex;
            else if (salesChannelId == 1329)
                return ParamNorverex.CleClientFnac;
            else if (salesChannelId == 1479)
                return ParamNorverex.CleClientTickenet;
            else
                return "0";
        }
        //récupère la clé filière multi à utiliser
        private string GetFiliereVente(string sCleContingent)
        {
            // Picks a channel key from the contingent key and returns the label
            // GetLibelleFiliereVente finds for it, not the key itself.
            string Cle_FiliereMulti;

            string sLibelleFiliere = string.Empty;
            if (sCleContingent == ParamNorverex.CleCtgNorverex || sCleContingent == ParamNorverex.CleCtgNorverexGroupe || sCleContingent == ParamNorverex.CleCtgNorverexGuichetTiers || sCleContingent == ParamNorverex.CleCtgNorverexIndiv || sCleContingent == ParamNorverex.CleCtgNorverexPro) //Revendeur Norverex
                Cle_FiliereMulti = ParamNorverex.CleFiliereVenteNorverex;
            else if (sCleContingent == ParamNorverex.CleCtgTickenet)
                Cle_FiliereMulti = ParamNorverex.CleFiliereVenteTickenet;
            else if(sCleContingent==ParamNorverex.CleCtgFnac)
                Cle_FiliereMulti = ParamNorverex.CleCtgFnac;
            else
                Cle_FiliereMulti = "0";

            sLibelleFiliere = this.DataProvider.GetLibelleFiliereVente(Cle_FiliereMulti);

            return sLibelleFiliere;
        }
        //récupère la clé filière multi à utiliser
        private string GetFiliereVenteFromSalesChannelId(int salesChannelId)
        {

            // Starts from CleFiliereVenteNorverex when set, else "0", then overrides it for
            // channel 1329 or 1479, and returns the label of the resulting key. Example: channel
            // 1479 returns the label of CleFiliereVenteTickenet.
            string Cle_FiliereMulti = "0";
            string sLibelleFiliere = string.Empty;
            if (!string.IsNullOrEmpty(ParamNorverex.CleFiliereVenteNorverex))
                Cle_FiliereMulti = ParamNorverex.CleFiliereVenteNorverex; //B2B, Groupe, Guichet tiers, Individuel, Pro
            if (salesChannelId == 1329)
                Cle_FiliereMulti = ParamNorverex.CleFiliereVenteFnac; //Fnac
            if (salesChannelId == 1479)
                Cle_FiliereMulti = ParamNorverex.CleFiliereVenteTickenet; //Tickenet

            sLibelleFiliere = this.DataProvider.GetLibelleFiliereVente(Cle_FiliereMulti);

            return sLibelleFiliere;
        }
        //récupère le mode de règlement
        private string GetModeReglement(ACMTicket ticket)
        {
            // A positive paymentPlatform is translated by the database; zero or negative falls
            // back to CleModeReglement, or "0" after a log line when the parametrage has none.
            string cleResult = "0";
            int paymentPlatform = 0;
            bool isFromTransaction = false;
            string cleModeReglement = "0";
            if (ParamNorverex != null && !string.IsNullOrEmpty(ParamNorverex.CleModeReglement))
                cleModeReglement = ParamNorverex.CleModeReglement;
            else
                Log("Mode de règlement non paramétré dans le paramétrage du l'interface multi-revendeurs!!!", EventLogEntryType.Information);

            if (ticket.paymentPlatform > 0)
            {
                paymentPlatform = ticket.paymentPlatform;
                isFromTransaction = true;
                cleResult = this.DataProvider.GetModeReglement(paymentPlatform, isFromTransaction);
            }
            else
                cleResult = cleModeReglement;

            return cleResult;
        }
        //test si on utilise le compte client
        private bool UtiliseCC(int salesChannelId)
        {
            // The three fixed reseller channels always use customer accounts; every other channel
            // follows the UTILISE_COMPTECLIENT preference.
            if (salesChannelId == 372 || salesChannelId == 1329 || salesChannelId == 1479) //B2B, fnac et Tickenet
            {
                return true;
            }
            else
            {
                return UtiliseCompteClient;
            }
        }

        /// <summary>
        /// Ajoute le contact à la fiche du client et associe la réservation
        /// </summary>
        /// <param name="ticket">ticket</param>
        /// <param name="sCleReservation">clé de la réservation</param>
        /// <returns>Retourne le clé du viendeur</returns>
        private string AddContactToReservation(ACMTicket ticket, string sCleReservation)
        {
            // Initialisation du code partenaire avec zéro
            bool isCleClient = true;
            // Resolves or creates the customer for the ticket's user, attaches it to the
            // reservation and returns the customer key as text, "0" when none was found or
            // created.
            string clePartenaire = "0";
            Log(string.Format("Ajout du contact à la réservation sCleReservation {0} : {1} ({2}) ", sCleReservation, ticket.NorverexUser.GetNomPrenom(), ticket.userId), EventLogEntryType.Information);


            long cleResa = Convert.ToInt32(sCleReservation);
            long cleContact = GetContact(ticket.NorverexUser, out isCleClient);

            /* Creation de l'utilisateur si non existant dans 3A ou MAJ le contact dans la résa*/
            this.DataProvider.MajClientReservation(cleResa, cleContact, isCleClient);

            clePartenaire = cleContact.ToString();
            return clePartenaire;
        }

        private string AddContact(ACMTicket ticket)
        {
            // Initialisation du code partenaire avec zéro
            bool isCleClient = true;
            // Same resolution as AddContactToReservation without touching any reservation; used
            // for subscriptions.
            string clePartenaire = "0";
            clePartenaire = GetContact(ticket.NorverexUser, out isCleClient).ToString();
            return clePartenaire;
        }

        /// <summary>
        /// Création des informations dans la fiche client si etn creation ou récupération des informations deja existantes
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private long GetContact(ACMUser user, out bool isCleClient)
        {
            // Returns CleClientNorvatro when the user object already carries one, so each user is
            // resolved once. Otherwise searches by web name for the two reseller pseudo-users, or
            // by email, last and first name; a found record is updated when its contact data
            // differ, and a missing one is created. The key is stored on the user, and isCleClient
            // turns false when an existing record was updated.
            string CleClientExistant = string.Empty;
            isCleClient = true;
            DataTable dtPersonne = null;
            DateTime dateNaiss = new DateTime(1900, 1, 1);
            if (user.CleClientNorvatro != 0)
            {
                 isCleClient = user.IsCleClient;
                 return user.CleClientNorvatro;
            }
            try
            {
                if (string.IsNullOrEmpty(user.lastName)) Log("Invalid parameters", EventLogEntryType.Error); 

                /* Recherche de la clé client dans 3A*/
                if (user.lastName.CompareTo("FNAC ITR") == 0 || user.lastName.CompareTo("TICKETNET ITR") == 0)
                {
                    //Les ventes des revendeurs ne sont pas rattachés à un client 3A
                    dtPersonne = this.DataProvider.FindPersonneFromNomWeb(user.lastName);
                }
                else
                {
                    if (string.IsNullOrEmpty(user.email)) Log("Invalid parameters", EventLogEntryType.Error);
                    if (user.email != null && user.lastName != null && user.firstName != null)
                        dtPersonne = this.DataProvider.FindPersonneFromEmailNomPrenomWeb(user.email, user.lastName, user.firstName, user.phoneNumber, user.cellPhoneNumber);
                }

                if (dtPersonne != null && dtPersonne.Rows.Count > 0)
                {
                    DataRow drPersonne = dtPersonne.Rows[0];
                    CleClientExistant = drPersonne["CLE_CLIENT"].ToString();

                    //Création des variables à maj dans 3A
                    bool isModif = false;
                    string cFaxClient, cMobileClient, cTelClient, sCiviliteCodeTMO, sPaysCodeTMO;
                    cFaxClient = cMobileClient = cTelClient = sCiviliteCodeTMO = sPaysCodeTMO = string.Empty;
                    StringBuilder maLigne1 = new StringBuilder();
                    if (!string.IsNullOrEmpty(user.dateOfBirth))
                    {
                        DateTime dObject = ToolBox.GetDateFromString(user.dateOfBirth);
                        if (dObject != DateTime.MinValue && dObject > Convert.ToDateTime("01/01/1900"))
                            dateNaiss = dObject;
                    }
                    if (!string.IsNullOrEmpty(user.address))
                        maLigne1.AppendLine(user.address.Trim());
                    if (!string.IsNullOrEmpty(user.additionalAddress))
                        maLigne1.AppendLine(user.additionalAddress.Trim());

                    cFaxClient = string.IsNullOrEmpty(user.faxPhoneNumber) ? string.Empty : user.faxPhoneNumber;
                    cMobileClient = string.IsNullOrEmpty(user.cellPhoneNumber) ? string.Empty : user.cellPhoneNumber;
                    cTelClient = string.IsNullOrEmpty(user.phoneNumber) ? string.Empty : user.phoneNumber;
                    sCiviliteCodeTMO = user.civilityId.ToString();
                    sPaysCodeTMO = user.countryId.ToString();

                    // Any difference in address, zip code, city, second line, fax, mobile or home
                    // phone triggers an update of the record. Example: a new mobile number alone
                    // is enough.
                    if (!(drPersonne["ADRESSE_CLIENT"].ToString().Equals(maLigne1.ToString())
                        && drPersonne["CODE_POSTAL_CLIENT"].ToString().Equals(user.zipCode)
                        && drPersonne["VILLE_CLIENT"].ToString().Equals(user.city)
                        && drPersonne["LIGNE2"].ToString().Equals(user.additionalAddress)
                        && drPersonne["FAX_CLIENT"].ToString().Equals(cFaxClient)
                        && drPersonne["PORTABLE_CLIENT"].ToString().Equals(cMobileClient)
                        && drPersonne["TELDOM_CLIENT"].ToString().Equals(cTelClient)))
                    {
                        isModif = true;
                    }
                    if (isModif)
                    {
                        isCleClient = false;
                        string sTypeClient = "0";//Particulier
                        if (ParamNorverex != null && !string.IsNullOrEmpty(ParamNorverex.CleTypeClientNorverex))
                        {
                            sTypeClient = ParamNorverex.CleTypeClientNorverex;
                        }
                        this.DataProvider.CreationClientWeb(CleClientExistant, user.lastName, user.firstName, cTelClient, /*TelProf*/"", cMobileClient, user.address, user.additionalAddress, string.Empty, string.Empty, user.zipCode, user.city, cFaxClient, user.email, dateNaiss, sTypeClient, sCiviliteCodeTMO, sPaysCodeTMO);
                    }
                }
                else //Pas de personne trouvée dans 3A, découpage des informations récupérées
                {
                    //Création des variables
                    long cleClient = Convert.ToInt32(CleUtilisateur);
                    bool ecrire_personnaliserFiche = false;
                    if (this.ParamNorverex != null)
                        ecrire_personnaliserFiche = this.ParamNorverex.EcrirePerso;
                    bool emailing = false;
                    if (this.ParamNorverex != null)
                        emailing = this.ParamNorverex.Emailing;
                    bool integrer_en_majuscule = false;
                    if (this.ParamNorverex != null)
                        integrer_en_majuscule = this.ParamNorverex.IntegreEnMajuscule;
                    string sTypeClient = "0";//Particulier
                    if (ParamNorverex != null && !string.IsNullOrEmpty(ParamNorverex.CleTypeClientNorverex))
                        sTypeClient = ParamNorverex.CleTypeClientNorverex;

                    //Init des variables
                    string civiliteClient = string.Empty;
                    string paysClient = string.Empty;
                    string zipCodeClient = string.Empty;
                    string cityClient = string.Empty;
                    StringBuilder adresseClient = new StringBuilder();
                    string line0Norverex = string.Empty;
                    string line1Norverex = string.Empty;
                    string line2Norverex = string.Empty;
                    string line3Norverex = string.Empty;
                    string nomClient = string.Empty;
                    string prenomClient = string.Empty;
                    string faxClient = string.Empty;
                    string cellPhoneClient = string.Empty;
                    string teldomClient = string.Empty;


                    // When IntegreEnMajuscule is set, names, email, address lines, zip code, city
                    // and phone numbers are upper-cased before the record is created.
                    nomClient = integrer_en_majuscule ? user.lastName.ToUpper() : user.lastName;
                    prenomClient = integrer_en_majuscule ? user.firstName.ToUpper() : user.firstName;
                    string emailClient = integrer_en_majuscule ? user.email.ToUpper() : user.email;
                    if (!string.IsNullOrEmpty(user.zipCode)) //Code postal
                        zipCodeClient = integrer_en_majuscule ? user.zipCode.ToUpper() : user.zipCode;
                    if (!string.IsNullOrEmpty(user.city)) //Ville
                        cityClient = integrer_en_majuscule ? user.city.ToUpper() : user.city;
                    if (!string.IsNullOrEmpty(user.address))
                    {
                        line0Norverex = integrer_en_majuscule ? user.address.ToUpper() : user.address;
                        adresseClient.AppendLine(line0Norverex.Trim());
                    }
                    if (!string.IsNullOrEmpty(user.additionalAddress))
                    {
                        line1Norverex = integrer_en_majuscule ? user.additionalAddress.ToUpper() : user.additionalAddress;
                        adresseClient.AppendLine(line1Norverex.Trim());
                    }
                    if (!string.IsNullOrEmpty(user.dateOfBirth))
                    {
                        DateTime dObject = ToolBox.GetDateFromString(user.dateOfBirth);
                        if (dObject != DateTime.MinValue && dObject > Convert.ToDateTime("01/01/1900"))
                            dateNaiss = dObject;
                    }

                    if (!string.IsNullOrEmpty(user.faxPhoneNumber))
                        faxClient = integrer_en_majuscule ? user.faxPhoneNumber.ToUpper() : user.faxPhoneNumber;
                    if (!string.IsNullOrEmpty(user.cellPhoneNumber))
                        cellPhoneClient = integrer_en_majuscule ? user.cellPhoneNumber.ToUpper() : user.cellPhoneNumber;
                    if (!string.IsNullOrEmpty(user.phoneNumber))
                        teldomClient = integrer_en_majuscule ? user.phoneNumber.ToUpper() : user.phoneNumber;

                    civiliteClient = user.civilityId.ToString();
                    paysClient = user.countryId.ToString();

                    //Création de la fiche client
                    CleClientExistant = this.DataProvider.CreationFicheClient(nomClient, prenomClient, teldomClient, /*TelProf*/"", cellPhoneClient, adresseClient.ToString(), line0Norverex, line1Norverex, line2Norverex, line3Norverex, zipCodeClient, cityClient, faxClient, emailClient, cleClient, "", ecrire_personnaliserFiche, emailing, dateNaiss, sTypeClient, civiliteClient, paysClient);

                }

                // The result is cached on the user object, which the first test of this method
                // returns on the next call.
                user.IsCleClient = isCleClient;
                if (!string.IsNullOrEmpty(CleClientExistant))
                {
                    user.CleClientNorvatro = Convert.ToInt32(CleClientExistant);
                    return user.CleClientNorvatro;
                }
                return 0L;
            }
            catch (Exception ex)
            {
                // The user data are logged at information level before rethrowing, so the failing
                // record can be identified.
                Log(string.Format("GetContact Exception with user {0} with data \r\n{1}", string.IsNullOrEmpty(CleClientExistant) ? "(new user)" : CleClientExistant, user.ToString()), EventLogEntryType.Information);
                throw ex;
            }
        }

        /// <summary>
        /// Création d'un mouvement de ligne réservation
        /// </summary>
        /// <param name="sCleLigneReservation"></param>
        /// <param name="sCleMvtCaisse"></param>
        /// <param name="sCleUtilisateur"></param>
        /// <param name="typeMvt">Type de mouvement 0:creation,1:encaissement,2:initialisation type vente,3:changement valeur tarif,4:encaissement grille, 5: changement place, 6: changement siege, 7: Changement classe, 8: Changement pack</param>
        /// <returns></returns>
        private string CreationMouvementLigne(string sCleLigneReservation, string sCleMvtCaisse, string sCleUtilisateur, int typeMvt, DateTime date, DateTime heure)
        {
            // Convenience overload that writes the movement for poste 0.
            return CreationMouvementLigne(sCleLigneReservation, sCleMvtCaisse, sCleUtilisateur, typeMvt, date, heure, 0);
        }

        /// <summary>
        /// Création d'un mouvement de ligne réservation
        /// </summary>
        /// <param name="sCleLigneReservation"></param>
        /// <param name="sCleMvtCaisse"></param>
        /// <param name="sCleUtilisateur"></param>
        /// <param name="typeMvt">Type de mouvement 0:creation,1:encaissement,2:annulation,3:changement type vente,4:changement valeur tarif,5:encaissement grille, 6: changement place, 7: changement siege, 8: Changement classe</param>
        /// <returns></returns>
        private string CreationMouvementLigne(string sCleLigneReservation, string sCleMvtCaisse, string sCleUtilisateur, int typeMvt, DateTime date, DateTime heure, int poste)
        {
            return this.DataProvider.CreateMouvementLigne(sCleLigneReservation, sCleMvtCaisse, sCleUtilisateur, typeMvt, date, heure, poste);
        }

        private String getCivilite(int civilityId)
        {
            // Civility ids 1, 6 and 7 map to labels whose local key is looked up by label; any
            // other id, or a failed lookup, gives "0".
            string civilite = string.Empty;
            string cle_civilite = string.Empty;
            switch (civilityId)
            {
                case 1:
                    cle_civilite = "Monsieur";
                    break;
                case 6:
                    cle_civilite = "Mademoiselle";
                    break;
                case 7:
                    cle_civilite = "Madame";
                    break;

            }
            try
            {
                civilite = string.IsNullOrEmpty(cle_civilite) ? "0" : this.DataProvider.GetCiviliteFromLibelle(cle_civilite);
            }
            catch
            {
                civilite = "0";
            }
            return civilite;
        }

        internal void RapatriementGlobalVentes(int maxItems, DateTime startDate, ref DateTime endDate)
        {
            // Collects deleted tickets from cancelled transactions and all sold tickets in the
            // window, trims the batch to LimiteRapatriement on a transaction boundary, separates
            // pack tickets from the rest and starts download and integration. When nothing was
            // found, or every ticket is a deleted pack ticket, it moves the receive cursor to
            // endDate directly.
            List<string> listDateIds = new List<string>();
            List<SOAPDACnorverexTicket> ventes = new List<SOAPDACnorverexTicket>();
            List<SOAPDACnorverexTicket> listTickets = new List<SOAPDACnorverexTicket>();
            List<SOAPDEPackDate> packNorverex3AList = new List<SOAPDEPackDate>();
            List<PackTicket> lstPackTickets = new List<PackTicket>();
            int packTicketId = 0;
            List<SOAPDACnorverexTransaction> listAnnulations = new List<SOAPDACnorverexTransaction>();
            List<SOAPDACnorverexTicket> listTicketsAnnules = new List<SOAPDACnorverexTicket>();

            Log(string.Format("Demande des billets annulés entre {0:dd-MM-yyyy HH:mm:ss} et {1:dd-MM-yyyy HH:mm:ss}", startDate, endDate), EventLogEntryType.Information);
            listAnnulations = driver.GetCancelledTransactions(startDate, endDate);
            if (listAnnulations != null && listAnnulations.Count > 0)
            {
                foreach (SOAPDACnorverexTransaction trsc in listAnnulations)
                {
                    foreach (SOAPDACnorverexTicket ticket in trsc.ticketList)
                    {
                        // Only the deleted tickets of cancelled transactions are kept.
                        if (ticket.isDeleted) listTicketsAnnules.Add(ticket);
                    }
                }
            }
            nbTicketsAnnules = 0;
            if (listTicketsAnnules != null && listTicketsAnnules.Count > 0)
            {
                Log(string.Format("{0} billets reçus", listTicketsAnnules.Count), EventLogEntryType.Information);
                ventes.AddRange(listTicketsAnnules);
                nbTicketsAnnules = listTicketsAnnules.Count;
            }
            else
            {
                Log("Aucun résultat", EventLogEntryType.Information);
            }


            // Pages through sold tickets: packTicketId is the offset and grows by each page size.
            // Example: maxItems 100 with 250 sales fetches offsets 0, 100 and 200 and stops after
            // the page of 50.
            do
            {
                string query = "Demande des billets vendus entre {0:dd-MM-yyyy HH:mm:ss} et {1:dd-MM-yyyy HH:mm:ss} (limit {2}, {3})";
                Log(string.Format(query, startDate, endDate, packTicketId, maxItems), EventLogEntryType.Information);
                listTickets = driver.GetTicketsList(startDate, endDate, packTicketId, maxItems);

                if (listTickets != null && listTickets.Count > 0)
                {
                    Log(string.Format("{0} billets reçus", listTickets.Count), EventLogEntryType.Information);
                    ventes.AddRange(listTickets);
                    packTicketId += listTickets.Count;
                }
                else
                {
                    Log("Aucun résultat", EventLogEntryType.Information);
                    break;
                }
            }
            while (listTickets != null && listTickets.Count >= maxItems);

            if (ventes.Count == 0)
            {
                //Si il n'y a rien à télécharger passage direct à l'intégration des ventes
                Log("Aucune vente", EventLogEntryType.Information);
                bRapatriementSucces = true;
                Log("TRUE", EventLogEntryType.Information);
                SetLastSync(SyncType.Receive, endDate);
                
            }
            else
            {
                //Sélection des dates
                foreach(SOAPDACnorverexTicket v in ventes)
                {
                    // Deleted tickets take their deletion date as purchase date, so they sort by
                    // the time they changed.
                    if (v.dateOfDelete != "") v.dateOfPurchase = v.dateOfDelete;
                }


                SOAPDACnorverexTicketDateSort sorter = new SOAPDACnorverexTicketDateSort();
                // Sorting by date makes the truncation below keep the oldest tickets.
                ventes.Sort(sorter);

                //Limite le rapatriement comme indiqué dans le parametrage norverex
                if (ventes.Count > LimiteRapatriement)
                {
                    // The cut never splits a transaction: scanning from the limit, the first
                    // ticket of another transaction marks it, and endDate becomes the previous
                    // ticket's date plus one second. Example: limit 200 with tickets 199 to 202 in
                    // one transaction and 203 in another keeps tickets 0 to 202. If all remaining
                    // tickets belong to that transaction, nothing is cut.
                    int lastTransactionID = ventes[LimiteRapatriement - 1].transactionId;
                    int i = LimiteRapatriement;
                    bool bBreak = true;
                    for (; i < ventes.Count && bBreak; i++)
                    {
                        if (ventes[i].transactionId != lastTransactionID)
                        {
                            DateTime y = Convert.ToDateTime(ventes[i - 1].dateOfPurchase).AddSeconds(1);
                            endDate = y;
                            bBreak = false;
                        }
                    }
                    if (!bBreak)
                    {
                        i--;
                        ventes.RemoveRange(i, ventes.Count - i);
                        Log(string.Format("Limite billets atteinte par rapatriement : rapatriement des {0} premiers billets", ventes.Count.ToString()), EventLogEntryType.Information);
                        Log("RESTART", EventLogEntryType.Information);
                    }
                }

                //Gestion des formules d'abonnements
                packNorverex3AList = driver.GetPackDates();
                int iPack = 0;
                if (packNorverex3AList != null && packNorverex3AList.Count != 0)
                {
                    //La liste des dateIds peut se faire uniquement avec les formules d'abonnements
                    //car l'opération numérotée à même DateIds que l'opération Pack
                    //Dans ce cas, la représentation pack aura le droit à l'attribution numéro en doublon
                    foreach (SOAPDACnorverexTicket ticket in ventes)
                    {
                        if (ticket.id == ticket.packBilletId && ticket.isDeleted)
                            iPack++;

                        bool isSet = false;

                        foreach (SOAPDEPackDate packNorverex3A in packNorverex3AList)
                        {
                            // A ticket on a pack date becomes a PackTicket carrying the local pack
                            // key parsed from partnerId; other tickets add their seance's partner
                            // id to listDateIds once.
                            if (packNorverex3A.dateId.accessControlId == ticket.dateId)
                            {
                                isSet = true;
                                PackTicket pt = new PackTicket();
                                if (!string.IsNullOrEmpty(packNorverex3A.packId.partnerId))
                                {
                                    pt.PartnerPackId = Convert.ToInt32(packNorverex3A.packId.partnerId);
                                }
                                else
                                {
                                    Log("Erreur lors de l'appel à la web méthode GetPackDates", EventLogEntryType.Error);
                                    continue;
                                }
                                pt.NorverexPackId = packNorverex3A.packId.norverexId;
                                pt.TicketPack = ticket;
                                lstPackTickets.Add(pt);
                                break; // on a trouvé, pas besoin de boucler...
                            }
                        }
                        if (!isSet)
                        {
                            SOAPDEDateIdentifier dateId = driver.GetDeDateId(ticket.dateId);
                            if (dateId == null)
                            {
                                Log("Erreur  lors de l'appel à la web méthode RestoreDateIdentifier", EventLogEntryType.Error);
                                Log(string.Format("représentation {0}  non trouvée...", ticket.dateId), EventLogEntryType.Information);
                            }
                            else {
                                if (!listDateIds.Contains(dateId.partnerId)) listDateIds.Add(dateId.partnerId);
                            }
                        }
                    }
                }
                else
                {
                    foreach (SOAPDACnorverexTicket ticket in ventes)
                    {
                        SOAPDEDateIdentifier dateId = driver.GetDeDateId(ticket.dateId);
                        if (dateId == null)
                        {
                            Log("Erreur de connexion lors de l'appel à la web méthode RestoreDateIdentifier", EventLogEntryType.Error);
                            Log(string.Format("représentation {0}  non trouvée...", ticket.dateId), EventLogEntryType.Information);
                        }
                        else
                        {
                            if (!listDateIds.Contains(dateId.partnerId)) listDateIds.Add(dateId.partnerId);
                        }
                    }
                }

                //Si il n'y a aucun n° de transaction liste autorisée est vide
                if (iPack == ventes.Count)
                {
                    Log("Pas de ligne réservation à annuler", EventLogEntryType.Information);
                    SetLastSync(SyncType.Receive, endDate);
                }
                else
                {
                    //Lancement du téléchargement des ventes
                    DownloadVentesNorverex(listDateIds, lstPackTickets, startDate);

                    // Integration already ran inside the download event, so the handlers are
                    // detached once it returns.
                    UnRegisterHandlers();//annule tout les handle déclenché précédement
                }
            }
        }


        public void RapatrierVentesGlobal(int maxItems)
        {
            // Incremental download from the stored receive cursor up to the partner server's
            // current time; a cursor still at RapatriementDefaultDate is refused, so it must be
            // initialised before the first run.
            bIsRapatriementGlobal = true;
            bRapatriementSucces = false;
            Log(string.Format("*************** DLLS NORVEREX VERSION {0} ***************", AssemblyVersion), EventLogEntryType.Information);
            DateTime startDate = GetLastSync(SyncType.Receive);
            //Test si la date de démarrage est à sa valeur par défaut cad 1900-01-01 => en cas de première utilisation ou de réinitialisation 
            if (startDate == RapatriementDefaultDate)
            {
                Log(string.Format("La date de rapatriement {1:dd-MM-yyyy HH:mm:ss} de la table syncdata pour {0} ne peut être égale à la date par défaut {2:dd-MM-yyyy HH:mm:ss}.", Norvatro.Norverex.DataProvider.SyncType.NorverexReceive, startDate, RapatriementDefaultDate), EventLogEntryType.Error);
                return;
            }
           
            // The partner's clock, not the local one, ends the window and becomes the next cursor.
            dateStartRapatriement = driver.GetDateServerNorverex();
            RapatriementGlobalVentes(maxItems, startDate, ref dateStartRapatriement);

        }

        public void RapatrierVentesGlobal(int maxItems, DateTime startDate, ref DateTime endDate)
        {
            // Explicit window: endDate is clamped to the server time, then passed on by ref so the
            // caller sees it moved earlier when the batch limit cuts the sales. Example: a
            // requested end of 18:00 with the server at 17:30 runs to 17:30.
            bIsRapatriementGlobal = true;
            bRapatriementSucces = false;
            Log(string.Format("*************** DLLS NORVEREX VERSION {0} ***************", AssemblyVersion), EventLogEntryType.Information);
            DateTime serverDate = driver.GetDateServerNorverex();
            if (serverDate < endDate) endDate = serverDate;
            dateStartRapatriement = endDate;
            //Pas de test sur la date de démarrage car la date de début est transitée en paramètre
            RapatriementGlobalVentes(maxItems, startDate, ref dateStartRapatriement);
        }

        /// <summary>
        /// Get the cursor for syncType (Send orr Receive)
        /// </summary>
        /// <param name="syncType">The sync type</param>
        /// <returns>The cursor value</returns>
        public DateTime GetLastSync(SyncType syncType)
        {
            // Only SyncType.Receive is supported; any other value throws ArgumentException
            // carrying its numeric value.
            switch (syncType)
            {
                case SyncType.Receive:
                    return this.DataProvider.GetLastSyncDate(Norvatro.Norverex.DataProvider.SyncType.NorverexReceive);

                default:
                    throw new ArgumentException(string.Format("syncType inconnu : {0}", (int)syncType));
            }
        }

        /// <summary>
        /// Set the cursor for syncType (Send orr Receive)
        /// </summary>
        /// <param name="syncType">The sync type</param>
        /// <param name="date">The cursor date</param>
        public void SetLastSync(SyncType syncType, DateTime date)
        {
            // Writes the receive cursor and logs it; other sync types throw like GetLastSync.
            switch (syncType)
            {
                case SyncType.Receive:
                    this.DataProvider.UpdateSyncDate(Norvatro.Norverex.DataProvider.SyncType.NorverexReceive, date);
                    Log(string.Format("Mise à jour de la date du dernier rapatriement: {0:dd-MM-yyyy HH:mm:ss}", date), EventLogEntryType.Information);
                    break;

                default:
                    throw new ArgumentException(string.Format("syncType inconnu : {0}", (int)syncType));
            }
        }
        #endregion

        #region methodes pour libéré une contingentation
        /// <summary>
        /// Libère les contingents sélectionnés chez Norverex 
        /// </summary>
        /// <returns>Vrai ou faux suivant le résultat</returns>
        public bool liberer()
        {
            // Frees seats only after a successful rapatriement on this instance, so partner sales
            // are integrated before seats come back; the selection is regrouped as seance and
            // contingents and passed to LibereContingent.
            Log(string.Format("*************** DLLS NORVEREX VERSION {0} ***************", AssemblyVersion), EventLogEntryType.Information);
            if (!bRapatriementSucces)
            {
                Log("ERROR : Échec dans le rapatriement . Impossible de libérer les places.", EventLogEntryType.Error);
                return false;
            }
            List<CParametreSeances> paramSeances = ListParametreSeances;
            SeanceAndContingent listeOidsSeances = getListeSeanceSelectionneesForLiberation(paramSeances);

            if (listeOidsSeances == null || listeOidsSeances.Count == 0)
            {
                Log("ERROR : Aucune représentation sélectionnée.", EventLogEntryType.Information);
                return false;
            }

            bool returnCode = LibereContingent(listeOidsSeances);
            if (returnCode)
            {
                Log("Opération terminée avec succès", EventLogEntryType.Information);
            }
            else
            {
                Log("ERROR : Opération terminée avec erreur. Aucune donnée n'a été sauvegardée.", EventLogEntryType.Error);
            }

            return returnCode;
        }

        /// <summary>
        /// Libère les places sur Norverex 
        /// </summary>
        /// <param name="listeOidsSeances">Liste des représentations et contingents à libérer</param>
        /// <returns>Vrai ou faux suivant le résultat</returns>
        public bool LibereContingent(SeanceAndContingent listeOidsSeances)
        {
            // For each seance: fetches partner prices per contingent and series, asks the partner
            // to withdraw each allotment with the last receive date, frees the local seats except
            // those reported as sold in conflict, and deletes the holding lines. A seance left
            // without transmitted seats gets status 0 and its sale dates are refreshed; every
            // transmitted formula is then re-evaluated. An exception returns false at once.
            if (!driver.Connect())
            {
                Log("Impossible de se connecter au service norverex. Veuillez recommencer ou contacter votre administrateur réseau", EventLogEntryType.Error);
                return false;
            }
            Dictionary<ContingentSerieKey, List<SOAPDEBlockIdentifier>> blocksObjPerContingentOid = new Dictionary<ContingentSerieKey, List<SOAPDEBlockIdentifier>>();
            bool isNonNumerote = false;
            bool isNumerote = false;
            bool isSuccess = true;
            bool isGlobalSuccess = true;

            List<string> listOidsEspaceSeance = new List<string>();
            string cleSeance;
            List<string> listCleContingent;
            foreach (KeyValuePair<string, List<string>> rSeanceSelected in listeOidsSeances)
            {
                cleSeance = rSeanceSelected.Key;
                listCleContingent = rSeanceSelected.Value;
                // Récupération des informations de la représentation
                DataTable dt_Seance = this.DataProvider.GetInfosSeance(cleSeance);
                if (dt_Seance == null || dt_Seance.Rows.Count == 0)
                {
                    Log(string.Format("La représentation '{0}' n'a pas été retrouvée.", cleSeance), EventLogEntryType.Error);
                    continue;
                }
                DataRow infosSeance = dt_Seance.Rows[0];

                // Initialisation de la liste d'identifiant de bloc en forçant 1 liste par contingent également
                Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> Tarifs = getTarifsOfSeance(infosSeance, listCleContingent);
                if (Tarifs == null)
                {
                    Log(string.Format("Aucun tarif retrouvé pour la représentation {0} de {1:dd/MM/yyyy HH:mm}", infosSeance["designationSeance"].ToString(), infosSeance["debutSeance"].ToString()), EventLogEntryType.Error);
                    continue;
                }

                // Récupération des informations de l'espace associé à la représentation et initialisation de l'identifiant de l'espace au partenaire
                DataTable dt_Espace = this.DataProvider.GetInfosEspace(cleSeance);
                if (dt_Espace == null || dt_Espace.Rows.Count == 0)
                {
                    continue;
                }
                DataRow rEspace = dt_Espace.Rows[0];
                // Libération des contingents
                int typeSalle = Convert.ToInt32(rEspace["typeSalle"].ToString());
                isNonNumerote = (typeSalle == 0 ? true : false);
                isNumerote = (typeSalle == 2 ? true : false);

                int numberEtage = 1;
                // Same two-pass scheme as sending: pass 0 withdraws the seat-by-seat allotment
                // with block ids and pass 1 the quotas without blocks.
                if (isNumerote)
                    numberEtage = 2;//transmission en deux paquet pour mixte.
                else if (isNonNumerote && this.DataProvider.IsSeanceNumeroteMixte(cleSeance, listCleContingent))
                {
                    numberEtage = 2;
                    isNumerote = true;//on libere le numéroté en premier
                    
                }
                if (!listOidsEspaceSeance.Contains(rEspace["oidEspace"].ToString()))
                {
                    listOidsEspaceSeance.Add(rEspace["oidEspace"].ToString());
                }
                // Conflicting seat keys are gathered per seance across both passes and all
                // contingents.
                ListClePlaceRepresentationConflit = new List<string>();
                for (int cpt = 0; cpt < numberEtage; cpt++)
                {
                    nbConflitsDejaTraites = 0;
                    if (isNumerote)
                    {
                        isNonNumerote = (cpt == 0 ? true : false);
                    }

                    // Block ids per contingent and series are built only for the seat pass; the
                    // quota pass sends no blocks.
                    if (isNonNumerote)
                        blocksObjPerContingentOid = getListBlocksObjPerContingentOid(infosSeance["oidSeance"].ToString(), Tarifs);
                    else
                    {
                        blocksObjPerContingentOid = null;
                    }

                    foreach (KeyValuePair<ContingentSerieKey, List<SOAPDEPriceIdentifier>> tarifsForContingent in Tarifs)
                    {
                        // The previous contingent's result is folded into isGlobalSuccess before
                        // isSuccess is reset; the last one is folded in by the return expression.
                        isGlobalSuccess = isGlobalSuccess && isSuccess;
                        isSuccess = true;
                        nbConflitsDejaTraites = 0;
                        string Contingentoid = tarifsForContingent.Key.ContingentOid;
                        string Serieoid = tarifsForContingent.Key.SerieOid;
                        string oidfiliere = string.Empty;
                        string libelleContingent = string.Empty;

                        if (string.IsNullOrEmpty(Contingentoid))
                        {
                            Log(string.Format("Le contingent '{0}' n'a pas été retrouvé. Il ne sera pas traité", tarifsForContingent.Key.ContingentOid), EventLogEntryType.Warning);
                            continue;
                        }

                        this.DataProvider.GetLibelleContingentSerie(Contingentoid, Serieoid, out libelleContingent, out oidfiliere);

                        Log(string.Format("Demande de décontingentement pour la représentation {0} de {1:dd/MM/yyyy HH:mm} et le contingent {2} ({3})", infosSeance["designationSeance"].ToString(), infosSeance["debutSeance"].ToString(), libelleContingent, oidfiliere), EventLogEntryType.Information);

                        try
                        {
                            SOAPDEAllotmentResult deResult = null;
                            // The last receive date is sent, formatted yyyy-MM-dd HH:mm:ss, with
                            // each withdrawal request.
                            DateTime lastDownloadDate = this.DataProvider.GetLastSyncDate(Norvatro.Norverex.DataProvider.SyncType.NorverexReceive);

                            if (isNonNumerote)//Non numéroté ou mixte event= non numérotée
                            {
                                // In the seat pass a contingent without blocks is not sent to the
                                // partner; the branch below logs it as already withdrawn.
                                if (blocksObjPerContingentOid != null && blocksObjPerContingentOid.ContainsKey(tarifsForContingent.Key))
                                    deResult = driver.delAllotment(cleSeance, tarifsForContingent.Value, blocksObjPerContingentOid[tarifsForContingent.Key], lastDownloadDate.ToString("yyyy-MM-dd HH:mm:ss"));
                            }//fin si non numéroté
                            else
                            {
                                deResult = driver.delAllotment(cleSeance, tarifsForContingent.Value, null, lastDownloadDate.ToString("yyyy-MM-dd HH:mm:ss"));
                            }
                                
                            // A null answer for a contingent that had blocks skips it without
                            // marking failure.
                            if (blocksObjPerContingentOid != null && blocksObjPerContingentOid.ContainsKey(tarifsForContingent.Key) && deResult == null)
                            {
                                Log(string.Format("Le décontingentement de la représentation {0} de {1:dd/MM/yyyy HH:mm} a échoué.", infosSeance["designationSeance"].ToString(), infosSeance["debutSeance"].ToString()), EventLogEntryType.Information);
                                continue;
                            }
                            if (blocksObjPerContingentOid != null && !blocksObjPerContingentOid.ContainsKey(tarifsForContingent.Key))
                            {
                                //tout les contingents ont déja été décontingenté
                                if (!isNumerote)
                                    Log("La série a déjà été décontingentée.", EventLogEntryType.Information);
                            }
                            else
                            {
                                if (deResult != null)
                                {
                                    Log("Vérification de l'état des ventes sur les réseaux partenaires...", EventLogEntryType.Information);
                                    // updateJauge only logs and returns true for a non-null
                                    // result, so the freeing step always follows it.
                                    isSuccess = isSuccess && updateJauge(cleSeance, Contingentoid, Serieoid, deResult);
                                    Log("Vérification terminée.", EventLogEntryType.Information);
                                    Log("Libération des places réservées aux réseaux partenaires...", EventLogEntryType.Information);

                                    if (isSuccess)
                                    {
                                        isSuccess = isSuccess && annulePlaceVente(cleSeance, Contingentoid, Serieoid, deResult);
                                        Log("Libération terminée.", EventLogEntryType.Information);
                                    }
                                    else
                                    {
                                        Log("Libération terminée avec erreur.", EventLogEntryType.Information);
                                    }
                                }
                                // When no transmitted seat with status 7 remains for the seance,
                                // its status becomes 0.
                                DataTable placeTransmisesNorverex = this.DataProvider.GetPlacesTransmisesNorverex(cleSeance, String.Empty, 7);
                                if (!(placeTransmisesNorverex != null && placeTransmisesNorverex.Rows != null && placeTransmisesNorverex.Rows.Count > 0))
                                {
                                    this.DataProvider.UpdateStatutSeance(cleSeance, 0);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log(ex.ToString(), EventLogEntryType.Error);
                            // An exception leaves the remaining seances untouched and skips the
                            // formula status update.
                            return false;
                        }
                    }
                }
                //Attention après avoir libéré le contingent, recupération de la séance et 
                //libelle des date mise en vente pour paramétrer chez partenaire

                SOAPDEDate dateEv = driver.getDate(cleSeance);
                // After withdrawal the partner's sales start and end dates are copied onto the
                // representation.
                if (dateEv != null) {
                    bool paramPartnerOk = this.DataProvider.UpdateDatesMiseEnVenteRepresentation(dateEv.id.partnerId, Convert.ToDateTime(dateEv.salesStartDate), Convert.ToDateTime(dateEv.salesEndDate));
                    if (paramPartnerOk)
                        Log(string.Format("Mise à jour des dates de mise en vente de la représentation {0}.", dateEv.id.partnerId.ToString()), EventLogEntryType.Information);
                    else
                        Log(string.Format("Echec lors de la mise à jour des dates de mise en vente de la représentation {0}.", dateEv.id.partnerId.ToString()), EventLogEntryType.Information);
                }
            }

            //Mise à jour des formules d'abonnements
            Log("Mettre à jours les statuts des formules d'abonnements...", EventLogEntryType.Information);
            // Each transmitted formula becomes status 1 when all its representations are
            // transmitted, and 0 otherwise.
            DataTable dt_FormuleAbotransmise = this.DataProvider.GetAllFormuilesAboTransmises();
            foreach (DataRow drFormuleAbo in dt_FormuleAbotransmise.Rows)
            {
                if (this.DataProvider.GetNbreRepTransmiseForAbo(drFormuleAbo["CLE_FORMULEABO"].ToString()) == this.DataProvider.GetNbreRepForAbo(drFormuleAbo["CLE_FORMULEABO"].ToString()))
                {
                    this.DataProvider.UpdateStatutFormuleAbo(drFormuleAbo["CLE_FORMULEABO"].ToString(), 1);//Mise à jour de la formule d'abonnement en transmis
                }
                else this.DataProvider.UpdateStatutFormuleAbo(drFormuleAbo["CLE_FORMULEABO"].ToString(), 0);//Formule abonnement en cours de transmission
            }

            return isGlobalSuccess && isSuccess;
        }

        //Récupère l'état des ventes du contingent chez le partenaire et le trace dans le log
        private bool updateJauge(string seanceOid, string contingentOid, string serieOid, SOAPDEAllotmentResult deResult)
        {
            // Reads the gauge quantity and the partner's sold and reserved counts and computes the
            // remainder, but only the sold total is logged. Example: gauge 100, 30 sold and 5 in
            // carts give 65 still for sale.
            string libCtg = string.Empty;
            string abregeCtg = string.Empty;
            if (deResult == null)
                return false;
            this.DataProvider.GetLibelleContingentSerie(contingentOid, serieOid, out abregeCtg, out libCtg);
            int qtyDansJauge = this.DataProvider.GetJaugeQuantiteByCtgSerie(seanceOid, contingentOid, serieOid);
            int qtyAVendre = qtyDansJauge - deResult.nbSeatsSold - deResult.nbSeatsInCartOrReserved;
            int qtyVendue = deResult.nbSeatsSold;

            Log(string.Format("Récupération des places transmises.", new object[0]), EventLogEntryType.Information);
            Log(string.Format("Total des ventes sur le contingent {0} ({1}) : {2}", abregeCtg, libCtg, qtyVendue), EventLogEntryType.Information);

            return true;
        }

        private bool annulePlaceVente(string oidSeance, string oidContingent, string oidSerie, SOAPDEAllotmentResult deResult)
        {
            // Frees one contingent and series after withdrawal. Seats the partner reports in
            // conflict stay held: numbered ones matched by row and seat, and any extra count taken
            // from the first rows of GetPlaceRepresentation. Every other transmitted seat returns
            // to status 0, and the holding lines and reservations are deleted unless they are
            // conflicts or still hold transmitted lines.
            bool isSuccess = true;
            bool deleteRlSucess = true;
            bool deleteResaSucess = true;
            bool isConflit = false;
            List<string> list_resaOidsToDelete = new List<string>();
            List<string> list_ligneResaOidsToDelete = new List<string>();
            List<string[,]> listPlaceConflit = new List<string[,]>();
            List<string> List_ligneResaOidsConflit = new List<string>();

            if (String.IsNullOrEmpty(oidSeance) || String.IsNullOrEmpty(oidContingent) || deResult == null)
            {
                return false;
            }
            DataTable dtPlaceTransmisesNorverex = this.DataProvider.GetPlacesTransmisesNorverexByCtgSerie(oidSeance, oidContingent, oidSerie, 7);
            if (dtPlaceTransmisesNorverex == null || dtPlaceTransmisesNorverex.Rows.Count == 0)
            {
                Log("Aucune place transmise trouvée.", EventLogEntryType.Warning);
                return true;
            }

            // Row id and seat number joined by a dash form the local seat label. Example: row A,
            // seat 12 gives "A-12".
            if (deResult.seatsInConflicts != null)
            {
                //mise à jour jauge pour numéroté et non numéroté
                foreach (SOAPDESeat seat in deResult.seatsInConflicts)
                {
                    string currentSeat = seat.id.rowId + "-" + seat.id.seatNum;
                    Log(string.Format("Place numérotée vendue après rapatriement : {0}", currentSeat), EventLogEntryType.Information);
                    DataTable dtPlaceRepresentation = this.DataProvider.GetPlaceRepresentation(oidSeance, oidContingent, oidSerie, currentSeat);
                    // Only an exact single match is recorded; the conflict counter grows either
                    // way.
                    if (dtPlaceRepresentation != null && dtPlaceRepresentation.Rows.Count == 1)
                    {
                        ListClePlaceRepresentationConflit.Add(dtPlaceRepresentation.Rows[0]["ClePlaceRepresentation"].ToString());
                        string[,] tab = new string[1, 2];
                        tab[0, 0] = dtPlaceRepresentation.Rows[0]["ClePlaceRepresentation"].ToString();
                        tab[0, 1] = "1";
                        listPlaceConflit.Add(tab);
                    }
                    nbConflitsDejaTraites++;
                }
            }

            // Conflicts beyond those listed seat by seat are taken in table order. Example:
            // nbSeatsInConflicts 5 with 2 listed seats takes the first 3 rows.
            if (deResult.nbSeatsInConflicts > nbConflitsDejaTraites)
            {
                int nbPlacesAVendreNonNumerote = deResult.nbSeatsInConflicts - nbConflitsDejaTraites;//devrait toujours aller jusqu'a 0
                Log(string.Format("Places non numérotées vendues après rapatriement : {0}", nbPlacesAVendreNonNumerote), EventLogEntryType.Information);
                //récupérer les n première lignes places dans 3a par le NumeroteTMO (ordonné par place)
                DataTable dtPlaceRepresentationTransmis = this.DataProvider.GetPlaceRepresentation(oidSeance,oidContingent,oidSerie,null);
                if (dtPlaceRepresentationTransmis != null && dtPlaceRepresentationTransmis.Rows.Count > 0)
                {
                    for (int i = 1; i <= nbPlacesAVendreNonNumerote; i++)
                    {
                        ListClePlaceRepresentationConflit.Add(dtPlaceRepresentationTransmis.Rows[i - 1]["ClePlaceRepresentation"].ToString());

                        string[,] tab = new string[1, 2];
                        tab[0, 0] = dtPlaceRepresentationTransmis.Rows[i - 1]["ClePlaceRepresentation"].ToString();
                        tab[0, 1] = "1";
                        listPlaceConflit.Add(tab);

                        nbConflitsDejaTraites++;
                    }
                }
            }
            //du premier au i ème de la liste place représentation
            foreach (DataRow place in dtPlaceTransmisesNorverex.Rows)
            {
                // A seat is a conflict when it matches this call's list or any conflict recorded
                // earlier for the seance; its line is kept, every other line and reservation is
                // queued for deletion.
                isConflit = false;
                foreach(string[,] ct in listPlaceConflit)
                {
                    if(ct[0, 0] == place["clePlaceRepresentation"].ToString())
                    {
                        isConflit = true;
                        List_ligneResaOidsConflit.Add(place["cleLigneReservation"].ToString());
                    }
                        
                }
                if (!isConflit && ListClePlaceRepresentationConflit.Contains(place["clePlaceRepresentation"].ToString()))
                {
                    isConflit = true;
                    if (!List_ligneResaOidsConflit.Contains(place["cleLigneReservation"].ToString()))
                        List_ligneResaOidsConflit.Add(place["cleLigneReservation"].ToString());
                }
                if (!list_ligneResaOidsToDelete.Contains(place["cleLigneReservation"].ToString()))
                    list_ligneResaOidsToDelete.Add(place["cleLigneReservation"].ToString());
                if (!list_resaOidsToDelete.Contains(place["cleReservation"].ToString()))
                    list_resaOidsToDelete.Add(place["cleReservation"].ToString());
                //vider place.
                
                    if (!isConflit)
                    {
                        // The gauge flag passed with the status update is the negation of FixeCtg.
                        bool CtgGererEnJauge = !FixeCtg;
                        isSuccess = isSuccess && this.DataProvider.MajStatutPlaceRepresentation(place["clePlaceRepresentation"].ToString(), 0, CtgGererEnJauge);
                    }
            }//next place

            Log("Suppression des lignes de la réservation temporaire.", EventLogEntryType.Information);
            //Supprimer les lignes resa
            foreach (string rsOid in list_ligneResaOidsToDelete) {
                if (!List_ligneResaOidsConflit.Contains(rsOid))
                {
                    // A false result is logged as already deleted and does not change the return
                    // value.
                    deleteRlSucess = this.DataProvider.DeleteLigneReservation(rsOid);
                    if (!deleteRlSucess)
                        Log(string.Format("La ligne réservation temporaire ({0}) a déja été supprimée.", rsOid), EventLogEntryType.Information);
                }
            }
            foreach (string resaOid in list_resaOidsToDelete) {
                bool delete = true;
                //si il y'a des lignes resa transmise dans la réservation alors delete == false ne pas supprimer la résa
                DataTable dt_lignereservation = this.DataProvider.GetListLigneReservationTransmis(resaOid);
                // A reservation that still holds transmitted lines is kept.
                if (dt_lignereservation != null && dt_lignereservation.Rows.Count > 0)
                    delete = false;
                if (delete) { 
                    Log(string.Format("Suppression de la réservation temporaire ({0}).", resaOid), EventLogEntryType.Information);
                    deleteResaSucess = this.DataProvider.DeleteReservation(resaOid);
                    if (!deleteResaSucess)
                        Log(string.Format("La réservation temporaire ({0}) a déja été supprimée.", resaOid), EventLogEntryType.Information);
                }
            }

            // Reflects only the seat status updates; deletion failures are just logged.
            return isSuccess;
        }

        #region Toolbox liberer
        private Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> getTarifsOfSeance(DataRow drSeance, List<string> listContingent)
        {
            // Asks the driver for one seance's partner price ids grouped by contingent and series;
            // an empty result or an exception gives null, which the caller treats as no tariff.
            List<string> listSeanceOids = new List<string>();
            listSeanceOids.Add(drSeance["oidSeance"].ToString());
            try
            {
                Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> retour = driver.getPricesByContingentFromSeances(listSeanceOids, listContingent);
                if(retour == null || retour.Count == 0)
                    return null;
                return retour;
            }
            catch (Exception ex)
            {
                Log(ex.ToString(), EventLogEntryType.Error);
                return null;
            }
        }

        private SeanceAndContingent getListeSeanceSelectionneesForLiberation(List<CParametreSeances> paramSeances)
        {
            // Regroups selections as seance and distinct contingents, ignoring the manifestation.
            // Example: (M1,S1,C1) and (M2,S1,C2) give S1 with [C1, C2].
            SeanceAndContingent retour = new SeanceAndContingent();
            string CleManif, CleSeance, CleContingent;

            foreach (CParametreSeances obj in paramSeances)
            {
                CleManif = obj.CleManifestation;
                CleSeance = obj.CleSeance;
                CleContingent = obj.CleContingent;
                if (!retour.ContainsKey(CleSeance))
                    retour.Add(CleSeance, new List<string>());
                if (!retour[CleSeance].Contains(CleContingent))
                    retour[CleSeance].Add(CleContingent);
            }
            return retour;
        }

        /// <summary>
        /// Consrtuit la liste des identifiants de bloc par contingent
        /// </summary>
        /// <param name="seanceOid">identifiant de la séance</param>
        /// <param name="listTarifs">Sert à déterminer les blocs disponible</param>
        /// <returns>Retourne la liste des identifiants de blocs</returns>
        private Dictionary<ContingentSerieKey, List<SOAPDEBlockIdentifier>> getListBlocksObjPerContingentOid(string seanceOid, Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> listTarifs)
        {
            // Builds, for each contingent and series of the seance that also has tariffs, the
            // block identifiers to withdraw: each floor key becomes one block whose partSalleId is
            // the venue key. Returns null when the venue is missing or its typeSalle is neither 0
            // nor 2.
            Dictionary<ContingentSerieKey, List<SOAPDEBlockIdentifier>> retour = new Dictionary<ContingentSerieKey, List<SOAPDEBlockIdentifier>>();
            // On récupère le contingent de la séance
            DataTable dt_Contingent = this.DataProvider.GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(seanceOid, 0, 7);
            ContingentSerieKey paramtro;
            List<string> listIdEtages = new List<string>();
            SOAPDEBlockIdentifier identifiant;
            DataTable dateSalle = null;
            dateSalle = this.DataProvider.GetInfosEspace(seanceOid);
            if (dateSalle == null || dateSalle.Rows.Count == 0)
                return null;
            DataRow drSalle = dateSalle.Rows[0];

            int typeSalle = Convert.ToInt32(drSalle["typeSalle"].ToString());
            bool isNonNumerote = (typeSalle == 0 ? true : false); //non numéroté
            bool isNumerote = (typeSalle == 2 ? true : false);

            if ((isNonNumerote || isNumerote) == false)
                return null;

            string oidSeance = drSalle["oidEspace"].ToString();
            foreach (DataRow dr_Contingent in dt_Contingent.Rows)
            {
                //récupère le contingent à partir du Tarif.
                paramtro = new ContingentSerieKey(dr_Contingent["CleContingent"].ToString(), dr_Contingent["CleSerie"].ToString(), seanceOid);
                if (!listTarifs.ContainsKey(paramtro))
                {
                    //par exemple quand le contingent ou la série a été supprimée 
                    //dans les filières de vente
                    continue;
                }
                if (!retour.ContainsKey(paramtro))
                    retour.Add(paramtro, new List<SOAPDEBlockIdentifier>());
                // listIdEtages spans all contingents, so a floor goes only to the first contingent
                // listing it. Example: C1 and C2 both on floor 9 give C1 one block and C2 an empty
                // list.
                if (!listIdEtages.Contains(dr_Contingent["CleEtage"].ToString()))
                {
                    listIdEtages.Add(dr_Contingent["CleEtage"].ToString());
                    identifiant = new SOAPDEBlockIdentifier();
                    identifiant.partnerId = dr_Contingent["CleEtage"].ToString();
                    identifiant.partSalleId = oidSeance;
                    retour[paramtro].Add(identifiant);
                }
            }

            return retour;
        }
        #endregion

        #endregion

        #region EventHandler

        #region Event desclaration
        public event VentesDownloadEventHandler RaiseVentesDownloaded;

        public event VentesIntegrationEventHandler RaiseVentesIntegrated;
        #endregion

        #region Event Delegate method
        private void OnVentesDownloaded(object e, NorverexEventArgs args)
        {
            // On success with tickets the sales are integrated with dateStartRapatriement; an
            // empty list only moves the cursor when deleted tickets were counted; a failure is
            // logged.
            if (args.OperationStatus && args.ListTickets != null)
            {
                if (args.ListTickets.Count == 0)
                {
                    Log("Téléchargement des ventes terminé mais aucune vente n'a été trouvée.", EventLogEntryType.Information);
                    if (nbTicketsAnnules > 0) {
                        if (nbTicketsAnnules == 1) Log("Un billet a été annulé sans intégration de vente.", EventLogEntryType.Information);
                        else Log("Des billets ont été annulés sans intégration de ventes.", EventLogEntryType.Information);
                        SetLastSync(SyncType.Receive, dateStartRapatriement);
                    }
                }
                else
                {
                    Log(string.Format("Téléchargement des billets terminé avec succès ({0} billet(s))", args.ListTickets != null ? args.ListTickets.Count : 0), EventLogEntryType.Information);
                    // Integration runs synchronously inside the event raise.
                    IntegreVentes(args.ListDateIds, args.ListTickets, dateStartRapatriement);
                }
            }
            else
            {
                Log(string.Format("Téléchargement des billets terminé avec erreur :\r\n {0}", args.Message), EventLogEntryType.Error);
            }
        }

        private void OnIntegrationVentesTerminated(object e, NorverexEventArgs args)
        {
            // Only a global rapatriement moves the receive cursor, and only after a successful
            // integration.
            if (args.OperationStatus)
            {
                Log(string.Format("Intégration des ventes terminée avec succès ({0} billet(s))", args.ListTickets != null ? args.ListTickets.Count : 0), EventLogEntryType.Information);
                if (bIsRapatriementGlobal) //Si c'est un rapatriement global on met à jour la date du rapatriement
                    SetLastSync(SyncType.Receive, dateStartRapatriement);
            }
            else
            {
                if (!string.IsNullOrEmpty(args.Message))
                    Log(string.Format("Intégration des ventes terminée avec erreur :\n {0}.", args.Message), EventLogEntryType.Error);
                else Log("Intégration des ventes terminée avec erreur.", EventLogEntryType.Error);
            }
        }  
        #endregion
        #endregion

        #region utilitaire log
        private void Log(string message, EventLogEntryType messageType)
        {
            // Each error is preceded by a NORESTART information entry. With detailed information
            // on, messages get a UTC timestamp prefix, except the words TRUE, FALSE, RESTART and
            // NORESTART, which stay bare; the window event always gets the raw message.
            MyEventArgs LogArgs;
            if (messageType == EventLogEntryType.Error)
                Log("NORESTART", EventLogEntryType.Information);
            LogArgs = new MyEventArgs();
            DateTime utcTime = DateTime.UtcNow;
            if (informationsDetaillees && message != "TRUE" && message != "FALSE" && message != "RESTART" && message != "NORESTART")
                LogArgs.Arg1 = utcTime.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + " : " + message;
            else
                LogArgs.Arg1 = message;
            LogArgs.Arg2 = messageType.ToString();
            if (this.MyEventWithArgs != null)
                this.MyEventWithArgs(this, LogArgs);
            if (UpdateLogWindowEvent != null)
                UpdateLogWindowEvent(message, messageType, true);
        }

        public void LogExterne(string message, EventLogEntryType messageType)
        {
            // Same as Log, but the prefix uses local time and errors are not preceded by
            // NORESTART.
            MyEventArgs LogArgs = new MyEventArgs();
            DateTime utcTime = DateTime.Now;
            if (informationsDetaillees && message != "TRUE" && message != "FALSE" && message != "RESTART" && message != "NORESTART")
                LogArgs.Arg1 = utcTime.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + " : " + message;
            else
                LogArgs.Arg1 = message;
            LogArgs.Arg2 = messageType.ToString();
            if (this.MyEventWithArgs != null)
                this.MyEventWithArgs(this, LogArgs);
            if (UpdateLogWindowEvent != null)
                UpdateLogWindowEvent(message, messageType, true);
        }
        
        private void driver_LogEvent(object sender, NorverexWebDriver3A.LogEventArgs args)
        {
            // Driver DetailInfo messages are dropped unless InformationsDetaillees is on; the
            // other types map one to one onto entry types.
            switch (args.MessageType)
            {
                case NorverexWebDriver3A.LogEventMessageType.Error:
                    Log(args.Message, EventLogEntryType.Error);
                    break;
                case NorverexWebDriver3A.LogEventMessageType.Info:
                    Log(args.Message, EventLogEntryType.Information);
                    break;
                case NorverexWebDriver3A.LogEventMessageType.Warning:
                    Log(args.Message, EventLogEntryType.Warning);
                    break;
                case NorverexWebDriver3A.LogEventMessageType.DetailInfo:
                    if (InformationsDetaillees)
                        Log(args.Message, EventLogEntryType.Information);
                    break;
            }
        }
        #endregion

        #region Rapatriement administration locale
        public bool InformationsDetaillees
        {
            get { return informationsDetaillees; }
            set { informationsDetaillees = value; }
        }

        public bool IntegrerFraisRetraitRevendeur
        {
            get { return bIntegrerFraisRetraitRevendeur; }
            set { bIntegrerFraisRetraitRevendeur = value; }
        }
        #endregion
    }
}
