/*
 * COM interface of SepaToolBoxWrapper, offering diacritic removal from text.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.Tools.Sepa.Com
{
    [Guid("8D0C4F95-A4D8-464c-A887-90C6B5DBBC21")]
    public interface ISepaToolBoxWrapper
    {
        string RemoveDiacritics(string text);
    }
}
