/*
 * Exposes IBAN checking and IBAN building from a RIB to COM clients by forwarding each call
 * unchanged to the static IBAN class. ClassInterfaceType.None means clients reach these methods
 * only through IIBANWrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("921D386B-E349-4a82-8677-A981ADF9F0F8")]
    public class IBANWrapper : IIBANWrapper
    {
        public IBANWrapper()
        {
        }

        #region IIBANWrapper Members

        [ComVisible(true)]
        public bool Check(string number)
        {
            return IBAN.Check(number);
        }

        [ComVisible(true)]
        public string FromRIB(string rib, string countryCode)
        {
            return IBAN.FromRIB(rib, countryCode);
        }

        #endregion
    }

}
