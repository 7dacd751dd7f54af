/*
 * Checks what LoadData puts in the model: the mode, and the four seats of the show or the venue
 * with their positions, series colours and keys. It also covers the scaling of a venue that has no
 * coordinates and which background image is chosen when a shared one exists.
 */
using System.Drawing;
using Norvatro.VB6.Plan;
using Xunit;

namespace Norvatro.Tests.Plan
{
	[Collection("plan")]
	public class PlanLoadTests
	{
		readonly PlanFixture db;
		public PlanLoadTests(PlanFixture db) { this.db = db; db.Seed(); }

		[Theory]
		[InlineData(PlanFixture.Representation, Modes.Representation)]
		[InlineData(0, Modes.Salle)]
		public void LoadData_reads_the_seats_of_the_show_or_of_the_venue(int cleRepresentation, Modes mode)
		{
			using (RendererControler c = db.Controler(cleRepresentation))
			{
				RenderModel m = (RenderModel) c.RenderModel;
				Assert.Equal(mode, m.Mode);
				Assert.True(m.Ready);
				Assert.Equal(4, m.Sieges.Count);
				foreach (SiegeData s in m.Sieges)
				{
					// NumeroDansRang 1 to 4 indexes the fixture's arrays 0 to 3.
					int i = s.NumeroDansRang - 1;
					Assert.Equal("A" + s.NumeroDansRang, s.NumeroPlace);
					Assert.Equal(PlanFixture.SeatX[i], s.x);
					Assert.Equal(PlanFixture.SeatY, s.y);
					Assert.Equal((i < 2 ? PlanFixture.Rouge : PlanFixture.Bleu).ToArgb(), s.couleurSerie.ToArgb());
					// Show seats are keyed 101 to 104 and venue seats 1 to 4.
					Assert.Equal(mode == Modes.Representation ? 100 + i + 1 : i + 1, mode == Modes.Representation ? s.Cle_PlaceRep : s.Cle_place);
				}
				// the sold seat of the show is in the Edites list; the venue has no status
				Assert.Equal(mode == Modes.Representation ? 1 : 0, m.Edites.Count);
			}
		}

		[Fact]
		public void LoadData_scales_a_venue_without_coordinates_to_the_plan_width()
		{
			db.Exec("UPDATE SALLE SET DIRECTX = 0");
			db.Exec("DELETE FROM COORDONNEES_PLACE");
			// Spreads the venue seats from 0 to 1023 in thirds, so the first and last seat lie
			// 1023 apart before LoadData scales them.
			db.Exec("UPDATE PLAN_PLACE SET X = 1023 * (CLE_PLACE - 1) / 3");
			using (RendererControler c = db.Controler(0))
			{
				RenderModel m = (RenderModel) c.RenderModel;
				Assert.True(m.Salle.Hauteur > 0);
				SiegeData premier = null, dernier = null;
				foreach (SiegeData s in m.Sieges)
				{
					if (s.Cle_place == 1) premier = s;
					if (s.Cle_place == 4) dernier = s;
				}
				Assert.InRange(dernier.x - premier.x, 1000, 1024);
			}
		}

		[Fact]
		public void LoadData_takes_the_newest_image_whether_shared_or_of_the_venue()
		{
			// a shared background, newer than the venue's own
			db.Exec("INSERT INTO IMAGE (CLE_SALLE, TYPE, NIVEAUZOOM, DATE, DATA) SELECT 0, " + (int) TypesImage.Fond + ", 0, '2025-01-01', DATA FROM IMAGE WHERE TYPE = " + (int) TypesImage.Fauteuil);
			// The shared background above (venue key 0) is a copy of the 16 × 16 seat image with a
			// later date, so a 16 × 16 result shows it won over the venue's 200 × 100 background.
			using (RendererControler c = db.Controler(0))
			{
				ImageData fond = ((RenderModel) c.RenderModel).GetImageDataPourNiveauZoomEtType(TypesImage.Fond, NiveauZoom.Tous);
				Assert.Equal(new Size(16, 16), fond.Size);
			}
		}
	}
}
