/*
 * Draws a miniature of the plan. The first paint after invalidation builds it: the Ajuste
 * background is loaded, or blanked in degraded mode. A coloured rectangle is filled for each seat
 * with status 0 that passes the contingent filter, and the result is stretched to the host and
 * cached. Later paints blit the cache. Host resizing, Reset, Cleanup, and a change of filter
 * passed to Display all drop it. A mouse-up raises MireClicked with the click point and bitmap
 * size.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
    /// <summary>
    /// Vue miniature du plan, cliquable pour recentrer la vue liée.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("095550a5-0a31-4039-bb66-98bfd30258bf")]
    public class RenderViewMire : RenderViewDrawing
    {
        private RenderView linkedView;
        /// <summary>
        /// The seat image data and its rectangle are computed once, on the first seat drawn, and
        /// then kept. Reset and CleanupMire leave them in place.
        /// </summary>
        private ImageData imgDataSiege;
        private RectangleF rectSiege = RectangleF.Empty;

        public RenderViewMire(RenderModel renderModel, RenderView linkedView)
            : base(renderModel)
        {
            this.linkedView = linkedView;
            this.NiveauZoom = NiveauZoom.Ajuste;
            this.AutoriseClignot = true;
        }

        /// <summary>
        /// Subscribing to the host's size changes makes any resize drop the cached bitmap, so the
        /// next paint rebuilds at the new size.
        /// </summary>
        public override void AssignHandle(IntPtr hwnd)
        {
            base.AssignHandle(hwnd);
            RenderHost.SizeChanged += new EventHandler(RenderHost_SizeChanged);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            CleanupMire();
        }

        public void CleanupMire()
        {
            this.backBufferMireOk = false;
            if (backBufferMire != null)
            {
                backBufferMire.Dispose();
            }
            backBufferMire = null;
        }

        /// <summary>
        /// Only seats with Statut 0 are drawn. RenderSiege then applies the contingent filter.
        /// </summary>
        private void renderSiegesMire(Graphics backBuffer)
        {
            foreach (SiegeData siege in RenderModel.Sieges)
            {
                if (siege.Statut == 0)
                    RenderSiege(backBuffer, siege);
            }
        }

        /// <summary>
        /// Only the filter key matters here: zoom, seat numbers and blinking are ignored. A new key
        /// drops the cache, and the same key leaves it. No repaint is requested, so the change
        /// shows on the next paint.
        /// </summary>
        public override void Display(int cleContingentFiltrage, NiveauZoom niveauZoom, bool displayNumSiege, bool clignotement)
        {
            if (CleContingentFiltrage != cleContingentFiltrage)
            {
                CleContingentFiltrage = cleContingentFiltrage;
                CleanupMire();
            }
        }

        protected void RenderSiege(Graphics backBuffer, SiegeData s)
        {
            // A key of 0 or more keeps only seats of that contingent. A negative key, such as -1,
            // draws every seat.
            if (CleContingentFiltrage >= 0 && s.Cle_contingent != CleContingentFiltrage)
                return;

            try
            {
                // The seat matrix is scaled again by Factor, then a translation by minus Origin is
                // appended. Render resets Origin to (0, 0), so that translation is normally zero.
                Matrix m = s.GetMatrix(Factor, Factor, XOffset, YOffset);
                m.Scale(Factor, Factor);

                float tX = -Origin.X;
                float tY = -Origin.Y;

                Matrix m2 = new Matrix();
                m2.Translate(tX, tY);

                backBuffer.Transform = m;
                backBuffer.MultiplyTransform(m2, MatrixOrder.Append);

                if (imgDataSiege == null)
                {
                    imgDataSiege = RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fauteuil, NiveauZoom.Ajuste);
                    // The rectangle is 10% larger than the seat image and centred on the seat's
                    // origin. For example, a 20×10 image gives a 22×11 rectangle at (-11, -5.5).
                    SizeF tailleSiege = new SizeF(imgDataSiege.Size.Width * 1.1f, imgDataSiege.Size.Height * 1.1f);
                    rectSiege.X = -tailleSiege.Width / 2f;
                    rectSiege.Y = -tailleSiege.Height / 2f;
                    rectSiege.Width = tailleSiege.Width;
                    rectSiege.Height = tailleSiege.Height;
                }
                using (SolidBrush brush = new SolidBrush(s.couleurSerie))
                    backBuffer.FillRectangle(brush, rectSiege);
                m.Dispose();
                m2.Dispose();
            }
            catch (Exception e)
            {
                // The error is traced and swallowed, so one failing seat does not stop the rest of
                // the loop.
                Trace.WriteLine(e.Message + "\n" + e.StackTrace);
            }
        }

        #region Implémentation des surcharges de RenderView

        private Image backBufferMire;
        private bool backBufferMireOk = false;
        private Size backgroundSize;

        public override void Render(PaintEventArgs e)
        {
            if (!backBufferMireOk)
            {
                this.backBufferMire = new Bitmap(RenderHost.Width, RenderHost.Height);
                Image backgroundImage = null;
                ImageData imageData = RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, NiveauZoom.Ajuste);
                Factor = imageData.FacteurZoom;
                XOffset = imageData.DecalageX;
                YOffset = imageData.DecalageY;
                this.Origin = new PointF();
                backgroundImage = Image.FromFile(imageData.FilePath);
                backgroundSize = imageData.Size;
                if (backgroundImage != null)
                {
                    Bitmap bmp = new Bitmap(backgroundImage.Width, backgroundImage.Height);
                    Graphics backBuffer = Graphics.FromImage(bmp);
                    backBuffer.DrawImage(backgroundImage, 0, 0,
                           backgroundImage.Width, backgroundImage.Height);
                    // In degraded mode, the background just drawn is wiped to white, leaving only
                    // the seat rectangles.
                    if (RenderModel.ModeDegrade)
                        backBuffer.Clear(Color.White);
                    renderSiegesMire(backBuffer);
                    Graphics gBack = Graphics.FromImage(backBufferMire);
                    // The composed bitmap is stretched to fill the whole host, so its aspect ratio
                    // is not kept.
                    gBack.DrawImage(bmp, new Rectangle(
                            0, 0, RenderHost.Width, RenderHost.Height), 0, 0,
                            bmp.Width, bmp.Height, GraphicsUnit.Pixel);
                    gBack.Dispose();
                    backBuffer.Dispose();
                    bmp.Dispose();
                    backgroundImage.Dispose();
                    e.Graphics.DrawImage(this.backBufferMire, 0, 0,
                        this.backBufferMire.Width,
                        this.backBufferMire.Height);
                    backBufferMireOk = true;
                }
                // Pending messages are pumped, then the host is refreshed. That repaint blits the
                // cache once the build has succeeded.
                Application.DoEvents();
                this.RenderHost.Refresh();
                return;
            }
            // The cached path draws the bitmap at its own size, which was the host size when it
            // was built.
            e.Graphics.DrawImage(this.backBufferMire, 0, 0, this.backBufferMire.Width, this.backBufferMire.Height);
        }

        private PointF _origin = new PointF();
        public override PointF Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            // Sends the click in host coordinates with the bitmap size so the receiver can turn it
            // into a plan proportion; a click before the first paint finds no bitmap and sends
            // nothing.
            if (backBufferMire != null)
                OnMireClicked(new PointF(e.X, e.Y), backBufferMire.Size);
            // The host is repainted after every mouse-up, whether or not an event was raised.
            if (this.RenderHost != null) this.RenderHost.Refresh();
        }

        public event MireClickedEventHandler MireClicked;

        /// <summary>
        /// The event is raised only when a handler is attached. The point is in host pixels, and
        /// the size is that of the cached bitmap.
        /// </summary>
        protected virtual void OnMireClicked(PointF pointToCenter, Size backBufferSize)
        {
            Trace.WriteLine("OnMireClicked");
            if (MireClicked != null)
            {
                Trace.WriteLine("MireClicked != null");
                MireClicked(this, new MireClickedEventArgs(pointToCenter, backBufferSize));
            }
        }

        /// <summary>
        /// Dropping the cache on resize makes the next paint build a bitmap that matches the new
        /// host size.
        /// </summary>
        private void RenderHost_SizeChanged(object sender, EventArgs e)
        {
            CleanupMire();
            backBufferMireOk = false;
        }

        /// <summary>
        /// The timer is switched off and the host repainted. The cache is kept, so only the stored
        /// bitmap is redrawn.
        /// </summary>
        protected override void OnRenderTimer()
        {
            AfficheTimer = false;
            if (this.RenderHost != null) this.RenderHost.Refresh();
        }

        /// <summary>
        /// After the base reset, the cache is freed and flagged, so the next paint rebuilds it.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            backBufferMireOk = false;
            if (backBufferMire != null)
            {
                backBufferMire.Dispose();
                backBufferMire = null;
            }
        }

        #endregion Implémentation des surcharges de RenderView

        #region Interop stuff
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

        /// <summary>
        /// Carries the click point and the bitmap size together, so the pair can be turned into a
        /// proportion. For example, a click at (100, 50) on a 400×200 bitmap is a quarter of the
        /// way across and down.
        /// </summary>
        public class MireClickedEventArgs : EventArgs
        {
            private PointF pointToCenter;
            private Size backBufferSize;

            public MireClickedEventArgs(PointF pointToCenter, Size backBufferSize)
            {
                this.pointToCenter = pointToCenter;
                this.backBufferSize = backBufferSize;
            }

            public PointF PointToCenter
            {
                get { return pointToCenter; }
            }

            public Size BackBufferSize
            {
                get { return backBufferSize; }
            }
        }

        public delegate void MireClickedEventHandler(object sender, MireClickedEventArgs e);
    }
}
