/*
 * Wraps an existing window handle so its messages become paint, mouse and size events. The
 * constructor subclasses the handle and records the window's size. Each message goes first to the
 * CallBackProc subscribers. If they leave the result at zero, WndProc turns paint, mouse and size
 * messages into calls to the protected On* methods, which raise the matching events. OnMouseMove
 * tracks entering and leaving by requesting a leave notification and comparing the window under
 * the cursor with this handle. The subclassed, mouseDownOk and mouseIsInside_ flags carry state
 * between these steps.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Norvatro.Common.Interop;
using System.Windows.Forms;
using System.Security.Permissions;
namespace Norvatro.Common.Win32
{
	/// <summary>
	/// Exposed to COM with an automatically generated dual interface under a fixed class id; the
	/// two register functions at the end of the class run when the assembly is registered for COM.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual), GuidAttribute("3113b4c3-f9a7-4fd6-afca-2cb21fd9ebc3"), CLSCompliant(false)]
    public class NativeWindow : System.Windows.Forms.NativeWindow
    {
        /// <summary>
        /// Handlers receive the message by reference so they can set its Result; any nonzero Result
        /// makes WndProc skip its own translation of that message.
        /// </summary>
        public delegate void CallBackEventHandler(ref Message m);

        /// <summary>
        /// Outer window size from the last UpdateBounds call; it starts at 0 by 0, and Width and
        /// Height read it without asking Windows again.
        /// </summary>
        private Size size;
        System.Windows.Forms.PaintEventHandler PaintHandler;
		System.Windows.Forms.MouseEventHandler MouseDownHandler;
		EventHandler MouseEnterHandler;
		EventHandler MouseHoverHandler;
		EventHandler MouseLeaveHandler;
        CallBackEventHandler CallBackHandler; 
		MouseEventHandler MouseMoveHandler;
		MouseEventHandler MouseUpHandler;
		
		/// <summary>
		/// True from construction until DestroyHandle; WndProc forwards messages to CallBackProc
		/// only while it is set.
		/// </summary>
		bool subclassed;
		/// <summary>
		/// Set by a left press and cleared by a double click, a mouse leave or the matching
		/// release, so a left MouseUp is raised only after a left press this window saw.
		/// </summary>
		bool mouseDownOk;
        /// <summary>
        /// Whether the cursor was last seen over this window; OnMouseMove flips it so MouseEnter
        /// and MouseLeave fire once per crossing, and OnMouseLeave clears it.
        /// </summary>
        public bool mouseIsInside_;

		EventHandler predefinedSizeChangedHandler;

        public NativeWindow(IntPtr hwnd)
        {

            // From here on, the window's messages pass through WndProc below.
            AssignHandle(hwnd);
            subclassed = true;
            mouseIsInside_ = false;
            // The first comparison is against 0 by 0, so a visible window takes the size-changed
            // path, but no SizeChanged handler can be attached yet, so in effect this only records
            // the size.
            UpdateBounds();

        }

        public void UpdateBounds()
        {
            RECT r = new RECT();
            // GetWindowRect returns the whole window including its frame in screen coordinates, so
            // the stored size is the outer size: left 100, right 400, top 50, bottom 250 gives 300
            // by 200.
            Win32.GetWindowRect(Handle, ref r);

            Size newSize = new Size(r.right - r.left, r.bottom - r.top);
            bool sizeChanged = newSize != size;
            size = newSize;
            // SizeChanged is raised only when the size differs, so repeated calls at an unchanged
            // size raise nothing.
            if (sizeChanged)
            {
                this.OnSizeChanged();
            }

        }

        public event CallBackEventHandler CallBackProc
        {
            // Synchronized accessors lock on the instance so concurrent subscribe and unsubscribe
            // calls cannot lose each other's changes; every event below uses the same pattern.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                CallBackHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                CallBackHandler -= value;
            }
        }

        public void RemoveHandle()
		{
            // Detaches from the window without destroying it, after which WndProc no longer
            // receives its messages; the subclassed flag is left as it was.
            ReleaseHandle();
		}

		public bool SubClassed
		{
			get
			{
				return subclassed;
			}
		}

		protected override void WndProc(ref Message m)
        {
            // Subscribers see every message before any translation, including messages this class
            // handles itself.
            if (subclassed && CallBackHandler != null)
            {
                CallBackHandler(ref m);
            }

            
            // A zero Result means no subscriber claimed the message; a claimed message skips the
            // switch but still reaches base.WndProc at the end.
            if (m.Result == IntPtr.Zero)
            {
                switch ((Msg)m.Msg)
                {
                    case Msg.WM_ERASEBKGND:
                        // Reporting the background as erased and returning before base.WndProc
                        // stops the default erase, so nothing clears the window before OnPaint
                        // draws.
                        m.Result = (IntPtr)1;
                        return;
                    case Msg.WM_PAINT:
                        {
                            Rectangle repaintArea = new Rectangle();
                            bool isBeginPaint = false;
                            IntPtr graphicHandle = IntPtr.Zero;
                            RECT updaterect = new RECT();
                            PAINTSTRUCT ps = new PAINTSTRUCT();

                            // With a pending update region, BeginPaint validates it and supplies
                            // the repaint rectangle; otherwise GetDC is used and the rectangle
                            // GetUpdateRect filled is empty, so handlers get a zero-sized clip
                            // rectangle.
                            if (Win32.GetUpdateRect(Handle, ref updaterect, false))
                            {
                                graphicHandle = Win32.BeginPaint(Handle, ref ps);
                                repaintArea.X = ps.rcPaint.left;
                                repaintArea.Y = ps.rcPaint.top;
                                repaintArea.Width = ps.rcPaint.right - ps.rcPaint.left;
                                repaintArea.Height = ps.rcPaint.bottom - ps.rcPaint.top;
                                isBeginPaint = true;
                            }
                            else
                            {
                                graphicHandle = Win32.GetDC(Handle);
                                repaintArea.X = updaterect.left;
                                repaintArea.Y = updaterect.top;
                                repaintArea.Width = updaterect.right - updaterect.left;
                                repaintArea.Height = updaterect.bottom - updaterect.top;
                            }

                            Graphics paintGraphics = Graphics.FromHdc(graphicHandle);
                            PaintEventArgs paintEvent = new PaintEventArgs(paintGraphics, repaintArea);
                            try
                            {
                                this.OnPaint(paintEvent);
                            }
                            finally
                            {
                                paintEvent.Dispose();
                                paintGraphics.Dispose();

                                if (isBeginPaint)
                                {
                                    Win32.EndPaint(Handle, ref ps);
                                }
                                else
                                {
                                    Win32.ReleaseDC(Handle, graphicHandle);
                                }
                            }

                            // Returning here skips base.WndProc, so default painting never runs
                            // after the handlers.
                            m.Result = (IntPtr)1;

                            return;
                        }

                    case Msg.WM_LBUTTONDBLCLK:
                        // The double click is reported as a MouseUp with 2 clicks; clearing
                        // mouseDownOk stops the WM_LBUTTONUP that follows from raising a second
                        // MouseUp.
                        mouseDownOk = false;
                        this.OnMouseUp(this.Msg2MouseEventArgs(ref m, KeyStatusFlags.MK_LBUTTON, 2));
                        break;

                    // This case and WM_WINDOWPOSCHANGED are empty, so like unlisted messages they
                    // only reach base.WndProc.
                    case Msg.WM_MOUSEACTIVATE:
                    {
                        break;
                    }

                    case Msg.WM_MOUSEMOVE:
                    {
                        // This overload reads which buttons are held from wParam.
                        this.OnMouseMove(this.Msg2MouseEventArgs(ref m));
                        break;
                    }

                    case Msg.WM_MOUSEHOVER:
                    {
                        this.OnMouseHover(EventArgs.Empty);
                        break;
                    }

                    case Msg.WM_MOUSELEAVE:
                    {
                        // A release after the cursor has left no longer counts as completing a
                        // press.
                        this.mouseDownOk = false;
                        this.OnMouseLeave(EventArgs.Empty);

                        break;
                    }

                    case Msg.WM_LBUTTONDOWN:
                    {
                        this.mouseDownOk = true;
                        this.OnMouseDown(this.Msg2MouseEventArgs(ref m, KeyStatusFlags.MK_LBUTTON));
                        break;
                    }

                    case Msg.WM_LBUTTONUP:
                    {
                        if (this.mouseDownOk)
                        {
                            this.mouseDownOk = false;
                            this.OnMouseUp(this.Msg2MouseEventArgs(ref m, KeyStatusFlags.MK_LBUTTON));
                        }
                        break;
                    }

                    // Right-button messages pass MK_RBUTTON directly and have no press/release
                    // pairing, unlike the left button.
                    case Msg.WM_RBUTTONDOWN:
                    {
                        this.OnMouseDown(this.Msg2MouseEventArgs(ref m, KeyStatusFlags.MK_RBUTTON));
                        break;
                    }

                    case Msg.WM_RBUTTONUP:
                    {
                        this.OnMouseUp(this.Msg2MouseEventArgs(ref m, KeyStatusFlags.MK_RBUTTON));
                        break;
                    }

                    case Msg.WM_SIZE:
                    {
                        // Keeps the cached size current and raises SizeChanged; after any break in
                        // this switch the message also goes to base.WndProc.
                        UpdateBounds();
                        break;
                    }

                    case Msg.WM_WINDOWPOSCHANGED:
                    {
                        break;
                    }
                }
            }
            
            base.WndProc(ref m);

        }

        public UInt32 HiWordParam(IntPtr wParam)
        {
            // Masks off the low 16 bits and shifts the high word down: 0x00640032 gives 0x64 =
            // 100, and LoWordParam gives 0x32 = 50.
            return ((UInt32)(wParam.ToInt32() & -65536)) >> 16;
        }

        public UInt32 LoWordParam(IntPtr wParam)
        {
            return (UInt32) (wParam.ToInt32() & 65535);
        }

        public MouseEventArgs Msg2MouseEventArgs(ref Message msg, KeyStatusFlags keyIndicator, int nbClicks)
        {

            MouseButtons button = MouseButtons.None;
            // Each MK_ flag present adds the matching MouseButtons value, so several held buttons
            // combine into one value.
            if ((keyIndicator & KeyStatusFlags.MK_LBUTTON) != 0)
            {
                button |= MouseButtons.Left;
            }
            if ((keyIndicator & KeyStatusFlags.MK_RBUTTON) != 0)
            {
                button |= MouseButtons.Right;
            }
            if ((keyIndicator & KeyStatusFlags.MK_MBUTTON) != 0)
            {
                button |= MouseButtons.Middle;
            }
            if ((keyIndicator & KeyStatusFlags.MK_XBUTTON1) != 0)
            {
                button |= MouseButtons.XButton1;
            }
            if ((keyIndicator & KeyStatusFlags.MK_XBUTTON2) != 0)
            {
                button |= MouseButtons.XButton2;
            }

            // A message with no button, such as a plain move, reports 0 clicks instead of the
            // count passed in.
            nbClicks = (int)button != 0 ? nbClicks : 0;

            // Each word of lParam is cast to short so that positions left of or above the client
            // origin come out negative: a low word of 0xFFF6 gives x = -10. The wheel delta is 0.
            return new MouseEventArgs(button, nbClicks, (int)unchecked((short)this.LoWordParam(msg.LParam)), (int)unchecked((short)this.HiWordParam(msg.LParam)), 0);

        }

        public MouseEventArgs Msg2MouseEventArgs(ref Message msg, KeyStatusFlags keyIndicator)
        {
            return this.Msg2MouseEventArgs(ref msg, keyIndicator, 1);
        }

        public MouseEventArgs Msg2MouseEventArgs(ref Message msg)
        {
            // For mouse messages wParam carries the key state, so WM_MOUSEMOVE with MK_LBUTTON set
            // yields Left with 1 click.
            KeyStatusFlags keyIndicator = (KeyStatusFlags)msg.WParam.ToInt32();
            return this.Msg2MouseEventArgs(ref msg, keyIndicator);
        }

        public event System.Windows.Forms.PaintEventHandler Paint
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                PaintHandler = (System.Windows.Forms.PaintEventHandler)Delegate.Combine(PaintHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                PaintHandler = (System.Windows.Forms.PaintEventHandler)Delegate.Remove(PaintHandler, value);
            }
        }

        public event MouseEventHandler MouseDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseDownHandler = (MouseEventHandler)Delegate.Combine(MouseDownHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseDownHandler = (MouseEventHandler)Delegate.Remove(MouseDownHandler, value);
            }
        }

        public event System.EventHandler MouseEnter
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseEnterHandler = (System.EventHandler)Delegate.Combine(MouseEnterHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseEnterHandler = (System.EventHandler)Delegate.Remove(MouseEnterHandler, value);
            }
        }

        public event System.EventHandler MouseHover
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseHoverHandler = (System.EventHandler)Delegate.Combine(MouseHoverHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseHoverHandler = (System.EventHandler)Delegate.Remove(MouseHoverHandler, value);
            }
        }

        public event System.EventHandler MouseLeave
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseLeaveHandler = (System.EventHandler)Delegate.Combine(MouseLeaveHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseLeaveHandler = (System.EventHandler)Delegate.Remove(MouseLeaveHandler, value);
            }
        }


        public event MouseEventHandler MouseMove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseMoveHandler = (MouseEventHandler)Delegate.Combine(MouseMoveHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseMoveHandler = (MouseEventHandler)Delegate.Remove(MouseMoveHandler, value);
            }
        }

        public event MouseEventHandler MouseUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                MouseUpHandler = (MouseEventHandler)Delegate.Combine(MouseUpHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                MouseUpHandler = (MouseEventHandler)Delegate.Remove(MouseUpHandler, value);
            }
        }


        /// <summary>
        /// Virtual so a derived class can draw before, after or instead of raising Paint.
        /// </summary>
        protected virtual void OnPaint(PaintEventArgs e)
		{
			if ( PaintHandler != null )
			{
				PaintHandler(this, e);
			}
		}

		public override void DestroyHandle()
		{
            base.DestroyHandle();
            // Cleared after the base call so CallBackProc stops receiving messages for this
            // instance.
            subclassed = false;
        }

		public int Height
		{
			get
			{
                return size.Height;
			}
		}


		public int Width
		{
			get
			{
                return size.Width;
            }
		}


		public void Refresh()
		{
			try
			{
				if(Handle != IntPtr.Zero)
				{
					// A null rectangle invalidates the whole client area, and erase flag 0
					// requests no background erase. UpdateWindow then sends WM_PAINT at once, so
					// painting runs through WndProc before Refresh returns. Any exception is
					// discarded.
					Win32.InvalidateRect(Handle, (IntPtr)0, 0);
					Win32.UpdateWindow(Handle);
				}
			}
			catch{}
		}

		protected virtual void OnMouseMove(MouseEventArgs e)
		{
			// With the left button held and the cursor not yet inside, as when a drag enters from
			// another window, the method returns before any tracking or events.
			if ( (e.Button & MouseButtons.Left) != 0 && !mouseIsInside_)
			{
				return;
			}

			// TrackMouse event to be notified when the mouse leaves
			// the Control 
			if ( !mouseIsInside_ )
			{
				TRACKMOUSEEVENT track = new TRACKMOUSEEVENT();
				// The API requires cbSize to hold the struct's marshalled size, which is taken
				// from the struct itself.
				track.cbSize = Marshal.SizeOf(typeof(TRACKMOUSEEVENT));
				track.hWnd = this.Handle;
				track.dwFlags = 0x00000002;
				track.dwHoverTime = 0;

				// A failed request is only written to the console; enter and leave detection below
				// still runs.
				bool ret = Win32.TrackMouseEvent(ref track);
				if ( !ret )
				{
					Console.WriteLine("{0}", Win32.FormatMessage(Win32.GetLastError()));
				}
			}

			POINT p = new POINT();                
			p.x = e.X;
			p.y = e.Y;

			// WindowFromPoint takes screen coordinates. A child or overlapping window under the
			// cursor yields a different handle, which is treated as outside and raises MouseLeave.
			Win32.ClientToScreen(Handle, ref p);
				
			IntPtr hWnd = Win32.WindowFromPoint(p);

			if ( hWnd != Handle )
			{
				if ( mouseIsInside_ )
				{
					OnMouseLeave(new EventArgs());
					mouseIsInside_ = false;
				}
			}
			else
			{
				if ( !mouseIsInside_ )
				{
					mouseIsInside_ = true;
					OnMouseEnter(new EventArgs());
				}
			}

			// MouseMove is raised after any enter or leave, so handlers see MouseEnter before the
			// move that caused it.
			if ( MouseMoveHandler != null )
			{
				MouseMoveHandler(this, e);
			}
		}

		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if ( MouseUpHandler != null )
			{
				MouseUpHandler(this, e);
			}
		}	
	
		protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if ( MouseDownHandler != null)
			{
				MouseDownHandler(this, e);
			}
		}

		protected virtual void OnMouseEnter(EventArgs e)
		{
			if ( MouseEnterHandler != null )
			{
				MouseEnterHandler(this, e);
			}
		}

		protected virtual void OnMouseHover(EventArgs e)
		{
			if ( MouseHoverHandler != null )
			{
				MouseHoverHandler(this, e);
			}
		}

		protected virtual void OnMouseLeave(EventArgs e)
		{
			// Clearing the flag here keeps it false on both paths, the WM_MOUSELEAVE message and
			// the handle comparison in OnMouseMove.
			mouseIsInside_ = false;
			if ( MouseLeaveHandler != null )
			{
				MouseLeaveHandler(this, e);
			}
		}

		public event EventHandler SizeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				predefinedSizeChangedHandler  = (EventHandler) Delegate.Combine(predefinedSizeChangedHandler, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				predefinedSizeChangedHandler = (EventHandler) Delegate.Remove(predefinedSizeChangedHandler, value);
			}
		}

		/// <summary>
		/// Not virtual; the only caller is UpdateBounds, when the size has changed.
		/// </summary>
		protected void OnSizeChanged()
		{
			if (predefinedSizeChangedHandler != null)
				predefinedSizeChangedHandler(this, EventArgs.Empty);
		}



        [ComRegisterFunction]
        private static void ComRegister(Type t) {
            ComUtils.ComRegister(t);
        }

        [ComUnregisterFunction]
        private static void ComUnregister(Type t) {
            ComUtils.ComUnregister(t);
        }

    
    
    }
}
