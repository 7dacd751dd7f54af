/*
 * Queries the local network and IIS. The DNS helpers resolve host names and addresses, and
 * LoadSites walks the IIS metabase under W3SVC, returning one SiteItem per child of each site's
 * root that has a physical path.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.DirectoryServices;

namespace Norvatro.Network
{
    /// <summary>
    /// Classe maintenant un site IIS
    /// </summary>
    public class SiteItem
    {
        /// <summary>
        /// Every field of SiteItem starts as an empty string rather than null.
        /// </summary>
        private string _sSite = string.Empty;

        public string Site
        {
            get { return _sSite; }
            set { _sSite = value; }
        }

        private string _sApplication = string.Empty;

        public string Application
        {
            get { return _sApplication; }
            set { _sApplication = value; }
        }

        private string _sComment = string.Empty;

        public string Comment
        {
            get { return _sComment; }
            set { _sComment = value; }
        }

        private string _sUrl = string.Empty;

        public string Url
        {
            get { return _sUrl; }
            set { _sUrl = value; }
        }

        private string _sPath = string.Empty;

        public string Path
        {
            get { return _sPath; }
            set { _sPath = value; }
        }
    }


    /// <summary>
    /// Classe conteannt des utilitaire pour récupérer des informations sur des serveurs web.
    /// </summary>
    public class UtilNetwork
    {
        /// <summary>
        /// Récuppère le noeud local du dns
        /// </summary>
        public static string GetNomDNSLocal()
        {
            IPHostEntry host;
            // Resolves the name localhost through DNS and returns the host name the resolver
            // reports for it.
            host = Dns.GetHostEntry("localhost");
            return host.HostName;
        }

        /// <summary>
        /// Récupérer la liste des IP d'un host
        /// </summary>
        public static List<string> GetIp(string sHost)
        {
            // Returns every address the resolver gives, IPv4 and IPv6 alike, in its order; an
            // unresolvable host makes Dns.GetHostAddresses throw to the caller.
            IPAddress[] addresses = Dns.GetHostAddresses(sHost);

            List<string> oResult = new List<string>();

            foreach (IPAddress add in addresses)
            {
                oResult.Add(add.ToString());
            }

            return oResult;
        }

        /// <summary>
        /// Récuperer la liste des sites IIS installé sur la machine.
        /// </summary>
        public static List<SiteItem> LoadSites()
        {
            List<SiteItem> oRetour = new List<SiteItem>();

            using (DirectoryEntry root = new DirectoryEntry("IIS://localhost/W3SVC"))
            foreach (DirectoryEntry site in root.Children)
            using (site)
            {
                root.RefreshCache();

                int nNumber = 0;
                // Only children with numeric names are treated as sites; other W3SVC children are
                // skipped.
                if (int.TryParse(site.Name, out nNumber))
                {
                    foreach (PropertyValueCollection pp in site.Properties)
                    {
                    }

                    string strFilePath = string.Empty;
                    try
                    {
                        // ServerComment holds the site description; if it is missing or any lookup
                        // below fails, the outer catch silently skips the rest of this site.
                        string sitename = site.Properties["ServerComment"].Value.ToString();
                        // Lists the children of the site's root node; an entry without a Path
                        // property is skipped by the inner catch.
                        using (DirectoryEntry oChild = new DirectoryEntry("IIS://localhost/W3SVC/" + nNumber.ToString() + "/root"))

                        foreach (DirectoryEntry v in oChild.Children)
                        using (v)
                        {
                            try
                            {
                                strFilePath = v.Properties["Path"].Value.ToString();
                            }
                            catch
                            {
                                continue;
                            }

                            SiteItem item = new SiteItem();
                            item.Site = sitename;
                            item.Application = v.Name;
                            item.Path = strFilePath;
                            // The URL always points at localhost plus the child name, without the
                            // site's own binding or port.
                            item.Url = @"//localhost/" + v.Name;

                            oRetour.Add(item);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            return oRetour;
        }
    }
}
