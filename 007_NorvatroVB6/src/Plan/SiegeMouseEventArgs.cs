/*
 * COM-visible mouse event arguments that add the seats involved to the usual button, click count,
 * position and wheel delta.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Description résumée de SiegeMouseEventArgs.
	/// </summary>
    [GuidAttribute("33ea6432-643a-485a-ae78-94c835924488")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SiegeMouseEventArgs : System.Windows.Forms.MouseEventArgs
	{
		SiegeData[] siegeDatas;
		public SiegeMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, params SiegeData[] siegeDatas):
			base(button, clicks, x, y, delta)
		{
			// The array is kept as passed, not copied. No seats gives an empty array, and an
			// explicit null is stored as null.
			this.siegeDatas = siegeDatas;
		}
		/// <summary>
		/// This returns the same array instance, so changes made through it are shared.
		/// </summary>
		public SiegeData[] SiegeDatas
		{
			get { return this.siegeDatas; }
		}

        #region Interop stuff

        [ComRegisterFunction()]
        static void ComRegister(System.Type t)
        {
            ComUtils.ComRegister(t);
        }

        [ComUnregisterFunction()]
        static void ComUnregister(System.Type t)
        {
            ComUtils.ComUnregister(t);
        }
        #endregion
    }
}
