using System.IO;
using Norvatro.Common;

namespace Norvatro.Log
{
    /// <summary>
    /// Logger pour les évènements qui ont attrait aux derniers chargement de la configuration.
    /// Rapporte les anomalies qui ont entrainé un échec de chargement de la configuration.
    /// Intègre la liste de tous les équipements et les informations connues sur ces derniers.
    /// Intègre toutes les informations sur la version du programme qui a chargé cette configuration.
    /// </summary>
    public class LoggerConfig : LogsManager
    {
        public static LoggerConfig Current
        {
            get { return GetLogger<LoggerConfig>(); }
        }

        public override string Sender
        {
            get { return "Config"; }
        }

        public override string Folder
        {
            get
            {
                string path = LocalSettings.CommonConfigFileFolder;
                return Path.Combine(path, "Logs" + "\\" + "Devices");
            }
        }
    }
}
