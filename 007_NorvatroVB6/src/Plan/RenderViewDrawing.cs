/*
 * Paints the seating plan into an off-screen bitmap and copies it to the host control in one draw.
 * Render clears to white and draws the zoom-dependent background cropped at Origin. RenderSieges
 * then draws its layers in a fixed order: coloured seat images, decor in degraded mode, allocation
 * images, status markers, access markers and seat numbers, each over the ones before. Every image
 * goes through RenderImage, which builds the Graphics transform from the seat's matrix, Factor and
 * Origin and draws the image centred there. Images are cached per type in LoadedImages and dropped
 * when the zoom level changes; the background is loaded on a worker thread that refreshes the host
 * when done.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Norvatro.Common.Interop;
using Norvatro.Resources;
using Norvatro.Threading;

#endregion

namespace Norvatro.VB6.Plan {
	/// <summary>
	/// AutoDual exposes the class's members to COM clients through a generated dual interface, and
	/// the fixed Guid gives the class its COM identity.
	/// </summary>
	[
		Guid("34d21ee7-ca32-488a-aee4-a4724fd9dea5"),
		ClassInterface(ClassInterfaceType.AutoDual)
	]
	public class RenderViewDrawing : RenderView {
		bool bPremierChargement = false;
		/// <summary>
		/// Seat image last built by getRenderImage, tinted for the colour and seat type held in
		/// oldCouleur and oldTypeSiege.
		/// </summary>
		System.Drawing.Image tmpImage;
		protected System.Drawing.Image ImageMasqueContingent { get { return this.GetImagePourNiveauZoomEtType(TypesImage.MasqueContingent); } }
		System.Drawing.Color oldCouleur = System.Drawing.Color.White;
		/// <summary>
		/// Starts at -1 so that no real seat type matches it before the first image is built.
		/// </summary>
		int oldTypeSiege = -1;

		public RenderViewDrawing(RenderModel renderModel) : base( renderModel){}

		/// <summary>
		/// Builds the whole frame off-screen at the host's size and then copies it in one call, so
		/// the control isn't shown a partly drawn plan.
		/// </summary>
		public override void Render(PaintEventArgs e)	{			
			try{
				Rectangle r=e.ClipRectangle; 
				// The full host area is redrawn, whatever region was invalidated.
				r = new Rectangle(0,0,RenderHost.Width,RenderHost.Height);
				Bitmap backBuffer = new Bitmap(r.Width,r.Height); 

				Graphics gBackbuffer = Graphics.FromImage(backBuffer);
				gBackbuffer.Clear(Color.White);
				if (ImageBackground!=null) {
					// Copies the part of the background that starts at Origin, at the host's size;
					// for example, Origin (200,100) on an 800×600 host shows background pixels
					// 200–1000 across and 100–700 down.
					gBackbuffer.DrawImage(ImageBackground,
						new Rectangle(0,0,r.Width,r.Height),
						Origin.X+r.Location.X, Origin.Y+r.Location.Y,
						r.Width, r.Height, GraphicsUnit.Pixel);
				}

				// Screen pass: allocations, status markers and seat images, with access markers
				// only when RenderModel.Acces is set. Numbers are not drawn in bulk, because
				// RenderSiege adds them per seat, and all reservations are shown (-1).
				this.RenderSieges(gBackbuffer,true,true,false,-1,8,r,true,this.RenderModel.Acces);

				e.Graphics.DrawImage(backBuffer , r.Location.X, r.Location.Y, r.Location.X + backBuffer.Width, r.Location.Y + backBuffer.Height);
				gBackbuffer.Dispose();
				backBuffer.Dispose();
				if (!bPremierChargement){
					bPremierChargement = true;
				}
			} catch(Exception ex){ throw new Exception("RenderViewDrawing.renderArray:" , ex); }
		}
		/// <summary>
		/// Sets whether RenderSiege draws the seat number: Default follows Statut and
		/// DisplayNumSiege, ForceShow always draws it, and ForceHide matches neither branch, so no
		/// number is drawn.
		/// </summary>
		protected enum RenderNumSiege{
			Default,
			ForceShow,
			ForceHide,
		}

		protected void RenderSiege(Graphics backBuffer, SiegeData s, Rectangle clipRectangle)	{
			try{
				this.RenderSiege(backBuffer,s,false,clipRectangle);
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		protected void RenderSiege(Graphics backBuffer, SiegeData s, bool updateBackGround, Rectangle clipRectangle)	{
			try{
				 this.RenderSiege(backBuffer,s,updateBackGround,clipRectangle,RenderNumSiege.Default);
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		protected void RenderSiege(Graphics backBuffer, SiegeData s, bool updateBackGround, Rectangle clipRectangle, RenderNumSiege renderNumSiege)	{
			try{
				// A seat outside the allocation filter is skipped; a negative
				// CleContingentFiltrage means no filter.
				if (this.CleContingentFiltrage >=0 && s.Cle_contingent != CleContingentFiltrage) {return;}

				// Rebuilds the tinted image only when the colour or seat type differs from the
				// previous seat, so consecutive seats of the same series and type reuse one
				// bitmap.
				if (tmpImage == null || oldCouleur.ToArgb() != s.couleurSerie.ToArgb() || s.typeFauteuil != oldTypeSiege) getRenderImage(s);

				oldCouleur = s.couleurSerie ;
				oldTypeSiege = s.typeFauteuil;
				Matrix m = s.GetMatrix(Factor, Factor, XOffset, YOffset);

				if (updateBackGround) renderBackground(backBuffer,m, tmpImage.Width, tmpImage.Height, clipRectangle);
				m = RenderImage(backBuffer, m, tmpImage, clipRectangle);
				
				// By default the number is drawn only for seats whose Statut is 0, and only while
				// DisplayNumSiege is on.
				if ((renderNumSiege ==RenderNumSiege.Default) && s.Statut==0 && DisplayNumSiege){
					this.renderSiegeText(backBuffer,s, TaillePolice, clipRectangle);
				}else if (renderNumSiege ==RenderNumSiege.ForceShow){
					this.renderSiegeText(backBuffer,s,TaillePolice,clipRectangle);
				}
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		protected void RenderDecors(Graphics backBuffer, DecorsData d, Rectangle clipRectangle)	{
			try{
				// d.Type is cast straight to TypesImage, so decor types use the same numbering as
				// the image types.
				using (Image decorImage = new Bitmap(GetImagePourNiveauZoomEtType((TypesImage)d.Type))) {
					Matrix m = d.GetMatrix(Factor, Factor, XOffset, YOffset);
					m = RenderImage(backBuffer, m, decorImage, clipRectangle);
				}
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}

		/// <summary>
		/// Keeps only what follows the first hyphen and removes every remaining hyphen: "12-34"
		/// gives "34" and "A-3-4" gives "34".
		/// </summary>
		private void renderSiegeText(Graphics backBuffer, SiegeData s, int taillePolice, Rectangle clipRectangle){
			try{
				string numeroSiege = s.NumeroPlace;
				if (numeroSiege.Contains("-")){
					numeroSiege = numeroSiege.Substring(numeroSiege.IndexOf('-'));
					numeroSiege = numeroSiege.Replace("-","");					
				}
				// Uses the unrotated matrix so that numbers stay upright whatever the seat's
				// angle.
				renderText(backBuffer,s.GetMatrixNoRotation(Factor, Factor, XOffset, YOffset), numeroSiege, taillePolice, clipRectangle);
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		private void renderBackground(Graphics backBuffer, Matrix m, int width, int height, Rectangle clipRectangle)	{
		}
		/// <summary>
		/// Scales the given matrix in place by Factor and returns that same matrix. It then appends
		/// a translation by -Origin, and by minus the clip location when a clip rectangle is given,
		/// and draws the image centred on the transformed point. For example, with Origin (100,50)
		/// a 20×20 image is drawn from (-10,-10) in seat space and then shifted 100 left and 50 up
		/// on the buffer.
		/// </summary>
		protected virtual Matrix RenderImage(Graphics backBuffer, Matrix m, Image img, Rectangle clipRectangle) {
			try{
				m.Scale(Factor,Factor);
				float x = -Origin.X;
				float y = -Origin.Y;
				// An empty clip rectangle, as passed when printing, adds no extra offset.
				if(!clipRectangle.IsEmpty){
					x-=clipRectangle.Location.X;
					y-=clipRectangle.Location.Y;
				}
				Matrix translation =(new Matrix());
				translation.Translate(x, y);
				backBuffer.Transform= m;
				// Append makes the translation act after the scaled seat transform, so it moves by
				// buffer pixels rather than seat units.
				backBuffer.MultiplyTransform(translation,MatrixOrder.Append);

				backBuffer.DrawImage(	img, -img.Width/2, -img.Height/2, img.Width, img.Height);
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
			return m;
		}
		/// <summary>
		/// Translates to the matrix's offset minus Origin with no rotation or scale, then centres
		/// the text on that point by half its measured size.
		/// </summary>
		private void renderText(Graphics backBuffer,Matrix m, string text, int taillePolice, Rectangle clipRectangle) {
			try{
				float x = -Origin.X+m.OffsetX;
				float y = -Origin.Y+m.OffsetY;

				Matrix translation =(new Matrix());
				translation.Translate(x, y);
				backBuffer.Transform= translation;

				// Measuring trailing spaces makes the centring match the width that is actually
				// drawn.
				using (Font font = new Font("Times New Roman", (float)taillePolice))
				using (StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces)) {
					SizeF textSize = backBuffer.MeasureString(text, font, new PointF(0,0), format); 
					backBuffer.DrawString(text, font, Brushes.Black,  ((int)-(textSize.Width/2)) -1,  -(textSize.Height/2));
				}
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		/// <summary>
		/// al holds indexes into RenderModel.Sieges; cleReservation &lt;= 0 draws every listed
		/// seat, otherwise only that reservation's seats, and the allocation filter applies as in
		/// RenderSiege.
		/// </summary>
		private void renderArray(Graphics backBuffer, Image img, IList al, int cleReservation, Rectangle clipRectangle)	{
			try{
				foreach(int i in al) {
					SiegeData s = (SiegeData)RenderModel.Sieges[i];

					if (cleReservation <=0 || s.Cle_Reservation ==cleReservation){
						if (this.CleContingentFiltrage >=0 && s.Cle_contingent != CleContingentFiltrage) continue;

						this.RenderImage(backBuffer,s.GetMatrix(Factor, Factor, XOffset, YOffset),img, clipRectangle);
					}
				}
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}

		protected void RenderSieges(Graphics backBuffer, bool renderContingents, bool renderStatut, bool renderNumPlace, int cleReservation, int taillePolice, Rectangle clipRectangle, bool renderfauteuil, bool renderAcces)	{
			try{
				// Armchair seats are drawn first, then folding seats, and each goes through the
				// per-seat tint cache.
				if (renderfauteuil) {
					foreach(int i in this.RenderModel.Fauteuils) {
						SiegeData s = (SiegeData)this.RenderModel.Sieges[i];
						if (CleContingentFiltrage <0 || s.Cle_contingent == CleContingentFiltrage){
							RenderSiege(backBuffer,s, clipRectangle); 
					}
					}
					foreach(int i in this.RenderModel.Strapontins) {
						SiegeData s = (SiegeData)this.RenderModel.Sieges[i];
						if (CleContingentFiltrage <0 || s.Cle_contingent == CleContingentFiltrage){
							RenderSiege(backBuffer,s, clipRectangle); 
						}
					}
				}

				// Decor images are drawn only in degraded mode, which is also when ImageBackground
				// returns null.
				if (this.RenderModel.ModeDegrade){
					foreach(DecorsData d in this.RenderModel.Decors) {
						RenderDecors(backBuffer,d, clipRectangle); 
					}
				}
	
				if (renderContingents)	{
					// Backword compatibility pour imprimés websat dll verB6 (console.net) ==> l'ensemble contingent est stockées sant les siege
					foreach(SiegeData s in this.RenderModel.Sieges) {
						if (CleContingentFiltrage <0 || s.Cle_contingent == CleContingentFiltrage){
							// Each seat carries its own allocation image; seats with no allocation
							// or no image are skipped.
							if (s.contingent != null && s.contingent.imageContingent != null) RenderImage(backBuffer,s.GetMatrix(Factor, Factor, XOffset, YOffset),s.contingent.imageContingent,clipRectangle);
						}
					}
				}
				// Exported markers ignore cleReservation and appear only when the status layer is
				// requested.
				if (renderStatut)	{
					renderArray(backBuffer,this.ImageExporte,this.RenderModel.Exportes,0,clipRectangle);
				}
				// With a reservation key, the status markers are drawn even when renderStatut is
				// false, limited to that reservation. Selection markers come last, so they sit
				// above the others.
				if (renderStatut ||( cleReservation > 0))	{
					renderArray(backBuffer,this.ImageEdite,this.RenderModel.Edites,cleReservation,clipRectangle);
					renderArray(backBuffer,this.imageEuro,this.RenderModel.Payes,cleReservation,clipRectangle);
					renderArray(backBuffer,this.ImageReserve,this.RenderModel.Reserves,cleReservation,clipRectangle);
					// In-progress markers are drawn on every pass when blinking is off; when it is
					// on, they are drawn only while AfficheTimer is true, which OnRenderTimer
					// sets.
					if(!AutoriseClignot)renderArray(backBuffer,this.ImageEnCours,this.RenderModel.EnCours,cleReservation,clipRectangle);
					if (AfficheTimer && AutoriseClignot){
						renderArray(backBuffer,this.ImageEnCours,this.RenderModel.EnCours,cleReservation,clipRectangle);
					}
					renderArray(backBuffer,this.ImageSelection,this.RenderModel.Selections,cleReservation,clipRectangle);
				}
				if (renderAcces)	{
					renderArray(backBuffer,this.ImageAcces,this.RenderModel.LesAcces,0,clipRectangle);
				}
				// Numbers are drawn for every seat, without the Statut and filter checks that
				// RenderSiege applies; a font size of 0 or less skips them.
				if (renderNumPlace && taillePolice > 0) {
					foreach(int i in this.RenderModel.Fauteuils) {
						SiegeData s = (SiegeData)this.RenderModel.Sieges[i];
						this.renderSiegeText(backBuffer,s,taillePolice,clipRectangle);
					}
					foreach(int i in this.RenderModel.Strapontins) {
						SiegeData s = (SiegeData)this.RenderModel.Sieges[i];
						this.renderSiegeText(backBuffer,s,taillePolice,clipRectangle);
					}
				}
			} catch(Exception e){ 
				// The error is traced before it is wrapped and rethrown.
				System.Diagnostics.Trace.WriteLine(e.Message + "\n" + e.StackTrace); 
				throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		protected Image GetImagePourNiveauZoomEtType(TypesImage type) {
			return this.GetImagePourNiveauZoomEtType(type, this.NiveauZoom);
		}
		/// <summary>
		/// Returns the cached image for the type, loading it on first use from the file the model
		/// gives for this zoom level. When the model has no data it returns null and nothing is
		/// cached, so the next call asks again.
		/// </summary>
		protected Image GetImagePourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom) {
			try{
				Image img = LoadedImages[(int)type];
				if (img !=null) return img;
				ImageData data = this.RenderModel.GetImageDataPourNiveauZoomEtType(type, niveauZoom);
				if (data == null) return null;
				img = Image.FromFile(data.FilePath );
				DisposableQueue.Enqueue(img);
				LoadedImages[(int)type] = img;
				return img;
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		/// <summary>
		/// Disposes and clears every cached image before changing the level, so the next access
		/// loads files for the new zoom. bgLoading is reset so that a background load can start
		/// again.
		/// </summary>
		public override NiveauZoom NiveauZoom {
			get { return base.NiveauZoom; }
			set{
				try{
					bgLoading = false;
					tmpImage = null;
					for (int i = 0; i < LoadedImages.Length; i++) {
						var item = LoadedImages[i];
						if (item != null) {
							item.Dispose();
							item = null;
						}
						LoadedImages[i] = null;
					}
					base.NiveauZoom = value;
				} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
			}
		}
		/// <summary>
		/// True while a background load is pending, which stops ImageBackground from starting a
		/// second one; loadBkgImage clears it once the image is stored.
		/// </summary>
		bool bgLoading = false;
		Norvatro.Threading.ThreadLoader bkgThreadLoader;
		protected Image ImageBackground {
			get{
				try{
					if (RenderModel.ModeDegrade) return null;
					// The loader is built once and reused for every later background load.
					if (bkgThreadLoader == null){
						bkgThreadLoader = new Norvatro.Threading.ThreadLoader(new ThreadStart[]{
							loadBkgImage
						});
					}
					Image img = LoadedImages[0];
					// Starts the load only if none is running; until it finishes, the getter
					// returns null and Render draws on plain white.
					if (img == null && !bgLoading){
						bgLoading = true;
						bkgThreadLoader.Start(true, false);
					}
					Image imgBck = LoadedImages[0];
					// Reading Width throws ArgumentException once a GDI+ image has been disposed;
					// the slot is then reloaded synchronously for TypesImage.Fond.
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
				} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
			}
		}
		/// <summary>
		/// Runs on the loader thread: stores the background for the current zoom in slot 0, clears
		/// bgLoading and refreshes the host so that Render repaints with it. It returns at once if
		/// the slot is already filled.
		/// </summary>
		public void loadBkgImage(){
			try{
				Image img = LoadedImages[0];
				if (img !=null) return;
				ImageData data = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
				if (data == null) return;
				img = Image.FromFile(data.FilePath );
				DisposableQueue.Enqueue(img);
				LoadedImages[0] = img;
				bgLoading = false;
				if (this.RenderHost != null ) this.RenderHost.Refresh();
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}
		protected Image ImageFauteuil { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Fauteuil);}}
		protected Image ImageStrapontin { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Strapontin);}}
		protected Image ImageEdite { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Edite);}}
		protected Image ImageExporte { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Exporte);}}
		protected Image ImageAcces { get {return this.GetImagePourNiveauZoomEtType(TypesImage.ImageAcces);}}
		protected Image ImageEnCours { get {return this.GetImagePourNiveauZoomEtType(TypesImage.EnCours);}}
		protected Image imageEuro { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Euro);}}
		protected Image ImageFnac { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Fnac);}}
		protected Image ImageIndisp { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Indisp);}}
		protected Image ImageReserve { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Reserve);}}
		protected Image ImageWeb { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Web);}}
		protected Image ImageHandic { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Handic);}}
		protected Image ImageSelection { get {return this.GetImagePourNiveauZoomEtType(TypesImage.Selection);}}
		/// <summary>
		/// Charge les images sièges pour le niveau de zoom donné.
		/// </summary>
		private Image getRenderImage(SiegeData s) {			
			try{
				// Seat types below 9 use ImageFauteuil and all others use ImageStrapontin.
				if (s.typeFauteuil < 9){
					tmpImage = new Bitmap(ImageFauteuil);
				}else{
					tmpImage = new Bitmap(ImageStrapontin);
				}

				// Redraws the base image onto its own copy with white remapped to the series
				// colour, so only pure white pixels take the tint. For a red series, a white seat
				// body with a black outline becomes a red body with the same outline.
				using(Graphics g = Graphics.FromImage(tmpImage)) {
					var destRect = new Rectangle(0,0, tmpImage.Width, tmpImage.Height);
					
					var attributes = new ImageAttributes();
					ColorMap[] colorMap = new ColorMap[1];
					ColorMap cMapRouge = new ColorMap();
					cMapRouge.OldColor = Color.White;
					cMapRouge.NewColor = s.couleurSerie;
					colorMap[0] = cMapRouge;

					attributes.SetRemapTable(colorMap);
				
					if (s.typeFauteuil < 9){
						g.DrawImage(
							ImageFauteuil,
							destRect,
							0,0,destRect.Width,destRect.Height,
							GraphicsUnit.Pixel,
							attributes);
					}else{
						g.DrawImage(
							ImageStrapontin,
							destRect,
							0,0,destRect.Width,destRect.Height,
							GraphicsUnit.Pixel,
							attributes);
					}
				}
				DisposableQueue.Enqueue(tmpImage);
				return tmpImage;
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }
		}

		/// <summary>
		/// After the base cleanup, disposes each allocation's image and empties every image cache
		/// slot.
		/// </summary>
		public override void Cleanup()	{
			try{
				base.Cleanup ();

				if (RenderModel.Contingents != null) 
					foreach(Contingent c in RenderModel.Contingents.Values) {
						if (c.imageContingent != null) {
							c.imageContingent.Dispose();
							c.imageContingent = null;
						}
					}

				for (int i=0; i < this.LoadedImages.Length; i ++)	{
					var item =this.LoadedImages[i];
					if (item != null) {
						item = null;
					}
					this.LoadedImages[i]= null;
				}
			} catch(Exception e){ throw new Exception("RenderViewDrawing.renderArray:" , e); }

		}
		/// <summary>
		/// Each render-timer tick turns AfficheTimer on, which lets RenderSieges draw in-progress
		/// markers while blinking is allowed.
		/// </summary>
		protected override void OnRenderTimer() {
			AfficheTimer = true;
		}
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
