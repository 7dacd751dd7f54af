/*
 * Renders the seating plan off-screen for printing and saves it as a JPEG temporary file whose
 * path is returned. PrintBmp builds the bitmap: for DirectX halls it starts from the background
 * image at that image's own size, and otherwise from a blank bitmap of the requested size. It then
 * draws the seats through RenderSieges with an empty clip rectangle. Print saves that bitmap at
 * quality 99, while PrintAdjusted draws it at 1024×768 and crops it to the seats' bounding box
 * before saving at quality 75.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

using Norvatro.Common.Interop;
using Norvatro.Resources;
using System.Diagnostics;
using Norvatro.Threading;

#endregion

namespace Norvatro.VB6.Plan {
	[
		ClassInterface(ClassInterfaceType.AutoDual),
		Guid("7745129e-2ecc-451e-85ed-e536e548bce7")
	]
	public class RenderViewPrint : RenderViewDrawing {
		/// <summary>
		/// These belong to this class's ImageBackground and share no state with the base class's
		/// private fields of the same names.
		/// </summary>
		bool bgLoading = false;
		Norvatro.Threading.ThreadLoader bkgThreadLoader;

		public RenderViewPrint(RenderModel renderModel): base(renderModel){}

		/// <summary>
		/// Imprime le plan.
		/// </summary>
		/// <returns>Nom du fichier temporaire contenant l'image du plan.</returns>
		public string Print(bool printBackground, bool imprimeContingent, bool imprimeStatut, bool imprimeNumPlace, int taillePolice, int cleReservationFiltrage) {
			// The default print size is 800×600.
			return this.Print(printBackground,imprimeContingent,imprimeStatut,imprimeNumPlace,taillePolice,cleReservationFiltrage,new Size(800,600));
		}

		/// <summary>
		/// Imprime le plan.
		/// </summary>
		/// <returns>Nom du fichier temporaire contenant l'image du plan.</returns>
		public string PrintAdjusted(bool printBackground, bool imprimeContingent, bool imprimeStatut, bool imprimeNumPlace, int taillePolice, int cleReservationFiltrage) {
			// With no seats there is nothing to print, and null is returned instead of a path.
			if(RenderModel.Sieges.Count == 0) {
				return null;
			}
			// For DirectX halls PrintBmp takes its size from the background image, so the size
			// passed here matters only for other halls.
			if(RenderModel.Salle.DirectX) {
				return this.Print(printBackground,imprimeContingent,imprimeStatut,imprimeNumPlace,taillePolice,cleReservationFiltrage,new Size(1024,768));
			}
			// Builds the seats' bounding box: x and y end as the smallest coordinates minus 20,
			// and minx and miny as the largest plus 20. Seats spanning x 100–500 give 80 and 520,
			// so the width is 520 - 80 + 30 = 470.
			float x = ((SiegeData)RenderModel.Sieges[0]).x;
			float y = ((SiegeData)RenderModel.Sieges[0]).y;
			float minx =x;
			float miny =y;

			foreach (SiegeData s in RenderModel.Sieges ) {
				x = Math.Min(s.x-20, x); 
				y = Math.Min(s.y-20, y); 
				minx =Math.Max(s.x+20, minx);
				miny = Math.Max(s.y+20,miny);
			}
			Size sizeCalcule = new Size((int)(minx - x+30), (int)(miny - y +30));

			using(Bitmap printBmp = this.PrintBmp(printBackground,imprimeContingent,imprimeStatut,imprimeNumPlace,taillePolice,cleReservationFiltrage, new Size(1024,768) /* fixe : Taille d'affichage dans console.net sinon verB6 */)) {
				using(Bitmap resizedBmp = new Bitmap(sizeCalcule.Width,sizeCalcule.Height)) {
					using(Graphics gr = Graphics.FromImage(resizedBmp)) {
						// The unscaled draw is shifted so the seats' bounding box of the 1024×768
						// render lands at the top-left.
						// Anything beyond the computed size is cut off, and a larger size leaves
						// the rest of the bitmap unpainted.
						gr.DrawImageUnscaled(printBmp,(int)-x,(int)-y,printBmp.Width,printBmp.Height);
						gr.Dispose();
						// GetTempFileName creates an empty file, which the save overwrites; the
						// file is not deleted here.
						System.IO.FileInfo tempFile = new System.IO.FileInfo(System.IO.Path.GetTempFileName());
						System.Drawing.Imaging.ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");
						System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
						System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
						// The adjusted print uses quality 75, while Print uses 99.
						System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, (long)75);
						myEncoderParameters.Param[0] = myEncoderParameter;
						resizedBmp.Save(tempFile.FullName, jpgEncoder, myEncoderParameters);
						return tempFile.FullName;
					}
				}
			}
		}
		public string Print(bool printBackground, bool imprimeContingent, bool imprimeStatut, bool imprimeNumPlace, int taillePolice, int cleReservationFiltrage, Size printSize) {
			System.Drawing.Bitmap backBuffer = 
			this.PrintBmp(printBackground,imprimeContingent,imprimeStatut,imprimeNumPlace,taillePolice,cleReservationFiltrage, printSize);
			//Get temp file
			System.IO.FileInfo tempFile = new System.IO.FileInfo(System.IO.Path.GetTempFileName());
			System.Drawing.Imaging.ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");
			System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
			System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
			System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, (long)99);
			myEncoderParameters.Param[0] = myEncoderParameter;
			backBuffer.Save(tempFile.FullName, jpgEncoder, myEncoderParameters);
			backBuffer.Dispose();
			return tempFile.FullName;
		}

		/// <summary>
		/// Errors are shown in a message box and null is returned instead of an exception.
		/// </summary>
		public Bitmap PrintBmp(bool printBackground, bool imprimeContingent, bool imprimeStatut, bool imprimeNumPlace, int taillePolice, int cleReservationFiltrage, Size printSize) {
			//Create a image for back buffer
			try{
				Bitmap backBuffer;
				if (RenderModel.Salle.DirectX){
					// Loads the background synchronously first, so the ImageBackground getter
					// finds it cached and doesn't start the thread loader.
					this.loadBkgImage();
					backBuffer = new Bitmap(ImageBackground);
				}else{
					backBuffer = new Bitmap(printSize.Width,printSize.Height);
				}

				//Clear back buffer
				Graphics g = Graphics.FromImage(backBuffer);
				// The background is kept only for DirectX halls with printBackground set; in every
				// other case the buffer is cleared to white.
				if (!printBackground || !RenderModel.Salle.DirectX) g.Clear(Color.White);
				g.Transform = new System.Drawing.Drawing2D.Matrix();
				// With seat numbers, seat images are skipped and only numbers and the other layers
				// are drawn; without them, seat images are drawn. Access markers are never
				// printed.
				if (imprimeNumPlace) {
					this.RenderSieges(g,imprimeContingent,imprimeStatut,true,cleReservationFiltrage,taillePolice,Rectangle.Empty,false,false);
				}else{
					this.RenderSieges(g,imprimeContingent,imprimeStatut,false,cleReservationFiltrage,taillePolice,Rectangle.Empty,true,false);
				}
				g.Dispose();
				return backBuffer;
			}catch(Exception e){	
				MessageBox.Show(e.Message + "\n" + e.StackTrace);
				return null;
			}
		}
		/// <summary>
		/// Returns the first installed encoder with that MIME type, or null if there is none.
		/// </summary>
		private System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			System.Drawing.Imaging.ImageCodecInfo[] encoders;
			encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}
		/// <summary>
		/// Hides the base property: it doesn't check ModeDegrade and uses this class's own loader
		/// and flag.
		/// </summary>
		protected new Image ImageBackground {
			get{
				
				if (bkgThreadLoader == null){
					bkgThreadLoader = new Norvatro.Threading.ThreadLoader(new ThreadStart[]{
						loadBkgImage
					});
				}
				Image img = LoadedImages[0];
				if (img == null && !bgLoading){
					bgLoading = true;
					bkgThreadLoader.Start(true, false);
				}
				Image imgBck = LoadedImages[0];
				if (imgBck != null) {
					try {
						int width = imgBck.Width;
						width++;
					}
					catch (ArgumentException e) {
						LoadedImages[0] = null;
						LoadedImages[0] = this.GetImagePourNiveauZoomEtType(TypesImage.Fond);
						imgBck = LoadedImages[0];
						System.Diagnostics.Trace.WriteLine(e.ToString());
					}
				}
				return imgBck;
			}
		}
		/// <summary>
		/// A plain stored value, (0,0) until set, so the print offsets depend only on what the
		/// caller assigns.
		/// </summary>
		public override PointF Origin {
			get {
				return _origin;
			}
			set {
				_origin = value;
			}
		}

		PointF _origin;
		#region COM Registration
		/// <summary>
		/// Called when the assembly is registered or unregistered for COM; both hooks delegate to
		/// ComUtils.
		/// </summary>
		[
			ComRegisterFunction()
		]
		private static void ComRegister(Type t)	{
			ComUtils.ComRegister(t);
		}
		[ComUnregisterFunction()]
		private static void ComUnregister(Type t)	{
			ComUtils.ComUnregister(t);
		}
		#endregion
	}

}
