/*
 * COM interface of IBANWrapper, for IBAN checking and building an IBAN from a RIB.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [Guid("8BF9D74B-03BF-41b7-96F6-F01F65482CFC")]
    public interface IIBANWrapper
    {
        bool Check(string number);

        string FromRIB(string rib, string countryCode);
    }
}
