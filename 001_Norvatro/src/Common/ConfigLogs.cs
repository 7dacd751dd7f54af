/*
 * Reads and writes a program's logging settings, which are kept as five appSettings entries in its
 * .NET configuration file, and lists the sender and family names that each logging domain offers.
 * A path is first resolved to a configuration file by GetConfPath and then opened by GetConf,
 * either as an executable's config, as a mapped app.config, or as a site's web.config. InitConfig
 * then adds any missing keys, so that GetConfig and ApplyConfig can index all five directly.
 * GetConfig turns the stored strings into a ConfigLogs through the LogsManager loaders, and
 * ApplyConfig does the reverse through the LogsManager serializers and then saves the file.
 * Instances only hold these values and do no I/O themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Configuration;
using System.IO;
using System.Web;

namespace Norvatro.Common
{
    /// <summary>
    /// Configuration des logs
    /// </summary>
    [Serializable]
    public class ConfigLogs
    {
        /// <summary>
        /// Every field starts non-null, so a ConfigLogs built with new exposes empty collections
        /// and a false LogsActive. The property setters below accept any value, including null.
        /// </summary>
        private string _sDomaine = string.Empty;
        private bool _bLogsActive = false;
        private Dictionary<string, Color> _MappageFamilleCouleur = new Dictionary<string, Color>();
        private Dictionary<string, string> _MappageFamilleGestionnaireEvent = new Dictionary<string, string>();
        private List<string> _lstSendersActifs = new List<string>();
        private List<string> _lstFamillesActivees = new List<string>();

        /// <summary>
        /// Chemin de configuration par domaine
        /// </summary>
        public static string GetPathConfigurationFromDomaine(EDomaineConfigLogs eDom)
        {
            // LogsManager maps the domain to a path, and GetConfPath reduces that path to a
            // configuration file path, or to string.Empty when none is found.
            return ConfigLogs.GetConfPath(LogsManager.GetPathAppliFromDomaine(eDom));
        }

        /// <summary>
        /// Configuration de base d'un domaine donné
        /// </summary>
        public static ConfigLogs GetDefaultConfigFromDomaine(EDomaineConfigLogs edomaine)
        {
            // Uses the same domain-to-path mapping, but opens and reads the result. It returns
            // null when no usable configuration is found.
            return ConfigLogs.GetConfig(LogsManager.GetPathAppliFromDomaine(edomaine));
        }

        /// <summary>
        /// Resolves a file or folder path to a configuration file path, or string.Empty. An
        /// existing folder gives its first *.config file. An existing .config file gives itself. An
        /// existing .exe gives its sibling .exe.config if that file exists. An existing file with
        /// any other extension is returned unchanged.
        /// </summary>
        private static string GetConfPath(string sPath)
        {
            if (!File.Exists(sPath))
            {
                // A folder with no .config file, or a path that is neither a file nor a folder,
                // ends at the string.Empty return.
                if (Directory.Exists(sPath))
                {
                    string[] arrConfigs = Directory.GetFiles(sPath, "*.config");
                    foreach (string sConfig in arrConfigs)
                    {
                        // The loop returns on its first pass, so only the first match counts. With
                        // several .config files, the choice follows the order that
                        // Directory.GetFiles returns.
                        return sConfig;
                    }
                }
                return string.Empty;
            }
            else
            {
                FileInfo fi = new FileInfo(sPath);
                // The extension is lowercased first, so "Tool.CONFIG" is accepted as well as
                // "tool.config".
                if (fi.Extension.ToLower() == ".config")
                {
                    return sPath;
                }
                else if (fi.Extension.ToLower() == ".exe")
                {
                    // For example, "C:\App\Tool.exe" becomes "C:\App\Tool.exe.config", because
                    // ChangeExtension replaces only the final ".exe".
                    sPath = Path.ChangeExtension(sPath, ".exe.config");
                }
                // This is false for an .exe without a companion config, which then gives
                // string.Empty. A file with any other extension already exists and is returned
                // here.
                if (File.Exists(sPath))
                {
                    return sPath;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Opens the configuration behind a path, or returns null. A path whose text does not
        /// contain "web.config", compared case-insensitively, goes through GetConfPath and must end
        /// in .exe.config or app.config. A web.config path is instead matched against the site
        /// list.
        /// </summary>
        private static System.Configuration.Configuration GetConf(string sPath)
        {
            if (!sPath.ToLower().Contains("web.config"))
            {
                string  sConfig = GetConfPath(sPath);
                // Other names are rejected. For example, a folder whose first .config file is
                // "settings.config" gives null.
                if (string.IsNullOrEmpty(sConfig) ||(!sConfig.ToLower().EndsWith(".exe.config") && !sConfig.ToLower().EndsWith("app.config")))
                {
                    return null;
                }
                // OpenExeConfiguration expects the executable path, so ".config" is stripped:
                // "Tool.exe.config" becomes "Tool.exe". An app.config path is kept whole and is
                // handled by the mapped open below.
                sPath = sConfig.EndsWith(".exe.config", StringComparison.OrdinalIgnoreCase) ? sConfig.Substring(0, sConfig.Length - ".config".Length) : sConfig;
            }
            else
            {
                // Each site returned by UtilNetwork.LoadSites is checked by joining its Path with
                // "web.config" and comparing the result case-insensitively with the given path.
                List<Norvatro.Network.SiteItem> lst = Norvatro.Network.UtilNetwork.LoadSites();
                foreach (Norvatro.Network.SiteItem item in lst)
                {
                    if (Path.Combine(item.Path, "web.config").ToLower() == sPath.ToLower())
                    {
                        try
                        {
                            // WebConfigurationManager opens by virtual path, built here as "/"
                            // followed by the site's Application value. An exception moves on to
                            // the next site, and if no site matches the result is null.
                            System.Configuration.Configuration config
                                = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("/" + item.Application);
                            return config;
                        }
                        catch { }
                    }
                }
                return null;
            }
            try
            {
                 // For an app.config path, the result of OpenExeConfiguration is replaced by a
                 // mapped open of that exact file, so edits go to that file. An exception from
                 // either call gives null.
                 System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(sPath);
                 if (sPath.ToLower().EndsWith("app.config"))
                 {
                     ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                     map.ExeConfigFilename = sPath;
                     config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                 }
                return config;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Applique la configuration de log au programme cible.
        /// </summary>
        public static bool ApplyConfig(ConfigLogs oConfig, string sPath)
        {
            // Returns false when the path does not open, when oConfig is null, or when Save
            // throws. InitConfig must run first, because the Settings indexer returns null for a
            // missing key and the .Value assignments below would then throw.
            System.Configuration.Configuration config = GetConf(sPath);
            if (config == null || oConfig==null) return false;
            InitConfig(config);
            // bool.ToString stores "True" or "False", and GetConfig reads these back with
            // bool.Parse.
            config.AppSettings.Settings["LogsActives"].Value = oConfig.LogsActive.ToString();
            config.AppSettings.Settings["LogsColors"].Value = LogsManager.SerializeConfigColors(oConfig.MappageFamilleCouleur);
            config.AppSettings.Settings["LogsSenders"].Value = LogsManager.SerializeConfigSendersGranted(oConfig.SendersActifs);
            config.AppSettings.Settings["LogsFamillesActives"].Value = LogsManager.SerializeConfigFamilles(oConfig.FamillesActivees);
            config.AppSettings.Settings["LogsMappageGestionnaireEvent"].Value = LogsManager.SerializeConfigMappageGestionnaireEvent(oConfig.MappageFamilleGestionnaireEvent);
            // Only Save is guarded here. An exception from one of the LogsManager serializers
            // above reaches the caller instead of becoming false.
            try
            {
                config.Save();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds each of the five keys with a default only when it is absent, and leaves existing
        /// values alone. LogsActives defaults to false.ToString(), so that bool.Parse in GetConfig
        /// succeeds; the other keys default to empty strings. The additions stay in memory until
        /// Save, which only ApplyConfig calls.
        /// </summary>
        private static void InitConfig(System.Configuration.Configuration oConf)
        {
            if (oConf == null) return;
            if (oConf.AppSettings.Settings["LogsColors"] == null) oConf.AppSettings.Settings.Add("LogsColors", "");
            if (oConf.AppSettings.Settings["LogsActives"] == null) oConf.AppSettings.Settings.Add("LogsActives", false.ToString());
            if (oConf.AppSettings.Settings["LogsSenders"] == null) oConf.AppSettings.Settings.Add("LogsSenders", "");
            if (oConf.AppSettings.Settings["LogsFamillesActives"] == null) oConf.AppSettings.Settings.Add("LogsFamillesActives", "");
            if (oConf.AppSettings.Settings["LogsMappageGestionnaireEvent"] == null) oConf.AppSettings.Settings.Add("LogsMappageGestionnaireEvent", "");
        }

        /// <summary>
        /// Obtient la configuration des logs d'un programme (configuration lue depuis le config du programme)
        /// </summary>
        public static ConfigLogs GetConfig(string sPath)
        {
            // Returns null when no configuration opens. Once one opens, an instance is always
            // built, because missing keys have just been given defaults.
            System.Configuration.Configuration config = GetConf(sPath);
            if (config == null) return null;
            InitConfig(config);

            ConfigLogs o = new ConfigLogs();
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding
            // whitespace. Any other text, such as an empty value written by hand, throws
            // FormatException, and nothing here catches it.
            o.LogsActive = bool.Parse(config.AppSettings.Settings["LogsActives"].Value);//force le plantage si pas là
            // Each stored string becomes its collection through the matching LogsManager loader.
            // Domaine is never read from the file and stays string.Empty.
            o.SendersActifs = LogsManager.LoadConfigSendersGranted(config.AppSettings.Settings["LogsSenders"].Value);
            o.FamillesActivees = LogsManager.LoadConfigFamilles(config.AppSettings.Settings["LogsFamillesActives"].Value);
            o.MappageFamilleCouleur = LogsManager.LoadConfigColorKey(config.AppSettings.Settings["LogsColors"].Value);
            o.MappageFamilleGestionnaireEvent = LogsManager.LoadConfigMappageGestionnaireEvent(config.AppSettings.Settings["LogsMappageGestionnaireEvent"].Value);
            return o;
        }


        /// <summary>
        /// Nom du domaine
        /// </summary>
        public string Domaine
        {
            // Neither GetConfig nor ApplyConfig reads or writes this value, so it is never
            // persisted.
            get { return _sDomaine; }
            set { _sDomaine = value; }
        }

        /// <summary>
        /// Logs actifs
        /// </summary>
        public bool LogsActive
        {
            get { return _bLogsActive; }
            set { _bLogsActive = value; }
        }

        /// <summary>
        /// Liste Famille-Couleur
        /// </summary>
        public Dictionary<string, Color> MappageFamilleCouleur
        {
            // The setter keeps the given reference, so the caller and this instance share one
            // dictionary. ApplyConfig passes whatever is stored here, null included, straight to
            // LogsManager.
            get { return _MappageFamilleCouleur; }
            set { _MappageFamilleCouleur = value; }
        }

        /// <summary>
        /// MappageFamilleGestionnaireEvent
        /// </summary>
        public Dictionary<string, string> MappageFamilleGestionnaireEvent
        {
            get { return _MappageFamilleGestionnaireEvent; }
            set { _MappageFamilleGestionnaireEvent = value; }
        }

        /// <summary>
        /// Liste des senders acceptés
        /// </summary>
        public List<string> SendersActifs
        {
            get { return _lstSendersActifs; }
            set { _lstSendersActifs = value; }
        }

        /// <summary>
        /// Liste des familles activées
        /// </summary>
        public List<string> FamillesActivees
        {
            get { return _lstFamillesActivees; }
            set { _lstFamillesActivees = value; }
        }

        /// <summary>
        /// Retourne la liste des senders existants en fonction du domaine.
        /// </summary>
        public static List<string> GetLoggersPossibles(EDomaineConfigLogs sDomaine)
        {
            // Builds the sender names for a domain. Several domains add another domain's list by
            // recursion: SupervisionParc, SupervisionPoint and SupervisionSuperviseur include
            // Supervision's, and Tadis includes Device's. A domain with no case here starts from
            // an empty list.
            List<string> lst = new List<string>();
            switch (sDomaine)
            {
                case EDomaineConfigLogs.Acces:
                    lst.Add("Acces");
                    lst.Add("AccesManagers");
                    lst.Add("AccesManagerAX500");
                    lst.Add("AccesManagerDilax");
                    lst.Add("AccesManagerQuantaflowIR");
                    lst.Add("AccesServiceWindows");
                    break;

                case EDomaineConfigLogs.Supervision:
                    lst.Add("CommunicationWCF");
                    break;

                case EDomaineConfigLogs.SupervisionParc:
                    lst.Add("Config");
                    lst.Add("Parc");
                    lst.AddRange(ConfigLogs.GetLoggersPossibles(EDomaineConfigLogs.Supervision));
                    break;

                case EDomaineConfigLogs.SupervisionPoint:
                    lst.Add("Config");
                    lst.Add("Point");
                    lst.AddRange(ConfigLogs.GetLoggersPossibles(EDomaineConfigLogs.Supervision));
                    break;

                case EDomaineConfigLogs.SupervisionSuperviseur:
                    lst.Add("Superviseur");
                    lst.AddRange(ConfigLogs.GetLoggersPossibles(EDomaineConfigLogs.Supervision));
                    break;

                // Online and Paiement fall through to the same four web sender names.
                case EDomaineConfigLogs.Online:
                case EDomaineConfigLogs.Paiement:
                    lst.Add("WebApp");
                    lst.Add("WebGeneral");
                    lst.Add("WebSession");
                    lst.Add("WebPaiement");
                    break;
                case EDomaineConfigLogs.Tadis:
                    lst.Add("Tadis");
                    lst.Add("TransfertCommande");
                    lst.Add("Vente");
                    lst.Add("State");
                    lst.Add("Billetterie");
                    // The recursive Device call already appends General and IO, and the Contains
                    // checks below keep one copy of each. Tadis therefore returns 5 + 24 + 2 = 31
                    // names.
                    lst.AddRange(ConfigLogs.GetLoggersPossibles(EDomaineConfigLogs.Device));
                    break;

                case EDomaineConfigLogs.Device:
                    lst.Add("Devices");
                    lst.Add("Driver");
                    lst.Add("Imprimantes");
                    lst.Add("Tsp700");
                    lst.Add("Ier520");
                    lst.Add("Ier540");
                    lst.Add("Ier410");
                    lst.Add("DataMax");
                    lst.Add("Odp200");
                    lst.Add("Boca");
                    lst.Add("Intermec");
                    lst.Add("BillPrinter");
                    lst.Add("Monetique");
                    lst.Add("TPE");
                    lst.Add("Wynid");
                    lst.Add("AxisC3");
                    lst.Add("KeyBoard");
                    lst.Add("Ports");
                    lst.Add("PortSerie");
                    lst.Add("PortSerieCitrix");
                    lst.Add("PortUSB");
                    lst.Add("BarCodeScanner");
                    lst.Add("SoftFontChar");
                    lst.Add("Job");
                    break;
            }
            // General and IO are added for every domain except the four supervision ones. For
            // example, Acces gives its 6 names plus these 2, for 8, while SupervisionParc gives
            // only Config, Parc and CommunicationWCF. A domain absent from the first switch gets
            // just General and IO.
            switch (sDomaine)
            {
                case EDomaineConfigLogs.Supervision:
                    break;
                case EDomaineConfigLogs.SupervisionParc:
                    break;
                default:
                    switch (sDomaine)
                    {
                        case EDomaineConfigLogs.SupervisionPoint:
                        case EDomaineConfigLogs.SupervisionSuperviseur:
                            break;
                        default:
                            // The Contains checks stop a second copy when a recursive call has
                            // already added these names.
                            if (!lst.Contains("General")) lst.Add("General"); 
                            if (!lst.Contains("IO")) lst.Add("IO"); 
                            break;
                    }
                    break;
            }
            return lst;
        }

        /// <summary>
        /// Retourne la liste des familles existantes en fonction du domaine.
        /// </summary>
        public static List<string> GetFamillesPossibles(EDomaineConfigLogs sDomaine)
        {
            // Every domain except Supervision starts with nine common families, and Supervision
            // gets only its own four. Sub-domains append Supervision's four by recursion, which
            // brings no common names because that call is for Supervision itself. For example,
            // SupervisionSuperviseur gives 9 + 1 + 4 = 14 names.
            List<string> lst = new List<string>();
            if (sDomaine != EDomaineConfigLogs.Supervision)
            {
                lst.Add("Global");
                lst.Add("Information");
                lst.Add("Debug");
                lst.Add("Exception");
                lst.Add("Mail");
                lst.Add("Mail-Error");
                lst.Add("Paiement");
                lst.Add("Config");
                lst.Add("CashChangerManager");
            }
            switch (sDomaine)
            {
                case EDomaineConfigLogs.Online:
                    // Online and Paiement both add OuvertureFermetureSite, each after the nine
                    // common families.
                    lst.Add("OuvertureFermetureSite");
                    lst.Add("MotDePasse");
                    lst.Add("ETicket");
                    lst.Add("TimeOutCommande");
                    lst.Add("WebRessources");
                    lst.Add("CacheImage");
                    break;
                case EDomaineConfigLogs.Paiement:
                    lst.Add("OuvertureFermetureSite");
                    lst.Add("BanqueEnLigneTest");
                    lst.Add("Cybermut");
                    lst.Add("Ogone");
                    lst.Add("OSB");
                    lst.Add("Paybox");
                    lst.Add("Wynid");
                    lst.Add("Sherlocks");
                    lst.Add("SpPlus");
                    lst.Add("Test");
                    break;
                case EDomaineConfigLogs.Supervision:
                    lst.Add("ProcessusCommuniquant");
                    lst.Add("ServiceListener");
                    lst.Add("ConnectionPointCommuniquant");
                    lst.Add("PointCommuniquantService");
                    break;
                case EDomaineConfigLogs.SupervisionSuperviseur:
                    lst.Add("ConnectionParcServicePublic");
                    lst.AddRange(ConfigLogs.GetFamillesPossibles(EDomaineConfigLogs.Supervision));
                    break;
                case EDomaineConfigLogs.SupervisionPoint:
                    lst.Add("ServicePointSupervise");
                    lst.Add("ProcessusPointSupervise");
                    lst.Add("ConnectionParcServicePrive");
                    lst.AddRange(ConfigLogs.GetFamillesPossibles(EDomaineConfigLogs.Supervision));
                    break;
                case EDomaineConfigLogs.SupervisionParc:
                    lst.Add("RequetesBaseNorvatro");
                    lst.Add("ConfigurationDb");
                    lst.Add("ConnectionPointSuperviseur");
                    lst.Add("ConnectionPointSupervise");
                    lst.Add("ObjetMetier");
                    lst.Add("ServicePrive");
                    lst.Add("ServicePublic");
                    lst.AddRange(ConfigLogs.GetFamillesPossibles(EDomaineConfigLogs.Supervision));
                    break;
                case EDomaineConfigLogs.Tadis:
                    lst.Add("BilletterieImpression");
                    break;
            }

            // A domain without a case in the switch, such as Acces or Device, returns only the
            // nine common families.
            return lst;
        }
    }
}
