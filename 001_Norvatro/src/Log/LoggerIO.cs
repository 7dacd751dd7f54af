using System.IO;
using Norvatro.Common;

namespace Norvatro.Log
{
    /// <summary>
    /// Logger pour les évènements IO (entrées sorties) du programme.
    /// Historise tous les mouvements d'entrées sorties de les delta de scan.
    /// </summary>
    public class LoggerIO : LogsManager
    {
        public static LoggerIO Current
        {
            get { return GetLogger<LoggerIO>(); }
        }

        public override string Sender
        {
            get { return "IO"; }
        }

        public override string Folder
        {
            get
            {
                return Path.Combine(base.Folder, "IO");
            }
        }
    }
}
