using System.Globalization;
using System.Text;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// Text helpers for SEPA files. RemoveDiacritics follows the one of the Norverex parts (002's
    /// Models.ToolBox, 003's ClsmySql), which this assembly does not reference.
    /// </summary>
    public static class ToolBox
    {
        public static string RemoveDiacritics(string text)
        {
            string normalized = text.Normalize(NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();

            foreach (char character in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(character) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(character);
                }
            }

            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
