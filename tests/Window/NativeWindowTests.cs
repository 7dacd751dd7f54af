/*
 * Checks NativeWindow against a real panel handle by reading back screen pixels and pointer
 * events. Host shows a borderless form around a white panel, and Pump processes window messages
 * until a condition holds or a timeout passes. ScreenPixel reads one on-screen colour.
 * PlanWindowTests reuses all three helpers, and each test releases the wrapped handle before the
 * form is disposed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using NativeWindow = Norvatro.Common.Win32.NativeWindow;

namespace Norvatro.Tests.Window
{
    // 001's NativeWindow on a borderless panel's handle, through the user32 stand-in (stubs/user32); run under xvfb-run.
    // In the plan's collection: the window tests run one at a time (one screen, one pointer).
    [Collection("plan")]
    public class NativeWindowTests
    {
        /// <summary>
        /// Default placement: a 100x80 panel at (20, 30) in the form's client area.
        /// </summary>
        internal static Form Host(out Panel panel)
        {
            return Host(out panel, new Rectangle(20, 30, 100, 80));
        }

        internal static Form Host(out Panel panel, Rectangle bounds)
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(700, 500); // away from the corner where other windows open
            // The client area leaves a 20-pixel margin right of and below the panel; the default
            // bounds give 140x130.
            form.ClientSize = new Size(bounds.Right + 20, bounds.Bottom + 20);
            panel = new Panel();
            panel.BorderStyle = BorderStyle.None;
            panel.BackColor = Color.White;
            panel.Bounds = bounds;
            form.Controls.Add(panel);
            form.Show();
            return form;
        }

        /// <summary>
        /// Each round first processes pending messages, then tests done, then sleeps 20 ms; it
        /// returns true as soon as done holds and false once ms (default 5000) has elapsed.
        /// </summary>
        internal static bool Pump(Func<bool> done, int ms = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                if (done()) return true;
                System.Threading.Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// The pixel is copied from the screen itself, so anything covering the form would be read
        /// instead of the panel.
        /// </summary>
        internal static Color ScreenPixel(Point p)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }

        [Fact]
        public void PaintDrawsOverThePanelAtItsPlace()
        {
            Panel panel;
            using (Form form = Host(out panel))
            {
                NativeWindow host = new NativeWindow(panel.Handle);
                host.Paint += (s, e) => e.Graphics.FillRectangle(Brushes.Blue, 10, 10, 30, 20);
                // The wrapper reports the wrapped handle's size, here the panel's 100x80.
                Assert.Equal(new Size(100, 80), new Size(host.Width, host.Height));

                host.Refresh();
                Point inside = panel.PointToScreen(new Point(25, 20));
                Point outside = panel.PointToScreen(new Point(60, 50));
                // (25, 20) falls inside the filled rectangle, which spans x 10 to 40 and y 10 to
                // 30; (60, 50) lies outside it and must stay the panel's white.
                Assert.True(Pump(() => ScreenPixel(inside).ToArgb() == Color.Blue.ToArgb()), "blue at the painted place");
                Assert.Equal(Color.White.ToArgb(), ScreenPixel(outside).ToArgb());
                host.ReleaseHandle();
            }
        }

        [Fact]
        public void MouseOverThePanelRaisesEnterMoveAndLeave()
        {
            Panel panel;
            using (Form form = Host(out panel))
            {
                NativeWindow host = new NativeWindow(panel.Handle);
                bool entered = false;
                Point moved = Point.Empty;
                host.MouseEnter += (s, e) => entered = true;
                host.MouseMove += (s, e) => moved = e.Location;
                // The condition is never met, so this always waits the full 300 ms before the
                // pointer is moved.
                Pump(() => false, 300);

                Cursor.Position = panel.PointToScreen(new Point(40, 30));
                Assert.True(Pump(() => moved == new Point(40, 30)), "mouse move at (40, 30)");
                Assert.True(entered);

                bool left = false;
                // The leave handler is added only after the enter has been seen; x 150 lies past
                // the panel's 100-pixel width.
                host.MouseLeave += (s, e) => left = true;
                Cursor.Position = panel.PointToScreen(new Point(150, 30));
                Assert.True(Pump(() => left), "mouse leave");
                host.ReleaseHandle();
            }
        }
    }
}
