using System.Collections.Generic;
using System.Drawing;

namespace Norvatro.Common.Text.Xhtml
{
    /// <summary>
    /// The font table of an RTF document: each font used once, numbered from 0 in the order of first use.
    /// </summary>
    public class RtfFontTable
    {
        List<string> fonts = new List<string>();

        public int UseFont(string fontName)
        {
            int index = fonts.IndexOf(fontName);
            if (index < 0)
            {
                fonts.Add(fontName);
                index = fonts.Count - 1;
            }
            return index;
        }

        public override string ToString()
        {
            string table = @"{\fonttbl";
            for (int i = 0; i < fonts.Count; i++)
                table += @"{\f" + i + " " + fonts[i] + ";}";
            return table + "}";
        }
    }

    /// <summary>
    /// The color table of an RTF document: entry 0 is the default color, so the colors used are numbered from 1.
    /// </summary>
    public class RtfColorTable
    {
        List<Color> colors = new List<Color>();

        public int UseColor(Color color)
        {
            int index = colors.FindIndex(c => c.ToArgb() == color.ToArgb());
            if (index < 0)
            {
                colors.Add(color);
                index = colors.Count - 1;
            }
            return index + 1;
        }

        public override string ToString()
        {
            string table = @"{\colortbl;";
            foreach (Color c in colors)
                table += @"\red" + c.R + @"\green" + c.G + @"\blue" + c.B + ";";
            return table + "}";
        }
    }
}
