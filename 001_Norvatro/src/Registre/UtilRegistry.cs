using System;
using Microsoft.Win32;
using System.ServiceProcess;

namespace Norvatro.Registre
{
    /// <summary>
    /// Classe de méthodes concernant la base de registre.
    /// </summary>
    public static class UtilRegistry
    {
        /// <summary>
        /// permet de lancer l'application automatiquement avec windows
        /// faite pour un service XLaby
        /// </summary>
        public static bool LancerAutomatiquementApplicationAvecWindows(string sLibelle, string sPath)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                using (RegistryKey rkRun = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    rkRun.SetValue(sLibelle, sPath);
                    rkRun.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;

        }


        /// <summary>
        /// permet de ne plus lancer l'application automatiquement avec windows
        /// </summary>
        public static bool NePasLancerAutomatiquementApplicationAvecWindows(string sLibelle)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                using (RegistryKey rkRun = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    rkRun.DeleteValue(sLibelle, true);
                    rkRun.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Méthode qui parametre le service pour interagire avec le bureau de l'utilisateur.
        /// </summary>
        public static bool AutoriserLeServiceAInteragireAvecLeBureau(string sNomService)
        {
            ServiceController ctrl = new ServiceController(sNomService);
            return AutoriserLeServiceAInteragireAvecLeBureau(ctrl);
        }


        /// <summary>
        /// Méthode qui parametre le service pour interagire avec le bureau de l'utilisateur.
        /// </summary>
        public static bool AutoriserLeServiceAInteragireAvecLeBureau(ServiceController oSrv)
        {
            if (oSrv == null) return false;

            try
            {
                RegistryKey rk = Registry.LocalMachine;
                using (RegistryKey rkRun = rk.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + oSrv.ServiceName))
                {
                    if (rkRun == null) return false;

                    rkRun.SetValue("Type", Convert.ToInt32(rkRun.GetValue("Type", 0)) | 0x100);
                    rkRun.Close();

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
