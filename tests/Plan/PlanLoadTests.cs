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
					int i = s.NumeroDansRang - 1;
					Assert.Equal("A" + s.NumeroDansRang, s.NumeroPlace);
					Assert.Equal(PlanFixture.SeatX[i], s.x);
					Assert.Equal(PlanFixture.SeatY, s.y);
					Assert.Equal((i < 2 ? PlanFixture.Rouge : PlanFixture.Bleu).ToArgb(), s.couleurSerie.ToArgb());
					Assert.Equal(mode == Modes.Representation ? 100 + i + 1 : i + 1, mode == Modes.Representation ? s.Cle_PlaceRep : s.Cle_place);
				}
				// the sold seat of the show is in the Edites list; the venue has no status
				Assert.Equal(mode == Modes.Representation ? 1 : 0, m.Edites.Count);
			}
		}
	}
}
