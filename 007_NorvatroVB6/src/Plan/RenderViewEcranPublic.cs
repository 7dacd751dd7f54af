/*
 * Draws a public-screen picture of the seating plan. The first paint after invalidation builds the
 * image: it loads the background at the Ajuste zoom and draws the seats onto it. It then
 * letterboxes the result into the host window and caches it as a bitmap. Later paints only blit
 * that cache. Refresh, Cleanup and CleanupMire clear the cache flag so that the next Render
 * rebuilds it. Every method wraps a failure in a new Exception that carries the method name and
 * keeps the cause as the inner exception.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Runtime.InteropServices;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Description résumée de RenderViewEcranPublic.
	/// </summary>
    [GuidAttribute("6e80e818-f584-4ba4-9891-029bff2814f9")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class RenderViewEcranPublic: RenderViewDrawing
	{
        private RenderView linkedView;
        /// <summary>
        /// When false, every seat is drawn. When true, seats are drawn only if their Statut is 0 or
        /// above 10; statuses 1 to 10 and negative ones are skipped.
        /// </summary>
        private bool bAfficherDispo = false;

		/// <summary>
		/// The view is forced to the Ajuste zoom with blinking allowed, whatever the model's
		/// current settings are.
		/// </summary>
		public RenderViewEcranPublic(RenderModel renderModel,RenderView linkedView,bool uniquementdispo)
            : base(renderModel)
		{
            try
            {
                this.linkedView = linkedView;
                this.NiveauZoom = NiveauZoom.Ajuste;
                this.AutoriseClignot = true;
                this.bAfficherDispo = uniquementdispo;
            }
            catch (Exception e)
            {
                throw new Exception("RenderViewEcranPublic", e);
            }
		}

        public override void AssignHandle(IntPtr hwnd)
        {
            try
            {
                base.AssignHandle(hwnd);
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.AssignHandle:", e);
            }
        }

        /// <summary>
        /// The base is cleaned up first, then the cached bitmap is freed. Once it is freed, the
        /// next Render rebuilds the bitmap.
        /// </summary>
        public override void Cleanup()
        {
            try
            {
                base.Cleanup();
                CleanupMire();
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.Cleanup", e);
            }
        }

        /// <summary>
        /// The flag is cleared before disposing, so even a failed dispose leaves the view set to
        /// rebuild. Calling this again with no bitmap does nothing.
        /// </summary>
        public void CleanupMire()
        {
            try
            {
                this.backBufferMireOk = false;
                if (backBufferMire != null)
                {
                    backBufferMire.Dispose();
                }
                backBufferMire = null;
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.CleanupMire:", e);

            }


        }

        /// <summary>
        /// Modifies the caller's matrix: m is scaled again by Factor, then a translation of minus
        /// Origin, shifted further by minus the clip rectangle's location, is appended. The image
        /// is drawn centred on the seat's origin. For example, with Origin (10, 5) and a clip at
        /// (100, 0), the appended shift is (-110, -5); a 20×20 image is drawn from (-10, -10). The
        /// Graphics transform is left set when this returns.
        /// </summary>
        private Matrix renderImage(Graphics backBuffer, Matrix m, Image img, Rectangle clipRectangle)
        {
            try
            {
                m.Scale(Factor, Factor);

                float tX = -Origin.X;
                float tY = -Origin.Y;

                if (!clipRectangle.IsEmpty)
                {
                    tX -= clipRectangle.Location.X;
                    tY -= clipRectangle.Location.Y;
                }

                Matrix m2 = new Matrix();
                m2.Translate(tX, tY);

                backBuffer.Transform = m;

                backBuffer.MultiplyTransform(m2, MatrixOrder.Append);
                backBuffer.DrawImage(img, -img.Width / 2, -img.Height / 2, img.Width, img.Height);
                return m;
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.renderImage", e);
            }
        }
        /// <summary>
        /// Each entry of al is an index into RenderModel.Sieges. Seats with status 0 or above 10
        /// get img. Other seats get the normal seat drawing, but only when bAfficherDispo is false.
        /// </summary>
        private void renderArray(Graphics backBuffer, Image img, IList al, Rectangle clipRectangle)
        {
            try
            {
                foreach (int index in al)
                {
                    SiegeData siegeActif = (SiegeData)RenderModel.Sieges[index];
                    if (siegeActif.Statut == 0 || siegeActif.Statut > 10)
                        renderImage(backBuffer, siegeActif.GetMatrix(
                            Factor, Factor, XOffset, YOffset), img, clipRectangle);
                    else if (!bAfficherDispo)
                        RenderSiege(backBuffer, siegeActif, clipRectangle);
                }
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.renderArray:", e);
            }
        }


        #region Implémentation des surcharges de RenderView

        private PointF _origin = new PointF();
        public override PointF Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        /// <summary>
        /// Draws armchairs first, then folding seats, then the in-progress seats on top. The
        /// contingent filter is set to -1 for the duration and restored in finally, even when
        /// drawing throws.
        /// </summary>
        private void renderSiegesEcranPublic(Graphics backBuffer, Rectangle clipRectangle)
        {
            int cleContingentFiltrage = CleContingentFiltrage;

            CleContingentFiltrage = -1;
            try
            {
                SiegeData currentSiege;
                foreach (int siegeIndex in RenderModel.Fauteuils)
                {
                    currentSiege = (SiegeData)RenderModel.Sieges[siegeIndex];
                    // Both branches draw the same way. The net rule is: draw when the status is 0
                    // or above 10, or when bAfficherDispo is false.
                    if (currentSiege.Statut == 0 || currentSiege.Statut > 10)
                        RenderSiege(backBuffer, currentSiege, clipRectangle);
                    else if (!bAfficherDispo)
                        RenderSiege(backBuffer, currentSiege, clipRectangle);
                }
                SiegeData currentStrapontin;
                foreach (int strapontinIndex in RenderModel.Strapontins)
                {
                    currentStrapontin = (SiegeData)RenderModel.Sieges[strapontinIndex];
                    if (currentStrapontin.Statut == 0 || currentStrapontin.Statut > 10)
                        RenderSiege(backBuffer, currentStrapontin, clipRectangle);
                    else if (!bAfficherDispo)
                        RenderSiege(backBuffer, currentStrapontin, clipRectangle);
                }

                // Seats listed in EnCours are drawn last so they sit above the others. Those with
                // status 0 or above 10 use ImageEnCours instead of the normal seat look.
                renderArray(backBuffer, ImageEnCours, RenderModel.EnCours, clipRectangle);
            }
            catch (Exception e)
            {
                throw new Exception("renderViewEcranPublic.renderSuegesEcranPublic:", e);
            }
            finally
            {
                CleContingentFiltrage = cleContingentFiltrage;
            }
        }


        private Image backBufferMire;
        private bool backBufferMireOk = false;
        private Size backgroundSize;

        public override void Render(System.Windows.Forms.PaintEventArgs e)
        {

            try
            {
                // This is the rebuild path, taken after construction or after any call that
                // cleared the flag.
                if (!backBufferMireOk)
                {
                    // Without a host, nothing is built or drawn and the flag stays false, so each
                    // later paint tries again.
                    if (RenderHost != null)
                    {
                        // The old bitmap is released and replaced by one sized to the host's
                        // current width and height.
                        if (this.backBufferMire != null) this.backBufferMire.Dispose();
                        this.backBufferMire = new System.Drawing.Bitmap(
                        RenderHost.Width, RenderHost.Height);
                        Image backgroundImage = null;
                        // Factor, the offsets and Origin are reset from the Ajuste background
                        // data. This makes seat matrices land on that image's pixel grid.
                        ImageData imapgeData = RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, NiveauZoom.Ajuste);
                        Factor = imapgeData.FacteurZoom;
                        XOffset = imapgeData.DecalageX;
                        YOffset = imapgeData.DecalageY;
                        this.Origin = new PointF();
                        string strDir = imapgeData.FilePath;
                        // Image.FromFile throws when the file is missing or is not a readable
                        // image, and the outer catch wraps that exception.
                        backgroundImage = Image.FromFile(strDir);
                        try
                        {
                            backgroundSize = imapgeData.Size;
                            if (backgroundImage != null)
                            {
                                // Seats are composed on a bitmap the size of the background image,
                                // so the clip rectangle starts at (0, 0) and adds no extra shift
                                // in renderImage.
                                Bitmap bmp = new Bitmap(backgroundImage.Width, backgroundImage.Height);
                                Graphics backBuffer = Graphics.FromImage(bmp);
                                backBuffer.DrawImage(backgroundImage, 0, 0,
                                       backgroundImage.Width, backgroundImage.Height);
                                renderSiegesEcranPublic(backBuffer, new Rectangle(0, 0, backgroundImage.Width, backgroundImage.Height));
                                Graphics gBack = Graphics.FromImage(backBufferMire);
                                // White fills the bars that letterboxing leaves on either side of
                                // the plan.
                                gBack.Clear(Color.White);
                                int left = 0;
                                int top = 0;
                                int width = this.RenderHost.Width;
                                int height = this.RenderHost.Height;

                                // The aspect ratio is kept. For example, a 2000×1000 image in an
                                // 800×600 host is wider, so width is 800, height is 800×1000/2000
                                // = 400, and top is (600−400)/2 = 100. A 1000×1000 image in the
                                // same host gives height 600, width 600 and left 100.
                                if ((float)bmp.Width / bmp.Height > (float)this.RenderHost.Width / this.RenderHost.Height)
                                {
                                    width = this.RenderHost.Width;
                                    height = width * bmp.Height / bmp.Width;
                                    left = 0;
                                    top = ((this.RenderHost.Height - height) / 2);
                                }
                                else
                                {
                                    height = this.RenderHost.Height;
                                    width = height * bmp.Width / bmp.Height;
                                    left = (this.RenderHost.Width - width) / 2;
                                    top = 0;
                                }


                                gBack.DrawImage(bmp, new Rectangle(
                                        left, top, width, height), 0, 0,
                                        bmp.Width, bmp.Height, GraphicsUnit.Pixel);
                                gBack.Dispose();
                                backBuffer.Dispose();
                                bmp.Dispose();

                                // The new cache is painted at once during this paint, and the flag
                                // is then set so later paints take the cached path.
                                e.Graphics.DrawImage(this.backBufferMire, 0, 0,
                                    this.backBufferMire.Width,
                                    this.backBufferMire.Height);
                                backBufferMireOk = true;
                            }
                        }
                        finally
                        {
                            // The loaded source image is disposed even if composing throws.
                            backgroundImage.Dispose();
                        }
                        // Pending messages are pumped, then the host is refreshed. The repaint
                        // that follows takes the cached branch once the build has succeeded.
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (this.RenderHost != null) this.RenderHost.Refresh();
                }
                else
                {
                    // The cache is drawn at its own size, which is the host size when it was
                    // built. A host that has been resized since then shows it unscaled.
                    e.Graphics.DrawImage(this.backBufferMire, 0, 0, this.backBufferMire.Width, this.backBufferMire.Height);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("renderViewEcranPublic.Render:", ex);
            }
        }

        /// <summary>
        /// The cache is dropped before the base refresh, so the repaint that follows rebuilds with
        /// the current seat statuses.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                this.backBufferMireOk = false;
                base.Refresh();
            }
            catch (Exception ex)
            {
                throw new Exception("renderViewEcranPublic.Refresh:", ex);
            }
        }

        /// <summary>
        /// The timer is switched off and the host repainted. The cache is not cleared here, so a
        /// tick only redraws the stored bitmap.
        /// </summary>
        protected override void OnRenderTimer()
        {
            try
            {
                AfficheTimer = false;
                if (this.RenderHost != null) this.RenderHost.Refresh();
            }
            catch (Exception ex)
            {
                throw new Exception("renderViewEcranPublic.OnRenderTimer:", ex);
            }
        }

        #endregion Implémentation des surcharges de RenderView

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

        #endregion Interop stuff		
	}
}
