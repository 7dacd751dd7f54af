using System;
using System.Collections.Generic;
using System.IO;
using Norvatro.IO;
using System.Web;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.DirectoryServices;
using System.Web.UI;
using System.Configuration;

namespace Norvatro.Common
{
    /// <summary>
    /// Classe mère commune à toutes les applications .net permettant la gestion des logs.
    /// Elles définissent leurs propres familles de log
    /// </summary>
    public class LogsManager
    {
        #region Constantes

        public const string KEY_CONFIG_FAMILLES_ACTIVES = "LogsFamillesActives";
        public const string KEY_CONFIG_MAPPAGE_GESTIONNAIRE_EVENT = "LogsMappageGestionnaireEvent";
        public const string KEY_CONFIG_ACTIF = "LogsActives";
        public const string KEY_CONFIG_SENDERS = "LogsSenders";
        public const string KEY_CONFIG_COLORS = "LogsColors";
        public const string KEY_CONFIG_CENTRALISATION = "LogsCentralisation";
        public const string FAMILY_INFO = "Information";
        public const string FAMILY_DEBUG = "Debug";
        public const string FAMILY_GENERAL = "Global";
        public const string FAMILY_EXCEPTION = "Exception";
        public const string FAMILY_REQUEST = "Request";
        public const string FAMILY_PAIEMENT = "Paiement";
        public const string FAMILY_MAIL = "Mail";
        public const string FAMILY_MAIL_ERROR = "Mail-Error";
        public const string FAMILY_WARNING = "Warning";
        public const string FAMILY_COMMANDE = "Commande";
        public const string FAMILY_EVENT_LOG = "EventLogEntry";
        public const string FAMILY_SESSIONS = "Sessions";
        public const string FAMILY_PAGE_SESSIONS = "PageSessions";
        public const string cLogRequestSessions = "RequestSessions";
        public const string EXTENTION_LOG = ".log";
        #endregion

        #region Constructeur

        public LogsManager()
        {
            
        }
        #endregion

        #region Fonction partagées

        
        #region Factories

        static object _oLockGetLogger=new object();
        public static Dictionary<Type,LogsManager> _mappLoggers=new Dictionary<Type,LogsManager>();
        /// <summary>
        /// Méthode statique permettant de récupérer un logger en fonction de son type
        /// </summary>
        /// <typeparam name="TypeLogger"></typeparam>
        /// <returns></returns>
        public static TypeLogger GetLogger<TypeLogger>()where TypeLogger:LogsManager,new()
        {
            Type t = typeof(TypeLogger);
            lock (_oLockGetLogger)
            {
                if (!_mappLoggers.ContainsKey(t))
                {
                    _mappLoggers[t] = new TypeLogger();
                }
                return _mappLoggers[t] as TypeLogger;
            }         
         }
        #endregion
        #region évènements

        private static DLogsManagerEvent LogsManagerEvent;
        public static event DLogsManagerEvent LogIn
        {
            add { LogsManagerEvent += value; }
            remove { LogsManagerEvent -= value; }
        }
        /// <summary>
        /// Méthode chargée de propage les évènements sur les logs
        /// </summary>
        /// <param name="oLog"></param>
        protected virtual void OnLogIn(TagLog oLog)
        {
            if (LogsManagerEvent != null)
                LogsManagerEvent(oLog);
        }
        #endregion
        #region instance courante

        // Par défault, on retourne le LogsManager courant
        public static LogsManager Current
        {
            get
            {
                return GetLogger<LogsManager>();
            }
         }
        #endregion

        #region Renvoi des logs par catégorie
        private bool _bUnFichierParFamille = true;
        /// <summary>
        /// Indique s'il faut écrire les logs chacun dans un fichier différent ou si on écrit toutes les lignes un fichier par famille
        /// </summary>
        public bool UnFichierParFamille
        {
            get { return _bUnFichierParFamille; }
            set { _bUnFichierParFamille = value; }
        }
        private static bool _bModeFamillesDecomposee = true;
        /// <summary>
        /// Détermine le comportement de détection de familles.
        /// Si vrai alors, on peut activer une famille Info.Debug et Info.Erreur sera activée par Info
        /// </summary>
        public static bool ModeFamilleDecomposee
        {
            set { _bModeFamillesDecomposee = value; }
            get { return _bModeFamillesDecomposee; }
        }


        /// <summary>
        /// Retourne les logs spour une famille donnée
        /// </summary>
        /// <param name="sFamilly"></param>
        /// <returns></returns>
        public List<TagLog> GetLogs(string sFamilly)
        {
            string sPath = Path.Combine(Folder, sFamilly + EXTENTION_LOG);
            List<string> lstFichiers = new List<string>();
            lstFichiers.Add(sPath);
            return TagLog.GetLogs(lstFichiers);
        }
        public static bool IsFamilleActive(string sFamily)
        {
            return IsFamilleActive(sFamily, LogsFamilyActifs);
        }
        public static bool IsFamilleActive(string sFamily,List<string> lstFamilles)
        {
            // famille standard
            if (lstFamilles.Contains(sFamily.ToLower()))
                return true;
            // la famille n'est pas active
            // on regarde s'il faut prendre en compte les familles décomposées
            if (ModeFamilleDecomposee)
            {
                // si une famille existe et qu'elle décompose l'autre alors la famille est bonne
                foreach (string sFamilyActive in lstFamilles)
                {
                    if (sFamily.ToLower().StartsWith(sFamilyActive.ToLower()))
                    {
                        return true;
                    }
                }
            }
            // sinon, la famille n'est pas active...
            return false;
        }
        // Collorisation des logs
        public static int GetArgbCodeFromColor(Color oColor)
        {
            return oColor.ToArgb();
        }
        /// <summary>
        /// Méthode statique indiquant la couleur associée à une famille de log
        /// </summary>
        /// <param name="sFamille"></param>
        /// <returns></returns>
        public static Color GetColorForFamily(string sFamille)
        {
            lock (_oLockReload)
            {
                CheckCacheNeedReload();
                if(string.IsNullOrEmpty(sFamille)  || _mappColors == null || !_mappColors.ContainsKey(sFamille))
                    return Color.Transparent;
                return _mappColors[sFamille];
            }
        }


        #endregion
        private TagLog CreateTag(string sMessage, string sCat)
        {
            TagLog oElement = new TagLog();
            oElement.Log = sMessage;
            oElement.FamilleLog = sCat;
            oElement.Date = DateTime.Now;
            oElement.Logger = Sender;
            oElement.Thread = Thread.CurrentThread.Name;
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
                oElement.SessionHTTP = HttpContext.Current.Session.SessionID;
            return oElement;
        }
        /// <summary>
        /// Active ou désactive l'écriture des logs
        /// </summary>
        public bool LogsActives
        {
            get
            {
                string sValue=ConfigurationManager.AppSettings[KEY_CONFIG_ACTIF];
                if (string.IsNullOrEmpty(sValue))
                    return true;
                sValue = sValue.ToLower().Trim();
                if (sValue == "0" || sValue == "false" || sValue == "no")
                    return false;
                return true;
            }
            set
            {
                try
                {
                    System.Configuration.Configuration oConfiguration = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

                    // On affecte la valeur au fichier de configuration pour l'initialisation suivante
                    oConfiguration.AppSettings.Settings[KEY_CONFIG_ACTIF].Value = value.ToString();
                    oConfiguration.Save();
                    // puis on relit la section pour que la valeur s'applique tout de suite
                    System.Configuration.ConfigurationManager.RefreshSection("appSettings");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Renvoi vrai si les logs sont bien actifs pour cet objet
        /// </summary>
        public bool LogActifs
        {
            get 
            {
                return LogsActives && SendersGranted.Contains( Sender.ToLower().Trim());  
            }
        }
        /// <summary>
        /// Renvoi le mot clef représentant le log courant.
        /// Redéfinition possible. "General" par défaut
        /// </summary>
        public virtual string Sender
        {
            get { return "General"; }
        }
        /// <summary>
        /// Retourne la liste des logs familles qui ont le droit de logguer
        /// </summary>
        public static List<string> SendersGranted
        {
            get 
            {
                lock (_oLockReload)
                {
                    CheckCacheNeedReload();
                    if (_lstSenderGranted == null)
                        return new List<string>();
                    return _lstSenderGranted;
                }
            }
        }

        /// <summary>
        /// Retourne un mappage des familles de logs qui doivent être envoyé dans le gestionnaire d'évènement windows
        /// pour la production des alertes
        /// </summary>
        public static Dictionary<string, string> GestionnaireEvenementWindowsMappage
        {
            get 
            {
                lock (_oLockReload)
                {
                    CheckCacheNeedReload();
                    return _mappGestionnaireEvent; 
                }
            }
        }
        /// <summary>
        /// Retourne la liste des logs familles qui doivent être loggés
        /// </summary>
        public static List<string> LogsFamilyActifs
        {
            get 
            {
                lock (_oLockReload)
                {
                    CheckCacheNeedReload();
                    return _lstLogsFamily;
                }
            }
        }
        public virtual string Folder
        {
            get
            {
                return UtilConfig.RepertoireLogs;
            }
        }
        #region Création de fichiers de log
        /// <summary>
        /// Renvoi la date courante formatée
        /// </summary>
        /// <returns></returns>
        public string GetDateTimeFormat()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff");
        }
        /// <summary>
        /// Renvoi l'entête générique commune aux logs
        /// </summary>
        /// <returns></returns>
        public string GetStartLog()
        {
            string sLog = GetDateTimeFormat() + " ";
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
                sLog += HttpContext.Current.Session.SessionID + " ";
            return sLog;            
        }
        #region Construction du fichier de log
        protected virtual string GetPathFile(string sCat)
        {
            string sFile = string.Empty;
            if (UnFichierParFamille)
                sFile = sCat;
            else
                sFile = GetStartLog() + sCat;
            string sPath = Folder;
            if (!Directory.Exists(sPath))
                Directory.CreateDirectory(sPath);
            // on rajoute l'extention si le fichier n'est pas en écriture exclusive
            return Path.Combine(sPath, sFile + EXTENTION_LOG);
        }
        private string GetUniquePathFile(string sCat,string sUniqueId)
        {
            return Path.Combine(UtilConfig.RepertoireLogs, string.Format("{0} - {1}.txt",sCat,sUniqueId));
        }
        #endregion
        /// <summary>
        /// Ecrit le log dans le fichier indiqué et dans les fichiers de centralisation
        /// </summary>
        /// <param name="oTagLog"></param>
        /// <param name="sPath"></param>
        private void Write(TagLog oTagLog,string sPath)
        {
            List<string> lstFullPath = new List<string>();
            lstFullPath.Add(sPath);
            lstFullPath.AddRange(GetPathsForLog(oTagLog));
            foreach (string sFullpath in lstFullPath)
            {
                Write(oTagLog.ToString(), sFullpath);
            }
        }

        readonly object _oLock = new object();
        [ThreadStatic]
        static bool _bEcritureErreur;
        private void Write(string sLog,string sPath)
        {
            lock (_oLock)
            {
                try
                {
                    using (FileStream s = File.Open(sPath, FileMode.Append, FileAccess.Write))
                    {
                        using (StreamWriter writer = new StreamWriter(s))
                        {
                            writer.WriteLine(sLog);
                            writer.Flush();
                            writer.Close();
                            s.Close();

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Une erreur rencontrée en loggant une erreur d'écriture n'est pas loggée à nouveau
                    if (_bEcritureErreur)
                        return;
                    _bEcritureErreur = true;
                    try
                    {
                        Current.Log("Erreur lors de l'écriture du log : " + sLog, ex);
                    }
                    finally
                    {
                        _bEcritureErreur = false;
                    }
                }
            }
        }

        
        #endregion
        #region Ecriture de fichiers de logs
        string GetStackTraceEntity(int nFrameBack)
        {
            // on remonte d'une trame supplémentaire (pour sauter la trame actuelle et la trame des appels de fonctions génériques)
            nFrameBack++;
            int nDummy = 0;
            return GetStackTraceEntity(nFrameBack, out nDummy);
        }
        string GetStackTraceEntity(int nFrameBack,out int nLigne)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
            System.Diagnostics.StackFrame sf = st.GetFrame(nFrameBack);
            System.Reflection.MethodBase mb = sf.GetMethod();
            nLigne = sf.GetFileLineNumber();
            return mb.ReflectedType.Name + "." + mb.Name;
        }
        
        /// <summary>
        /// Log le numéro de ligne courant sous la famille de la méthode appelante
        /// </summary>
        public void Log()
        {
            if (!LogActifs)
                return;
            int nLigne = 0;
            string sEntity = GetStackTraceEntity(2, out nLigne);
            string sMessage = "Ligne " + nLigne.ToString();
            Log(sMessage, sEntity);
        }
        /// <summary>
        /// Log le message sous la famille de la méthode appelante ou sous la famille de log Global
        /// </summary>
        /// <param name="sMessage"></param>
        public void Log(string sMessage, bool bStackUse)
        {
            if (!LogActifs)
                return;
            if(bStackUse)
            {
                string sEntity = GetStackTraceEntity(2);
                Log(sMessage,sEntity);
            }
            else
                Log(sMessage);
        }
        /// <summary>
        /// Log le message sous la famille de log Global
        /// </summary>
        /// <param name="sMessage"></param>
        public void Log(string sMessage)
        {
            Log(sMessage, FAMILY_GENERAL);
        }
        /// <summary>
        /// Log le message sous la famille de log Info
        /// </summary>
        /// <param name="sMessage"></param>
        public void LogInfo(string sMessage)
        {
            Log(sMessage, FAMILY_INFO);
        }
        /// <summary>
        /// Log le message sous la famille de log Debug
        /// </summary>
        /// <param name="sMessage"></param>
        public void LogDebug(string sMessage)
        {
            Log(sMessage, FAMILY_DEBUG);
        }
        /// <summary>
        /// Ecrit le message aved la famille spécifiée
        /// </summary>
        /// <param name="sMessage"></param>
        /// <param name="sLogFamily"></param>
        public void Log(string sMessage,string sLogFamily)
        {
            TagLog oTagLog = null;
            if (LogsManagerEvent != null)
            {
                oTagLog = CreateTag(sMessage, sLogFamily);
                OnLogIn(oTagLog);
            }
            if (!LogActifs)
                return;
            if (IsFamilleActive(sLogFamily))
            {
                if(oTagLog == null)
                    oTagLog = CreateTag(sMessage, sLogFamily);
                Write(oTagLog, GetPathFile(sLogFamily));
                
            }
            // le logging actuel intègre aussi le gestionnaire d'évènements ...
            if (GestionnaireEvenementWindowsMappage.ContainsKey(sLogFamily.ToLower()))
            {
                try
                {
                    using (System.Diagnostics.EventLog el = new System.Diagnostics.EventLog(_mappGestionnaireEvent[sLogFamily.ToLower()], ".", UtilConfig.RepertoirePhysique))
                    {
                        if(sLogFamily == FAMILY_EXCEPTION)
                            el.WriteEntry(sMessage);
                        else if (sLogFamily == FAMILY_WARNING)
                            el.WriteEntry(sMessage);
                        else
                            el.WriteEntry(sMessage);
                    }
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                }
            }
        }

        public string ParseException(Exception e)
        {
            return ParseException(null, e);
        }
        public string ParseException(string sDetail, Exception e)
        {
            if (e == null)
            {
                if (string.IsNullOrEmpty(sDetail))
                    return string.Empty;
                else
                    return sDetail;
            }
            string sLog = (string.IsNullOrEmpty( sDetail) ? "" : " - Détail:" + Environment.NewLine + sDetail + Environment.NewLine);
            sLog += " - Exception: " +Environment.NewLine + e.Message + Environment.NewLine + " - StackTracte:" 
                + Environment.NewLine + e.StackTrace;
            return sLog;
        }
        /// <summary>
        /// Ecrit dans le log l'exception formatée spécifiée
        /// </summary>
        /// <param name="e"></param>
        public void Log(Exception e)
        {
            Log(e, false);
         }
        /// <summary>
        /// Ecrit dans le log le détail et l'exception formatée spécifiée
        /// </summary>
        /// <param name="e"></param>
        public void Log(string sDetail,Exception e)
        {
            Log(sDetail, e, false);
        }
        public void Log(Exception e,string sFamily)
        {
            Log(null, e, sFamily);
        }
        public void Log(Exception e,bool bUseStack)
        {
            Log(null, e, bUseStack);
        }
        public void Log(string sDetail, Exception e, string sFamily)
        {
            Log(ParseException(sDetail, e), sFamily);
         }
        public void Log(string sDetail, Exception e, bool bUseStack)
        {
            if (!bUseStack)
            {
                Log(ParseException(sDetail, e), FAMILY_EXCEPTION);
            }
            else
            {
                Log(ParseException(sDetail, e),true);
            }
         }
        public void Log(System.Web.UI.Page oPage)
        {
        }

        /// <summary>
        /// Ecrit dans le log de request les informations contenues dans la string passée en paramètre
        /// </summary>
        /// <param name="oRequest"></param>
        public void Log(HttpRequest oRequest)
        {
            Log(oRequest, false);
        }
        /// <summary>
        /// Ecrit dans le log de request les informations contenues dans la string passée en paramètre
        /// </summary>
        /// <param name="oRequest"></param>
        public void Log(HttpRequest oRequest, bool bUseStack)
        {
            if (!LogActifs)
                return;
            if (bUseStack)
            {
                Log(oRequest, GetStackTraceEntity(2));
            }
            else
            {
                Log(oRequest, FAMILY_REQUEST);
            }
        }
        public void Log(HttpRequest oRequest, string sLogFamily)
        {
            if (!LogActifs)
                return;
            if (!IsFamilleActive(sLogFamily))
                return;
            try
            {
                oRequest.SaveAs(GetPathFile(sLogFamily), true);
            }
            catch
            {
                ;
            }
        }
        #endregion
        #region Gestion de la configuration
        private static Dictionary<string, Color> _mappColors;
        private static DateTime _dtLastLoadConf = DateTime.MinValue;
        private static int _nbMinuteCacheConfig = 5;
        private static List<string> _lstSenderGranted = null;
        private static Dictionary<string, string> _mappGestionnaireEvent = null;
        private static List<string> _lstLogsFamily = null;
        private static object _oLockRaz = new object();
        private static bool _bLockRaz = false;
        private static object _oLockReload = new object();
        /// <summary>
        /// Charge dynamiquement les paramètres des logs saisis dans la configuration de l'application
        /// </summary>
        public static void RazCache()
        {
            if (_bLockRaz)
                return;
            // Les listes sont lues sous le même verrou : aucune n'est vue nulle ou à moitié rechargée
            lock (_oLockReload)
            {
                lock (_oLockRaz)
                {
                    _bLockRaz = true;
                    _lstCentralisation = null;
                    _mappColors = null;
                    _mappGestionnaireEvent = null;
                    _lstLogsFamily = null;
                    _lstCentralisation=null;
                    _bLockRaz = false;
                }
                ReloadConfig();
            }
        }
        private static void CheckCacheNeedReload()
        {
            if (DateTime.Now.AddMinutes(_nbMinuteCacheConfig * -1) > _dtLastLoadConf)
                RazCache();
        }
        private static void ReloadConfig()
        {

            lock (_oLockReload)
            {
                ReloadConfigColors();
                ReloadConfigFamilles();
                ReloadConfigMappageGestionnaireEvent();
                ReloadConfigSendersGranted();
                ReloadConfigCentralisation();
                _dtLastLoadConf = DateTime.Now;
            }
        }

        /// <summary>
        /// Méthode permettant de charger la config des logguers authorisés
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static List<string> LoadConfigSendersGranted(string sValue)
        {
            List<string> lst = new List<string>();
            if (string.IsNullOrEmpty(sValue))
                return lst;
            foreach (string sKey in sValue.Split(';'))
            {
                lst.Add(sKey.ToLower().Trim());
            }
            return lst;
        }
        /// <summary>
        /// Méthode permettant de sérialiser la config d'accès aux logguers
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static string SerializeConfigSendersGranted(List<string> lst)
        {
            if (lst == null)
                lst = new List<string>();
            return string.Join(";", lst.ToArray());
        }
        /// <summary>
        /// Méthode permettant de recharger les logguers
        /// </summary>
        private static void ReloadConfigSendersGranted()
        {
            _lstSenderGranted=LoadConfigSendersGranted(ConfigurationManager.AppSettings[KEY_CONFIG_SENDERS]);
        }

        /// <summary>
        /// Méthode permettant de récupérer la valeur de la configuration
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static Dictionary<string,Color> LoadConfigColorKey(string sValue)
        {
            Dictionary<string, Color> mappReturn = new Dictionary<string, Color>();
            if (string.IsNullOrEmpty(sValue))
                return mappReturn;
            string[] sTabs = sValue.Split('|');
            string[] sTab2;
            foreach (string sPart in sTabs)
            {
                sTab2 = sPart.Split(';');
                try
                {
                    mappReturn[sTab2[0]] = GetColor(sTab2[1]);
                }
                catch { }
            }
            return mappReturn;
        }

        public static bool IsFamilleDecomposee(string sFamily)
        {
            foreach (string sFamilyActive in LogsFamilyActifs)
            {
                if (sFamily.ToLower().StartsWith(sFamilyActive.ToLower()) && sFamilyActive.Length != sFamily.Length)
                {
                    return true;
                }
            }
            return false;
        }
        public static string GetCustomNameOfFamilleDecomposee(string sFamily)
        {
            foreach (string sFamilyActive in LogsFamilyActifs)
            {
                if (sFamily.ToLower().StartsWith(sFamilyActive.ToLower()) && sFamilyActive.Length != sFamily.Length)
                {
                    return sFamily.Substring(sFamilyActive.Length);
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Sérialise le mappage des couleurs
        /// </summary>
        /// <returns></returns>
        public static string SerializeConfigColors(Dictionary<string, Color> lst)
        {
            if (lst == null)
                lst = new Dictionary<string, Color>();
            List<string> lstValeurs = new List<string>();
            foreach (string sFamily in lst.Keys)
            {
                Color c = lst[sFamily];
                if (!string.IsNullOrEmpty(c.Name))
                    lstValeurs.Add(sFamily + ";" + lst[sFamily].Name);
                else
                    lstValeurs.Add(sFamily + ";" + lst[sFamily].ToArgb().ToString());
            }
            return string.Join("|", lstValeurs.ToArray());
        }
        /// <summary>
        /// Renvoi la couleur associée à une chaîne de caractère
        /// </summary>
        /// <param name="sChaine"></param>
        /// <returns></returns>
        public static Color GetColor(string sChaine)
        {
            try
            {
                Color oC = Color.FromName(sChaine);
                // vérification de l'authenticité
                // c'est la seule triche
                if (oC.A == 0 && oC.B == 0 && oC.R == 0 && oC.G == 0 && sChaine.ToLower() != "black")
                {
                    return Color.FromArgb(int.Parse(sChaine, System.Globalization.NumberStyles.HexNumber));
                }
                else
                    return oC;
            }
            catch
            {
                try
                {
                    return Color.FromArgb(int.Parse(sChaine));
                }
                catch { }
            }
            return Color.Transparent;
        }
        /// <summary>
        /// Récupère la valeur des couleurs
        /// </summary>
        /// <returns></returns>
        private static void ReloadConfigColors()
        {
            _mappColors =LoadConfigColorKey( ConfigurationManager.AppSettings[KEY_CONFIG_COLORS]);
        }
        #region Gestion des familles

        /// <summary>
        /// Méthode permettant de charger la valeur dans la configuration de l'appli
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static List<string> LoadConfigFamilles(string sValue)
        {
            List<string> lst = new List<string>();
            if (string.IsNullOrEmpty(sValue))
                return lst;

            foreach (string sFamily in sValue.Split(';'))
            {
                lst.Add(sFamily.ToLower().Replace("\r\n", "").Trim());
            }
            return lst;
        }
        /// <summary>
        /// Méthode permettant de récupérer les familles en fonctionde la configuration
        /// </summary>
        /// <returns></returns>
        public static string SerializeConfigFamilles(List<string> lst)
        {
            if (lst == null)
                lst = new List<string>();
            return string.Join(";", lst.ToArray());
        }
        /// <summary>
        /// Méthode de rechargement des familles
        /// </summary>
        /// <returns></returns>
        private static void ReloadConfigFamilles()
        {
            _lstLogsFamily=LoadConfigFamilles( ConfigurationManager.AppSettings[KEY_CONFIG_FAMILLES_ACTIVES]);
        }
        #endregion
        #region Gestion du mappage de l'envoi des familles sous forme d'évenements windows
        /// <summary>
        /// Méthode permettant de charger la valeur dans la configuration de l'appli
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static Dictionary<string, string> LoadConfigMappageGestionnaireEvent(string sValue)
        {
            Dictionary<string, string> mappreturn = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(sValue))
                return mappreturn;
            string[] sTab1 = sValue.Split('|');
            string[] sTab2;
            foreach (string sPart in sTab1)
            {
                sTab2 = sPart.Split(';');
                if (sTab2.Length == 2)
                    mappreturn.Add(sTab2[0].ToLower().Replace("\r\n", "").Trim(), sTab2[1].Replace("\r\n", "").Trim());
            }
            return mappreturn;
        }
        /// <summary>
        /// Méthode permettant de récupérer les familles en fonctionde la configuration
        /// </summary>
        /// <returns></returns>
        public static string SerializeConfigMappageGestionnaireEvent(Dictionary<string,string> lst)
        {
            if (lst == null)
                lst = new Dictionary<string, string>();
            List<string> lstValeurs = new List<string>();
            foreach (string sFamilyKey in lst.Keys)
            {
                lstValeurs.Add(sFamilyKey + ";" + lst[sFamilyKey]);
            }
            return string.Join("|", lstValeurs.ToArray());
        }
        /// <summary>
        /// Méthode de rechargement des familles
        /// </summary>
        /// <returns></returns>
        private static void ReloadConfigMappageGestionnaireEvent()
        {
            _mappGestionnaireEvent = LoadConfigMappageGestionnaireEvent(ConfigurationManager.AppSettings[KEY_CONFIG_MAPPAGE_GESTIONNAIRE_EVENT]);
        }
        #endregion

        #endregion
        #endregion
        #region Gestion de la centralisation des fichiers de logs
        private static bool _bCentralisationRespectDecomposition = true;
        public static List<MappageCentralisationElement> _lstCentralisation = new List<MappageCentralisationElement>();
        /// <summary>
        /// Méthode chargée de retourner la liste des fichiers physiques où doivent être centralisés logs
        /// </summary>
        /// <param name="oTagLog"></param>
        /// <returns></returns>
        public static List<string> GetPathsForLog(TagLog oTagLog)
        {
            List<string> lstReturn = new List<string>();
            if (oTagLog != null)
            {
                string sPath;
                foreach (MappageCentralisationElement oElement in Centralisation)
                {
                    if (oElement.IsMapped(oTagLog.Logger, oTagLog.FamilleLog))
                    {
                        sPath = oElement.GetFullPath();
                        if (!string.IsNullOrEmpty(sPath))
                        {
                            if(CentralisationRespectDecomposition &&  IsFamilleDecomposee(oTagLog.FamilleLog))
                                sPath=sPath.Replace(EXTENTION_LOG,GetCustomNameOfFamilleDecomposee(oTagLog.FamilleLog) + EXTENTION_LOG);
                            lstReturn.Add(sPath);
                        }
                    }
                }
            }
            return lstReturn;
        }
        /// <summary>
        /// Indique si la centralisation gère le mode des familles décomposées
        /// </summary>
        public static bool CentralisationRespectDecomposition
        {
            get { return _bCentralisationRespectDecomposition; }
        }
        /// <summary>
        /// Retourne la liste des centralisations telle que indiquée dans le fichier de configuration
        /// </summary>
        public static List<MappageCentralisationElement> Centralisation
        {
            get 
            {
                lock (_oLockReload)
                {
                    CheckCacheNeedReload();
                    return _lstCentralisation; 
                }
            }
        }
        public class MappageCentralisationElement
        {
            public const string MAPPAGE_SEPARATOR = "#";
            public const string FAMILY_SEPARATOR = ";";
            public const string SENDER_FAMILY_SEPARATOR ="|";
            public const string SENDER_BLOC_SEPARATOR = "¤";
            public string GetFullPath()
            {
                if(Path.Contains(":"))
                    return Path;
                return System.IO.Path.Combine(UtilConfig.RepertoireLogs, Path);    
            }
            public bool IsMapped(string sSender, string sFamille)
            {
                return (_mappSendersAndFamilles.ContainsKey(sSender.ToLower()) && IsFamilleActive(sFamille, _mappSendersAndFamilles[sSender.ToLower()]));
            }
            private Dictionary<string, List<string>> _mappSendersAndFamilles = new Dictionary<string, List<string>>();
            public void AddMappage(string sSender, List<string> lstFamilles)
            {
                foreach (string sFamille in lstFamilles)
                {
                    AddMappage(sSender, sFamille);
                }
            }
            public void AddMappage(string sSender, string sFamille)
            {
                sFamille=sFamille.Replace(Environment.NewLine, "").Trim().ToLower();
                sSender=sSender.Replace(Environment.NewLine,"").Trim().ToLower();
                if(string.IsNullOrEmpty(sFamille)  || string.IsNullOrEmpty(sSender))
                    return;
                if(!_mappSendersAndFamilles.ContainsKey(sSender))
                    _mappSendersAndFamilles[sSender]=new List<string>();
                if(!_mappSendersAndFamilles[sSender].Contains(sFamille))
                    _mappSendersAndFamilles[sSender].Add(sFamille);
            }
            public Dictionary<string, List<string>> SendersAndFamilles
            {
                get { return new Dictionary<string, List<string>>(_mappSendersAndFamilles); }
            }
            private string _sPath = "centralisation.log";
            public string Path
            {
                get { return _sPath; }
                set { _sPath = value; }
            }
        }
        /// <summary>
        /// Méthode permettant de loader les mappages de centralisation
        /// </summary>
        /// <returns></returns>
        public static void LoadConfigMappageCentralisation()
        {
            _lstCentralisation = new List<MappageCentralisationElement>();
            try
            {
                string sValue = ConfigurationManager.AppSettings[KEY_CONFIG_CENTRALISATION];
                if (string.IsNullOrEmpty(sValue))
                    return;
                List<string> lstMappages = new List<string>(sValue.Split(new string[] { MappageCentralisationElement.MAPPAGE_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
                MappageCentralisationElement oCurrentElement;
                foreach (string sMappage in lstMappages)
                {
                    string sMappageTemp = sMappage.Replace(System.Environment.NewLine, "").Trim();
                    if (!string.IsNullOrEmpty(sMappageTemp))
                    {
                        oCurrentElement = new MappageCentralisationElement();
                        List<string> lstMappageDetail = new List<string>(sMappageTemp.Split(new string[] { MappageCentralisationElement.SENDER_BLOC_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)); ;
                        oCurrentElement.Path = lstMappageDetail[0].Replace(System.Environment.NewLine, "").Trim();
                        lstMappageDetail.RemoveAt(0);
                        foreach (string sMappageDetail in lstMappageDetail)
                        {
                            string sMappageDetailTemp = sMappageDetail.Replace(System.Environment.NewLine, "").Trim();
                            if (!string.IsNullOrEmpty(sMappageDetailTemp))
                            {
                                List<string> lstMappageDetails = new List<string>(sMappageDetailTemp.Split(new string[] { MappageCentralisationElement.SENDER_FAMILY_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)); ;
                                string sSender = lstMappageDetails[0].Replace(System.Environment.NewLine, "").Trim();
                                string sFamilleTemp = lstMappageDetails[1].Replace(System.Environment.NewLine, "").Trim();
                                List<string> lstFamilles = new List<string>(sFamilleTemp.Split(new string[] { MappageCentralisationElement.FAMILY_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
                                oCurrentElement.AddMappage(sSender, lstFamilles);
                            }
                        }
                        _lstCentralisation.Add(oCurrentElement);
                    }
                }
            }
            catch
            {
                _lstCentralisation = new List<MappageCentralisationElement>();
            }
         }
        /// <summary>
        /// Méthode permettant de sérialiser le paramétrage de centralisation
        /// </summary>
        /// <param name="lstMappages"></param>
        /// <returns></returns>
        public static string SerializeConfigMappageCentralisation(List<MappageCentralisationElement> lstMappages)
        {
            string sReturn = string.Empty;
            
            return sReturn;
        }
        /// <summary>
        /// Méthode permettant de recharger la configuration de centralisation
        /// </summary>
        private static void ReloadConfigCentralisation()
        {
            LoadConfigMappageCentralisation();
        }

        #endregion
        #region Moteur de récupération des logs
        /// <summary>
        /// Méthode de récupération des logs depuis un domaine donné
        /// </summary>
        /// <param name="eDomaine"></param>
        /// <returns></returns>
        public static string GetPathAppliFromDomaine(EDomaineConfigLogs eDomaine)
        {
            string sPath;
            string[] sTemp;
            // Normalisation des chemins applicatifs
            try
            {
                switch (eDomaine)
                {
                    case EDomaineConfigLogs.Online:
                        break;
                    case EDomaineConfigLogs.Solution:
                        sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norvatro Billetterie");
                        sTemp = Directory.GetFiles(sPath, "Norvatro.Solution.Launcher.Solution.exe", SearchOption.AllDirectories);
                        if (sTemp.Length > 0)
                            return sTemp[0];
                        else
                            return string.Empty;
                    case EDomaineConfigLogs.Tadis:
                        sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norvatro Billetterie");
                        sTemp = Directory.GetFiles(sPath, "Norvatro.Solution.Tadis.exe", SearchOption.AllDirectories);
                        if (sTemp.Length > 0)
                            return sTemp[0];
                        else
                            return string.Empty;
                    case EDomaineConfigLogs.Supervision:
                    case EDomaineConfigLogs.SupervisionSuperviseur:
                        sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norvatro Billetterie");
                        sTemp = Directory.GetFiles(sPath, "Superviseur.exe", SearchOption.AllDirectories);
                        if (sTemp.Length > 0)
                            return sTemp[0];
                        else
                            return string.Empty;
                    case EDomaineConfigLogs.SupervisionParc:
                        sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norvatro Billetterie");
                        sTemp = Directory.GetFiles(sPath, "Supervision.ParcServiceWindows.exe", SearchOption.AllDirectories);
                        if (sTemp.Length > 0)
                            return sTemp[0];
                        else
                            return string.Empty;
                    case EDomaineConfigLogs.SupervisionPoint:
                        sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Norvatro Billetterie");
                        sTemp = Directory.GetFiles(sPath, "Supervision.PointServiceWindows.exe", SearchOption.AllDirectories);
                        if (sTemp.Length > 0)
                            return sTemp[0];
                        else
                            return string.Empty;
                    case EDomaineConfigLogs.Device:
                        break;
                }
            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;

        }
        /// <summary>
        /// Méthode permettant de cacluler le chemin des logs associés à un domaine
        /// </summary>
        /// <param name="eDomaine"></param>
        /// <returns></returns>
        public static string GetLogsPathFromDomaine(EDomaineConfigLogs eDomaine)
        {
            if (eDomaine == EDomaineConfigLogs.Device)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) , @"Norvatro Solution\Logs\Devices");
            }
            string sFile = GetPathAppliFromDomaine(eDomaine);
            // Vérification du fichier existenat
            if (!File.Exists(sFile))
                return string.Empty;
            sFile = new FileInfo(sFile).DirectoryName;
            return Path.Combine(sFile, "Logs");
        }
        /// <summary>
        /// Méthode permettant de récupérer les logs de config associé à un fichier de config
        /// </summary>
        /// <param name="sExePath"></param>
        /// <returns></returns>
        public static string GetLogsPathFromConfigFileAppli(string sExePath)
        {
            // Vérification du fichier existenat
            if (File.Exists(sExePath))
                return Path.Combine(new FileInfo(sExePath).DirectoryName, "Logs");            
                return string.Empty;
        }
        /// <summary>
        /// Retourne la liste des logs depuis un domaine donné
        /// </summary>
        /// <param name="eDomaine"></param>
        /// <returns></returns>
        public static List<TagLog> GetLogsFromDomaine(EDomaineConfigLogs eDomaine)
        {
            return TagLog.GetLogs(GetLogsPathFromDomaine(eDomaine));
        }
        #endregion

        #region Nouvelles classes de fichiers de logs structurés

        /// <summary>
        /// Classe de manipulation logale d'un log des fonctions
        /// </summary>
        public class TagLog
        {
            #region déclaration des balises de logs

            public const string CSV_SEPARATOR=";";
            /// <summary>
            /// Début de log
            /// </summary>
            public const string START_LOG_INDICATOR = "[¤ LOG ¤]";
            /// <summary>
            /// Famille de log
            /// </summary>
            public const string FAMILLE_LOG_INDICATOR = "[¤ FAMILLE ¤]";
            /// <summary>
            /// Date du log
            /// </summary>
            public const string DATE_LOG_INDICATOR = "[¤ DATE ¤]";
            /// <summary>
            /// Message du log
            /// </summary>
            public const string MESSAGE_LOG_INDICATOR = "[¤ MESSAGE ¤]";
            /// <summary>
            /// Session HTTP
            /// </summary>
            public const string SESSIONHTTP_LOG_INDICATOR = "[¤ SESSIONHTTP ¤]";
            /// <summary>
            /// Stack trace du log
            /// </summary>
            public const string STACKTRACE_LOG_INDICATOR = "[¤ STACKTRACE ¤]";
            /// <summary>
            /// Thread du log
            /// </summary>
            public const string THREAD_LOG_INDICATOR = "[¤ THREAD ¤]";
            /// <summary>
            /// LOGGER
            /// </summary>
            public const string LOGGER_LOG_INDICATOR = "[¤ LOGGER ¤]";
            #endregion
            /// <summary>
            /// Renvoi une représentation en ligne de ce log (stack trace s'il s'agit d'un log d'objet)
            /// </summary>
            /// <returns></returns>
            public string GetCsvRepresentationLine()
            {
                List<string> lstVals = new List<string>();
                lstVals.Add(this.Date.ToString("dd/MM/yyyy HH:mm:ss.fff"));
                lstVals.Add(this.Logger);
                lstVals.Add(this.FamilleLog);
                lstVals.Add(this.StackTrace.Replace(CSV_SEPARATOR, ".,").Replace(Environment.NewLine, " "));
                lstVals.Add(this.Thread);
                lstVals.Add(this.Log.Replace(CSV_SEPARATOR, ".,").Replace(Environment.NewLine, " "));
                return string.Join(CSV_SEPARATOR, lstVals.ToArray());
            }
            #region Détermine si deux objets de log sont identiques
            public override bool Equals(object obj)
            {
                TagLog oLog = obj as TagLog;
                if (oLog == null)
                    return false;
                return  (
                        (oLog.Logger == this.Logger)
                        &&
                        (oLog.Date == this.Date)
                        &&
                        (oLog.FamilleLog == this.FamilleLog)
                        &&
                        (oLog.Log == this.Log)
                    );
            }

            #endregion
            #region Encapsulage et sauvegarde/restauration des logs
            public static string GetVal(string sBlocLog,string sCle)
            {
                if (sBlocLog.Contains(sCle))
                {
                    int n1 = sBlocLog.IndexOf(sCle) + sCle.Length;
                    int n2 = sBlocLog.LastIndexOf(sCle) - n1;
                    return sBlocLog.Substring(n1, n2);
                }
                return string.Empty;
            }
            /// <summary>
            /// Retourne un tag log en fonction de sa chaîne de caractère
            /// </summary>
            /// <param name="sBlocLog"></param>
            /// <returns></returns>
            public static TagLog Get(string sBlocLog)
            {
                TagLog oReturnLog = new TagLog();
                string sDate;
                sDate=GetVal(sBlocLog,DATE_LOG_INDICATOR);
                if (!string.IsNullOrEmpty(sDate))
                    oReturnLog.Date = DateTime.ParseExact(sDate, "dd/MM/yyyy HH:mm:ss.fff", null);
                oReturnLog.FamilleLog = GetVal(sBlocLog, FAMILLE_LOG_INDICATOR);
                oReturnLog.Log = GetVal(sBlocLog, MESSAGE_LOG_INDICATOR);
                oReturnLog.SessionHTTP = GetVal(sBlocLog, SESSIONHTTP_LOG_INDICATOR);
                oReturnLog.StackTrace = GetVal(sBlocLog, STACKTRACE_LOG_INDICATOR);
                oReturnLog.Thread= GetVal(sBlocLog, THREAD_LOG_INDICATOR);
                oReturnLog.Logger = GetVal(sBlocLog, LOGGER_LOG_INDICATOR);
                return oReturnLog;
            }
            /// <summary>
            /// Renvoi une chaine de caractère correspondant au log normalisé
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                string sResult=START_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.FamilleLog))
                    sResult += FAMILLE_LOG_INDICATOR + this.FamilleLog + FAMILLE_LOG_INDICATOR;
                sResult += DATE_LOG_INDICATOR + this.Date.ToString("dd/MM/yyyy HH:mm:ss.fff") + DATE_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.Log))
                    sResult += MESSAGE_LOG_INDICATOR + this.Log + MESSAGE_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.SessionHTTP))
                    sResult += SESSIONHTTP_LOG_INDICATOR + this.SessionHTTP + SESSIONHTTP_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.StackTrace))
                    sResult += STACKTRACE_LOG_INDICATOR + this.StackTrace + STACKTRACE_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.Thread))
                    sResult += THREAD_LOG_INDICATOR + this.Thread+ THREAD_LOG_INDICATOR;
                if (!string.IsNullOrEmpty(this.Logger))
                    sResult += LOGGER_LOG_INDICATOR + this.Logger + LOGGER_LOG_INDICATOR;
                return sResult;
            }
            #endregion

            #region propriétés
            private DateTime _dt;
            public DateTime Date
            {
                get { return _dt; }
                set { _dt = value; }
            }
            private string _sLogger = string.Empty;
            public string Logger
            {
                get { return _sLogger; }
                set { _sLogger = value; }
            }
            private string _sThread = string.Empty;
            public string Thread
            {
                get { return _sThread; }
                set { _sThread = value; }
            }
            private string _sFamilleLog = string.Empty;
            public string FamilleLog
            {
                get { return _sFamilleLog; }
                set { _sFamilleLog = value; }
            }


            private string _sLog = string.Empty;
            public string Log
            {
                get { return _sLog; }
                set { _sLog = value; }
            }

            private string _sSessionHTTP = string.Empty;
            public string SessionHTTP
            {
                get { return _sSessionHTTP; }
                set { _sSessionHTTP = value; }
            }
            private string _sStackTrace = string.Empty;
            public string StackTrace
            {
                get { return _sStackTrace; }
                set { _sStackTrace = value; }
            }
            #endregion
            #region Récupération automatique de fichiers de log

            /// <summary>
            /// Retourne la liste de tous les logs d'un dossier et de ses sous-dossiers
            /// </summary>
            /// <returns></returns>
            public static List<TagLog> GetLogs(string sPathDirectory)
            {
                return GetLogs(sPathDirectory, true);
            }
            public static List<TagLog> GetLogs(string sPathDirectory, bool bRecursive)
            {
                List<TagLog> lstReturn = new List<TagLog>();
                // s'assure que le chemin existe
                if (!Directory.Exists(sPathDirectory))
                    return lstReturn;
                // On regarde tous les sous dossiers
                List<string> lstFichiers = new List<string>();
                // Récupération des fichiers où il faut lire les logs
                foreach (string sFichierLog in Directory.GetFiles(sPathDirectory))
                {
                    if (sFichierLog.EndsWith(LogsManager.EXTENTION_LOG))
                        lstFichiers.Add(sFichierLog);
                }
                lstReturn.AddRange(GetLogs(lstFichiers));
                // recursivité
                if (bRecursive)
                {
                    foreach (string sFolder in Directory.GetDirectories(sPathDirectory))
                        lstReturn.AddRange(GetLogs(sFolder, true));
                }
                return lstReturn;
            }
            /// <summary>
            /// Retourne la liste de tous les logs des fichiers indiqués
            /// </summary>
            /// <returns></returns>
            public static List<TagLog> GetLogs(List<string> lstFiles)
            {
                List<TagLog> lstReturn = new List<TagLog>();
                if (lstFiles == null)
                    return lstReturn;
                string sLogs;
                foreach (string sPath in lstFiles)
                {
                    if (File.Exists(sPath))
                    {
                        sLogs = Norvatro.IO.UtilIO.GetContentFile(sPath);
                        foreach (string sLog in sLogs.Split(new string[] { TagLog.START_LOG_INDICATOR }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            lstReturn.Add(Get(sLog));
                        }
                        
                    }
                }
                return lstReturn;
            }
            #endregion
        }
        #endregion

    }
}
