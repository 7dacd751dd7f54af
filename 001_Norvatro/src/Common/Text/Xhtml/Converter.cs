/*
 * Converts XHTML text to an RTF string through XmlTranslator and the resulting document.
 */
namespace Norvatro.Common.Text.Xhtml
{
	public class Converter
	{
		public static string ToRtf(string xhtml)
		{
			XmlTranslator x = new XmlTranslator(xhtml);
			return x.ToRtfDocument().ToString();
		}
	}
}
