/*
 * Checks the DirectX view without a real window: a host object is built by hand and handed to the
 * view, then the device, the vertex buffer and the background surface are read from private
 * fields. The test follows the view from Display through two rendered frames to Cleanup, which
 * must dispose the device.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Norvatro.VB6.Plan;
using Xunit;
using NativeWindow = Norvatro.Common.Win32.NativeWindow;

namespace Norvatro.Tests.Plan
{
	[Collection("plan")]
	public class PlanDirectXTests
	{
		readonly PlanFixture db;
		public PlanDirectXTests(PlanFixture db) { this.db = db; db.Seed(); }

		const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>
		/// Gives the view a 300x200 host with a handle, as RenderViewDirectX.AssignHandle does after
		/// the NativeWindow: no real window here.
		/// </summary>
		static void Host(RenderViewDirectX view)
		{
			// GetUninitializedObject skips the constructor, so no window is created; a non-zero
			// handle and the size are set directly into the fields.
			NativeWindow host = (NativeWindow) FormatterServices.GetUninitializedObject(typeof(NativeWindow));
			typeof(System.Windows.Forms.NativeWindow).GetField("window_handle", Private).SetValue(host, (IntPtr) 1);
			typeof(NativeWindow).GetField("size", Private).SetValue(host, new Size(300, 200));
			typeof(RenderView).GetField("renderHost", Private).SetValue(view, host);
			// The size handler runs before InitialiseDirectX, and the viewport width of 300
			// checked below matches this host.
			typeof(RenderViewDirectX).GetMethod("RenderHost_SizeChanged", Private).Invoke(view, new object[] { host, EventArgs.Empty });
			view.InitialiseDirectX();
		}

		[Fact]
		public void The_DirectX_view_fills_one_quad_per_seat_in_its_series_colour_and_renders_a_frame()
		{
			using (RendererControler c = db.Controler(PlanFixture.Representation))
			{
				c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDirectX, false);
				RenderViewDirectX view = (RenderViewDirectX) c.RenderView;
				Host(view);
				// a zoom change resets the device, which rebuilds the vertex buffer
				c.Display(-1, NiveauZoom.Ajuste, false, RenderType.VenteDirectX, false);

				Device device = (Device) typeof(RenderViewDirectX).GetField("d3dDevice", Private).GetValue(view);
				Assert.Equal(300, device.Viewport.Width);
				Assert.Equal(Blend.InvSourceAlpha, device.RenderState.DestinationBlend);
				VertexBuffer buffer = (VertexBuffer) typeof(RenderViewDirectX).GetField("vertexBuffer", Private).GetValue(view);
				CustomVertex.PositionColoredTextured[] verts = (CustomVertex.PositionColoredTextured[]) buffer.Data.Written[0];
				// Each seat quad has four vertices and there are four seats, which gives 16.
				Assert.Equal(4 * 4, verts.Length);
				for (int i = 0; i < 4; i++)
				{
					SiegeData s = (SiegeData) c.RenderModel.Sieges[i];
					// In the seed, seats 1 and 2 are in series 1 (red) and seats 3 and 4 are in
					// series 2 (blue).
					Color serie = s.NumeroDansRang < 3 ? PlanFixture.Rouge : PlanFixture.Bleu;
					for (int v = 0; v < 4; v++) Assert.Equal(serie.ToArgb(), verts[4 * i + v].Color);
				}

				// the first frame starts loading the background on a thread, the next one copies it
				FieldInfo background = typeof(RenderViewDirectX).GetField("surfaceBackground", Private);
				using (Bitmap bmp = new Bitmap(300, 200))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					view.Render(new PaintEventArgs(g, new Rectangle(0, 0, 300, 200)));
					// Waits at most 100 × 20 ms, two seconds, for the surface to exist and the
					// loading flag to clear.
					for (int i = 0; i < 100 && (background.GetValue(view) == null || (bool) typeof(RenderViewDirectX).GetField("bgLoading", Private).GetValue(view)); i++)
						System.Threading.Thread.Sleep(20);
					// 200 is the width of the fixture's background image.
					Assert.Equal(200, ((Surface) background.GetValue(view)).Description.Width);
					view.Render(new PaintEventArgs(g, new Rectangle(0, 0, 300, 200)));
				}
				c.Cleanup();
				Assert.True(device.Disposed);
			}
		}
	}
}
