using System;
using System.Drawing;
using System.Windows.Forms;
using Norvatro.Tests.Plan;
using Norvatro.VB6.Plan;
using Xunit;

namespace Norvatro.Tests.Window
{
    // The plan's main view in a window, as the host shows it: the controller on a borderless panel's handle.
    [Collection("plan")]
    public class PlanWindowTests
    {
        readonly PlanFixture db;
        public PlanWindowTests(PlanFixture db) { this.db = db; db.Seed(); }

        static bool Near(Color expected, Color actual)
        {
            return Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40;
        }

        [Fact]
        public void The_view_paints_the_seats_in_the_window_and_the_pointer_on_a_seat_raises_its_event()
        {
            Panel panel;
            using (Form form = NativeWindowTests.Host(out panel, new Rectangle(0, 0, 200, 100)))
            using (RendererControler c = db.Controler(0))
            {
                ISiegeData entered = null;
                c.SiegeMouseEnter += (s, e) => entered = (ISiegeData) e.SiegeDatas[0];
                c.InitializeWindow(panel.Handle);
                c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);

                Func<int, int, Color> at = (x, y) => NativeWindowTests.ScreenPixel(panel.PointToScreen(new Point(x, y)));
                // the background comes from the view's loader thread, whose Refresh repaints the window
                Assert.True(NativeWindowTests.Pump(() => Near(PlanFixture.Fond, at(5, 5))), "background");
                Assert.True(Near(PlanFixture.Rouge, at(PlanFixture.SeatX[0], PlanFixture.SeatY)), "seat 1 red at its place");
                Assert.True(Near(PlanFixture.Bleu, at(PlanFixture.SeatX[2], PlanFixture.SeatY)), "seat 3 blue");

                Cursor.Position = panel.PointToScreen(new Point(PlanFixture.SeatX[2], PlanFixture.SeatY));
                Assert.True(NativeWindowTests.Pump(() => entered != null), "SiegeMouseEnter");
                Assert.Equal(3, entered.NumeroDansRang);
                c.Cleanup();
            }
        }
    }
}
