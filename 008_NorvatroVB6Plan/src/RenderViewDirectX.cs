/*
 * Draws a seating plan with Direct3D 9, through Managed DirectX, inside a host window, and exposes
 * it to COM as a RenderView. AssignHandle wires the model and window events and builds the device.
 * Each Render then copies a background image surface into the back buffer, draws every seat as a
 * textured quad from one shared vertex buffer with status textures layered in a fixed order, and
 * presents. The vertex buffer lives in the default pool, so ResetDevice releases it, along with
 * cached textures and the background, before every device Reset; the DeviceReset handler rebuilds
 * it and the others reload on demand. CleanupDirectX goes further and destroys the device. The
 * background loads on a worker thread guarded by bgLoading, and textures are cached per image type
 * and, per contingent, in its Tag.
 */
using System;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Matrix = Microsoft.DirectX.Matrix;
using Blend = Microsoft.DirectX.Direct3D.Blend;

using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Norvatro.Threading;

namespace Norvatro.VB6.Plan
{
	// Classe Outil PLAN
	[System.Runtime.InteropServices.Guid("81887d0f-ccf9-4e32-bdad-a777b6b68af5")]	
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class RenderViewDirectX : RenderView
	{
		/// <summary>
		/// Only prepares the presentation parameters here; the device needs a window handle and is
		/// built in AssignHandle. The back buffer takes the format of adapter 0's current display
		/// mode, and its width and height are filled in later by RenderHost_SizeChanged.
		/// </summary>
		public RenderViewDirectX(RenderModel renderModel) : base(renderModel) 
		{
			// A global Managed DirectX switch that turns off the library's automatic event wiring
			// between devices and resources, so the dispose calls in this class manage resource
			// lifetime.
			Device.IsUsingEventHandlers = false;

			// When model data arrives, the seat vertex buffer is rebuilt from the new seat list.
			RenderModel.DataLoaded += new EventHandler(RenderModel_DataLoaded);
			
			// read the current display mode to get its format
			DisplayMode	displayMode = Manager.Adapters[0].CurrentDisplayMode;

			// setup the presentation parameters for non fullscreen and discard swap effect
			presentParams = new PresentParameters();
			presentParams.Windowed = true;
			presentParams.SwapEffect = SwapEffect.Discard;
			presentParams.BackBufferFormat = displayMode.Format;

			// Kept apart so loadBkgSurface can create the background surface in the same format as
			// the back buffer.
			backbufferFormat = presentParams.BackBufferFormat;

			alContingentsToClean = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Runs its body only while no usable handle is attached, so a repeated call with a live
		/// host neither subscribes the handlers twice nor rebuilds the device.
		/// </summary>
		public override void AssignHandle(IntPtr hwnd)
		{
			if (RenderHost == null || RenderHost.Handle == IntPtr.Zero)
			{
				base.AssignHandle(hwnd);
				RenderModel.SerieChanged += new SiegeEventHandler(RenderModel_SerieChanged);

				RenderHost.SizeChanged += new EventHandler(RenderHost_SizeChanged);
				// Called directly so the back buffer size matches the host before the device
				// exists; with d3dDevice still null it only sets presentParams.
				RenderHost_SizeChanged(this, EventArgs.Empty);
				
				InitialiseDirectX();
			}
		}

		private Device d3dDevice = null;
		private Format backbufferFormat;
		private PresentParameters presentParams;

		/// <summary>
		/// Contingents whose Tag holds a texture created in renderSieges; CleanupDirectX walks this
		/// list to dispose those textures.
		/// </summary>
		private System.Collections.ArrayList alContingentsToClean;

		public override void Cleanup()
		{
			// Removing a freshly created delegate works because delegates compare equal by target
			// and method. The handlers go before the DirectX teardown so no event rebuilds buffers
			// on a disposed device.
			RenderModel.DataLoaded -= new EventHandler(RenderModel_DataLoaded);
			RenderModel.SerieChanged -= new SiegeEventHandler(RenderModel_SerieChanged);
			if (RenderHost != null)
			{
				RenderHost.SizeChanged -= new EventHandler(RenderHost_SizeChanged);
			}

			CleanupDirectX();
			
			loadedTexture = null;
			presentParams = null;
			
			base.Cleanup();
		}

		private void DisposeTexture(Texture texture)
		{
			// Skipping null and already disposed textures lets cleanup run several times in a row
			// without error.
			if (texture != null && !texture.Disposed)
			{
				texture.Dispose();
			}
		}

		public void CleanupDirectX()
		{
			dxReady = false;
			// Resetting the room key to 0 makes the next SetNiveauZoom treat the room as changed,
			// unless CleSalle is itself 0.
			lastSalle = 0;

			// dispose des contingents
			foreach(Contingent c in alContingentsToClean)
			{
				DisposeTexture(c.Tag as Texture);	
				c.Tag = null;
			}
			// A new list replaces the old one, since the contingent Tags have been cleared and
			// their textures are reloaded on the next render.
			alContingentsToClean = new System.Collections.ArrayList();

			// loadedTexture is null before the first SetNiveauZoom and after Cleanup; the array
			// itself is kept and only its slots are emptied.
			if (loadedTexture != null)
			{
				for(int i = 0; i < loadedTexture.Length; i++)
				{
					Texture texture = loadedTexture[i];
					DisposeTexture(texture);
					loadedTexture[i] = null;
				}
			}

			if (surfaceBackground != null && !surfaceBackground.Disposed) 
			{
				surfaceBackground.Dispose();	
			}
			surfaceBackground = null;

			if (vertexBuffer != null && !vertexBuffer.Disposed) 
			{
				vertexBuffer.Dispose();
				vertexBuffer = null;
			}


			if (d3dDevice != null && !d3dDevice.Disposed) 
			{
				// Managed resources are evicted and the device handlers detached before Dispose,
				// so disposing the device does not call back into this view.
				d3dDevice.EvictManagedResources();
				d3dDevice.DeviceReset -= new EventHandler(d3dDevice_DeviceReset);
				d3dDevice.DeviceLost -= new EventHandler(d3dDevice_DeviceLost);
				d3dDevice.DeviceResizing -= new System.ComponentModel.CancelEventHandler(d3dDevice_DeviceResizing);
				
				d3dDevice.Dispose();
				d3dDevice = null;
			}
		}

		/// <summary>
		/// Releases what must not survive a device Reset while keeping the device. Callers follow
		/// it with d3dDevice.Reset (SetNiveauZoom, RenderHost_SizeChanged, Reset) or call it when
		/// the device is lost. Contingent textures are left in place.
		/// </summary>
		public void ResetDevice()
		{
			if (loadedTexture != null)
			{
				for(int i = 0; i < loadedTexture.Length; i++)
				{
					Texture texture = loadedTexture[i];
					DisposeTexture(texture);
					loadedTexture[i] = null;
				}
			}

			if (surfaceBackground != null && !surfaceBackground.Disposed) 
			{
				surfaceBackground.Dispose();	
			}
			surfaceBackground = null;

			if (vertexBuffer != null && !vertexBuffer.Disposed) 
			{
				vertexBuffer.Dispose();
				vertexBuffer = null;
			}

			if (d3dDevice != null) 
			{
				d3dDevice.EvictManagedResources();
			}
		}

		private void createRenderDevice()
		{
			// An existing device is detached and disposed first, so this method can also rebuild
			// the device.
			if (d3dDevice != null)
			{
				d3dDevice.DeviceReset -= new EventHandler(d3dDevice_DeviceReset);
				d3dDevice.DeviceLost -= new EventHandler(d3dDevice_DeviceLost);
				d3dDevice.DeviceResizing -= new System.ComponentModel.CancelEventHandler(d3dDevice_DeviceResizing);
			
				d3dDevice.Dispose();
				d3dDevice = null;
			}

			// create the device, multithreaded: the background is loaded on a worker thread
			try
			{
				// test devtype Hardware direct3d 9
                d3dDevice = new Device(0, DeviceType.Hardware, RenderHost.Handle, CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded, presentParams);
			} 
			catch (Exception)
			{
				// test devtype reference direct3d 9
				try
				{
                   // Second attempt in a fallback chain: hardware device with software vertex
                   // processing, then reference with hardware processing, then reference with
                   // software processing, then the software device type. The first one that
                   // constructs wins; failures before the last are swallowed.
                   d3dDevice = new Device(0, DeviceType.Reference, RenderHost.Handle, CreateFlags.HardwareVertexProcessing | CreateFlags.MultiThreaded, presentParams);
				} 
				catch (Exception)
				{
				}

			}

			// test devtype reference direct3d, software vertex processing
			if (d3dDevice == null)
			{
				try
				{
                    d3dDevice = new Device(0, DeviceType.Reference, RenderHost.Handle, CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded, presentParams);
				} 
				catch(Exception)
				{
				}
			}

			if (d3dDevice == null)
			{
				try
				{
					d3dDevice = new Device(0, DeviceType.Software, RenderHost.Handle, CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded, presentParams);
				} 
				catch (Exception ex)
				{
					// Only the last attempt's failure escapes, wrapped with the original exception
					// as the inner one.
					throw new Exception("Direct 3D Non supporté", ex);	
				}
			}

			if (d3dDevice != null)
			{
				// Reached with a device in every path, since the final failure throws above.
				d3dDevice.DeviceReset += new EventHandler(d3dDevice_DeviceReset);
				d3dDevice.DeviceLost += new EventHandler(d3dDevice_DeviceLost);
				d3dDevice.DeviceResizing += new System.ComponentModel.CancelEventHandler(d3dDevice_DeviceResizing);
			}
		}

		public void InitialiseDirectX()
		{
			// Order matters: full teardown, a new device, then render states, viewport and
			// matrices. The vertex buffer is built now only if the model is ready; otherwise the
			// DataLoaded handler builds it later.
			CleanupDirectX();

			createRenderDevice();

			setDirectXDefaults();
			
			// initialise buffers
			if (RenderModel.Ready)
			{
				initVertexBuffer();
			}
		}

		// -- d3d

		private void setDirectXDefaults()
		{
			if(d3dDevice == null)
			{
				return;
			}
			
			// No culling, so a quad is drawn whatever its winding after the seat matrix, including
			// mirrored ones. Lighting off uses vertex colours as they are, and source-alpha
			// blending lets transparent texels show the background.
			d3dDevice.RenderState.CullMode = Cull.None;
			d3dDevice.RenderState.Lighting = false;
			d3dDevice.RenderState.AlphaBlendEnable = true;
			d3dDevice.RenderState.SourceBlend = Blend.SourceAlpha;
			d3dDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;

			// The viewport captured here is what Render uses to centre the background.
			viewport = d3dDevice.Viewport;

			// initialise matrices
			setupMatrices();
		}

		private void d3dDevice_DeviceReset(object sender, System.EventArgs e)
		{
			Trace.WriteLine("device reset", "plan dx");

			// A device Reset returns render states to their defaults, so they are applied again,
			// and drawing stays off until the vertex buffer has been recreated.
			dxReady = false;

			setDirectXDefaults();

			// initialise buffers
			if (RenderModel.Ready)
			{
				initVertexBuffer();
			}
		}

		private void d3dDevice_DeviceLost(object sender, System.EventArgs e)
		{
			Trace.WriteLine("device lost", "plan dx");
			
			dxReady = false;
			// dxReady stays false until DeviceReset rebuilds the buffer; the deviceLost flag used
			// by Render is set separately, from Present.
			ResetDevice();
		}

		protected Surface SurfaceBackground
		{
			get
			{
				// In ModeDegrade no background is used at all, so Render draws only the plan over
				// white.
				if (RenderModel.ModeDegrade)
				{
					return null;	
				}

				if (bkgThreadLoader == null)
				{
					bkgThreadLoader = new ThreadLoader(new ThreadStart(loadBkgSurface));	
				}

				// When the surface is missing, one background load starts and bgLoading keeps
				// later reads from starting another. The property returns the current value, null
				// until the worker sets it, and the loader refreshes the host when done.
				if (surfaceBackground == null || surfaceBackground.Disposed)
				{	
					if (!bgLoading)
					{
						bgLoading = true;
						bkgThreadLoader.Start(true, false);
					}
				}

				return surfaceBackground;
			}
		}

		private bool bgLoading = false;
		private ThreadLoader bkgThreadLoader;

		public void loadBkgSurface()
		{
			// Runs on the ThreadLoader worker; any previous surface is dropped so Render sees null
			// while the new one loads.
			if (surfaceBackground != null && !surfaceBackground.Disposed) 
			{
				surfaceBackground.Dispose();	
			}
			surfaceBackground = null;

			ImageData image = RenderModel.GetImageDataPourNiveauZoomEtType(TypesImage.Fond, this.NiveauZoom);
			if (image == null)
			{
				// With no background image for this zoom the flag is cleared and nothing is drawn
				// behind the plan.
				bgLoading = false;
				return;
			}

			// Recorded before loading; Render compares the copied rectangle with this size to
			// choose a full or partial copy.
			bkgSize = image.Size;

			// The surface uses the back buffer format in system memory, as UpdateSurface requires
			// its source to be in system memory with a format matching the destination. It is shown
			// only once it is loaded.
			try
			{
				Surface surface = d3dDevice.CreateOffscreenPlainSurface(image.Size.Width, image.Size.Height, this.backbufferFormat, Pool.SystemMemory);
	            SurfaceLoader.FromFile(surface, image.FilePath, Filter.None, 0);
				surfaceBackground = surface;
			}
			finally
			{
				// Cleared in finally so a failed load does not block every later attempt.
				bgLoading = false;
			}

			// Repaints so the newly loaded surface appears without waiting for another paint.
			RenderHost.Refresh();
		}

		private Surface surfaceBackground;
		private Size bkgSize;

		/// <summary>
		/// True once the vertex buffer is filled, or when there are no seats; Render draws the
		/// scene only while it is set.
		/// </summary>
		private bool dxReady = false;
		/// <summary>
		/// Set only when Present reports a lost device, and cleared once TestCooperativeLevel no
		/// longer throws DeviceLostException.
		/// </summary>
		private bool deviceLost = false;

		// -- PaintEvent

        public override void Render(PaintEventArgs e)
        {
            Rectangle r = e.ClipRectangle;
            // The paint clip is replaced by the whole host area, so each paint redraws the full
            // plan and r.Location is (0, 0).
            r = new Rectangle(0, 0, RenderHost.Width, RenderHost.Height);

            if (d3dDevice != null)
            {
                if (deviceLost)
                {
                    try
                    {
                        // While still lost the frame is skipped. When the device can be reset,
                        // Reset is called with the current parameters, and drawing waits for
                        // dxReady, which the DeviceReset handler sets again after rebuilding the
                        // vertex buffer.
                        d3dDevice.TestCooperativeLevel();
                    }
                    catch (Microsoft.DirectX.Direct3D.DeviceLostException)
                    {
                        return;
                    }
                    catch (Microsoft.DirectX.Direct3D.DeviceNotResetException)
                    {
                        d3dDevice.Reset(new PresentParameters[] { presentParams });
                    }

                    deviceLost = false;
                }

                if (dxReady && !deviceLost)
                {
                    d3dDevice.Clear(ClearFlags.Target, Color.White, 1.0f, 0);

                    // Reading the property can start an asynchronous load and return null; the
                    // plan is then drawn over plain white.
                    if (SurfaceBackground != null)
                    {
                        PointF p = this.Origin;
                        // Source rectangle in background pixels: the scroll Origin plus the paint
                        // location, sized like the host. For Origin (150, 40) and a 1000×700 host
                        // it is (150, 40, 1000, 700).
                        Rectangle rect = new Rectangle(
                            (int)(p.X + r.Location.X),
                            (int)(this.Origin.Y + r.Location.Y), r.Width, r.Height);
                        Point target = new Point(0, 0);
                        Surface backBuffer = d3dDevice.GetBackBuffer(0, 0, BackBufferType.Mono);

                        // A background narrower than the host is copied from x 0 and centred. For
                        // a 600-pixel-wide surface and an 800-pixel viewport, rect.Width becomes
                        // 600 and target.X 100.
                        if (rect.Width > surfaceBackground.Description.Width)
                        {
                            rect.Width = surfaceBackground.Description.Width;
                            rect.X = 0;
                            target.X = (viewport.Width - surfaceBackground.Description.Width) / 2;
                        }
                        if (rect.Height > surfaceBackground.Description.Height)
                        {
                            rect.Height = surfaceBackground.Description.Height;
                            rect.Y = 0;
                            target.Y = (viewport.Height - surfaceBackground.Description.Height) / 2;
                        }

                        if (SurfaceBackground != null && !SurfaceBackground.Disposed && !backBuffer.Disposed && !bgLoading &&
                            backBuffer.Description.Width >= rect.Width && backBuffer.Description.Height >= rect.Height)
                        {
                            try
                            {
                                // Equal sizes mean both dimensions were clamped, so the whole
                                // surface fits and is copied centred; otherwise only the visible
                                // part is copied at target. A 600×400 image in an 800×600 host is
                                // copied whole at (100, 100).
                                if (rect.Size == bkgSize)
                                {
                                    // update mode entier
                                    target = new Point(
                                        (viewport.Width - surfaceBackground.Description.Width) / 2,
                                        (viewport.Height - surfaceBackground.Description.Height) / 2);
                                    d3dDevice.UpdateSurface(SurfaceBackground, backBuffer, target);
                                }
                                else
                                {
                                    // update mode partiel
                                    d3dDevice.UpdateSurface(SurfaceBackground, rect, backBuffer, target);
                                }
                            }
                            catch (InvalidCallException)
                            {
                                // arrive s'il y a une inconsistance entre viewport location (origin) et fond plan (souvent a cause d'un resize repentin)
                            }
                        }
                        else if (viewport.Width != this.RenderHost.Width && viewport.Height != this.RenderHost.Height)
                        {
                            // dernier recours pour resoudre l'inconsistance entre viewport et origin (fond d'ecran souvent)
                            // mais il arrive que le plan soit redessiné à l'identique sauf fond d'ecran => acceptable
                            this.RenderHost.UpdateBounds();
                        }

                        // GetBackBuffer hands out a reference each frame, so it is released here
                        // after the copy.
                        backBuffer.Dispose();
                    }

                    d3dDevice.BeginScene();
                    // EndScene is in finally so every BeginScene stays paired even if drawing a
                    // seat throws.
                    try
                    {
                        renderSieges(r);
                    }
                    finally
                    {
                        d3dDevice.EndScene();
                    }

                    try
                    {
                        // A lost device is only flagged here; recovery happens at the start of the
                        // next Render.
                        d3dDevice.Present();
                    }
                    catch (Microsoft.DirectX.Direct3D.DeviceLostException)
                    {
                        // This flag will tell the program that it's time to
                        // reset the device.
                        deviceLost = true;
                    }
                }
            }
            else
            {
                // Without a device the host is cleared through GDI+ instead.
                e.Graphics.Clear(Color.White);
            }
        }

		private void RenderModel_DataLoaded(object sender, System.EventArgs e)
		{
			initVertexBuffer();
		}

		// -- buffers

		private VertexBuffer vertexBuffer = null;

		private void initVertexBuffer()
		{
			if (d3dDevice == null)
			{
				return;	
			}
			
			// Any earlier buffer is released first, since the seat count or series colours may
			// have changed.
			if (vertexBuffer != null) 
			{
				vertexBuffer.Dispose();
				vertexBuffer = null;
			}

			// With no seats no buffer is made, yet drawing is enabled; renderSieges returns early
			// when vertexBuffer is null.
			if(RenderModel.Sieges.Count == 0)
			{
				dxReady = true;
				return;
			}

			// create vertex buffer
			vertexBuffer = new VertexBuffer(typeof (CustomVertex.PositionColoredTextured), RenderModel.Sieges.Count << 2, this.d3dDevice, Usage.Dynamic | Usage.WriteOnly, CustomVertex.PositionColoredTextured.Format, Pool.Default);
			
			// event envoyé quand les données sont prêtes
			vertexBuffer_Created(this.vertexBuffer, EventArgs.Empty);
		}

		/// <summary>
		/// Fills the buffer just created: four vertices per seat, written in seat order, so seat i
		/// owns vertices 4i to 4i+3.
		/// </summary>
		private void vertexBuffer_Created(object sender, System.EventArgs e)
		{
			// sender is vertex buffer
			VertexBuffer buffer = ((VertexBuffer)sender);

			// Offset and size 0 lock the whole buffer, which is fully rewritten below.
			GraphicsStream gstream = buffer.Lock(0, 0, 0);    // no settings
			CustomVertex.PositionColoredTextured[] verts = new CustomVertex.PositionColoredTextured[RenderModel.Sieges.Count << 2];

			// fill vertex buffer data
			for(int i = 0; i < RenderModel.Sieges.Count; i++)
			{
                SiegeData siegeData = (SiegeData)RenderModel.Sieges[i];

                float z = 1f;
                // i << 2 is i × 4; with 3 seats the buffer holds 12 vertices and seat 2 starts at
                // vertex 8.
                int idx = i << 2;

				// The four corners (+20,−20), (+20,+20), (−20,−20), (−20,+20) form a 40-unit
				// square around the origin, drawn as a two-triangle strip; Tu and Tv pin each
				// texture corner, and the world matrix later rotates, scales and places it.
				verts[idx].X = +20;
				verts[idx].Y = -20;
				verts[idx].Z = z;
				// The diffuse colour is the seat's series colour, which tints or replaces the
				// texture colour depending on the stage 0 state set in renderSieges.
				verts[idx].Color = siegeData.couleurSerie.ToArgb();
				verts[idx].Tu = 1;
				verts[idx].Tv = 0;

				verts[idx + 1].X = +20;
				verts[idx + 1].Y = +20;
				verts[idx + 1].Z = z;
				verts[idx + 1].Color = siegeData.couleurSerie.ToArgb();
				verts[idx + 1].Tu = 1;
				verts[idx + 1].Tv = 1;

				verts[idx + 2].X = -20;
				verts[idx + 2].Y = -20;
				verts[idx + 2].Z = z;
				verts[idx + 2].Color = siegeData.couleurSerie.ToArgb();
				verts[idx + 2].Tu = 0;
				verts[idx + 2].Tv = 0;

				verts[idx + 3].X = -20;
				verts[idx + 3].Y = +20;
				verts[idx + 3].Z = z;
				verts[idx + 3].Color = siegeData.couleurSerie.ToArgb();
				verts[idx + 3].Tu = 0;
				verts[idx + 3].Tv = 1;
			}

			gstream.Write(verts);
			buffer.Unlock();

			// Drawing is enabled only after Unlock, so Render never uses a half-written buffer.
			dxReady = true;
		}

		// ---- images

		private Texture TextureFauteuil
		{
			get
			{
				// Like every texture property below, this one reads the per-type cache for the
				// current zoom and may return null when the model has no image of that type.
				return GetTexturePourNiveauZoomEtType(TypesImage.Fauteuil);
			}
		}

		protected Texture TextureStrapontin 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Strapontin);
			}
		}

		protected Texture TextureEdite 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Edite);
			}
		}
		
		protected Texture TextureEnCours
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.EnCours);
			}
		}
		
		protected Texture TextureEuro 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Euro);
			}
		}
		
		protected Texture TextuteExporte 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Exporte);
			}
		}
		
		protected Texture TextureFnac 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Fnac);
			}
		}
		
		protected Texture TextureIndisp
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Indisp);
			}
		}
		
		protected Texture TextureReserve 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Reserve);
			}
		}
		
		protected Texture TextureExportee 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Exporte);
			}
		}

		protected Texture TextureAcces 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.ImageAcces);
			}
		}


		protected Texture TextureWeb 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Web);
			}
		}

		protected Texture TextureHandic 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Handic);
			}
		}

		protected Texture TextureSelection 
		{
			get 
			{
				return GetTexturePourNiveauZoomEtType(TypesImage.Selection);
			}
		}

		protected Texture TextureInvalide 
		{
			get 
			{
				// Invalid seats are drawn with the Indisp image type.
				return GetTexturePourNiveauZoomEtType(TypesImage.Indisp);
			}
		}

        public override void SetNiveauZoom(NiveauZoom value)
        {
            // Work is done only when the zoom or the room key changes; otherwise the call is
            // ignored and base.SetNiveauZoom is not reached.
            if (NiveauZoom != value || lastSalle != this.RenderModel.CleSalle)
            {
                this.lastSalle = this.RenderModel.CleSalle;
                // a background still loading for the previous zoom or room is stopped
                if (bkgThreadLoader != null)
                    bkgThreadLoader.Abort();
                bgLoading = false;

                ResetDevice();
                // A fresh cache with one slot per TypesImage name, indexed by (int)type;
                // GetTexturePourNiveauZoomEtType needs this array to exist.
                loadedTexture = new Texture[Enum.GetNames(typeof(TypesImage)).Length];

                if (d3dDevice != null)
                {
                    // The Reset raises DeviceReset on the device, whose handler reapplies render
                    // states and rebuilds the vertex buffer.
                    d3dDevice.Reset(new PresentParameters[] { this.presentParams });
                }

                base.SetNiveauZoom(value);
            }
        }

		/// <summary>
		/// Room key (CleSalle) of the last zoom setup, so changing rooms reloads images even when
		/// the zoom stays the same.
		/// </summary>
		private int lastSalle = 0;
		private Texture[] loadedTexture;

		protected Texture GetTexturePourNiveauZoomEtType(TypesImage type)
		{
			return GetTexturePourNiveauZoomEtType(type, this.NiveauZoom);
		}

		protected Texture GetTexturePourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom)
		{
			// A live cached texture is returned whatever zoom is passed; the cache is emptied only
			// by SetNiveauZoom and the cleanup methods, which keeps it tied to the current zoom.
			Texture texture = loadedTexture[(int)type];

			if (texture != null && !texture.Disposed)
			{
				return texture;
			}
			
			ImageData image = RenderModel.GetImageDataPourNiveauZoomEtType(type, niveauZoom);
			if (image == null)
			{
				return null;
			}

			// Loaded on the calling thread with the current device and stored for later frames.
			texture = TextureLoader.FromFile(d3dDevice, image.FilePath);
			loadedTexture[(int)type] = texture;
			
			return texture;
		}

		// -- transformations

		private Viewport viewport;

		/// <summary>
		/// Creates a transformation matrix from a siege settings
		/// </summary>
		private Matrix getMatrix(SiegeData s)
		{
			// Builds the seat's world matrix: its 2×2 rotation part, scaled by the room factor,
			// then by the view Factor, and its translation.
			Matrix siegeMatrix = Matrix.Identity;

			if (s.m10 * s.m10 < 0)
			{
				/* inverse m11 = -sin(a) */
				siegeMatrix.M11 = -s.m00 * s.Salle.FacteurSalle;
				siegeMatrix.M12 = s.m01 * s.Salle.FacteurSalle;
				/* inverse m21 = +cos(a) */
				siegeMatrix.M21 = -s.m10 * s.Salle.FacteurSalle;
				siegeMatrix.M22 = s.m11 * s.Salle.FacteurSalle;
			}
			else
			{
				siegeMatrix.M11 = s.m00 * s.Salle.FacteurSalle;
				siegeMatrix.M12 = s.m01 * s.Salle.FacteurSalle;
				siegeMatrix.M21 = s.m10 * s.Salle.FacteurSalle;
				siegeMatrix.M22 = s.m11 * s.Salle.FacteurSalle;
			}

			Matrix zoomMatrix = Matrix.Identity;
			zoomMatrix.Scale(base.Factor, base.Factor, 1f);

			// The zoom matrix is a uniform scale, so the product only multiplies the 2×2 part by
			// Factor.
			siegeMatrix = zoomMatrix * siegeMatrix;

			// Translation is written after the product; for x = 100, Factor = 0.5 and XOffset =
			// 10, M41 is 60.
			siegeMatrix.M41 = ((float)s.x * base.Factor + XOffset);
			siegeMatrix.M42 = ((float)s.y  * base.Factor + YOffset);

			return siegeMatrix;
		}

		/// <summary>
		/// Creates a transformation matrix from a decor settings
		/// </summary>
		private Matrix getMatrix(DecorsData d)
		{
			// Same construction as the seat matrix, from the decor's own coefficients and
			// position.
			Matrix siegeMatrix = Matrix.Identity;

			if (d.m10 * d.m10 < 0)
			{
				/* inverse m11 = -sin(a) */
				siegeMatrix.M11 = -d.m00 * d.Salle.FacteurSalle;
				siegeMatrix.M12 = d.m01 * d.Salle.FacteurSalle;
				/* inverse m21 = +cos(a) */
				siegeMatrix.M21 = -d.m10 * d.Salle.FacteurSalle;
				siegeMatrix.M22 = d.m11 * d.Salle.FacteurSalle;
			}
			else
			{
				siegeMatrix.M11 = d.m00 * d.Salle.FacteurSalle;
				siegeMatrix.M12 = d.m01 * d.Salle.FacteurSalle;
				siegeMatrix.M21 = d.m10 * d.Salle.FacteurSalle;
				siegeMatrix.M22 = d.m11 * d.Salle.FacteurSalle;
			}

			Matrix zoomMatrix = Matrix.Identity;
			zoomMatrix.Scale(base.Factor, base.Factor, 1f);

			siegeMatrix = zoomMatrix * siegeMatrix;

			siegeMatrix.M41 = ((float)d.x * base.Factor + XOffset);
			siegeMatrix.M42 = ((float)d.y  * base.Factor + YOffset);

			return siegeMatrix;
		}

		private void setupMatrices()
		{
			if(d3dDevice == null)
			{
				return;
			}
			
			d3dDevice.Transform.World = Matrix.Identity;
			d3dDevice.Transform.View = Matrix.Identity;
			// Orthographic projection with top 0 and bottom Height, so one unit is one host pixel
			// and y grows downward; depth runs 0 to 1, and the quads sit at z 1.
			d3dDevice.Transform.Projection = Matrix.OrthoOffCenterLH(0, RenderHost.Width, RenderHost.Height, 0, 0.0f, 1.0f);
		}
		//-- virtual SiegesRenderer

		protected void RenderSiege(SiegeData s, Rectangle clipRectangle)
		{
			// mise en place de la matrice pour effectuer les bonnes transpositions et rotations
			Matrix m = getMatrix(s);

			// effet double buffering
			float offsetX = -Origin.X, offsetY = -Origin.Y;
			
			// si clipRect → origin in viewPort coordinates
			if (!clipRectangle.IsEmpty)
			{
				// A non-empty clip rectangle is subtracted as well, giving viewport coordinates
				// for that rectangle.
				offsetX -= clipRectangle.Location.X;
				offsetY -= clipRectangle.Location.Y;	
			}
			
			Matrix offsetMatrix = m;

			// Moves the seat from plan to screen space: with M41 = 60 and Origin.X = 40 the seat
			// centre lands at x 20.
			offsetMatrix.M41 += offsetX; offsetMatrix.M42 += offsetY;
			d3dDevice.Transform.World = offsetMatrix;

            // The seat's Index picks its four vertices in the shared buffer, drawn as one
            // two-triangle strip.
            int i = s.Index;
			int baseVertexIndex = i << 2;
			d3dDevice.DrawPrimitives(PrimitiveType.TriangleStrip, baseVertexIndex, 2);
		}

		protected void RenderDecors(DecorsData d, Rectangle clipRectangle) 
		{
			// mise en place de la matrice pour effectuer les bonnes transpositions et rotations
			Matrix m = getMatrix(d);

			// effet double buffering
			float offsetX = -Origin.X, offsetY = -Origin.Y;
			
			// si clipRect → origin in viewPort coordinates
			if (!clipRectangle.IsEmpty)
			{
				offsetX -= clipRectangle.Location.X;
				offsetY -= clipRectangle.Location.Y;	
			}

			Matrix offsetMatrix = m;

			offsetMatrix.M41 += offsetX; 
			offsetMatrix.M42 += offsetY;
			
			d3dDevice.Transform.World = offsetMatrix;

            // The decor's Index is used to address the same seat vertex buffer, four vertices per
            // index.
            int i = d.Index;

			int baseVertexIndex = i << 2;
			d3dDevice.DrawPrimitives(PrimitiveType.TriangleStrip, baseVertexIndex, 2);
		}

        protected void renderSiegeText(SiegeData s, int TaillePolice, Rectangle clipRectangle)
        {
        }
		
		private void renderArray(System.Collections.IList array, Rectangle clipRectangle)
		{
			// Each entry is an index into RenderModel.Sieges; a negative CleContingentFiltrage
			// draws every seat, otherwise only those of that contingent.
			foreach(int idx in array)
			{
                SiegeData s = (SiegeData)RenderModel.Sieges[idx];

				if (CleContingentFiltrage < 0 || s.Cle_contingent == CleContingentFiltrage)
					RenderSiege(s, clipRectangle);
			}			
		}

		private void renderSieges(Rectangle clipRectangle)
		{
			// Both the device and a filled vertex buffer are needed; with no seats nothing is
			// drawn.
			if (d3dDevice == null || vertexBuffer == null) 
			{
				return;
			}

			d3dDevice.VertexFormat = CustomVertex.PositionColoredTextured.Format;

			d3dDevice.SetStreamSource(0, vertexBuffer, 0);
			try
			{
				// Stage 0 multiplies texture and vertex colour, for colour and alpha alike, so
				// seat images are tinted with the series colour.
				d3dDevice.TextureState[0].ColorOperation = TextureOperation.Modulate;
				d3dDevice.TextureState[0].ColorArgument1 = TextureArgument.Diffuse;
				d3dDevice.TextureState[0].ColorArgument2 = TextureArgument.TextureColor;

				d3dDevice.TextureState[0].AlphaOperation = TextureOperation.Modulate;
				d3dDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
				d3dDevice.TextureState[0].AlphaArgument2 = TextureArgument.Diffuse;

				// activation de la texture fauteuil
				d3dDevice.SetTexture(0, TextureFauteuil);

				// mode pas tout dessiner en mode degradé
				// render des fauteuils
				foreach(int idx in RenderModel.Fauteuils)
				{
                    SiegeData s = (SiegeData)RenderModel.Sieges[idx];

					if (CleContingentFiltrage < 0 || s.Cle_contingent == CleContingentFiltrage)
						RenderSiege(s, clipRectangle);
				} 

				// activation de la texture strapontin
				d3dDevice.SetTexture(0, TextureStrapontin);

				// mode pas tout dessiner en mode degradé
				// render des strapontins
				foreach(int idx in RenderModel.Strapontins)
				{
                    SiegeData s = (SiegeData)RenderModel.Sieges[idx];

					if (CleContingentFiltrage < 0 || s.Cle_contingent == CleContingentFiltrage)
						RenderSiege(s, clipRectangle);
				}

				// render des decors
				if (RenderModel.ModeDegrade)
				{
					// Decors are drawn only in ModeDegrade, each with the texture of its Type cast
					// to TypesImage.
					foreach(DecorsData d in RenderModel.Decors)
					{
						d3dDevice.SetTexture(0, GetTexturePourNiveauZoomEtType((TypesImage)d.Type));
						RenderDecors(d, clipRectangle);
					}
				}

				// From here on colour comes from the vertex diffuse alone, while alpha is still
				// texture times diffuse, so later textures give only the shape and the series
				// colour fills it.
				d3dDevice.TextureState[0].ColorOperation = TextureOperation.SelectArg1;

				// un par un avec son image de contingent
				Contingent cLastContingent = null;
				// Contingent images load lazily into Contingent.Tag on first use and are listed in
				// alContingentsToClean for disposal; seats without a contingent image are skipped.
				foreach(SiegeData s in RenderModel.Sieges)
				{
					if (CleContingentFiltrage < 0 || s.Cle_contingent == CleContingentFiltrage)
					{
						if (s.contingent != null && s.contingent.imageContingent != null)
						{
							if (cLastContingent != s.contingent)
							{
								cLastContingent = s.contingent;
							}

							if (cLastContingent.Tag == null)
							{
								cLastContingent.Tag = TextureLoader.FromFile(d3dDevice, cLastContingent.filePath);
								alContingentsToClean.Add(cLastContingent);
							}

							if (cLastContingent.Tag != null)
							{
								d3dDevice.SetTexture(0, (Texture)cLastContingent.Tag);

								// render avec Texturage
								RenderSiege(s, clipRectangle);
							}
						}
					}
				}
			
				// activation de la texture edite
				d3dDevice.SetTexture(0, TextureEdite);
                // Status layers follow in a fixed order; presentParams sets up no depth buffer, so
                // each later layer paints over the earlier ones.
                renderArray(RenderModel.Edites, clipRectangle);

				// activation de la texture paye
				d3dDevice.SetTexture(0, TextureEuro);
                renderArray(RenderModel.Payes, clipRectangle);
			
				// activation de la texture reserve
				d3dDevice.SetTexture(0, TextureReserve);
                renderArray(RenderModel.Reserves, clipRectangle);

				d3dDevice.SetTexture(0, TextureAcces);
                renderArray(RenderModel.LesAcces, clipRectangle);

				d3dDevice.SetTexture(0, TextureExportee);
                renderArray(RenderModel.Exportes, clipRectangle);

				// activation de la texture indisp
				d3dDevice.SetTexture(0, TextureIndisp);
                renderArray(RenderModel.Indisponibles, clipRectangle);

				// Without blinking, seats in progress are always drawn; with it, only while
				// AfficheTimer is true.
				if (!this.AutoriseClignot)
				{
					// activation de la texture en cours
					d3dDevice.SetTexture(0, TextureEnCours);
                    renderArray(RenderModel.EnCours, clipRectangle);
				}

				if (AfficheTimer && AutoriseClignot)
				{
					// activation de la texture en cours
					d3dDevice.SetTexture(0, TextureEnCours);
                    renderArray(RenderModel.EnCours, clipRectangle);
				}

				// Invalid seats are drawn only in Salle mode.
				if (RenderModel.Mode == Modes.Salle)
				{
					// activation de la texture invalide
					d3dDevice.SetTexture(0, TextureInvalide);
                    renderArray(RenderModel.Invalides, clipRectangle);
				}

				// activation de la texture de sélection
				d3dDevice.SetTexture(0, TextureSelection);
                // Selections are drawn last so they sit on top of every other layer.
                renderArray(RenderModel.Selections, clipRectangle);
			}
			finally
			{
				// The texture is unbound even after an exception, so no stage 0 texture stays
				// attached to the device between frames.
				d3dDevice.SetTexture(0, null);
			}
		}


		//-- events

		private void RenderHost_SizeChanged(object sender, System.EventArgs e)
		{
			Trace.WriteLine("render host size chaned", "plan dx");

			// redimension parameters
			presentParams.BackBufferWidth = RenderHost.Width;
			// The back buffer follows the host size; a live device then drops its default-pool
			// resources and is Reset so the new size takes effect.
			presentParams.BackBufferHeight = RenderHost.Height;

			if (d3dDevice != null)
			{
                ResetDevice();
                d3dDevice.Reset(new PresentParameters[] { presentParams });
			}
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(sender, e);
			// Every mouse move repaints the plan, so hover effects handled in the base class
			// become visible at once.
			RenderHost.Refresh();
		}

		protected override void OnSiegeMouseMove(SiegeData data)
		{
			base.OnSiegeMouseMove (data);
		}

		protected override void OnRenderTimer()
		{
			base.OnRenderTimer();
		}

		private void RenderModel_SerieChanged(object sender, ISiegeEventArgs e)
		{
			// Vertex colours carry the series colour, so a series change rebuilds the buffer, only
			// when one already exists and drawing is enabled.
			if (dxReady && vertexBuffer != null)
			{
				dxReady = false;
				initVertexBuffer();
			}
		}


		public override void Reset()
		{
			base.Reset();

			// Same release-then-Reset sequence as a resize, after the base class has reset its own
			// state.
			ResetDevice();

			if (d3dDevice != null)
			{
				d3dDevice.Reset(new PresentParameters[] { presentParams });
			}
		}

		[System.Runtime.InteropServices.ComRegisterFunction()]
		private static void ComRegister(System.Type t)
		{
			// COM registration and unregistration of this class are handed to ComUtils.
			Norvatro.Common.Interop.ComUtils.ComRegister(t);
		}

		[System.Runtime.InteropServices.ComUnregisterFunction()]
		private static void ComUnregister(Type t)
		{
			Norvatro.Common.Interop.ComUtils.ComUnregister(t);
		}

		private void d3dDevice_DeviceResizing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Trace.WriteLine("device resizing", "plan dx");
		}

		protected enum RenderNumSiege
		{
			Default = 0,
			ForceShow = 1,
			ForceHide = 2,
		}
	}
}
