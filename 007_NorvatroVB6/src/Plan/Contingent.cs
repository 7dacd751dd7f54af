/*
 * A COM-visible data holder for one contingent: its type, key, texture index, rights flags, name,
 * colour, image, image description and a free Tag slot. Registration hooks forward to the shared
 * interop helpers.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

using Norvatro.VB6.Configuration;
using Norvatro.Common.Interop;    // pour la registration

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Description résumée de Contingent.
	/// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("f4bb4076-375f-4408-af1e-ae76ae5c6af0")]
	public class Contingent
	{
		// type de contingent
		public int type;

		/// <summary>
		/// Both start at -1 rather than 0 until a caller sets them.
		/// </summary>
		public int cle = -1;
		public int indexTexture = -1;


		public string filePath;
		public bool droitContingentement;
		public bool droitDecontingentement;
		public string nom;
		public Color couleur;
		public Image imageContingent;
		public ImageData imageData;
		public object Tag;

        #region Interop stuff

        /// <summary>
        /// The registration tool invokes these static hooks when it registers or unregisters the
        /// assembly for COM, and they pass the type on to ComUtils.
        /// </summary>
        [ComRegisterFunction()]
        static void ComRegister(System.Type t)
        {
            ComUtils.ComRegister(t);
        }

        [ComUnregisterFunction()]
        static void ComUnregister(System.Type t)
        {
            ComUtils.ComUnregister(t);
        }
        #endregion
    }
}
