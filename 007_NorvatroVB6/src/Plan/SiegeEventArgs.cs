/*
 * COM-visible event arguments that carry any number of seats, copied into a list at construction.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Description résumée de SiegeEventArgs.
	/// </summary>
    [GuidAttribute("58D42C8A-1089-4238-8A9E-05828BD7E996")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SiegeEventArgs : EventArgs, ISiegeEventArgs
	{
		ArrayList siegeDatas;
		public SiegeEventArgs(params SiegeData[] siegeDatas)
		{
			// The elements are copied into a new ArrayList, so later changes to the caller's array
			// do not show here. Passing an explicit null array throws ArgumentNullException.
			this.siegeDatas = new ArrayList(siegeDatas);
		}
		/// <summary>
		/// This returns the live list itself, so handlers can add or remove seats and other
		/// handlers see the change.
		/// </summary>
		public IList SiegeDatas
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
