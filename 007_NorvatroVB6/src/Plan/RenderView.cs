/*
 * Bridges a window handle, owned elsewhere and reached through COM, to a seat plan held by a
 * RenderModel. AssignHandle wraps the handle and routes its paint and mouse events into this
 * class. Screen points are turned into plan coordinates through Origin, the offsets and the zoom
 * factor, then hit-tested against the model's seats to raise seat hover, click and drag events. A
 * right-drag on empty space pans the view, and a one-second timer toggles AfficheTimer so that
 * subclass Render code can blink. Display or SetNiveauZoom must run before drawing, since a zoom
 * change drops the cached images and the zoom factor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Norvatro.Common.Interop;
using NativeWindow = Norvatro.Common.Win32.NativeWindow;

namespace Norvatro.VB6.Plan
{
    /// <summary>
    /// Exposed to COM as an auto-dual class interface under a fixed GUID. The static ComRegister
    /// and ComUnregister hooks run when the assembly is registered or unregistered.
    /// </summary>
    [Guid("a8b404c5-fa89-4b22-9c04-871124a6a67c")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
    public class RenderView
    {

        #region Constantes
        #endregion

        #region Constructor

        #endregion

        #region Variables privées
        /// <summary>
        /// Ticks every 1000 ms while AutoriseClignot is true, so each blink phase lasts one second.
        /// </summary>
        private System.Windows.Forms.Timer        timer;
        /// <summary>
        /// Null until AssignHandle runs and again after Cleanup; Refresh and the timer check it
        /// before use.
        /// </summary>
        private NativeWindow                      renderHost;
        /// <summary>
        /// Flipped on each timer tick and set back to true by Reset.
        /// </summary>
        protected bool                            AfficheTimer;
        private RenderModel                       renderModel;
        /// <summary>
        /// Everything queued here is dequeued and disposed by Cleanup.
        /// </summary>
        protected System.Collections.Queue        DisposableQueue;
        /// <summary>
        /// A negative value turns seat filtering off in GetSiege and GetSiegeBeetweenCtrlClick.
        /// </summary>
        private int                               cleContingentFiltrage;
        private bool                              bAcces;
        private bool                              displayNumSiege;
        /// <summary>
        /// Zero means "not computed yet", so TaillePolice reloads it.
        /// </summary>
        private int                               taillePolice;
        private NiveauZoom                        lastNiveauZoomPourTaille;
        protected Image[]                         _loadedImages;
        /// <summary>
        /// Zero means "reload from the background image data on the next read of Factor".
        /// </summary>
        private float                             factor;
        protected float                           XOffset;
        protected float                           YOffset;
        #endregion

        #region Constructeur
        /// <summary>
        /// Sets the zoom field directly rather than through SetNiveauZoom, because no images are
        /// loaded yet. The timer starts disabled. Reset runs last, and its Refresh does nothing at
        /// this point because no host exists yet.
        /// </summary>
        public RenderView(RenderModel model)
        {
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(timer_Tick);
            timer.Enabled = false;
            renderModel = model;
            niveauZoom = NiveauZoom.Tous;
            DisposableQueue = new Queue();

            Reset();
        }
        #endregion

        #region Propriétés
        public NativeWindow RenderHost
        {
            get { return renderHost; }
        }
        public RenderModel RenderModel
        {
            get { return renderModel; }
        }
        #endregion

        #region Public
        /// <summary>
        /// Wraps a window created elsewhere and subscribes to its paint and mouse events. Until
        /// this is called, no painting or mouse handling happens.
        /// </summary>
        public virtual void AssignHandle(IntPtr hwnd)
        {
            renderHost = new NativeWindow(hwnd);

            renderHost.Paint += this.renderHost_Paint;

            renderHost.MouseMove  += this.renderHost_MouseMove;
            renderHost.MouseUp    += this.renderHost_MouseUp;
            renderHost.MouseDown  += this.renderHost_MouseDown;
            renderHost.MouseLeave += this.renderHost_MouseLeave;
        }
        

        /// <summary>
        /// Calls SetNiveauZoom directly, not the NiveauZoom setter, so cached images and the zoom
        /// factor are dropped even when the zoom is unchanged. The filter and blink flag are
        /// applied before the single Refresh at the end.
        /// </summary>
        public virtual void Display(int cleContingentFiltrage, NiveauZoom niveauZoom, bool displayNumSiege, bool clignotement)
        {
            this.DisplayNumSiege = displayNumSiege;
            SetNiveauZoom(niveauZoom);
            this.CleContingentFiltrage = cleContingentFiltrage;
            this.AutoriseClignot = clignotement;

            Refresh();
        }
        /// <summary>
        /// Détermine si les sièges libres/attribués qui sont pour le contingent sélectionné vont clignotter
        /// </summary>
        public bool AutoriseClignot
        {
            // Blinking is just the timer's enabled state; enabling it starts the toggling of
            // AfficheTimer.
            get { return this.timer.Enabled; }
            set { timer.Enabled = value; }
        }
        public int CleContingentFiltrage
        {
            get { return cleContingentFiltrage; }
            set { cleContingentFiltrage = value; }
        }
        public bool Acces
        {
            get { return bAcces; }
            set { bAcces = value; }
        }
        public bool DisplayNumSiege
        {
            get { return displayNumSiege; }
            set { displayNumSiege = value; } 
        }
        public int TaillePolice
        {
            // The font size is cached per zoom level and read from the background image data. If
            // that data is missing, the cache stays 0, so the lookup is retried on every read.
            get 
            {
                if (this.lastNiveauZoomPourTaille != this.NiveauZoom || this.taillePolice == 0)
                {
                    ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
                    this.taillePolice = imageData != null ? imageData.TaillePolice : 0;
                    this.lastNiveauZoomPourTaille = this.NiveauZoom;
                }
                return this.taillePolice; 
            }
        }
        protected Image[] LoadedImages
        {
            // Allocated lazily with 74 slots. SetNiveauZoom disposes and empties every slot.
            get
            {
                if (this._loadedImages == null)
                {
                    this._loadedImages = new Image[74];
                }
                return _loadedImages;
            }
        }
        protected float Factor
        {
            // When the cached factor is 0, reloads the factor and both offsets from the background
            // data. Returns 1 without caching if no data exists, so the next read tries again.
            get
            {
                if (this.factor == 0)
                {
                    ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
                    if (imageData == null)
                        return 1;

                    this.factor = imageData.FacteurZoom;
                    this.XOffset = imageData.DecalageX;
                    this.YOffset = imageData.DecalageY;
                    // The self-assignment reads Origin (centred if the host is larger) and sends
                    // it back through the setter's clamping, which now sees the new zoom's
                    // background size.
                    this.Origin = this.Origin;
                }
                return factor;
            }
            set
            {
                this.factor = value;
            }
        }

        /// <summary>
        /// The offsets are written back into the background ImageData so that a later reload of
        /// Factor for this zoom keeps them. The zoom factor itself is only held in this view.
        /// </summary>
        public void UpdateFacteurs(float facteurZoom, int decalageX, int decalageY)
        {
            this.Factor = facteurZoom;
            this.XOffset = decalageX;
            this.YOffset = decalageY;
            ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
            if (imageData != null)
            {
                imageData.DecalageX = decalageX;
                imageData.DecalageY = decalageY;
            }
        }

        private NiveauZoom niveauZoom;

        public virtual NiveauZoom NiveauZoom
        {
            get { return niveauZoom; }
            // Skips the work when the level is unchanged, so cached images survive a redundant
            // assignment.
            set
            {
                if (this.NiveauZoom != value)
                {
                    SetNiveauZoom(value);
                }
            }
        }
        /// <summary>
        /// Each loaded image is disposed before its slot is cleared. Setting Factor to 0 makes the
        /// next read reload the factor and offsets for the new level.
        /// </summary>
        public virtual void SetNiveauZoom(NiveauZoom value)
        {
            this.niveauZoom = value;
            for (int i = 0; i < this.LoadedImages.Length; i++)
            {
                Image image = this.LoadedImages[i];
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
                this.LoadedImages[i] = null;
            }

            this.Factor = 0;
        }
        /// <summary>
        /// Disposes queued objects, stops blinking and releases the wrapped handle. It also clears
        /// the Ctrl-click anchor, so a later range selection starts fresh. AssignHandle must be
        /// called again before the view can paint.
        /// </summary>
        public virtual void Cleanup()
        {
            while (DisposableQueue.Count > 0)
            {
                IDisposable disposeThis = DisposableQueue.Dequeue() as IDisposable;
                disposeThis.Dispose();
                disposeThis = null;
            }
            timer.Enabled = false;
            if (this.renderHost != null)
            {
                renderHost.ReleaseHandle();
            }
            this.renderHost = null;
            firstSiegeClick = null;
            lastSiegeClick = null;
        }
        private PointF pan;
        private PointF panOrigin;
        /// <summary>
        /// Moves the origin by the pointer's distance from where InitPanToScreen recorded it. With
        /// pan at (100,100), panOrigin (50,0) and the pointer at (80,100), diffX is 20, so the
        /// origin becomes (70,0) before clamping. Dragging left scrolls the plan to the right.
        /// </summary>
        public void PanToScreen(float pointX, float pointY)
        {
            float diffX = pan.X - pointX;
            float diffY = pan.Y - pointY;

            this.Origin = new PointF(this.panOrigin.X + diffX, this.panOrigin.Y + diffY);
            this.renderHost.Refresh();

        }
        PointF _origin;

        public virtual PointF Origin
        {
            // When the host is wider or taller than the background, the stored value is ignored on
            // that axis and the image is centred instead. With a host width of 1000 and an image
            // width of 800, X becomes -100.
            get
            {
                ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
                if (imageData != null && this.renderHost != null)
                {
                    float newX = this._origin.X;
                    float newY = this._origin.Y;
                    if (renderHost.Width > imageData.Size.Width)
                        newX = -(this.renderHost.Width - imageData.Size.Width) / 2;
                    if (this.renderHost.Height > imageData.Size.Height)
                        newY = -(this.renderHost.Height - imageData.Size.Height) / 2;
                    return new PointF(newX, newY);
                }

                return _origin;
            }
            set
            {
                // Clamps each axis to the range 0 through background size minus host size. With an
                // image 2000 wide and a host 800 wide, -50 becomes 0 and 1500 becomes 1200. Max
                // runs before Min, so a host wider than the image makes X equal the negative
                // maximum. Without background data or a host, the value is stored as given.
                ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
                if (imageData != null && this.renderHost != null)
                {
                    float xMin = 0;
                    float xMax = imageData.Size.Width - this.renderHost.Width;
                    float yMin = 0;
                    float yMax = imageData.Size.Height - this.renderHost.Height;
                    value.X = Math.Max(xMin, value.X);
                    value.Y = Math.Max(yMin, value.Y);
                    value.X = Math.Min(xMax, value.X);
                    value.Y = Math.Min(yMax, value.Y);
                }
                _origin = value;
            }
        }

        /// <summary>
        /// Must run before PanToScreen: it records the starting pointer and the origin (possibly
        /// centred) that the drag is measured from.
        /// </summary>
        public void InitPanToScreen(float pointX, float pointY)
        {
            this.pan = new PointF(pointX, pointY);
            this.panOrigin = this.Origin;
        }
        #endregion

        #region Protected
        #endregion

        #region Overridables
        #endregion

        #region Rendu du plan
        private void renderHost_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Nothing is drawn until the model reports Ready.
            if (this.RenderModel.Ready)
            {
                this.Render(e);
            }
        }
        /// <summary>
        /// Empty here; subclasses draw the plan.
        /// </summary>
        public virtual void Render(PaintEventArgs e)
        {

        }
        #endregion

        #region render timer

        private void timer_Tick(object sender, System.EventArgs e)
        {
            this.OnRenderTimer();
        }
        protected virtual void OnRenderTimer()
        {
            // The toggle happens even when no refresh follows, so the blink phase keeps advancing
            // without a host.
            this.AfficheTimer = !this.AfficheTimer;
            if (this.renderHost != null && this.renderHost.Handle != IntPtr.Zero)
            {
                if (this.RenderModel != null && this.RenderModel.Ready)
                    this.renderHost.Refresh();
            }
        }
        #endregion

        #region Mouse Event
        private void renderHost_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseMove(sender, e);
        }
        private void renderHost_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseUp(sender, e);
        }
        private void renderHost_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseDown(sender, e);
        }
        public Size BackgroundSize
        {
            get
            {
                // Falls back to 1024 by 768 when the model has no background for the current zoom.
                ImageData imageData = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
                if (imageData != null)
                    return imageData.Size;
                else
                    return new Size(1024, 768);
            }
        }
        #endregion

        #region Mouse Position SiegeData
        /// <summary>
        /// Backing field of siegeMouseOver, the seat currently under the pointer.
        /// </summary>
        private SiegeData _siegeMouseOver;
        /// <summary>
        /// Cache of the last hit, tested first so that moving within one seat skips the full scan.
        /// </summary>
        private SiegeData lastGetSiege;
        private SiegeData mouseDownSiege;
        private SiegeData mouseUpSiege;
        private SiegeData firstSiegeClick;
        private SiegeData lastSiegeClick;
        /// <summary>
        /// A change raises leave for the old seat and then enter for the new one. Setting the same
        /// non-null seat again raises a seat mouse-move event instead, so each pointer move over a
        /// seat produces exactly one of these events.
        /// </summary>
        private SiegeData siegeMouseOver
        {
            get { return this._siegeMouseOver; }
            set
            {
                if (this._siegeMouseOver != value)
                {
                    if (this._siegeMouseOver != null)
                    {
                        this.OnSiegeMouseLeaved(this._siegeMouseOver);
                    }
                    this._siegeMouseOver = value;
                    if (value != null)
                    {
                        this.OnSiegeMouseEntered(this._siegeMouseOver);
                    }
                }
                else
                    if (value != null)
                    {
                        OnSiegeMouseMove(value);
                    }
            }
        }
        /// <summary>
        /// Hit-tests a point in plan coordinates using the size of the seat image at the current
        /// zoom; with no seat image nothing can match. The first matching seat in model order wins.
        /// The contingent filter is checked only when a new match is found, and a filtered-out seat
        /// clears the cache and returns null.
        /// </summary>
        public SiegeData GetSiege(PointF pointToCheck)
        {
            ImageData dataSiege = this.RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fauteuil, this.NiveauZoom);

            if (this.lastGetSiege != null && dataSiege != null)
            {
                if (this.lastGetSiege.Contains(pointToCheck, dataSiege.Size.Width, dataSiege.Size.Height))
                {
                    return this.lastGetSiege;
                }
            }
            this.lastGetSiege = null;

            foreach (SiegeData siegeData in this.RenderModel.Sieges)
            {
                if (dataSiege != null)
                {
                    if (siegeData.Contains(pointToCheck, dataSiege.Size.Width, dataSiege.Size.Height))
                    {
                        this.lastGetSiege = siegeData;
                        break;
                    }
                }
            }
            if (this.lastGetSiege != null)
            {
                if (cleContingentFiltrage >= 0)
                {
                    if (this.lastGetSiege.Cle_contingent != cleContingentFiltrage)
                    {
                        this.lastGetSiege = null;
                        return null;
                    }
                }
                return this.lastGetSiege;
            }
            else
                return this.lastGetSiege;
        }
        public SiegeData GetSiegeAtPointScreen(PointF pointToCheck)
        {
            // Screen to plan: remove the drawing offset, add the scroll origin, then divide by the
            // zoom factor. With screen X 200, XOffset 10, Origin.X 50 and factor 2, plan X is 120.
            // The field is used here, not the Factor property.
            float x = (pointToCheck.X - this.XOffset + this.Origin.X) / this.factor;
            float y = (pointToCheck.Y - this.YOffset + this.Origin.Y) / this.factor;

            return this.GetSiege(new PointF(x, y));
        }
        protected virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // While panning, no hit test or plan move event runs.
            if (moving)
            {
                this.PanToScreen(e.X, e.Y);
                return;
            }
            this.siegeMouseOver = this.GetSiegeAtPointScreen(new Point(e.X, e.Y));

            // The reported coordinates add the scroll origin but are not divided by the zoom
            // factor.
            this.OnPlanMouseMove((int)(e.X + this.Origin.X), (int)(e.Y + this.Origin.Y), this.BackgroundSize.Width, this.BackgroundSize.Height);
        }
        protected virtual void OnMouseLeave(object sender, System.EventArgs e)
        {
            // Clearing the hover through the property raises a leave event for the last seat.
            // Panning also stops, because the matching mouse-up will not arrive here.
            if (this.siegeMouseOver != null)
            {
                this.siegeMouseOver = null;
            }
            moving = false;
        }
        protected virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any button press clears the model's selection first, even over empty space.
            this.RenderModel.ClearSelection();
            mouseDownSiege = this.GetSiegeAtPointScreen(new Point(e.X, e.Y));
            // Panning starts only with the right button over empty space. A right press on a seat
            // still raises the seat mouse-down event.
            if (e.Button == MouseButtons.Right && mouseDownSiege == null)
            {
                moving = true;
                this.InitPanToScreen(e.X, e.Y);
            }

            if (mouseDownSiege != null)
                OnSiegeMouseDown(mouseDownSiege, e);
        }
        bool moving = false;
        protected virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ends a pan without raising any seat events.
            if (e.Button == MouseButtons.Right && moving)
            {
                moving = false;
                return;
            }
            mouseUpSiege = this.GetSiegeAtPointScreen(new Point(e.X, e.Y));
            if (mouseUpSiege != null)
                OnSiegeMouseUp(mouseUpSiege, e);
            // Clicks comes from the mouse event, so a double click raises SiegeDoubleClick on its
            // own second release, after the single-click pass on the first release.
            if (e.Clicks == 1 && mouseUpSiege != null)
                OnSiegeClick(mouseUpSiege);
            if (e.Clicks == 2 && mouseUpSiege != null)
                OnSiegeDoubleClicked(mouseUpSiege);
        }
        private void renderHost_MouseLeave(object sender, System.EventArgs e)
        {
            this.OnMouseLeave(sender, e);
        }
        #endregion

        #region SiegeMouse Event
        /// <summary>
        /// Sends the plan-space pointer position and the background size to listeners.
        /// </summary>
        protected virtual void OnPlanMouseMove(int x, int y, int planWidth, int planHeight)
        {
            if (this.PlanMouseMove != null)
            {
                this.PlanMouseMove(this, x, y, planWidth, planHeight);
            }
        }
        protected virtual void OnSiegeMouseDown(SiegeData data, System.Windows.Forms.MouseEventArgs mEvArg)
        {
            if (this.SiegeMouseDown != null)
            {
                // The WinForms button, clicks, position and delta are copied into the seat event
                // together with the seat.
                this.SiegeMouseDown(this, new SiegeMouseEventArgs(mEvArg.Button, mEvArg.Clicks, mEvArg.X, mEvArg.Y, mEvArg.Delta, new SiegeData[] { data }));
            }
        }

        protected virtual void OnSiegeMouseUp(SiegeData data, System.Windows.Forms.MouseEventArgs mEvArg)
        {
            if (this.SiegeMouseUp != null)
            {
                this.SiegeMouseUp(this, new SiegeMouseEventArgs(mEvArg.Button, mEvArg.Clicks, mEvArg.X, mEvArg.Y, mEvArg.Delta, new SiegeData[] { data }));
            }
        }
        protected virtual void OnSiegeDoubleClicked(SiegeData data)
        {
            if (this.SiegeDoubleClick != null)
            {
                this.SiegeDoubleClick(this, new SiegeEventArgs(new SiegeData[] { data }));
            }
        }
        protected virtual void OnSiegeMouseMove(SiegeData data)
        {
            if (this.SiegeMouseMove != null)
            {
                this.SiegeMouseMove(this, new SiegeEventArgs(new SiegeData[] { data }));
            }
        }
        protected virtual void OnSiegeMouseEntered(SiegeData data)
        {
            if (this.SiegeMouseEnter != null)
            {
                this.SiegeMouseEnter(this, new SiegeEventArgs(new SiegeData[] { data }));
            }
        }
        protected virtual void OnSiegeMouseLeaved(SiegeData data)
        {
            if (this.SiegeMouseLeave != null)
            {
                this.SiegeMouseLeave(this, new SiegeEventArgs(new SiegeData[] { data }));
            }
        }
        /// <summary>
        /// Handles Ctrl-click ranges. A click without modifiers sets the anchor. A Ctrl-click with
        /// no anchor sets it; a Ctrl-click with an anchor copies the anchor into mouseDownSiege for
        /// GetSiegeBeetweenCtrlClick and clears it. Other modifiers such as Shift alone leave the
        /// anchor as it is.
        /// </summary>
        protected virtual void OnSiegeClick(SiegeData data)
        {
            this.lastSiegeClick = null;
            // The equality test means any modifier at all skips this branch. The bitmask test
            // below still matches Ctrl combined with other keys.
            if (System.Windows.Forms.Control.ModifierKeys == Keys.None)
            {
                this.firstSiegeClick = data;
            }
            else if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (this.firstSiegeClick == null)
                {
                    this.firstSiegeClick = data;
                }
                else
                {
                    this.lastSiegeClick = data;
                    this.mouseDownSiege = this.firstSiegeClick;
                    this.firstSiegeClick = null;
                }
            }

            if (this.SiegeClick != null)
            {
                this.SiegeClick(this, new SiegeEventArgs(new SiegeData[] { data }));
            }
        }
        public event PlanMouseMoveEventHandler PlanMouseMove;
        public event SiegeEventHandler SiegeClick;
        public event SiegeMouseEventHandler SiegeMouseDown;
        public event SiegeMouseEventHandler SiegeMouseUp;
        public event SiegeEventHandler SiegeDoubleClick;
        public event SiegeEventHandler SiegeMouseEnter;
        public event SiegeEventHandler SiegeMouseLeave;
        public event SiegeEventHandler SiegeMouseMove;

        #endregion

        /// <summary>
        /// Takes screen coordinates, as the COM-facing variant of GetSiegeAtPointScreen.
        /// </summary>
        public ISiegeData GetSiegeAtLocation(int x, int y)
        {
            return this.GetSiegeAtPointScreen(new PointF(x, y));
        }
        public virtual void Refresh()
        {
            if (this.renderHost != null)
                this.renderHost.Refresh();
        }

        public SiegeData FirstSiegeClicked
        {
            get { return firstSiegeClick; }
        }

        /// <summary>
        /// Collects seats in the grid rectangle spanned by mouseDownSiege, or mouseUpSiege alone,
        /// and mouseUpSiege, using position in row as X and row number as Y. Returns an empty list
        /// if no seat was under the last mouse-up.
        /// </summary>
        public IList GetSiegeBeetweenCtrlClick()
        {
            IList listSieges = new ArrayList();

            if (this.mouseUpSiege != null)
            {
                int debX;
                int debY;
                if (this.mouseDownSiege == null)
                {
                    debX = this.mouseUpSiege.NumeroDansRang;
                    debY = this.mouseUpSiege.NumeroDeRang;
                }
                else
                {

                    debX = this.mouseDownSiege.NumeroDansRang;
                    debY = this.mouseDownSiege.NumeroDeRang;
                }
                // The +1 makes both ends inclusive, since Rectangle.Contains excludes the right
                // and bottom edges. With a start of (3,2) and an end of (5,4), the rectangle is
                // (3,2,3,3) and covers X from 3 to 5 and Y from 2 to 4.
                Rectangle rectCompare = new Rectangle(Math.Min(debX, this.mouseUpSiege.NumeroDansRang), Math.Min(debY, this.mouseUpSiege.NumeroDeRang), Math.Abs(this.mouseUpSiege.NumeroDansRang - debX) + 1, Math.Abs(this.mouseUpSiege.NumeroDeRang - debY) + 1);
                foreach (SiegeData currentData in this.RenderModel.Sieges)
                {


                    // The start seat is added without the contingent or rectangle checks and
                    // skipped by the branch below, so it appears only once.
                    if (this.mouseDownSiege != null && currentData == this.mouseDownSiege)
                    {
                        listSieges.Add(currentData);
                    }
                    if (currentData != this.mouseDownSiege)
                    {

                        if (cleContingentFiltrage >= 0)
                        {
                            // When filtering, a seat with no contingent passes only if the filter
                            // key is 0. Any other seat needs a matching contingent key.
                            if (currentData.contingent == null)
                            {
                                if (cleContingentFiltrage != 0)
                                    continue;
                            }
                            else
                            {
                                if (currentData.contingent.cle != cleContingentFiltrage)
                                    continue;
                            }
                        }

                        Point p = new Point(currentData.NumeroDansRang, currentData.NumeroDeRang);
                        if (rectCompare.Contains(p))
                        {
                            listSieges.Add(currentData);
                        }
                    }
                }


            }
            return listSieges;
        }


        /// <summary>
        /// Clears the Ctrl-click anchors and the font size cache, and puts the origin back at
        /// (0,0). AfficheTimer is set to true so the blink cycle restarts in its visible phase. The
        /// zoom level and the cached images are left unchanged.
        /// </summary>
        public virtual void Reset()
        {
            this.firstSiegeClick = null;
            this.lastSiegeClick = null;

            this.taillePolice = 0;
            this._origin = new PointF();            
            this.AfficheTimer = true;
            this.Refresh();
        }

        /// <summary>
        /// Registration delegates to ComUtils with this class's type.
        /// </summary>
        [ComRegisterFunction]
        static void ComRegister(Type t)
        {
            ComUtils.ComRegister(t);
        }
        [ComUnregisterFunction]
        static void ComUnregister(Type t)
        {
            ComUtils.ComUnregister(t);
        }
	}
}
