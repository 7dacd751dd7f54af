/*
 * Drives a RendererControler against the seeded plan database and checks both its model and the
 * rows it writes. It covers printing a bitmap, editing seat fields, selecting a seat with
 * simulated mouse events, validating seat numbers and choosing the view. Theories run cases in
 * show mode (performance 10) and in venue mode (key 0), and each controller is disposed at the
 * end.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvatro.VB6.Plan;
using Xunit;

namespace Norvatro.Tests.Plan
{
	[Collection("plan")]
	public class PlanControlerTests
	{
		readonly PlanFixture db;
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from the freshly seeded
		/// venue.
		/// </summary>
		public PlanControlerTests(PlanFixture db) { this.db = db; db.Seed(); }

		static SiegeData Seat(RendererControler c, int numDansRang)
		{
			foreach (SiegeData s in c.RenderModel.Sieges)
				if (s.NumeroDansRang == numDansRang) return s;
			return null;
		}

		static void AssertColor(Color expected, Color actual)
		{
			// Each colour channel may differ by at most 39, and the failure message shows both
			// colours.
			Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40, expected + " != " + actual);
		}

		[Theory]
		[InlineData(PlanFixture.Representation)]
		[InlineData(0)]
		public void PrintBMP_draws_the_background_and_the_seats_in_their_series_colours(int cleRepresentation)
		{
			using (RendererControler c = db.Controler(cleRepresentation))
			{
				// the show's seat 1 goes to series 2 in the database: a second print shows it
				c.ChangeSerie(Seat(c, 1), 2, true);
				string path = c.PrintBMP(true, true, true, false, 8, -1, NiveauZoom.Tous, cleRepresentation, PlanFixture.Salle, 1);
				using (Bitmap b = new Bitmap(path))
				{
					Assert.Equal(new Size(200, 100), b.Size);
					AssertColor(PlanFixture.Fond, b.GetPixel(5, 5));
					// Seat 1 was moved to series 2 above, so it is now blue; seat 2 stays red and
					// seat 4 is blue as seeded.
					AssertColor(PlanFixture.Bleu, b.GetPixel(PlanFixture.SeatX[0], PlanFixture.SeatY));
					AssertColor(PlanFixture.Rouge, b.GetPixel(PlanFixture.SeatX[1], PlanFixture.SeatY));
					AssertColor(PlanFixture.Bleu, b.GetPixel(PlanFixture.SeatX[3], PlanFixture.SeatY));
				}
			}
		}

		[Theory]
		[InlineData(PlanFixture.Representation, "PLACE_REPRESENTATION", "CLE_PLACEREPRESENTATION = 102", 1)]
		[InlineData(0, "PLAN_PLACE", "CLE_PLACE = 2", 1)]
		[InlineData(0, "PLAN_PLACE", "CLE_PLACE = 2", 0)]
		public void Change_writes_the_seat_to_the_show_or_the_venue_only_when_asked(int cleRepresentation, string table, string where, int directX)
		{
			// a venue without DirectX has no coordinates
			db.Exec("UPDATE SALLE SET DIRECTX = " + directX);
			// The condition is a constant: with directX 0 it reads 0 = 0 and deletes every
			// coordinate row, and with 1 it reads 1 = 0 and deletes none.
			db.Exec("DELETE FROM COORDONNEES_PLACE WHERE " + directX + " = 0");
			using (RendererControler c = db.Controler(cleRepresentation))
			{
				SiegeData s = Seat(c, 2);
				// With false the change stays in the model, so the seat shows row 7 while the
				// database row still holds 1.
				c.ChangeNumRang(s, 7, false);
				Assert.Equal(7, s.NumeroDeRang);
				Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT NUM_RANG FROM " + table + " WHERE " + where)));
				// With true the row gets the seat's current values, so the unsaved row 7 is
				// written as well as B7.
				c.ChangeNumPlace(s, "B7", true);
				Assert.Equal("7|B7", db.Scalar("SELECT CONCAT(NUM_RANG, '|', NUM_PLACE) FROM " + table + " WHERE " + where));
				// the seat read back is that seat, not another row
				Assert.Equal(2, s.NumeroDansRang);
				// that row alone, of the 8 seats of both tables
				Assert.Equal(7, Convert.ToInt32(db.Scalar("SELECT (SELECT COUNT(*) FROM PLAN_PLACE WHERE NUM_RANG = 1) + (SELECT COUNT(*) FROM PLACE_REPRESENTATION WHERE NUM_RANG = 1)")));
			}
		}

		[Fact]
		public void ChangeStatut_and_ChangeContingent_move_the_seat_and_copy_the_labels_into_the_show()
		{
			using (RendererControler c = db.Controler(PlanFixture.Representation))
			{
				SiegeData s = Seat(c, 4);
				c.ChangeStatut(s, 1, true);
				c.ChangeContingent(s, 5, true);
				Assert.Equal(0, c.RenderModel.Edites.Count);
				// Reserves holds seat indexes, not seats, and the ArrayList copy turns it into an
				// array for the comparison.
				Assert.Equal(new object[] { s.Index }, new System.Collections.ArrayList(c.RenderModel.Reserves).ToArray());
				// Row 104 is the show's seat 4, and Web is the name of contingent 5 in CONTINGENT.
				Assert.Equal("1|5|Web", db.Scalar("SELECT CONCAT(STATUT_PLACE, '|', CLE_CONTINGENT, '|', LIBELLE_CONTINGENT) FROM PLACE_REPRESENTATION WHERE CLE_PLACEREPRESENTATION = 104"));
				Assert.Equal("Web", s.LibelleContingent);
				Assert.Equal(5, s.contingent.cle);
			}
		}

		/// <summary>
		/// Calls the view's non-public mouse handler by name with one left click at (x, y), so no
		/// real window is needed.
		/// </summary>
		static void Mouse(RenderView view, string method, int x, int y)
		{
			view.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(view, new object[] { view, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void A_click_on_the_view_selects_the_seat_and_Change_Selection_edits_it()
		{
			using (RendererControler c = db.Controler(0))
			{
				ISiegeData clicked = null;
				c.SiegeClick += (sender, e) => clicked = (ISiegeData) e.SiegeDatas[0];
				c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);
				// seats twice their image size, plan zoomed twice: the 16px seat covers 64 screen pixels
				c.UpdateFacteurs(2f, 2f, 0, 0);
				// Seat 3 sits at x 120, so 2 × (120 + 12) = 264 hits it and 2 × (120 + 20) = 280
				// hits nothing; the hit area ends between 12 and 20 plan units right of x.
				Assert.Same(Seat(c, 3), c.GetSiegeAtLocation(2 * (PlanFixture.SeatX[2] + 12), 2 * PlanFixture.SeatY));
				Assert.Null(c.GetSiegeAtLocation(2 * (PlanFixture.SeatX[2] + 20), 2 * PlanFixture.SeatY));

				Mouse(c.RenderView, "OnMouseDown", 2 * PlanFixture.SeatX[1], 2 * PlanFixture.SeatY);
				Mouse(c.RenderView, "OnMouseUp", 2 * PlanFixture.SeatX[1], 2 * PlanFixture.SeatY);
				Assert.Same(Seat(c, 2), clicked);
				Assert.Equal(new object[] { Seat(c, 2) }, new System.Collections.ArrayList(c.GetSelection()).ToArray());

				// The zone goes to the selected seat only, and with true it also goes to the
				// database, so the other three seats keep Z.
				c.ChangeZoneSelection("Loge", true);
				Assert.Equal("Loge", db.Scalar("SELECT ZONE FROM PLAN_PLACE WHERE CLE_PLACE = 2"));
				Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM PLAN_PLACE WHERE ZONE = 'Loge'")));

				// a press on no seat clears the selection
				Mouse(c.RenderView, "OnMouseDown", 5, 5);
				Assert.Empty(c.GetSelection());
			}
		}

		/// <summary>
		/// A9 is unique, A1 repeats seat 1's number and a blank is invalid; the two A1 seats count
		/// as one invalid seat.
		/// </summary>
		[Theory]
		[InlineData("A9", 0)]
		[InlineData("A1", 1)]
		[InlineData(" ", 1)]
		public void VerifieSalle_counts_the_seats_whose_number_repeats_or_is_blank(string numPlace, int invalides)
		{
			using (RendererControler c = db.Controler(0))
			{
				c.ChangeNumPlace(Seat(c, 2), numPlace, false);
				Assert.Equal(invalides, c.VerifieSalle(TypesVerification.NumPlace));
				Assert.Equal(invalides, c.RenderModel.Invalides.Count);
			}
		}

		[Fact]
		public void Display_picks_the_view_by_render_type()
		{
			using (RendererControler c = db.Controler(PlanFixture.Representation))
			{
				c.Display(-1, NiveauZoom.Travail, true, RenderType.VenteDirectX, false);
				RenderView dx = c.RenderView;
				Assert.IsType<RenderViewDirectX>(dx);
				Assert.Equal(NiveauZoom.Travail, dx.NiveauZoom);
				c.Display(-1, NiveauZoom.Travail, true, RenderType.VenteDirectX, false);
				Assert.Same(dx, c.RenderView);
				// The switch to drawing replaces the view, and the first argument, 5, becomes the
				// contingent filter.
				c.Display(5, NiveauZoom.Ajuste, false, RenderType.VenteDrawing, false);
				Assert.IsType<RenderViewDrawing>(c.RenderView);
				Assert.Equal(5, c.RenderView.CleContingentFiltrage);
			}
		}
	}
}
