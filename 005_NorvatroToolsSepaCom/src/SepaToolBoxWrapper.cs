/*
 * Exposes diacritic removal to COM clients by passing text unchanged to ToolBox.RemoveDiacritics
 * and returning its result. Clients reach it only through ISepaToolBoxWrapper, because no class
 * interface is generated.
 */
using System;
using System.Runtime.InteropServices;
using Norvatro.Tools.Sepa;

namespace Norvatro.Tools.Sepa.Com
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("27D0BBDD-FC84-432b-B37B-F3ADE1347587")]
    public class SepaToolBoxWrapper : ISepaToolBoxWrapper
    {
        public SepaToolBoxWrapper()
        {
        }

        #region ISepaToolBoxWrapper Members

        [ComVisible(true)]
        public string RemoveDiacritics(string text)
        {
            return ToolBox.RemoveDiacritics(text);
        }

        #endregion
    }
}
