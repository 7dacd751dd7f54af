/*
 * Bridges the VB6 program to the seat plan. Database settings and data loading go straight to one
 * RenderModel, and Display builds the main view, DirectX or drawing according to RenderType, then
 * attaches it to the window given to InitializeWindow. The mire and public screen views are built
 * over the same model and over whichever main view exists when they are initialized. Every Change
 * call edits the model, either for one seat or for the seats whose indexes the model keeps in
 * Selections, then repaints all views. Cleanup releases the views and the model's resources, and
 * Dispose also disposes the model.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// COM class the VB6 program creates for the seat plan: hands each call on to the RenderModel
	/// and to the views (main view, mire, public screen), and raises the main view's seat events.
	/// The selection is what the last click on the main view picked (one seat, or the seats
	/// between two Ctrl-clicks); any mouse press on the view clears it first.
	/// </summary>
	[Guid("e63f2cb4-0f7c-44b5-b70b-fa18858cb6a1")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IRenderControllerEvents))]
	public class RendererControler : IRendererControler
	{
		/// <summary>
		/// Created with the controller and never replaced; every view, and the Change calls, work
		/// on this instance.
		/// </summary>
		private RenderModel renderModel = new RenderModel();
		/// <summary>
		/// Rebuilt by Display whenever the render type changes, and set back to null by
		/// cleanupView.
		/// </summary>
		private RenderView renderView;
		/// <summary>
		/// The type of the current main view; Display compares it to tell when the view must be
		/// rebuilt.
		/// </summary>
		private RenderType renderType;
		private RenderViewMire renderViewMire;
		private RenderViewEcranPublic renderViewEcranPublic;
		/// <summary>
		/// Kept so that a view built later by Display can attach to it; IntPtr.Zero means no window
		/// has been given yet.
		/// </summary>
		private IntPtr hwnd = IntPtr.Zero;

		/// <summary>
		/// These events are re-raised from the current main view, so VB6 handlers stay attached to
		/// the controller when Display swaps views.
		/// </summary>
		public event SiegeEventHandler SiegeMouseMove;
		public event PlanMouseMoveEventHandler PlanMouseMove;
		public event SiegeEventHandler SiegeMouseEnter;
		public event SiegeEventHandler SiegeMouseLeave;
		public event SiegeEventHandler SiegeClick;
		public event SiegeEventHandler SiegeDoubleClick;

		public IRenderModel RenderModel
		{
			get { return this.renderModel; }
		}

		/// <summary>The main view, null until Display.</summary>
		public RenderView RenderView
		{
			get { return this.renderView; }
		}

		/// <summary>
		/// Passes straight through; PrintBMP later reads these settings back from the model to open
		/// its own connection.
		/// </summary>
		public void InitializeDatabase(string strServeur, string strDatabase, string strUsername, string strPassword, int iPort)
		{
			this.renderModel.InitializeDatabase(strServeur, strDatabase, strUsername, strPassword, iPort);
		}

		public void LoadData(int cleRepresentation, int cleSalle, int cleBloc, int numPoste, int cleUtilisateur, bool modeDegrade, bool Acces)
		{
			this.renderModel.LoadData(cleRepresentation, cleSalle, cleBloc, numPoste, cleUtilisateur, modeDegrade, Acces);
		}

		/// <summary>
		/// Stores the handle even when no view exists yet, so Display can attach it later. If a
		/// view exists, it first lets go of its previous window and then takes the new one; a zero
		/// handle is stored but leaves the view where it is.
		/// </summary>
		public void InitializeWindow(IntPtr hwnd)
		{
			this.hwnd = hwnd;
			if (this.renderView != null && hwnd != IntPtr.Zero)
			{
				if (this.renderView.RenderHost != null)
					this.renderView.RenderHost.ReleaseHandle();
				this.renderView.AssignHandle(hwnd);
			}
		}

		/// <summary>
		/// The view is rebuilt only on the first call or when the render type differs; otherwise
		/// the same view and its subscriptions are kept.
		/// </summary>
		public void Display(int cleContingentFiltrage, NiveauZoom niveauZoom, bool displayNumSiege, RenderType renderType, bool clignotement)
		{
			if (this.renderView == null || this.renderType != renderType)
			{
				// Unsubscribes and cleans up the old view before its replacement is built.
				this.cleanupView();
				this.renderType = renderType;
				// Only VenteDirectX selects the DirectX view; every other RenderType gets the
				// drawing view.
				if (renderType == RenderType.VenteDirectX)
					this.renderView = new RenderViewDirectX(this.renderModel);
				else
					this.renderView = new RenderViewDrawing(this.renderModel);

				// These six subscriptions must match the ones cleanupView removes, or a discarded
				// view could still raise the controller's events.
				this.renderView.SiegeClick += new SiegeEventHandler(this.renderView_SiegeClick);
				this.renderView.SiegeDoubleClick += new SiegeEventHandler(this.renderView_SiegeDoubleClick);
				this.renderView.SiegeMouseEnter += new SiegeEventHandler(this.renderView_SiegeMouseEnter);
				this.renderView.SiegeMouseLeave += new SiegeEventHandler(this.renderView_SiegeMouseLeave);
				this.renderView.SiegeMouseMove += new SiegeEventHandler(this.renderView_SiegeMouseMove);
				this.renderView.PlanMouseMove += new PlanMouseMoveEventHandler(this.renderView_PlanMouseMove);
			}
			// Covers InitializeWindow having been called before the view existed.
			if (this.renderView.RenderHost == null && this.hwnd != IntPtr.Zero)
			{
				this.renderView.AssignHandle(this.hwnd);
			}
			this.renderView.Display(cleContingentFiltrage, niveauZoom, displayNumSiege, clignotement);

			// The mire is given the same display settings; the public screen is only repainted, by
			// the call below.
			if (this.renderViewMire != null)
				this.renderViewMire.Display(cleContingentFiltrage, niveauZoom, displayNumSiege, clignotement);
			this.RefreshMireEtEcranPublic();
		}

		/// <summary>
		/// Replaces any earlier mire and builds the new one over the main view present now, which
		/// is null when called before Display.
		/// </summary>
		public void InitializeMire(IntPtr hwnd)
		{
			if (this.renderViewMire != null)
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the earlier subscription.
				this.renderViewMire.MireClicked -= new RenderViewMire.MireClickedEventHandler(this.renderViewMire_MireClicked);
				this.renderViewMire.Cleanup();
			}
			this.renderViewMire = new RenderViewMire(this.renderModel, this.renderView);
			this.renderViewMire.MireClicked += new RenderViewMire.MireClickedEventHandler(this.renderViewMire_MireClicked);
			this.renderViewMire.AssignHandle(hwnd);
		}

		/// <summary>
		/// Replaces any earlier public screen view; uniquementdispo is handed on as is, and the
		/// view keeps the current main view.
		/// </summary>
		public void InitializeEcranPublic(IntPtr hwnd, bool uniquementdispo)
		{
			if (this.renderViewEcranPublic != null)
			{
				this.renderViewEcranPublic.Cleanup();
			}
			this.renderViewEcranPublic = new RenderViewEcranPublic(this.renderModel, this.renderView, uniquementdispo);
			this.renderViewEcranPublic.AssignHandle(hwnd);
		}

		/// <summary>
		/// Prints the plan of the given keys from a model of its own, with the connection of this
		/// one, and returns the path of the JPEG file written.
		/// </summary>
		public string PrintBMP(bool printBackground, bool imprimeContingent, bool imprimeStatut, bool imprimeNumPlace, int taillePolice, int cleReservationFiltrage, NiveauZoom niveauZoom, int cleRepresentation, int cleSalle, int cleBloc)
		{
			// A separate model keeps printing from changing what the displayed model has loaded;
			// it reuses this model's connection, station number and user key, with modeDegrade and
			// Acces false.
			RenderModel model = new RenderModel();
			RenderViewPrint view = null;
			try
			{
				model.InitializeDatabase(this.renderModel.Serveur, this.renderModel.Database, this.renderModel.UserName, this.renderModel.Password, this.renderModel.Port);
				model.LoadData(cleRepresentation, cleSalle, cleBloc, this.renderModel.NumeroPoste, this.renderModel.CleUtilisateur, false, false);
				view = new RenderViewPrint(model);
				view.NiveauZoom = niveauZoom;
				// the whole plan: no contingent filter (0 would keep only the seats out of contingent)
				view.CleContingentFiltrage = -1;
				return view.PrintAdjusted(printBackground, imprimeContingent, imprimeStatut, imprimeNumPlace, taillePolice, cleReservationFiltrage);
			}
			finally
			{
				// Runs even when loading or printing throws, and the exception still reaches the
				// caller; view is null when the failure came before its construction.
				if (view != null) view.Cleanup();
				model.Cleanup();
				model.Dispose();
			}
		}

		/// <summary>
		/// Each per-seat Change call casts the ISiegeData to SiegeData, so any other implementation
		/// throws InvalidCastException; changeEnBase is passed on unchanged to the model.
		/// </summary>
		public void ChangeZone(ISiegeData siege, string zone, bool changeEnBase)
		{
			this.renderModel.ChangeZone(zone, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeSerie(ISiegeData siege, int cle_Serie, bool changeEnBase)
		{
			this.renderModel.ChangeSerie(cle_Serie, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeImage(ISiegeData siege, int cle_Image, bool changeEnBase)
		{
			this.renderModel.ChangeImage(cle_Image, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeEtage(ISiegeData siege, int cle_Etage, bool changeEnBase)
		{
			this.renderModel.ChangeEtage(cle_Etage, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeDenomination(ISiegeData siege, int cle_Denomination, bool changeEnBase)
		{
			this.renderModel.ChangeDenomination(cle_Denomination, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeNumPlace(ISiegeData siege, string numPlace, bool changeEnBase)
		{
			this.renderModel.ChangeNumPlace(numPlace, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeNumPlaceBis(ISiegeData siege, string numPlaceBis, bool changeEnBase)
		{
			this.renderModel.ChangeNumPlaceBis(numPlaceBis, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeNumRang(ISiegeData siege, int numRang, bool changeEnBase)
		{
			this.renderModel.ChangeNumRang(numRang, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeNumDansRang(ISiegeData siege, int numDansRang, bool changeEnBase)
		{
			this.renderModel.ChangeNumDansRang(numDansRang, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeStatut(ISiegeData siege, int statut, bool changeEnBase)
		{
			this.renderModel.ChangeStatut(statut, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		public void ChangeContingent(ISiegeData siege, int cleContingent, bool changeEnBase)
		{
			this.renderModel.ChangeContingent(cleContingent, changeEnBase, (SiegeData) siege);
			this.Refresh();
		}

		/// <summary>
		/// The Selection variants pass the selected seats as an array, which is empty when the
		/// model has no Selections list.
		/// </summary>
		public void ChangeZoneSelection(string zone, bool changeEnBase)
		{
			this.renderModel.ChangeZone(zone, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeSerieSelection(int cle_Serie, bool changeEnBase)
		{
			this.renderModel.ChangeSerie(cle_Serie, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeImageSelection(int cle_Image, bool changeEnBase)
		{
			this.renderModel.ChangeImage(cle_Image, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeEtageSelection(int cle_Etage, bool changeEnBase)
		{
			this.renderModel.ChangeEtage(cle_Etage, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeDenominationSelection(int cle_Denomination, bool changeEnBase)
		{
			this.renderModel.ChangeDenomination(cle_Denomination, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeNumPlaceSelection(string numPlace, bool changeEnBase)
		{
			this.renderModel.ChangeNumPlace(numPlace, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeNumPlaceBisSelection(string numPlaceBis, bool changeEnBase)
		{
			this.renderModel.ChangeNumPlaceBis(numPlaceBis, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeNumRangSelection(int numRang, bool changeEnBase)
		{
			this.renderModel.ChangeNumRang(numRang, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeNumDansRangSelection(int numDansRang, bool changeEnBase)
		{
			this.renderModel.ChangeNumDansRang(numDansRang, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeStatutSelection(int statut, bool changeEnBase)
		{
			this.renderModel.ChangeStatut(statut, changeEnBase, this.selection());
			this.Refresh();
		}

		public void ChangeContingentSelection(int cleContingent, bool changeEnBase)
		{
			this.renderModel.ChangeContingent(cleContingent, changeEnBase, this.selection());
			this.Refresh();
		}

		/// <summary>
		/// The seat-to-room factor goes to the model, while zoom and offsets go to the main view
		/// only when it exists; all views are repainted either way.
		/// </summary>
		public void UpdateFacteurs(float facteurSiegeSalle, float facteurZoom, int decalageX, int decalageY)
		{
			this.renderModel.UpdateFacteurs(facteurSiegeSalle);
			if (this.renderView != null)
			{
				this.renderView.UpdateFacteurs(facteurZoom, decalageX, decalageY);
			}
			this.Refresh();
		}

		public ISiegeData GetSiegeAtLocation(int x, int y)
		{
			// Before Display there is no view, so no seat can be hit.
			if (this.renderView == null)
				return null;
			return this.renderView.GetSiegeAtLocation(x, y);
		}

		public IList GetSiegeBeetweenCtrlClick()
		{
			// An empty list instead of null lets callers iterate before Display.
			if (this.renderView == null)
				return new ArrayList();
			return this.renderView.GetSiegeBeetweenCtrlClick();
		}

		public IList GetSelection()
		{
			// A copy, so a caller changing the list does not touch the model's Selections.
			return new ArrayList(this.selection());
		}

		public int VerifieSalle(TypesVerification typeVerification)
		{
			// The model's count is returned unchanged after the views are repainted.
			int count = this.renderModel.VerifieSalle(typeVerification);
			this.Refresh();
			return count;
		}

		/// <summary>
		/// Releases the main view, then the mire after unsubscribing from it, then the public
		/// screen, and the model last. The view fields go back to null, so a later Display builds a
		/// fresh view.
		/// </summary>
		public void Cleanup()
		{
			this.cleanupView();
			if (this.renderViewMire != null)
			{
				this.renderViewMire.MireClicked -= new RenderViewMire.MireClickedEventHandler(this.renderViewMire_MireClicked);
				this.renderViewMire.Cleanup();
				this.renderViewMire = null;
			}
			if (this.renderViewEcranPublic != null)
			{
				this.renderViewEcranPublic.Cleanup();
				this.renderViewEcranPublic = null;
			}
			this.renderModel.Cleanup();
		}

		/// <summary>
		/// Unlike Cleanup, this also disposes the model, which the controller never recreates.
		/// </summary>
		public void Dispose()
		{
			this.Cleanup();
			this.renderModel.Dispose();
		}

		/// <summary>The selected seats, from the indexes the model keeps in Selections.</summary>
		private SiegeData[] selection()
		{
			// Each entry is cast to int and used as an index into Sieges; for example, Selections
			// [4, 7] gives Sieges[4] and Sieges[7]. An entry that is not an int throws
			// InvalidCastException.
			IList indexes = this.renderModel.Selections;
			if (indexes == null)
				return new SiegeData[0];
			SiegeData[] sieges = new SiegeData[indexes.Count];
			for (int i = 0; i < sieges.Length; i++)
			{
				sieges[i] = (SiegeData) this.renderModel.Sieges[(int) indexes[i]];
			}
			return sieges;
		}

		/// <summary>Repaints every view; the mire rebuilds its cached picture.</summary>
		private void Refresh()
		{
			// The main view is skipped until Display has built it.
			if (this.renderView != null)
				this.renderView.Refresh();
			this.RefreshMireEtEcranPublic();
		}

		private void RefreshMireEtEcranPublic()
		{
			if (this.renderViewMire != null)
			{
				// Dropping the cached picture first makes the mire's Refresh draw the model's
				// current state.
				this.renderViewMire.CleanupMire();
				this.renderViewMire.Refresh();
			}
			if (this.renderViewEcranPublic != null)
				this.renderViewEcranPublic.Refresh();
		}

		private void cleanupView()
		{
			// Nothing to release before the first Display or after an earlier cleanup.
			if (this.renderView == null)
				return;
			this.renderView.SiegeClick -= new SiegeEventHandler(this.renderView_SiegeClick);
			this.renderView.SiegeDoubleClick -= new SiegeEventHandler(this.renderView_SiegeDoubleClick);
			this.renderView.SiegeMouseEnter -= new SiegeEventHandler(this.renderView_SiegeMouseEnter);
			this.renderView.SiegeMouseLeave -= new SiegeEventHandler(this.renderView_SiegeMouseLeave);
			this.renderView.SiegeMouseMove -= new SiegeEventHandler(this.renderView_SiegeMouseMove);
			this.renderView.PlanMouseMove -= new PlanMouseMoveEventHandler(this.renderView_PlanMouseMove);
			this.renderView.Cleanup();
			// Null makes the next Display build a new view.
			this.renderView = null;
		}

		/// <summary>
		/// A click selects the seat clicked, or after a Ctrl-click the seats between it and the
		/// first one (the press before it has cleared the model's selection).
		/// </summary>
		private void renderView_SiegeClick(object sender, ISiegeEventArgs e)
		{
			// IList.Add returns the new entry's position, which the seat remembers; the -1 test
			// keeps a seat from being added twice. For example, with Selections empty and
			// unselected seats of Index 12 and 13, Selections becomes [12, 13] and their
			// SelectionArrayIndex becomes 0 and 1.
			if (this.renderModel.Selections != null)
			{
				foreach (SiegeData siege in this.renderView.GetSiegeBeetweenCtrlClick())
				{
					if (siege.SelectionArrayIndex == -1)
						siege.SelectionArrayIndex = this.renderModel.Selections.Add(siege.Index);
				}
				this.Refresh();
			}
			// Raised after the selection is updated, so a VB6 handler calling GetSelection sees
			// the new seats; it is raised even when the model has no Selections.
			if (this.SiegeClick != null)
				this.SiegeClick(sender, e);
		}

		/// <summary>
		/// This and the handlers below raise the controller's event only when VB6 has subscribed,
		/// passing on the view as sender.
		/// </summary>
		private void renderView_SiegeDoubleClick(object sender, ISiegeEventArgs e)
		{
			if (this.SiegeDoubleClick != null)
				this.SiegeDoubleClick(sender, e);
		}

		private void renderView_SiegeMouseEnter(object sender, ISiegeEventArgs e)
		{
			if (this.SiegeMouseEnter != null)
				this.SiegeMouseEnter(sender, e);
		}

		private void renderView_SiegeMouseLeave(object sender, ISiegeEventArgs e)
		{
			if (this.SiegeMouseLeave != null)
				this.SiegeMouseLeave(sender, e);
		}

		private void renderView_SiegeMouseMove(object sender, ISiegeEventArgs e)
		{
			if (this.SiegeMouseMove != null)
				this.SiegeMouseMove(sender, e);
		}

		private void renderView_PlanMouseMove(object sender, int x, int y, int planWidth, int planHeight)
		{
			if (this.PlanMouseMove != null)
				this.PlanMouseMove(sender, x, y, planWidth, planHeight);
		}

		/// <summary>
		/// Centres the main view on the point clicked in the mire: the point, in the mire's
		/// pixels, is taken as a share of the mire's buffer and applied to the main background.
		/// </summary>
		private void renderViewMire_MireClicked(object sender, RenderViewMire.MireClickedEventArgs e)
		{
			// A zero buffer width or height is a divisor below, so the click is ignored; it is
			// also ignored without a view or host.
			if (this.renderView == null || this.renderView.RenderHost == null || e.BackBufferSize.Width == 0 || e.BackBufferSize.Height == 0)
				return;
			Size background = this.renderView.BackgroundSize;
			// For example, a mire buffer 200 wide, a click at X 50, a background 2000 wide and a
			// host 800 wide give 50 × 2000 / 200 − 400 = 100, which puts background point 500 at
			// the host's centre.
			float x = e.PointToCenter.X * background.Width / e.BackBufferSize.Width - this.renderView.RenderHost.Width / 2f;
			float y = e.PointToCenter.Y * background.Height / e.BackBufferSize.Height - this.renderView.RenderHost.Height / 2f;
			this.renderView.Origin = new PointF(x, y);
			// Only the main view is repainted; the mire is left as drawn.
			this.renderView.Refresh();
		}

		/// <summary>
		/// Runs when the assembly is registered for COM, and passes this type to ComUtils;
		/// ComUnregister does the same at unregistration.
		/// </summary>
		[ComRegisterFunction()]
		static void ComRegister(Type t)
		{
			ComUtils.ComRegister(t);
		}

		[ComUnregisterFunction()]
		static void ComUnregister(Type t)
		{
			ComUtils.ComUnregister(t);
		}
	}
}
