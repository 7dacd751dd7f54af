/*
 * Builds an RTF string. Appended text forms the body in order, and UseFont and UseColor register
 * entries in the font and color tables. ToString joins the "{\rtf1" header, both tables and the
 * body, then closes the groups.
 */
namespace Norvatro.Common.Text.Xhtml
{
    public class RtfDocument
    {
        RtfFontTable fonttbl;
        RtfColorTable colortbl;
        string header;
        string document;

        public RtfDocument()
        {
            header = @"{\rtf1";
            fonttbl = new RtfFontTable();
            colortbl = new RtfColorTable();
        }

        public override string ToString()
        {
            return header + fonttbl.ToString() + colortbl.ToString() + "{" + document + "}}";
        }

        public void AppendText(string text)
        {
            document += text;
        }

        public int UseFont(string fontName)
        {
            return fonttbl.UseFont(fontName);
        }

        public int UseColor(System.Drawing.Color fromArgb)
        {
            return colortbl.UseColor(fromArgb);
        }
    }
}
