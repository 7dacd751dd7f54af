/*
 * Managed mirrors of Win32 structures and constants, passed by value or by ref to the imports in
 * Win32. Each struct uses sequential layout, so field order and field types must match the native
 * declaration exactly, or the native side reads shifted memory. The enums hold message numbers and
 * bit flags as the native API defines them.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Common.Win32
{
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SIZE
	{
		public int cx;
		public int cy;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PAINTSTRUCT
	{
		public IntPtr hdc;
		public int fErase;
		public RECT rcPaint;
		public int fRestore;
		public int fIncUpdate;
		/// <summary>
		/// Must be a 32-byte array to give the native structure its full size; a default struct
		/// leaves it null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] rgbReserved;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TRACKMOUSEEVENT
	{
		/// <summary>
		/// Must be set to Marshal.SizeOf(typeof(TRACKMOUSEEVENT)) before the call, or
		/// TrackMouseEvent fails.
		/// </summary>
		public int cbSize;
		public int dwFlags;
		public IntPtr hWnd;
		public int dwHoverTime;
	}

	/// <summary>
	/// Pack = 1 keeps the struct at exactly four bytes with no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SCROLLBARINFO
	{
		/// <summary>
		/// Set to the struct size before use, as with TRACKMOUSEEVENT.
		/// </summary>
		public int cbSize;
		public RECT rcScrollBar;
		public int dxyLineButton;
		public int xyThumbTop;
		public int xyThumbBottom;
		public int reserved;
		/// <summary>
		/// Six entries, one state per scroll bar part, marshalled inline.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public int[] rgstate;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DLLVERSIONINFO
	{
		public int cbSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformID;
	}

	public enum Msg
	{
		WM_SIZE = 0x0005,
		WM_PAINT = 0x000F,
		WM_ERASEBKGND = 0x0014,
		WM_MOUSEACTIVATE = 0x0021,
		WM_WINDOWPOSCHANGED = 0x0047,
		WM_MOUSEMOVE = 0x0200,
		WM_LBUTTONDOWN = 0x0201,
		WM_LBUTTONUP = 0x0202,
		WM_LBUTTONDBLCLK = 0x0203,
		WM_RBUTTONDOWN = 0x0204,
		WM_RBUTTONUP = 0x0205,
		WM_MOUSEHOVER = 0x02A1,
		WM_MOUSELEAVE = 0x02A3
	}

	/// <summary>
	/// Bits combined in the wParam of mouse messages; test them with bitwise AND, not equality.
	/// </summary>
	[Flags]
	public enum KeyStatusFlags
	{
		MK_LBUTTON = 0x0001,
		MK_RBUTTON = 0x0002,
		MK_SHIFT = 0x0004,
		MK_CONTROL = 0x0008,
		MK_MBUTTON = 0x0010,
		MK_XBUTTON1 = 0x0020,
		MK_XBUTTON2 = 0x0040
	}

	[Flags]
	public enum KeyboardHookFlags : uint
	{
		LLKHF_EXTENDED = 0x01,
		LLKHF_INJECTED = 0x10,
		LLKHF_ALTDOWN = 0x20,
		LLKHF_UP = 0x80
	}

	[Flags]
	public enum UpdateLayeredWindowFlags
	{
		ULW_COLORKEY = 0x01,
		ULW_ALPHA = 0x02,
		ULW_OPAQUE = 0x04
	}

	public enum SystemObject
	{
		/// <summary>
		/// Negative object identifiers name the scroll bars and client area rather than child
		/// windows.
		/// </summary>
		OBJID_HSCROLL = -6,
		OBJID_VSCROLL = -5,
		OBJID_CLIENT = -4
	}
}
