/*
 * Lazily opens one isolated store for the configured scope and, inside it, one shared config file
 * that is wrapped in a ConfigFile. Both are cached in static fields and reused for the life of the
 * process, and Scope is read only when the store is first created.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace Norvatro.VB6.Configuration
{
    public abstract class LocalSettings
    {
        public static IsolatedStorageScope Scope
        {
            get { return LocalSettings.scope; }
            set { LocalSettings.scope = value; }
        }
        public static IsolatedStorageFile Storage
        {
            get
            {
                // The store is created once, on first access, from the scope in effect at that
                // moment. Setting Scope after that has no effect on it.
                if (LocalSettings.storage == null)
                {
                    LocalSettings.storage = IsolatedStorageFile.GetStore(
                        LocalSettings.scope, null, null);
                }
                return LocalSettings.storage;
            }
        }

        public static ConfigFile ConfigFile
        {
            get
            {
                if (configFile == null)
                {

                    // OpenOrCreate creates the file on first use. FileShare.ReadWrite lets other
                    // streams on the same file read and write while this one stays open.
                    IsolatedStorageFileStream file = new IsolatedStorageFileStream(
                        "configVB6.xml", FileMode.OpenOrCreate,
                        FileAccess.ReadWrite, FileShare.ReadWrite, Storage);
                    configFile = new ConfigFile(file);
                }
                return LocalSettings.configFile;
            }
        }

        /// <summary>
        /// The default scope gives each user, per assembly, a separate store.
        /// </summary>
        private static IsolatedStorageScope scope =
            IsolatedStorageScope.User | IsolatedStorageScope.Assembly;
        private static IsolatedStorageFile storage = null;
        private static ConfigFile configFile = null;
    }
}
