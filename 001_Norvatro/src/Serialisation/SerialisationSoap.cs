using System;
using System.IO;
using System.Xml.Serialization;

namespace Norvatro.Serialisation
{
    /// <summary>
    /// Classes qui contient des méthodes sur la sérialisation.
    /// </summary>
    public class SerialisationSoap
    {
        /// <summary>
        /// Méthode qui permet de sérialiser un objet.
        /// </summary>
        public static bool Serialize(object oObj, string sPath)
        {
            try
            {
                XmlSerializer oSer = new XmlSerializer(oObj.GetType());

                using (MemoryStream oMs = new MemoryStream())
                {
                    oSer.Serialize(oMs, oObj);

                    if (File.Exists(sPath))
                        File.Delete(sPath);

                    using (FileStream oFs = File.OpenWrite(sPath))
                    {
                        oMs.WriteTo(oFs);
                        oFs.Close();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Méthode qui permet de désérialiser un objet.
        /// </summary>
        public static object UnSerialize(string sPath, Type oTp)
        {
            XmlSerializer oSer = new XmlSerializer(oTp);
            object oObj = null;

            try
            {
                using (FileStream oFs = File.OpenRead(sPath))
                {
                    oObj = oSer.Deserialize(oFs);
                    oFs.Close();
                }
            }
            catch
            {
                return null;
            }
            return oObj;
        }


        /// <summary>
        /// Méthode qui permet de désérialiser un objet.
        /// </summary>
        public static TypeElement UnSerialize<TypeElement>(string sPath)
        {
            return (TypeElement)(UnSerialize(sPath, typeof(TypeElement)));
        }


        /// <summary>
        /// Méthode qui permet de cloner un objet.
        /// </summary>
        public static object Clone(object oObj)
        {
            object oRetour = null;

            try
            {
                XmlSerializer oSer = new XmlSerializer(oObj.GetType());
                using (MemoryStream oStream = new MemoryStream())
                {
                    oSer.Serialize(oStream, oObj);
                    oStream.Position = 0;
                    oRetour = oSer.Deserialize(oStream);
                    oStream.Close();
                }
            }
            catch
            {
                return null;
            }
            return oRetour;
        }


        /// <summary>
        /// Méthode qui permet de cloner un objet.
        /// </summary>
        public static TypeElement Clone<TypeElement>(object oObj)
        {
            return (TypeElement)(Clone(oObj));
        }
    }
}
