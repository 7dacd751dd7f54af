/*
 * Reads application settings and resolves the directories used by the mail stack and the logs.
 * RepertoirePhysique picks a root folder from the RepertoirePhysique key, the web root or the
 * Windows Forms startup folder, and GetRep builds subfolders under it, creating them when missing.
 * The generic Get and GetSections walk the executable's configuration section groups recursively
 * to find a typed group or every typed section.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.IO;

namespace Norvatro.Common
{
    /// <summary>
    /// Classe de méthodes sur la configuration d'Open Edge
    /// </summary>
    public class UtilConfig
    {
        /// <summary>
        /// Liste des valeurs booléenes.
        /// </summary>
        protected static List<String> isTrueValues;


        static UtilConfig()
        {
            // Lower-case list, compared against the lower-cased input in IsTrueValue.
            isTrueValues = new List<string>(new String[4] { "1", "true", "yes", "ok" });
            _sPathPhysique = string.Empty;
        }


        /// <summary>
        /// Méthode permettant de vérifier si une chaine de caractère est un valeur positive.
        /// </summary>
        public static bool IsTrueValue(String configValue)
        {
            // Case-insensitive through ToLower: "Yes" and "OK" give true, while "2", "on", null or
            // empty give false.
            return !String.IsNullOrEmpty(configValue) && isTrueValues.Contains(configValue.ToLower());
        }

        private static string _sPathPhysique;
        /// <summary>
        /// Répertoire de la racine du projet web.
        /// </summary>
        public static string RepertoirePhysique
        {
            get
            {
                // Cached once non-empty; until then every access repeats the lookup.
                if (!string.IsNullOrEmpty(_sPathPhysique))
                {
                    return _sPathPhysique;
                }
                _sPathPhysique = ConfigurationManager.AppSettings["RepertoirePhysique"];
                // A configured folder that does not exist is dropped, so the fallback below
                // applies.
                if (!Directory.Exists(_sPathPhysique))
                    _sPathPhysique = string.Empty;

                if (string.IsNullOrEmpty(_sPathPhysique) )
                {
                    // Inside an ASP.NET request the application root from MapPath("~") is used,
                    // otherwise the Windows Forms startup folder.
                    if (HttpContext.Current != null )
                        _sPathPhysique = HttpContext.Current.Server.MapPath("~");
                    else
                    {
                        _sPathPhysique = System.Windows.Forms.Application.StartupPath;
                    }
                }

                return _sPathPhysique;
            }
        }


        /// <summary>
        /// Retourner le répertoire à utiliser pour enregistrer les mails temporaires.
        /// </summary>
        public static string RepertoireTmpMails
        {
            get
            {
                return GetRep("RepertoireTmpMails", @"\StackMails");
            }
        }

        /// <summary>
        /// Retourner le répertoire à utiliser pour enregistrer les logs
        /// </summary>
        public static string RepertoireLogs
        {
            get
            {
                return GetRep("RepertoireLog", @"\Logs");
            }
        }

        private static string GetRep(string cle, string rep)
        {
            string sVal = ConfigurationManager.AppSettings[cle];
            if (string.IsNullOrEmpty(sVal))
            {
                // The suffix starts with a backslash and is appended by concatenation, so root
                // C:\Site plus \StackMails gives C:\Site\StackMails; a configured key is used as
                // given.
                sVal = RepertoirePhysique + rep;
            }

            // Runs on every call, so each read of RepertoireTmpMails or RepertoireLogs re-reads
            // the key and recreates the folder if it was removed.
            if (Directory.Exists(sVal) == false)
            {
                Directory.CreateDirectory(sVal);
            }

            return sVal;
        }


        /// <summary>
        /// <example>
        /// Usage 
        /// CustomSectionGroup CustomSect = UtilConfig.Get<CustomSectionGroup>();
        /// </example>
        /// </summary>
        /// <returns>
        /// Les sections de CustomSectionGroup retourne null si non trouvé dans le fichier de configuration.
        /// </returns>
        public static TypeGroupSection Get<TypeGroupSection>() where TypeGroupSection : System.Configuration.ConfigurationSectionGroup
        {
            // Opens the configuration file of the running executable through OpenExeConfiguration.
            System.Configuration.Configuration curConf = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            return Get<TypeGroupSection>(curConf.SectionGroups);
        }

       
        private static TypeGroupSection Get<TypeGroupSection>(System.Configuration.ConfigurationSectionGroupCollection oCoConf) where TypeGroupSection : System.Configuration.ConfigurationSectionGroup
        {
            if (oCoConf == null)
                return null;
            foreach (string sKey in oCoConf.Keys)
            {
                System.Configuration.ConfigurationSectionGroup group = oCoConf[sKey];
                // Exact type match: a group whose type only derives from TypeGroupSection is not
                // returned, though its nested groups are still searched depth-first; the first
                // match wins.
                if (group.GetType() == typeof(TypeGroupSection))
                    return group as TypeGroupSection;
                System.Configuration.ConfigurationSectionGroup oResult = Get<TypeGroupSection>(group.SectionGroups);
                if (oResult != null)
                    return oResult as TypeGroupSection;
            }
            return null;
        }

        /// <summary>
        /// Méthode qui permet de récupérer une section de config XML.
        /// </summary>
        public static List<TypeSection> GetSections<TypeSection>() where TypeSection : System.Configuration.ConfigurationElement
        {
            System.Configuration.Configuration curConf = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            return GetSections<TypeSection>(curConf.SectionGroups);
        }


        private static List<TypeSection> GetSections<TypeSection>(System.Configuration.ConfigurationSectionGroupCollection oGroupConf) where TypeSection : System.Configuration.ConfigurationElement
        {
            List<TypeSection> oResult = new List<TypeSection>();
            // Only sections inside section groups are visited, at every depth, so top-level
            // sections outside any group are not examined; the as cast keeps sections of
            // TypeSection or a derived type, listed group by group before each group's subgroups.
            foreach (string sKey in oGroupConf.Keys)
            {
                System.Configuration.ConfigurationSectionGroup item = oGroupConf[sKey];
                foreach (string sSection in item.Sections.Keys)
                {
                    System.Configuration.ConfigurationSection section2;
                    try { section2 = item.Sections[sSection]; }
                    catch (NotImplementedException) { continue; } // sections que Mono ne sait pas lire (system.net/requestCaching)
                    TypeSection section = section2 as TypeSection;
                    if (section != null)
                        oResult.Add(section);
                }
                oResult.AddRange(GetSections<TypeSection>(item.SectionGroups));
            }
            return oResult;
        }
    }
}
