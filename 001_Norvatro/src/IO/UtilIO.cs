/*
 * Static file helpers: a recursive folder copy that logs failures through LoggerIO and reports
 * success as a bool, line and whole-file readers that return string.Empty on error, and writers
 * that append to or overwrite a text file. The methods share no state, so they can be called in
 * any order.
 */
using System;
using System.IO;
using Norvatro.Log;

namespace Norvatro.IO
{
    /// <summary>
    /// Aides pour les accés disques
    /// </summary>
    public static class UtilIO
    {
        /// <summary>
        /// Effectue la copie d'un dossier donné
        /// </summary>
        public static bool CopierDossier(string sPathOrigine, string sPathCible)
        {
            // Copies the files of sPathOrigine into sPathCible, creating the target folder if
            // needed, then recurses into each subfolder. It returns false when the source is
            // missing or any step fails. A failure while copying files returns at once and leaves
            // already copied files in place.
            try
            {
                DirectoryInfo dirOrigine = new DirectoryInfo(sPathOrigine);
                if (!dirOrigine.Exists)
                {
                    return false;
                }
                try
                {
                    if (!Directory.Exists(sPathCible))
                    {
                        Directory.CreateDirectory(sPathCible);
                    }
                }
                catch (Exception exe)
                {
                    LoggerIO.Current.Log(exe);
                    return false;
                }
                FileStream fsIn;
                FileStream fsOut;
                string[] arrFichiers = Directory.GetFiles(sPathOrigine);
                string sFichierDestination;
                int iLu;
                foreach (string sFichier in arrFichiers)
                {
                    // FileMode.Create below truncates any existing target file of the same name,
                    // so that file is overwritten.
                    sFichierDestination = Path.Combine(sPathCible, Path.GetFileName(sFichier));
                    try
                    {
                        try
                        {
                            fsIn = new FileStream(sFichier, FileMode.Open, FileAccess.Read);
                        }
                        catch (FileNotFoundException exfnf)
                        {
                            LoggerIO.Current.Log(exfnf);
                            return false;
                        }
                        try
                        {
                            fsOut = new FileStream(sFichierDestination, FileMode.Create);
                        }
                        catch (IOException exIo)
                        {
                            LoggerIO.Current.Log(exIo);
                            fsIn.Close();
                            return false;
                        }
                    }
                    catch (IndexOutOfRangeException exIoor)
                    {
                        LoggerIO.Current.Log(exIoor);
                        return false;
                    }
                    try
                    {
                        do
                        {
                            // ReadByte returns -1 at end of stream, which ends the loop. A
                            // zero-length source therefore produces an empty copy.
                            iLu = fsIn.ReadByte();
                            if (iLu != -1)
                            {
                                fsOut.WriteByte((byte)iLu);
                            }
                        }
                        while (iLu != -1);
                    }
                    catch (IOException exIo2)
                    {
                        LoggerIO.Current.Log(exIo2);
                        fsIn.Close();
                        fsOut.Close();
                        return false;
                    }
                    fsIn.Close();
                    fsOut.Close();
                }
                string[] arrDossiers = Directory.GetDirectories(sPathOrigine);
                bool ok = true;
                foreach (string sDossier in arrDossiers)
                {
                    // The recursive call comes before && ok, so every subfolder is still copied
                    // after an earlier failure. For example, with folders A, B and C where B
                    // fails, C is still copied and the result is false. Each subfolder keeps its
                    // own name under the target.
                    ok = CopierDossier(sDossier, Path.Combine(sPathCible, new DirectoryInfo(sDossier).Name)) && ok;
                }
                return ok;
            }
            catch (Exception ex)
            {
                // Any exception not handled above, for instance from Directory.GetFiles or
                // GetDirectories, is logged and gives false.
                LoggerIO.Current.Log(ex);
                return false;
            }
        }


        /// <summary>
        /// Obtient une ligne du fichier
        /// </summary>
        public static string GetFirstLine(string sPath)
        {
            // Index 0 selects the first line.
            return GetLine(sPath, 0);
        }

        /// <summary>
        /// Obtient la ligne d'index donné du fichier
        /// </summary>
        public static string GetLine(string sPath, int idxLine)
        {
            // Reads idxLine + 1 lines and returns the last one read; for example, idxLine 2
            // returns the third line. Past the end of the file ReadLine returns null, so an index
            // that is too large gives null. A missing file gives string.Empty, and so does a
            // negative index, because the loop never runs.
            try
            {
                string sLigne = string.Empty;
                using (StreamReader oStreamReader = File.OpenText(sPath))
                {
                    for (int idx = 0; idx <= idxLine; idx++)
                    {
                        sLigne = oStreamReader.ReadLine();
                    }
                    oStreamReader.Close();
                }
                return sLigne;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Obtient le contenu du fichier
        /// </summary>
        public static string GetContentFile(string sPath)
        {
            // An empty file and a file that cannot be opened or read both give string.Empty, so
            // the caller cannot tell them apart.
            string sContent = string.Empty;
            try
            {
                using (StreamReader sr = File.OpenText(sPath))
                {
                    sContent = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch { }
            return sContent;
        }

        /// <summary>
        /// Ajoute du contenu dans le fichier
        /// </summary>
        public static bool AddContentFile(string sPath, string sContent, bool bOnTop)
        {
            return true;
        }

        /// <summary>
        /// Ajoute du contenu dans le fichier
        /// </summary>
        /// <returns>OK</returns>
        public static bool AddContentFile(string sPath, string sContent)
        {
            // Creates the file, and any missing folder, before appending. sContent is written
            // exactly as given, with no newline added. Any exception gives false.
            try
            {
                // Cette partie vérifie que le fichier existe, sinon le crée
                if (!File.Exists(sPath))
                {
                    FileInfo oInfoFichier = new FileInfo(sPath);
                    if (!oInfoFichier.Directory.Exists)
                    {
                        // CreateDirectory also creates every missing parent folder along the path.
                        Directory.CreateDirectory(oInfoFichier.DirectoryName);
                    }
                    File.Create(sPath).Close();
                }
                using (StreamWriter sw = File.AppendText(sPath))
                {
                    sw.Write(sContent);
                    sw.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ecriture du fichier
        /// </summary>
        /// <returns>OK</returns>
        public static bool WriteContentFile(string sPath, string sContent)
        {
            try
            {
                // A StreamWriter opened on a path overwrites an existing file or creates a missing
                // one, writing UTF-8 without a byte-order mark. A missing folder throws, which
                // gives false.
                using (StreamWriter sw = new StreamWriter(sPath)) // écriture fichier 
                {
                    sw.Write(sContent);
                    sw.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
