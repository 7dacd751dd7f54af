/*
 * Declares structures and enumerations that mirror Windows API data layouts and constants for
 * platform invoke. Sequential layout keeps fields in declaration order, so the marshaller builds
 * the layout the native calls expect. Size fields such as cbSize, length, lStructSize and
 * dbcc_size are for callers to fill with Marshal.SizeOf of the struct before passing it.
 */
using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Norvatro.Resources;

namespace Norvatro.Common.Win32
{
	/// <summary>
	/// CharSet.Auto adds nothing here because every member is numeric; nPage is unsigned while the
	/// range and positions are signed ints.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct SCROLLINFO {
		public uint cbSize;
		public uint fMask;
		public int  nMin;
		public int  nMax;
		public uint nPage;
		public int  nPos;
		public int  nTrackPos;
	}

	/// <summary>
	/// Values for the insert-after handle of window positioning calls; the negative members must be
	/// converted to a pointer-sized handle when passed.
	/// </summary>
	public enum InsertAfter {

		TOP		= 0,
		TOPMOST = -1,
		BOTTOM	= 1,
		NOTOPMOST = -2
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAP {
		public int bmType;
		public int bmWidth;
		public int bmHeight;
		public int bmWidthBytes;
		public short bmPlanes;
		public short bmBitsPixel;
		/// <summary>
		/// IntPtr keeps the bits pointer the native pointer width, so the struct size differs
		/// between 32-bit and 64-bit processes.
		/// </summary>
		public IntPtr bmBits;
	}
			 
	[StructLayout(LayoutKind.Sequential)]
	public struct MOUSEHOOKSTRUCT 
	{
		/// <summary>
		/// A POINT is embedded by value, so its coordinates sit inline at the start of the
		/// structure.
		/// </summary>
		public POINT pt;		
		public IntPtr hWnd;		
		public UInt32 wHitTestCode;  
		public UInt32 dwExtraInfo;
	}
			 
	[StructLayout(LayoutKind.Sequential)]
	public struct KBDLLHOOKSTRUCT 
	{
		public UInt32 vkCode;
		public UInt32 scanCode;
		public UInt32 flags;
		public UInt32 time;
		/// <summary>
		/// Only the final member is pointer-sized, so the four 32-bit fields come first in the same
		/// order as the native hook structure.
		/// </summary>
		public IntPtr dwExtraInfo;
	}	
	
	//http://msdn2.microsoft.com/en-us/library/ms644985.aspx
	[StructLayout(LayoutKind.Sequential)]
	public struct MSLLHOOKSTRUCT
	{ // new for .NET
		public POINT pt;
		public uint mouseData;
		/// <summary>
		/// The flags word is typed with the KeyboardHookFlags enumeration, which keeps its bits
		/// readable without casts.
		/// </summary>
		public KeyboardHookFlags flags;
		public uint time;
		public uint dwExtraInfo;		
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		/// <summary>
		/// Must hold the struct's marshalled size before use; showCmd reuses the ShowWindowCommands
		/// enum below.
		/// </summary>
		public int length;
		public int flags;
		public ShowWindowCommands showCmd;
		public POINT ptMinPosition;
		public POINT ptMaxPosition;
		public RECT rcNormalPosition;
	}

	//http://msdn2.microsoft.com/en-us/library/ms644958(VS.85).aspx
	[StructLayout(LayoutKind.Sequential)]
	public struct DEV_BROADCAST_DEVICEINTERFACE {
		/// <summary>
		/// Only the fixed header and class GUID are declared; the GUID is embedded by value after
		/// the three ints.
		/// </summary>
		public int dbcc_size;
		public int dbcc_devicetype;
		public int dbcc_reserved;

		public Guid dbcc_classguid;
	}

	 
	[StructLayout(LayoutKind.Sequential)]
	public struct ICONINFO			
	{
		/// <summary>
		/// A Win32 BOOL marshalled as int: nonzero for an icon, zero for a cursor, whose hotspot
		/// fields then apply.
		/// </summary>
		public int		fIcon;		
		public int     xHotspot;	
		public int     yHotspot;	
		public IntPtr	hbmMask;
		public IntPtr	hbmColor;
	}//ICONINFO;

	[StructLayout(LayoutKind.Sequential)]
	public struct RGBQUAD 
	{
		/// <summary>
		/// Blue comes first because colour-table entries are stored in blue, green, red, reserved
		/// byte order.
		/// </summary>
		public byte rgbBlue;
		public byte rgbGreen;
		public byte rgbRed;
		public byte rgbReserved;
	}

	[StructLayout (LayoutKind.Sequential)]
	public struct NOTIFYICONDATA{ 
		public uint cbSize;
		public IntPtr hWnd;
		public uint uID;
		public uint uFlags; 
		public uint uCallbackMessage;
		public IntPtr hIcon;
		/// <summary>
		/// Without a CharSet on the struct this marshals as a 128-character inline ANSI buffer; a
		/// longer tip is truncated to fit.
		/// </summary>
		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szTip;
	}

	[StructLayout (LayoutKind.Sequential)]
	public struct NOTIFYICONDATA_BalloonTip
	{ // BalloonTip version  
		public uint cbSize; 
		public IntPtr hWnd;
		public uint uID;
		public uint uFlags;
		public uint uCallbackMessage;
		public IntPtr hIcon;
		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szTip; 
		/// <summary>
		/// These fields extend the basic layout, so cbSize tells the shell which of the two
		/// variants it received.
		/// </summary>
		public uint dwState;
		public uint dwStateMask;
		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = 256)]
		public string szInfo;
		public uint uTimeoutOrVersion;
		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
		public string szInfoTitle;
		public uint dwInfoFlags;
	}


	//http://msdn2.microsoft.com/en-us/library/bb762669.aspx
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential)]
	public struct CHOOSECOLOR {
		public uint lStructSize;
		public IntPtr hwndOwner;
		public IntPtr hInstance;
		public int rgbResult;
		public IntPtr lpCustColors;
		public uint Flags;
		public IntPtr lCustData;
		/// <summary>
		/// The hook delegate marshals as a function pointer, so the delegate must stay referenced
		/// for as long as the dialog can call it.
		/// </summary>
		public Win32.FnHookProc lpfnHook;
		public string lpTemplateName;
	}

	
	/// <summary>
	/// Passed as creation data for an MDI client window; idFirstChild is unsigned, which is why the
	/// type is not CLS-compliant.
	/// </summary>
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential)]
	public struct CLIENTCREATESTRUCT { 
		public IntPtr hWindowMenu; 
		public uint idFirstChild; 
	}

	/// <summary>
	/// Only four show commands are declared; other values must be cast from their numbers.
	/// </summary>
	public enum ShowWindowCommands : int {
				  /* window show flags */
	   // Hides the window and activates another window. 
		SW_HIDE = 0,
	   // Activates and displays a window. If the window is minimized or 
		// maximized, the system restores it to its original size and position. 
		// An application should specify this flag when displaying the window 
		// for the first time.
		SW_SHOWNORMAL = 1,

		// Activates the window and displays it in its current size and position.
		SW_SHOW = 5,
		// Activates the window and displays it as a maximized window.
		SW_SHOWMAXIMIZED = 3
	}


	public enum CommonControlInitFlags {
		ICC_LISTVIEW_CLASSES = 0x00000001,  // listview, header 
		ICC_TREEVIEW_CLASSES = 0x00000002,  // treeview, tooltips 
		ICC_BAR_CLASSES = 0x00000004,  // toolbar, statusbar, trackbar, tooltips 
		ICC_TAB_CLASSES = 0x00000008,  // tab, tooltips 
		ICC_UPDOWN_CLASS = 0x00000010,  // updown 
		ICC_PROGRESS_CLASS = 0x00000020,  // progress 
		ICC_HOTKEY_CLASS = 0x00000040,  // hotkey 
		ICC_ANIMATE_CLASS = 0x00000080,  // animate 
		/// <summary>
		/// 0xFF is the OR of the eight flags above it, 0x01 through 0x80, so it covers those
		/// classes in one value.
		/// </summary>
		ICC_WIN95_CLASSES = 0x000000FF,
		ICC_DATE_CLASSES = 0x00000100,  // month picker, date picker, time picker, updown 
		ICC_USEREX_CLASSES = 0x00000200,  // comboex 
		ICC_COOL_CLASSES = 0x00000400,  // rebar (coolbar) control 
		ICC_INTERNET_CLASSES = 0x00000800,
		ICC_PAGESCROLLER_CLASS = 0x00001000,   // page scroller 
		ICC_NATIVEFNTCTL_CLASS = 0x00002000,   // native font control 
	};

	public enum CommonControlMessages
	{
		CCM_FIRST 		= 0x2000,
		/// <summary>
		/// Each message is an offset from CCM_FIRST; CCM_SETVERSION is 0x2000 + 7 = 0x2007.
		/// </summary>
		CCM_SETBKCOLOR 	= (CCM_FIRST + 1),
		CCM_SETCOLORSCHEME 	= (CCM_FIRST + 2),
		CCM_GETCOLORSCHEME 	= (CCM_FIRST + 3),
		CCM_GETDROPTARGET	= (CCM_FIRST + 4),
		CCM_SETUNICODEFORMAT = (CCM_FIRST + 5),
		CCM_GETUNICODEFORMAT = (CCM_FIRST + 6),
		CCM_SETVERSION 	= (CCM_FIRST + 7),
	};

	public enum CommonControlStyles {
		CCS_TOP				= 0x00000001,
		CCS_NOMOVEY			= 0x00000002,
		/// <summary>
		/// CCS_BOTTOM (3) contains the bits of CCS_TOP (1) and CCS_NOMOVEY (2), so alignment must
		/// be compared by equality rather than by testing single bits.
		/// </summary>
		CCS_BOTTOM			= 0x00000003,
		CCS_NORESIZE		= 0x00000004,
		CCS_NOPARENTALIGN	= 0x00000008,
		CCS_ADJUSTABLE		= 0x00000020,
		CCS_NODIVIDER		= 0x00000040,
		CCS_VERT			= 0x00000080,
		/// <summary>
		/// CCS_LEFT = 0x80 | 0x01 = 0x81, CCS_RIGHT = 0x83 and CCS_NOMOVEX = 0x82.
		/// </summary>
		CCS_LEFT			= (CCS_VERT | CCS_TOP),
		CCS_RIGHT			= (CCS_VERT | CCS_BOTTOM),
		CCS_NOMOVEX			= (CCS_VERT | CCS_NOMOVEY),
	};

	
#region Enum Flags

	/// <summary>
	/// The values are single bits, combined with | when passed as the browse flags.
	/// </summary>
	[CLSCompliant(false)]
		//http://msdn2.microsoft.com/en-us/library/bb762113.aspx
	public enum BrowseDirFlags : uint
	{
		BIF_RETURNONLYFSDIRS = 1,
		BIF_DONTGOBELOWDOMAIN = 2,
		BIF_STATUSTEXT = 0x4,
		BIF_RETURNFSANCESTORS = 0x8,
		BIF_EDITBOX = 0x10,
		BIF_VALIDATE = 0x20,
		BIF_BROWSEFORCOMPUTER = 0x1000,
		BIF_BROWSEFORPRINTER = 0x2000,
		BIF_BROWSEINCLUDEFILES = 0x4000
	}


	/// <summary>
	/// Byte-sized to match the byte fields of the native blend structure.
	/// </summary>
	public enum BlendFlags: byte
	{
		AC_SRC_OVER = 0,
		AC_SRC_ALPHA = 1
	}

	public enum ActivateState
	{
		//http://msdn2.microsoft.com/en-us/library/ms646274.aspx
		WA_INACTIVE = 0,
		WA_ACTIVE = 1,
		WA_CLICKACTIVE = 2
	}

	public enum BackgroundMode
	{
		TRANSPARENT = 1,
		OPAQUE = 2
	}

	/// <summary>
	/// Marked as flags, so class styles combine with |; values are unsigned to match the native
	/// class style field.
	/// </summary>
	[Flags]
	//http://msdn2.microsoft.com/en-us/library/ms646322(VS.85).aspx
	//http://msdn2.microsoft.com/en-us/library/ms644990(VS.85).aspx
	//http://support.microsoft.com/kb/q137866/
	public enum CommonWindowClassStyles : uint
	{
		VREDRAW 				= 0x0001,
		HREDRAW 				= 0x0002,
		DBLCLKS 				= 0x0008, 
		OWNDC 					= 0x0020, 
		CLASSDC 				= 0x0040, 
		PARENTDC 				= 0x0080, 
		NOCLOSE 				= 0x0200, 
		SAVEBITS 				= 0x0800,
		BYTEALIGNCLIENT 		= 0x1000, 
		BYTEALIGNWINDOW 		= 0x2000, 

		COMBO_GETMINVISIBLE 	= 0x8000, 
		GLOBALCLASS 			= 0x4000, 

	}


	[CLSCompliant(false)]
	public enum ButtonMessages : uint 
	{ 
		BM_GETCHECK = 0xF0, 
		BM_SETCHECK = 0xF1, 
		BM_GETSTATE = 0xF2, 
		BM_SETSTATE = 0xF3, 
		BM_SETSTYLE = 0xF4, 
		BM_CLICK = 0xF5, 
		BM_GETIMAGE = 0xF6, 
		BM_SETIMAGE = 0xF7
	}

	[CLSCompliant(false)]
	public enum ButtonNotification : uint 
	{ 
		BN_CLICKED = 0,       
		BN_PAINT = 1, 
		BN_HILITE = 2,
		BN_UNHILITE = 3, 
		BN_DISABLE = 4, 
		BN_DOUBLECLICKED = 5, 
		/// <summary>
		/// These aliases share values with the names above, so Enum.ToString on 2, 3 or 5 may
		/// return either name.
		/// </summary>
		BN_PUSHED = BN_HILITE, 
		BN_UNPUSHED = BN_UNHILITE, 
		BN_DBLCLK = BN_DOUBLECLICKED, 
		BN_SETFOCUS = 6, 
		BN_KILLFOCUS = 7 
	}

#endregion Enum Flags

	[CLSCompliant(false)]
	public enum CommDlgErrors: uint 
	{
		/// <summary>
		/// The values run consecutively from 0x3000, the base of the file-name error range.
		/// </summary>
		FNERR_FILENAMECODES = 0x3000 ,
		FNERR_SUBCLASSFAILURE = 0x3001 ,
		FNERR_INVALIDFILENAME = 0x3002 ,
		FNERR_BUFFERTOOSMALL = 0x3003 
	}

};
