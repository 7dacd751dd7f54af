/*
 * Proxy preferences: whether to use a proxy, whether to use the Windows user, and the proxy
 * address, port and credentials, all plain get/set properties with no validation.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class PreferenceSite3A
    {
        /// <summary>
        /// Length constants that no setter in this class checks; values of any length are stored as
        /// given.
        /// </summary>
        public const int LoginLength = 50;
        public const int PasswordLength = 50;

        private bool m_useProxy;
        private bool m_useWindowsUser;
        private string m_proxyIP;
        /// <summary>
        /// The port defaults to 0 and has no range check, so values outside 0–65535 are accepted.
        /// </summary>
        private int m_proxyPort;
        private string m_proxyLogin;
        private string m_proxyPassword;

        public bool UseProxy
        {
            get { return m_useProxy; }
            set { m_useProxy = value; }
        }

        public bool UseWindowsUser
        {
            get { return m_useWindowsUser; }
            set { m_useWindowsUser = value; }
        }

        public string ProxyIP
        {
            get { return m_proxyIP; }
            set { m_proxyIP = value; }
        }

        public int ProxyPort
        {
            get { return m_proxyPort; }
            set { m_proxyPort = value; }
        }

        public string ProxyLogin
        {
            get { return m_proxyLogin; }
            set { m_proxyLogin = value; }
        }

        public string ProxyPassword
        {
            get { return m_proxyPassword; }
            set { m_proxyPassword = value; }
        }
    }
}
