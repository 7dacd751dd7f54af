/*
 * COM interface of RIBWrapper, for RIB checking and deriving a RIB from an IBAN.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [Guid("78883089-00AB-4db6-A9B6-21D284A45579")]
    public interface IRIBWrapper
    {
        bool Check(string number);

        string FromIBAN(string iban);
    }
}
