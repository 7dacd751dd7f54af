using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace Norvatro.Common.Win32
{
	public class Win32_WineLess
	{


        #region To simulate Alpha Windows : Magic Coding :) (Not Mine) [New version]
        //Win32 API to simulate Alpha Windows :) (New Version)
        [DllImport("user32.dll")]
		public static extern IntPtr CopyCursor(IntPtr pcur);
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize,	IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, UpdateLayeredWindowFlags dwFlags);
        #endregion

        #region Calc Scroll Bar info
        //Win32 API to calculate Scroll Bar info
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetScrollBarInfo(IntPtr hWnd, SystemObject id, ref SCROLLBARINFO sbi);
        #endregion

        #region To get Operating System Info
        //Win32 API to find out the COMCTL32.DLL version on this system
		[DllImport("comctl32.dll", EntryPoint = "DllGetVersion")]
		public static extern int GetCommonControlDLLVersion( ref DLLVERSIONINFO dvi); 
        #endregion
	}
}
