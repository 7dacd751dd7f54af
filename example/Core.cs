// Verbs of 001 (Drawing) and 006 (ParserXmlToCsv).
using System;
using Norvatro.Common.Interop;
using Norvatro.GaldaVo.Tools;
using Norvatro.GaldaVo.Tools.ComInterfaces;

namespace Norvatro.Example
{
    static partial class Program
    {
        // xml2csv IN.xml OUT.csv
        static int Xml2Csv(string[] args)
        {
            // Fewer than two operands gives the shared usage message and exit code 2 instead of an
            // index error.
            if (args.Length < 3) return Usage();
            IParserXmlToCsv parser = new ParserXmlToCsv();
            parser.WriteXmlToCsv(args[1], args[2]);
            Console.WriteLine(args[2]);
            return 0;
        }

        // tiles IMAGE WIDTH HEIGHT
        static int Tiles(string[] args)
        {
            if (args.Length < 4) return Usage();
            IDrawing drawing = new Norvatro.Common.Utils.Drawing();
            // The two sizes go first and the image path last; a non-numeric size throws
            // FormatException, which Main reports as exit code 1. Each returned path is printed on
            // its own line.
            foreach (var path in drawing.DecoupeImage(int.Parse(args[2]), int.Parse(args[3]), args[1]))
                Console.WriteLine(path);
            return 0;
        }
    }
}
