// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): a renderer that no package registry
// serves. Only the members that 008's RenderViewDirectX calls. A device needs a window handle, keeps
// its presentation parameters, viewport, states and transforms, and checks scene pairing and
// surface copies as Direct3D does; image files are read for their size. Nothing is drawn.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }
	[Flags] public enum CreateFlags { MultiThreaded = 0x4, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
	public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }
	public enum Format { Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22 }
	public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }
	public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
	public enum Blend { Zero = 1, One = 2, SourceAlpha = 5, InvSourceAlpha = 6 }
	[Flags] public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }
	public enum BackBufferType { Mono = 0 }
	public enum Filter { None = 1, Point = 2, Linear = 3 }
	[Flags] public enum Usage { None = 0, WriteOnly = 8, Dynamic = 0x200 }
	[Flags] public enum VertexFormats { None = 0, Position = 2, Diffuse = 0x40, Texture1 = 0x100 }
	[Flags] public enum LockFlags { None = 0 }
	public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
	public enum TextureOperation { Disable = 1, SelectArg1 = 2, SelectArg2 = 3, Modulate = 4 }
	public enum TextureArgument { Diffuse = 0, Current = 1, TextureColor = 2 }

	public class GraphicsException : Exception { public GraphicsException(string message) : base(message) { } }
	public class InvalidCallException : GraphicsException { public InvalidCallException(string message) : base(message) { } }
	public class DeviceLostException : GraphicsException { public DeviceLostException() : base("device lost") { } }
	public class DeviceNotResetException : GraphicsException { public DeviceNotResetException() : base("device not reset") { } }

	public struct DisplayMode { public int Width, Height; public Format Format; }

	public class AdapterInformation
	{
		public DisplayMode CurrentDisplayMode
		{
			// Always 1024x768 X8R8G8B8 in this stub, whereas Managed DirectX reports the adapter's
			// actual current display mode.
			get { DisplayMode m = new DisplayMode(); m.Width = 1024; m.Height = 768; m.Format = Format.X8R8G8B8; return m; }
		}
	}

	public class AdapterListCollection
	{
		public AdapterInformation this[int adapter]
		{
			get
			{
				// Only adapter 0 exists here; Managed DirectX lists every adapter present.
				if (adapter != 0) throw new InvalidCallException("one adapter");
				return new AdapterInformation();
			}
		}
	}

	public static class Manager
	{
		public static AdapterListCollection Adapters { get { return new AdapterListCollection(); } }
	}

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public Format BackBufferFormat;
		public int BackBufferWidth;
		public int BackBufferHeight;
	}

	public struct Viewport { public int X, Y, Width, Height; public float MinZ, MaxZ; }

	public class RenderStateManager
	{
		public Cull CullMode = Cull.CounterClockwise;
		public bool Lighting = true;
		public bool AlphaBlendEnable;
		public Blend SourceBlend = Blend.One;
		public Blend DestinationBlend = Blend.Zero;
	}

	public class TransformManager
	{
		public Matrix World = Matrix.Identity;
		public Matrix View = Matrix.Identity;
		public Matrix Projection = Matrix.Identity;
	}

	public class TextureState
	{
		public TextureOperation ColorOperation, AlphaOperation;
		public TextureArgument ColorArgument1, ColorArgument2, AlphaArgument1, AlphaArgument2;
	}

	public class TextureStateManager
	{
		private readonly TextureState[] stages = { new TextureState(), new TextureState() };
		public TextureState this[int stage] { get { return stages[stage]; } }
	}

	public abstract class Resource : IDisposable
	{
		public bool Disposed { get; private set; }
		/// <summary>
		/// This only sets the flag; the real Dispose also releases the underlying Direct3D object.
		/// </summary>
		public void Dispose() { Disposed = true; }
	}

	public struct SurfaceDescription { public int Width, Height; public Format Format; public Pool Pool; }

	public class Surface : Resource
	{
		internal Surface(int width, int height, Format format, Pool pool)
		{
			SurfaceDescription d = new SurfaceDescription();
			d.Width = width; d.Height = height; d.Format = format; d.Pool = pool;
			Description = d;
		}
		public SurfaceDescription Description { get; private set; }
	}

	public class BaseTexture : Resource { }

	public class Texture : BaseTexture
	{
		internal Texture(Size size) { Size = size; }
		public Size Size { get; private set; }
	}

	public class VertexBuffer : Resource
	{
		public VertexBuffer(Type vertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
		{
			if (device == null || device.Disposed) throw new InvalidCallException("no device");
			VertexCount = numVerts;
		}
		public int VertexCount { get; private set; }
		public GraphicsStream Data { get; private set; }
		public bool Locked { get; private set; }

		public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
		{
			if (Locked) throw new InvalidCallException("buffer already locked");
			Locked = true;
			Data = new GraphicsStream();
			return Data;
		}

		public void Unlock() { Locked = false; }
	}

	public static class CustomVertex
	{
		public struct PositionColoredTextured
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
			public float X, Y, Z;
			public int Color;
			public float Tu, Tv;
		}
	}

	internal static class ImageFile
	{
		internal static Size SizeOf(string fileName)
		{
			if (!File.Exists(fileName)) throw new InvalidCallException("file not found: " + fileName);
			using (Image image = Image.FromFile(fileName)) return image.Size;
		}
	}

	public static class TextureLoader
	{
		public static Texture FromFile(Device device, string srcFile)
		{
			// Only the image's dimensions are read here; Managed DirectX loads the pixels into a
			// new texture.
			return new Texture(ImageFile.SizeOf(srcFile));
		}
	}

	public static class SurfaceLoader
	{
		public static void FromFile(Surface surface, string srcFile, Filter filter, int colorKey)
		{
			if (surface.Disposed) throw new InvalidCallException("surface disposed");
			// The surface is left untouched, unlike Managed DirectX, which loads the image into it
			// with the given filter and color key.
			ImageFile.SizeOf(srcFile);
		}
	}

	public class Device : IDisposable
	{
		public static bool IsUsingEventHandlers = true;

		private PresentParameters presentParameters;
		private bool inScene;

		public Device(int adapter, DeviceType deviceType, IntPtr renderWindowHandle, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
		{
			if (adapter != 0 || renderWindowHandle == IntPtr.Zero || presentationParameters.Length == 0)
				throw new InvalidCallException("no window to render to");
			RenderState = new RenderStateManager();
			Transform = new TransformManager();
			TextureState = new TextureStateManager();
			setPresentParameters(presentationParameters[0]);
		}

		private void setPresentParameters(PresentParameters pp)
		{
			presentParameters = pp;
			Viewport v = new Viewport();
			v.Width = pp.BackBufferWidth; v.Height = pp.BackBufferHeight; v.MaxZ = 1f;
			Viewport = v;
		}

		public event EventHandler DeviceReset;
		public event EventHandler DeviceLost;
		public event CancelEventHandler DeviceResizing;

		public bool Disposed { get; private set; }
		public RenderStateManager RenderState { get; private set; }
		public TransformManager Transform { get; private set; }
		public TextureStateManager TextureState { get; private set; }
		public Viewport Viewport { get; set; }
		public VertexFormats VertexFormat { get; set; }
		public VertexBuffer StreamSource { get; private set; }
		public BaseTexture Texture { get; private set; }

		public void Dispose() { Disposed = true; }
		public void EvictManagedResources() { }
		/// <summary>
		/// This never throws, so a lost or not-reset device is never reported; in Managed DirectX
		/// this call raises DeviceLostException or DeviceNotResetException.
		/// </summary>
		public void TestCooperativeLevel() { }

		public void Reset(params PresentParameters[] presentationParameters)
		{
			if (inScene) throw new InvalidCallException("reset inside a scene");
			setPresentParameters(presentationParameters[0]);
			if (DeviceReset != null) DeviceReset(this, EventArgs.Empty);
		}

		/// <summary>
		/// Nothing is cleared in this stub; Direct3D fills the requested buffers.
		/// </summary>
		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }

		public void BeginScene()
		{
			if (inScene) throw new InvalidCallException("BeginScene inside a scene");
			inScene = true;
		}

		public void EndScene()
		{
			if (!inScene) throw new InvalidCallException("EndScene outside a scene");
			inScene = false;
		}

		public void Present()
		{
			if (inScene) throw new InvalidCallException("Present inside a scene");
		}

		public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type)
		{
			// A new Surface is made on each call here, while Direct3D hands back the device's
			// existing back buffer.
			return new Surface(presentParameters.BackBufferWidth, presentParameters.BackBufferHeight, presentParameters.BackBufferFormat, Pool.Default);
		}

		public Surface CreateOffscreenPlainSurface(int width, int height, Format format, Pool pool)
		{
			return new Surface(width, height, format, pool);
		}

		public void UpdateSurface(Surface sourceSurface, Surface destinationSurface, Point destPoint)
		{
			UpdateSurface(sourceSurface, new Rectangle(Point.Empty, new Size(sourceSurface.Description.Width, sourceSurface.Description.Height)), destinationSurface, destPoint);
		}

		/// <summary>As Direct3D: a system-memory source, a default-pool target, same format, rectangles inside both.</summary>
		public void UpdateSurface(Surface sourceSurface, Rectangle sourceRect, Surface destinationSurface, Point destPoint)
		{
			SurfaceDescription s = sourceSurface.Description, d = destinationSurface.Description;
			if (sourceSurface.Disposed || destinationSurface.Disposed || s.Pool != Pool.SystemMemory || d.Pool != Pool.Default || s.Format != d.Format
				|| sourceRect.X < 0 || sourceRect.Y < 0 || sourceRect.Right > s.Width || sourceRect.Bottom > s.Height
				|| destPoint.X < 0 || destPoint.Y < 0 || destPoint.X + sourceRect.Width > d.Width || destPoint.Y + sourceRect.Height > d.Height)
				throw new InvalidCallException("UpdateSurface");
		}

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { StreamSource = streamData; }

		public void SetTexture(int stage, BaseTexture texture) { Texture = texture; }

		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
			if (!inScene || StreamSource == null)
				throw new InvalidCallException("DrawPrimitives outside a scene or without a stream");
		}
	}
}
