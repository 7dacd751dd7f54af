/*
 * Runs the seat-plan controller inside real panels and checks the result on screen. A PlanFixture
 * is seeded for each test, and RendererControler is handed panel handles for the main view and, in
 * the last test, the mire and the public screen. Colours are read with NativeWindowTests' helpers
 * and compared loosely by Near. The pointer is moved through Cursor.Position, while clicks go
 * through the X server's XTest extension. Being in the "plan" collection keeps these tests from
 * running alongside the other window tests.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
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
        /// <summary>
        /// xUnit builds a new instance per test, so Seed runs before every test.
        /// </summary>
        public PlanWindowTests(PlanFixture db) { this.db = db; db.Seed(); }

        /// <summary>
        /// Every channel must be within 39 of the expected value; e.g. (200, 0, 0) against (230,
        /// 20, 10) passes, while a 40 difference on any channel fails.
        /// </summary>
        static bool Near(Color expected, Color actual)
        {
            return Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40;
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, UIntPtr delay);

        /// <summary>A left click at that point of the screen, through the X server as the user's own.</summary>
        static void Click(Point screen)
        {
            // A null name opens the display named by the DISPLAY variable; screen -1 moves the
            // pointer on its current screen, then button 1 is pressed and released with no delay.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XTestFakeMotionEvent(display, -1, screen.X, screen.Y, UIntPtr.Zero);
            XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero);
            XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero);
            // Closing the display flushes the queued fake events to the server before the method
            // returns.
            XCloseDisplay(display);
        }

        static Panel AddPanel(Form form, Rectangle bounds)
        {
            Panel panel = new Panel();
            panel.BorderStyle = BorderStyle.None;
            panel.Bounds = bounds;
            form.Controls.Add(panel);
            return panel;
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
                // Here the window is initialised before Display; the next test uses the reverse
                // order.
                c.InitializeWindow(panel.Handle);
                c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);

                Func<int, int, Color> at = (x, y) => NativeWindowTests.ScreenPixel(panel.PointToScreen(new Point(x, y)));
                // the background comes from the view's loader thread, whose Refresh repaints the window
                Assert.True(NativeWindowTests.Pump(() => Near(PlanFixture.Fond, at(5, 5))), "background");
                Assert.True(Near(PlanFixture.Rouge, at(PlanFixture.SeatX[0], PlanFixture.SeatY)), "seat 1 red at its place");
                Assert.True(Near(PlanFixture.Bleu, at(PlanFixture.SeatX[2], PlanFixture.SeatY)), "seat 3 blue");

                Cursor.Position = panel.PointToScreen(new Point(PlanFixture.SeatX[2], PlanFixture.SeatY));
                Assert.True(NativeWindowTests.Pump(() => entered != null), "SiegeMouseEnter");
                // Index 2 of SeatX is the third seat, hence number 3 in its row.
                Assert.Equal(3, entered.NumeroDansRang);
                c.Cleanup();
            }
        }

        [Fact]
        public void A_panel_handed_twice_raises_one_SiegeClick_per_click()
        {
            Panel panel;
            using (Form form = NativeWindowTests.Host(out panel, new Rectangle(0, 0, 200, 100)))
            using (RendererControler c = db.Controler(0))
            {
                int clicks = 0;
                c.SiegeClick += (s, e) => clicks++;
                c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);
                c.InitializeWindow(panel.Handle);
                // The same handle is handed twice, and the test expects exactly one SiegeClick per
                // physical click.
                c.InitializeWindow(panel.Handle);
                // the seat's image comes from the view's loader thread
                Assert.True(NativeWindowTests.Pump(() => c.GetSiegeAtLocation(PlanFixture.SeatX[2], PlanFixture.SeatY) != null), "seat 3 under the pointer");
                Click(panel.PointToScreen(new Point(PlanFixture.SeatX[2], PlanFixture.SeatY)));
                Assert.True(NativeWindowTests.Pump(() => clicks > 0), "SiegeClick");
                Assert.Equal(1, clicks);
                c.Cleanup();
            }
        }

        // The mire (the whole plan in small) and the public screen (free seats only) beside a main view half the plan's size.
        [Fact]
        public void A_click_in_the_mire_recentres_the_main_view_and_the_public_screen_and_the_mire_follow_a_change()
        {
            Panel main;
            using (Form form = NativeWindowTests.Host(out main, new Rectangle(0, 0, 100, 50)))
            using (RendererControler c = db.Controler(PlanFixture.Representation))
            {
                // The form grows to fit the main view at (0, 0, 100, 50), the mire below it ending
                // at y 110, and the public screen ending at x 320.
                form.ClientSize = new Size(340, 130);
                Panel mire = AddPanel(form, new Rectangle(0, 60, 100, 50)), ecran = AddPanel(form, new Rectangle(120, 0, 200, 100));
                c.InitializeWindow(main.Handle);
                c.InitializeMire(mire.Handle);
                c.InitializeEcranPublic(ecran.Handle, true);
                c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);

                // the mire at half the plan's size, the public screen at its size; seat 4 is sold
                Func<Panel, int, int, Color> at = (p, x, y) => NativeWindowTests.ScreenPixel(p.PointToScreen(new Point(x, y)));
                Assert.True(NativeWindowTests.Pump(() => Near(PlanFixture.Rouge, at(ecran, PlanFixture.SeatX[0], PlanFixture.SeatY))), "public screen: seat 1 red");
                Assert.True(Near(PlanFixture.Bleu, at(ecran, PlanFixture.SeatX[2], PlanFixture.SeatY)), "public screen: seat 3 blue");
                Assert.True(Near(PlanFixture.Fond, at(ecran, PlanFixture.SeatX[3], PlanFixture.SeatY)), "public screen: sold seat 4 left out");
                Assert.True(Near(PlanFixture.Rouge, at(mire, PlanFixture.SeatX[0] / 2, PlanFixture.SeatY / 2)), "mire: seat 1 red");
                Assert.True(Near(PlanFixture.Fond, at(mire, PlanFixture.SeatX[3] / 2, PlanFixture.SeatY / 2)), "mire: sold seat 4 left out");

                // (60, 30) of the mire is (120, 60) of the plan: the main view's 100x50 centred on it
                Click(mire.PointToScreen(new Point(60, 30)));
                // Centring the 100x50 view on (120, 60) gives the origin (120 - 50, 60 - 25) =
                // (70, 35).
                Assert.True(NativeWindowTests.Pump(() => c.RenderView.Origin == new PointF(70, 35)), "main view origin " + c.RenderView.Origin);

                SiegeData seat1 = null;
                foreach (SiegeData s in c.RenderModel.Sieges)
                    if (s.NumeroDansRang == 1) seat1 = s;
                // After this status change the seat is expected to vanish, like the sold seat 4,
                // from both the public screen and the mire.
                c.ChangeStatut(seat1, 3, false);
                Assert.True(NativeWindowTests.Pump(() => Near(PlanFixture.Fond, at(ecran, PlanFixture.SeatX[0], PlanFixture.SeatY))), "public screen: seat 1 sold");
                Assert.True(Near(PlanFixture.Fond, at(mire, PlanFixture.SeatX[0] / 2, PlanFixture.SeatY / 2)), "mire: seat 1 sold");
                c.Cleanup();
            }
        }
    }
}
