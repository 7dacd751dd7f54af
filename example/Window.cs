// plan-show: the seat plan in a real window (main view, mire, public screen), as the VB6 program shows it.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Norvatro.VB6.Plan;

namespace Norvatro.Example
{
    static partial class Program
    {
        // plan-show SERVER DB USER PWD PORT CLE_REPRESENTATION CLE_SALLE CLE_BLOC [directx] [SECONDS]
        static int PlanShow(string[] args)
        {
            // Optional operands follow the eight plan operands: directx, if present, must come
            // first, then SECONDS.
            if (args.Length < 9) return Usage();
            int next = 9;
            RenderType renderType = RenderType.VenteDrawing;
            if (args.Length > next && args[next] == "directx")
            {
                renderType = RenderType.VenteDirectX;
                next++;
            }
            // An absent SECONDS or a value of 0 leaves the window open until it is closed by hand.
            int seconds = args.Length > next ? int.Parse(args[next]) : 0;

            Form form = new Form();
            form.Text = "plan-show";
            // The client area fits the panels exactly: 640 + 240 = 880 wide, and the mire's 160
            // plus the public screen's 320 make the 480 height.
            form.ClientSize = new Size(880, 480);
            Panel main = PlanPanel(form, new Rectangle(0, 0, 640, 480));
            Panel mire = PlanPanel(form, new Rectangle(640, 0, 240, 160));
            Panel ecran = PlanPanel(form, new Rectangle(640, 160, 240, 320));

            RendererControler c = new RendererControler();
            // Each seat event prints the seats it carries, formatted by Sieges.
            c.SiegeClick += (s, e) =>
            {
                Console.WriteLine("SiegeClick " + Sieges(e.SiegeDatas));
                // On every click the seats between Ctrl-clicks are fetched, but only a list of
                // more than one seat is printed.
                IList between = c.GetSiegeBeetweenCtrlClick();
                if (between.Count > 1) Console.WriteLine("GetSiegeBeetweenCtrlClick " + Sieges(between));
            };
            c.SiegeDoubleClick += (s, e) => Console.WriteLine("SiegeDoubleClick " + Sieges(e.SiegeDatas));
            c.SiegeMouseEnter += (s, e) => Console.WriteLine("SiegeMouseEnter " + Sieges(e.SiegeDatas));
            c.SiegeMouseLeave += (s, e) => Console.WriteLine("SiegeMouseLeave " + Sieges(e.SiegeDatas));
            c.SiegeMouseMove += (s, e) => Console.WriteLine("SiegeMouseMove " + Sieges(e.SiegeDatas));
            c.PlanMouseMove += (s, x, y, w, h) => Console.WriteLine("PlanMouseMove " + x + "," + y + " of " + w + "x" + h);
            // after the controller has centred the main view on the mire's click
            mire.MouseUp += (s, e) => form.BeginInvoke(new MethodInvoker(() =>
                Console.WriteLine("main view origin " + c.RenderView.Origin.X + "," + c.RenderView.Origin.Y)));

            // Reading each panel's Handle creates its native window if it does not exist yet; the
            // three handles are passed after the database is initialised and before the data is
            // loaded and displayed.
            c.InitializeDatabase(args[1], args[2], args[3], args[4], int.Parse(args[5]));
            c.InitializeWindow(main.Handle);
            c.InitializeMire(mire.Handle);
            c.InitializeEcranPublic(ecran.Handle, true);
            c.LoadData(int.Parse(args[6]), int.Parse(args[7]), int.Parse(args[8]), 1, 1, false, false);
            // The first display shows the whole plan (Tous) with the chosen renderer.
            c.Display(-1, NiveauZoom.Tous, true, renderType, false);

            if (seconds > 0)
            {
                // A WinForms timer ticks on the UI thread, so Close is called from the thread that
                // owns the form.
                Timer timer = new Timer();
                timer.Interval = seconds * 1000;
                timer.Tick += (s, e) => form.Close();
                timer.Start();
            }
            // This call blocks until the form closes; the controller is disposed only after that.
            Application.Run(form);
            c.Dispose();
            return 0;
        }

        // borderless: mono would apply a border's default handling twice under the plan
        static Panel PlanPanel(Form form, Rectangle bounds)
        {
            Panel panel = new Panel();
            panel.BorderStyle = BorderStyle.None;
            panel.Bounds = bounds;
            form.Controls.Add(panel);
            return panel;
        }

        static string Sieges(IList sieges)
        {
            // Builds a space-separated list with one bracketed entry per seat; an empty list gives
            // an empty string.
            string text = "";
            foreach (ISiegeData s in sieges)
                text += (text == "" ? "" : " ") + "[rang " + s.NumeroDeRang + " place " + s.NumeroDansRang + " " + s.NumeroPlace + "]";
            return text;
        }
    }
}
