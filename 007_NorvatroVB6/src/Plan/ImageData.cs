/*
 * A COM-visible property bag implementing IImageData that describes one image of the plan: kind,
 * file path, zoom level, X and Y offsets, zoom factor, size, font size and key. Every property is
 * a plain field accessor with no checks. The render views pick the background entry for a zoom
 * level and copy FacteurZoom, DecalageX and DecalageY into their Factor and offsets, load
 * FilePath, and use Size to shape seat markers.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Description résumée de ImageData.
	/// </summary>
    [GuidAttribute("60f5a551-0138-488f-9491-8471b6a247a5")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ImageData:IImageData
	{
        #region IImageData Membres

        private TypesImage type;
		public TypesImage Type
		{
			get { return this.type; }
            set { this.type = value; }
		}

        private string filePath;
		public string FilePath
		{
            get { return this.filePath; }
            set { this.filePath = value; }
		}

        private NiveauZoom niveauZoom;
		public NiveauZoom NiveauZoom
		{
            get { return this.niveauZoom; }
            set { this.niveauZoom = value; }
		}

        /// <summary>
        /// The render views read this value and DecalageY into XOffset and YOffset, then pass them
        /// with Factor to each seat's GetMatrix.
        /// </summary>
        private float decalageX;
		public float DecalageX
		{
            get { return this.decalageX; }
            set { this.decalageX = value; }
		}

		private float decalageY;
		public float DecalageY
		{
            get { return this.decalageY; }
            set { this.decalageY = value; }
		}

		private float facteurZoom;
		public float FacteurZoom
		{
            get { return this.facteurZoom; }
            set { this.facteurZoom = value; }
		}

		/// <summary>
		/// Size is a stored value and is not read from the file. For example, RenderViewMire
		/// enlarges a seat's Size by 10% to draw its rectangle.
		/// </summary>
		private Size size;
		public Size Size
		{
            get { return this.size; }
            set { this.size = value; }
		}

		private Int32 taillePolice;
		public Int32 TaillePolice
		{
            get { return this.taillePolice; }
            set { this.taillePolice = value; }
		}

		private Int32 cleImage;
		public Int32 CleImage
		{
            get { return this.cleImage; }
            set { this.cleImage = value; }
		}

        #endregion

        #region Interop stuff

        /// <summary>
        /// The registration tool calls these on register and unregister, and both forward the type
        /// to ComUtils.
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
