/*
 * Checks the COM-visible XML-to-CSV converter. Each test writes an XML file in a chosen encoding,
 * converts it through the IParserXmlToCsv interface and reads the CSV back as lines. Each test
 * instance gets its own pair of temp paths, which Dispose deletes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Norvatro.GaldaVo.Tools;
using Norvatro.GaldaVo.Tools.ComInterfaces;
using Xunit;

namespace Norvatro.Tests.Core
{
    // COM ParserXmlToCsv.WriteXmlToCsv(xml, csv) through IParserXmlToCsv.
    public class ParserXmlToCsvTests : IDisposable
    {
        readonly string xml = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N") + ".xml");
        readonly string csv = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose()
        {
            File.Delete(xml);
            File.Delete(csv);
        }

        string[] Convert(string text, Encoding encoding)
        {
            File.WriteAllText(xml, text, encoding);
            IParserXmlToCsv parser = new ParserXmlToCsv();
            parser.WriteXmlToCsv(xml, csv);
            // The output must start with the UTF-16 little-endian byte order mark. It is read back
            // as Unicode with line ends normalised and the trailing empty line dropped.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(csv).AsSpan(0, 2).ToArray());
            return File.ReadAllText(csv, Encoding.Unicode).Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
        }

        [Fact]
        public void WriteXmlToCsv_WritesOneRowPerDeepestElementWithItsAncestorsValues()
        {
            // There is one row per deepest element, carrying its ancestors' attribute values. A
            // missing attribute gives an empty cell.
            Assert.Equal(new[] { "a;b", "1;2", "1;3" }, Convert("<r a=\"1\"><i b=\"2\"/><i b=\"3\"/></r>", Encoding.UTF8));
            Assert.Equal(new[] { "a;b", "1;2", "1;" }, Convert("<r a=\"1\"><i b=\"2\"/><i/></r>", Encoding.UTF8));
        }

        [Fact]
        public void WriteXmlToCsv_NumbersRepeatedNamesAndClearsValuesBetweenBranches()
        {
            // Header names are lower-cased, and a repeated name gets a number suffix, giving id,
            // id2 and id3. A value containing ';' is quoted. The empty vide branch adds no row,
            // and rang A's nom does not carry into rang B.
            string text =
                "<Salle ID=\"S1\">" +
                  "<rang ID=\"A\" nom=\"x;y\"><siege ID=\"1\" prix=\"10\"/><siege ID=\"2\" prix=\"12\"/></rang>" +
                  "<vide/>" +
                  "<rang ID=\"B\"><siege id=\"3\"/></rang>" +
                "</Salle>";
            Assert.Equal(new[]
            {
                "id;id2;nom;id3;prix",
                "S1;A;\"x;y\";1;10",
                "S1;A;\"x;y\";2;12",
                "S1;B;;3;",
            }, Convert(text, Encoding.UTF8));
        }

        [Fact]
        public void WriteXmlToCsv_ReadsTheFileInItsDeclaredEncoding()
        {
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            // The XML declaration's encoding decides how the file is read, for both Latin-1 and
            // UTF-16.
            Assert.Equal(new[] { "ville", "Orléans" }, Convert("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><r><l ville=\"Orléans\"/></r>", latin1));
            Assert.Equal(new[] { "ville", "Orléans" }, Convert("<?xml version=\"1.0\" encoding=\"UTF-16\"?><r><l ville=\"Orléans\"/></r>", Encoding.Unicode));
        }

        [Fact]
        public void WriteXmlToCsv_OnBadXmlThrowsAndWritesNoFile()
        {
            // Mismatched tags make the parse throw XmlException, and no CSV file is left behind.
            File.WriteAllText(xml, "<r a=\"1\"><i></r>");
            Assert.Throws<XmlException>(() => ((IParserXmlToCsv)new ParserXmlToCsv()).WriteXmlToCsv(xml, csv));
            Assert.False(File.Exists(csv));
        }
    }
}
