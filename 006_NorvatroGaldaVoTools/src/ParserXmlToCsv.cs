/*
 * Converts an XML file to CSV in two recursive passes over one loaded XmlDocument. GetColumns
 * walks the tree depth-first to build a Column array, keyed by element path and lowercased
 * attribute name, and finds the deepest element level. WriteValues repeats the walk with one
 * shared values array in that column order, filling it while descending and writing a record at
 * the deepest level. Both passes must build paths and lowercase names the same way for FindIndex
 * to match attributes to columns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.IO;
using Norvatro.GaldaVo.Tools.ComInterfaces;
using CsvHelper;


namespace Norvatro.GaldaVo.Tools
{
    /// <summary>
    /// With no generated class interface, COM clients reach this class only through
    /// IParserXmlToCsv.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F4CA500C-1400-432e-93CA-5546E33D6A01")]
    public class ParserXmlToCsv : IParserXmlToCsv
	{
        ~ParserXmlToCsv()
        {
        }

        public void WriteXmlToCsv(string xmlFileName, string cvsFileName)
        {
            var encoding = Encoding.Unicode;
            // The file is parsed once here just to read its declaration, then again below with
            // that encoding.
            var xmlEncoding = GetXmlEncoding(xmlFileName);
            using (var xmlReader = new StreamReader(xmlFileName, xmlEncoding))
            using (var streamWriter = new StreamWriter(cvsFileName, false, encoding))
            using (var csv = new CsvWriter(streamWriter))
            {
                csv.Configuration.Delimiter = ";";

                var doc = new XmlDocument();
                // Without a resolver, Load fetches no external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(xmlReader);

                int levelMax;
                // levelMax is the depth of the deepest element, with the root at 0; only elements
                // at that depth produce rows.
                var columns = GetColumns(doc.DocumentElement, out levelMax);

                foreach (var column in columns)
                {
                    csv.WriteField(ConvertEncoding(xmlEncoding, encoding, column.CsvName));
                }
                csv.NextRecord();

                WriteValues(doc.DocumentElement, xmlEncoding, csv, encoding, levelMax, columns);
            }
        }

        /// <summary>
        /// Falls back to UTF-8 when the first node is not a declaration or names no encoding; an
        /// unknown encoding name makes GetEncoding throw.
        /// </summary>
        static Encoding GetXmlEncoding(string path)
        {
            using (var streamReader = new StreamReader(path, true))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(streamReader);

                var decl = doc.FirstChild as XmlDeclaration;
                if (decl == null || string.IsNullOrEmpty(decl.Encoding))
                    return Encoding.UTF8;
                return Encoding.GetEncoding(decl.Encoding);
            }
        }

        /// <summary>
        /// Null is returned as null; other strings pass through the destination encoding's bytes.
        /// </summary>
        static string ConvertEncoding(Encoding srcEncoding, Encoding dstEncoding, string value)
        {
            if (value == null) return null;

            var buffer = dstEncoding.GetBytes(value);
                    
            return dstEncoding.GetString(buffer);
        }

        struct Column
        {
            public string Path;
            public int Level;
            public string Name;
            public int Index;
            public string CsvName;

            public Column(string path, int level, string name, int index)
            {
                Path = path;
                Level = level;
                Name = name;
                Index = index;
                // Only the first column with a given name keeps it bare: id at the root gets index
                // 1 and stays id, while id under /item gets index 2 and becomes id2.
                if (index > 1)
                    CsvName = string.Format("{0}{1}", name, index);
                else
                    CsvName = name;
            }

            public static bool Contains(List<Column> columns, string path, string name)
            {
                foreach (var column in columns)
                {
                    if (column.Path == path && column.Name == name)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Searches from the end for the most recently added column with this name and returns
            /// its index, or 0 if there is none, so the next column gets last + 1.
            /// </summary>
            public static int GetLastIndex(List<Column> columns, string name)
            {
                for (int i = columns.Count - 1; i >= 0; i--)
                {
                    var column = columns[i];
                    if (column.Name == name)
                        return column.Index;
                }
                return 0;
            }

            /// <summary>
            /// Returns the matching column's array position, or 0 when nothing matches.
            /// </summary>
            public static int FindIndex(Column[] columns, string path, string name)
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    var column = columns[i];
                    if (column.Path == path && column.Name == name)
                        return i;
                }
                return 0;
            }
        }

        static Column[] GetColumns(XmlElement element, out int levelMax)
        {
            var list = new List<Column>();
            levelMax = 0;
            GetColumns(element, 0, "", list, ref levelMax);
            return list.ToArray();
        }

        /// <summary>
        /// Adds this element's attributes before descending, so parent columns come before child
        /// columns; a path and name pair already seen is skipped, so repeated sibling elements
        /// share one set of columns.
        /// </summary>
        static void GetColumns(XmlElement element, int level, string path, List<Column> columns, ref int levelMax)
        {
            foreach (XmlAttribute attr in element.Attributes)
            {
                var name = attr.Name.ToLowerInvariant();

                if (Column.Contains(columns, path, name)) 
                    continue;

                var lastIndex = Column.GetLastIndex(columns, name);
                columns.Add(new Column(path, level, name, lastIndex + 1));
            }

            foreach (XmlNode childNode in element.ChildNodes)
            {
                var childElement = childNode as XmlElement;
                if (childElement == null) 
                    continue;

                var name = childNode.Name.ToLowerInvariant();
                GetColumns(childElement, level + 1, string.Format("{0}/{1}", path, name), columns, ref levelMax);
            }

            levelMax = Math.Max(levelMax, level);
        }

        static void WriteValues(XmlElement element, Encoding xmlEncoding, CsvWriter csv, Encoding encoding, int level, Column[] columns)
        {
            var values = new string[columns.Length];
            WriteValues(element, xmlEncoding, csv, encoding, level, columns, 0, "", ref values);
        }

        /// <summary>
        /// Starts with l at 0 and an empty path; values is shared by the whole walk and holds the
        /// current values of the ancestors.
        /// </summary>
        static void WriteValues(XmlElement element, Encoding xmlEncoding, CsvWriter csv, Encoding encoding, int level, Column[] columns, int l, string path, ref string[] values)
        {
            foreach (XmlAttribute attr in element.Attributes)
            {
                var name = attr.Name.ToLowerInvariant();
                var index = Column.FindIndex(columns, path, name);
                values[index] = attr.Value;
            }
                
            // For example, <r a="1"><i b="2"/><i b="3"/></r> has levelMax 1 and gives the rows 1;2
            // and 1;3.
            if (l == level)
            {
                foreach(var value in values)
                    csv.WriteField(ConvertEncoding(xmlEncoding, encoding, value));
                csv.NextRecord();
            }
            else
            {
                // Branches that never reach the deepest level write no row.
                foreach (XmlNode childNode in element.ChildNodes)
                {
                    var childElement = childNode as XmlElement;
                    if (childElement == null) 
                        continue;

                    var name = childNode.Name.ToLowerInvariant();
                    WriteValues(childElement, xmlEncoding, csv, encoding, level, columns, l + 1, string.Format("{0}/{1}", path, name), ref values);
                }
            }

            // Values below this level are cleared so they don't carry into the next sibling; this
            // level's own values are cleared only when the element has child nodes or is at the
            // deepest level, and otherwise they stay until a later element overwrites them.
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i].Level > l)
                    values[i] = null;
                else if (columns[i].Level == l && (element.HasChildNodes || l == level))
                    values[i] = null;
            }
        }
    }


}
