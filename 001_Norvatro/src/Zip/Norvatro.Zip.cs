/*
 * Packs files into an in-memory zip and unpacks a zip byte array to disk, using SharpZipLib.
 * ZipFile and ZipDirectory each build a list of paths and pass it to ZipDirectoryWithThisFiles.
 * That method writes the archive to a Temp folder under the application base directory, reads it
 * back as bytes and deletes the file. UnZip writes each file entry below a target folder and
 * relies on IsInsideFolder to skip entries whose path resolves outside that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Norvatro.Zip
{
    public static class Zipper
    {
        /// <summary>
        /// Compresse un fichier.
        /// </summary>
        /// <param name="sPath">Chemin du fichier à zipper.</param>
        /// <returns>Contenu du zip, ou null si le fichier n'existe pas.</returns>
        public static byte[] ZipFile(string sPath)
        {
            byte[] retour = null;
            if (File.Exists(sPath))
            {
                FileInfo fileinfo = new FileInfo(sPath);
                List<string> lFiles = new List<string>();
                lFiles.Add(sPath);
                // The archive is built relative to the file's own folder, so the entry name keeps
                // that folder's name: for C:\data\logs\a.txt the entry is logs\a.txt.
                retour = ZipDirectoryWithThisFiles(fileinfo.DirectoryName, lFiles);
            }
            return retour;
        }

        private static byte[] ZipDirectoryWithThisFiles(string pDirectory, List<string> lFiles)
        {
            byte[] retour = null;
            try
            {
                int iURLLength;
                // Entry names drop the parent of pDirectory plus one separator. With pDirectory
                // C:\data\logs the parent C:\data has length 7, so 8 characters are removed and
                // the top folder name stays at the start of each entry.
                iURLLength = Directory.GetParent(pDirectory).ToString().Length;
                iURLLength++;

                if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp")))
                {
                    Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp"));
                }

                // The archive is written to this fixed temporary path, then read back whole and
                // deleted.
                string sTmpZip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp\\tmp.zip");
                FileStream fileStreamOut = File.Create(sTmpZip);

                ZipOutputStream zipOutputStream = new ZipOutputStream(fileStreamOut);

                // Level 9 is SharpZipLib's highest compression level.
                zipOutputStream.SetLevel(9);
                foreach (string file in lFiles)
                {
                    FileStream fs;
                    byte[] bufArchive;
                    ZipEntry zipEntry = new ZipEntry(file.Remove(0, iURLLength));

                    zipOutputStream.PutNextEntry(zipEntry);
                    // Paths ending in / come from GenerateFileList for empty folders; they get an
                    // entry but no content.
                    if (!file.EndsWith(@"/"))
                    {
                        fs = File.OpenRead(file);
                        bufArchive = new byte[fs.Length];
                        fs.Read(bufArchive, 0, bufArchive.Length);
                        fs.Close();
                        zipOutputStream.Write(bufArchive, 0, bufArchive.Length);
                    }
                }

                // Finish and Close must come before the temporary file is read, because the zip
                // central directory is only written when the stream finishes.
                zipOutputStream.Finish();
                zipOutputStream.Close();

                retour = File.ReadAllBytes(sTmpZip);
                File.Delete(sTmpZip);
            }

            catch (Exception)
            {
                throw;
            }

            return retour;
        }
        /// <summary>
        /// Zips every file under pDirectory recursively and keeps empty folders. A missing
        /// directory yields an empty list and so an archive with no entries.
        /// </summary>
        public static byte[] ZipDirectory(string pDirectory)
        {
            List<string> lFiles;

            lFiles = GenerateFileList(pDirectory);
            return ZipDirectoryWithThisFiles(pDirectory, lFiles);
        }

        private static List<string> GenerateFileList(string pDirectory)
        {
            List<string> lFiles = new List<string>();

            // A missing directory adds nothing instead of throwing.
            if (!Directory.Exists(pDirectory)) { return lFiles; }

            bool bEmpty = true;
            foreach (string file in Directory.GetFiles(pDirectory))
            {
                lFiles.Add(file);
                bEmpty = false;
            }

            // Only a folder with neither files nor subfolders is recorded, as its path plus /, so
            // it still appears in the archive.
            if (bEmpty && Directory.GetDirectories(pDirectory).Length == 0)
            {
                lFiles.Add(pDirectory + "/");
            }

            // A folder's own files are listed before those of its subfolders, which are walked
            // depth first.
            foreach (string folder in Directory.GetDirectories(pDirectory))
            {
                foreach (string file in GenerateFileList(folder))
                    lFiles.Add(file);
            }

            return lFiles;
        }

        /// <summary>
        /// Extracts each file entry of pBytes under pPath and creates folders as needed. Any
        /// exception makes it return false, and files written before the failure stay on disk.
        /// </summary>
        public static bool UnZip(string pPath, byte[] pBytes)
        {
            //ici passage d'un tableau de byte
            try
            {
                using (MemoryStream ms = new MemoryStream(pBytes, false))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    ZipInputStream zipInputStream = new ZipInputStream(ms);
                    string sDestinationFile = string.Empty;
                    ZipEntry entry;
                    while ((entry = zipInputStream.GetNextEntry()) != null)
                    {
                        string directoryName = pPath;
                        string fileName = Path.GetFileName(entry.Name);
                        if (directoryName != "")
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        // An entry whose name ends with a folder separator has no file name and
                        // stands for a folder only, so no file is written for it.
                        if (fileName != String.Empty)
                        {
                            string s = directoryName + @"\" + entry.Name;
                            // A space right after a backslash is removed: pPath C:\out with entry
                            // x\ y.txt gives C:\out\x\y.txt.
                            s = s.Replace(@"\ ", @"\");
                            // An entry that resolves outside pPath, for example through ..
                            // segments, is skipped without error while the other entries are still
                            // extracted.
                            if (!IsInsideFolder(s, directoryName))
                            {
                                continue;
                            }
                            string sS = Path.GetDirectoryName(s);
                            if (!Directory.Exists(sS))
                            {
                                Directory.CreateDirectory(sS);
                            }
                            FileStream streamWriter = File.Create(s);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry, which ends the
                                // copy loop for this file.
                                size = zipInputStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                    break;
                            }
                            streamWriter.Close();
                        }
                    }
                    zipInputStream.Close();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static bool IsInsideFolder(string sPath, string sFolder)
        {
            // A trailing separator is forced so that C:\out does not match a sibling such as
            // C:\outside. GetFullPath resolves .. segments before the case-insensitive prefix
            // check, so C:\out\..\x.txt becomes C:\x.txt and is rejected.
            string sFullFolder = Path.GetFullPath(sFolder + @"\");
            if (!sFullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                sFullFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(sPath).StartsWith(sFullFolder, StringComparison.OrdinalIgnoreCase);
        }

    }
}
