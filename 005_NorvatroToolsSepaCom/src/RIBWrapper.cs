/*
 * Exposes RIB checking and RIB derivation from an IBAN to COM clients by forwarding each call
 * unchanged to the static RIB class. Clients see the methods only through IRIBWrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("5367936B-717F-49f4-B6AE-DAE44DE814C4")]
    public class RIBWrapper : IRIBWrapper
    {
        public RIBWrapper()
        {
        }

        #region IRIBWrapper Members

        [ComVisible(true)]
        public bool Check(string number)
        {
            return RIB.Check(number);
        }

        [ComVisible(true)]
        public string FromIBAN(string iban)
        {
            return RIB.FromIBAN(iban);
        }

        #endregion
    }

}
