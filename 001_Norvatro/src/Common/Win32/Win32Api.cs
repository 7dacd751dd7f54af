/*
 * Declares the user32 and kernel32 imports used for painting, mouse tracking and window hit
 * testing, plus two error helpers. GetLastError gives a meaningful code only right after an import
 * marked SetLastError, and TrackMouseEvent is the only such import here. FormatMessage turns a
 * code into text and falls back to Win32Exception's message.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Norvatro.Common.Win32
{
	/// <summary>
	/// The user32 / kernel32 calls that NativeWindow makes.
	/// </summary>
	public class Win32
	{
		public delegate IntPtr FnHookProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern bool GetUpdateRect(IntPtr hWnd, ref RECT rect, bool erase);

		[DllImport("user32.dll")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

		[DllImport("user32.dll")]
		public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		public static extern int InvalidateRect(IntPtr hWnd, IntPtr rect, int erase);

		[DllImport("user32.dll")]
		public static extern bool UpdateWindow(IntPtr hWnd);

		/// <summary>
		/// SetLastError makes the runtime save the Win32 error code after this call, so
		/// GetLastError can read it.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT track);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll")]
		public static extern IntPtr WindowFromPoint(POINT point);

		public static int GetLastError()
		{
			// Reads the code saved after the last SetLastError import; after any other import it
			// returns a stale value.
			return Marshal.GetLastWin32Error();
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);

		public static string FormatMessage(int errorCode)
		{
			const int FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;
			StringBuilder buffer = new StringBuilder(512);
			try
			{
				// A return of 0 means no text was produced, which sends control to the fallback;
				// Trim drops the line break that system messages end with.
				if (FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM, IntPtr.Zero, errorCode, 0, buffer, buffer.Capacity, IntPtr.Zero) > 0)
					return buffer.ToString().Trim();
			}
			catch (DllNotFoundException) { }
			catch (EntryPointNotFoundException) { }
			// Also reached when the kernel32 entry point cannot be bound, because both binding
			// exceptions are swallowed above.
			return new System.ComponentModel.Win32Exception(errorCode).Message;
		}
	}
}
