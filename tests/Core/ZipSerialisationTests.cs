/*
 * Tests two groups of helpers. Zipper packs a file or a folder tree into a zip byte array and
 * unpacks one into a folder. SerialisationSoap writes objects to XML files, reads them back, and
 * clones them through the same round trip. Each test instance works in its own temp folder or
 * file, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Norvatro.Serialisation;
using Norvatro.Zip;
using Xunit;

namespace Norvatro.Tests.Core
{
    // Zipper.ZipFile / ZipDirectory / UnZip.
    public class ZipTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N"));

        public ZipTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void ZipDirectoryThenUnZip_GivesBackTheTree()
        {
            // An empty subfolder is included too. Entries keep the source folder's own name as
            // their root, so files come back under the target's billets folder.
            string source = Path.Combine(dir, "billets");
            Directory.CreateDirectory(Path.Combine(source, "sous"));
            Directory.CreateDirectory(Path.Combine(source, "vide"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "aaa");
            File.WriteAllText(Path.Combine(source, "sous", "b.txt"), "bbb");

            byte[] zip = Zipper.ZipDirectory(source);
            string target = Path.Combine(dir, "out");
            // The target folder does not exist yet; UnZip creates it and returns true.
            Assert.True(Zipper.UnZip(target, zip));

            Assert.Equal("aaa", File.ReadAllText(Path.Combine(target, "billets", "a.txt")));
            Assert.Equal("bbb", File.ReadAllText(Path.Combine(target, "billets", "sous", "b.txt")));
        }

        [Fact]
        public void ZipFile_HoldsTheFileUnderItsFolderName()
        {
            string source = Path.Combine(dir, "doc");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "c.txt"), "ccc");

            var names = new List<string>();
            // Reading the entries straight from the returned bytes shows that a single file is
            // stored under its parent folder's name with '/' separators. A missing file gives null
            // instead of an exception.
            using (var zip = new ZipInputStream(new MemoryStream(Zipper.ZipFile(Path.Combine(source, "c.txt")))))
                for (ZipEntry e; (e = zip.GetNextEntry()) != null;) names.Add(e.Name);
            Assert.Equal(new[] { "doc/c.txt" }, names);
            Assert.Null(Zipper.ZipFile(Path.Combine(dir, "absent.txt")));
        }

        [Fact]
        public void UnZip_SkipsEntriesOutsideTheFolderAndRefusesGarbage()
        {
            var buffer = new MemoryStream();
            using (var zip = new ZipOutputStream(buffer))
            {
                // A hand-built archive holds one entry that climbs out of the target with '..'.
                // UnZip still returns true and writes the normal entry, but puts nothing outside
                // the target.
                foreach (string name in new[] { "../evil.txt", "ok.txt" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.ASCII.GetBytes(name);
                    zip.Write(data, 0, data.Length);
                }
            }
            string target = Path.Combine(dir, "out");
            Assert.True(Zipper.UnZip(target, buffer.ToArray()));
            Assert.True(File.Exists(Path.Combine(target, "ok.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));

            // Bytes that are not a zip give false instead of an exception.
            Assert.False(Zipper.UnZip(target, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        }
    }

    /// <summary>
    /// Public fields and a list created with the object, a shape XmlSerializer can write and read
    /// back.
    /// </summary>
    public class Seance
    {
        public string Nom;
        public DateTime Date;
        public List<int> Places = new List<int>();
    }

    // SerialisationSoap Serialize / UnSerialize / Clone (XmlSerializer).
    public class SerialisationTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose() { File.Delete(file); }

        static Seance NewSeance()
        {
            return new Seance { Nom = "Tosca", Date = new DateTime(2026, 12, 18, 20, 30, 0), Places = { 1, 2, 3 } };
        }

        [Fact]
        public void SerializeThenUnSerialize_GivesTheSameObject()
        {
            // The file first holds more text than the serialized object, so reading it back works
            // only if Serialize replaces the file rather than writing over its start.
            File.WriteAllText(file, new string('x', 5000));
            Assert.True(SerialisationSoap.Serialize(NewSeance(), file));
            var back = SerialisationSoap.UnSerialize<Seance>(file);
            Assert.Equal("Tosca", back.Nom);
            Assert.Equal(new DateTime(2026, 12, 18, 20, 30, 0), back.Date);
            Assert.Equal(new[] { 1, 2, 3 }, back.Places);
        }

        [Fact]
        public void Clone_GivesAnEqualButSeparateObject()
        {
            var seance = NewSeance();
            // Clone goes through serialization, so the list is a new instance with equal content.
            var clone = SerialisationSoap.Clone<Seance>(seance);
            Assert.NotSame(seance, clone);
            Assert.NotSame(seance.Places, clone.Places);
            Assert.Equal(seance.Places, clone.Places);
            Assert.Equal(seance.Nom, clone.Nom);
        }

        [Fact]
        public void ErrorsGiveFalseOrNull()
        {
            // XmlSerializer cannot handle Dictionary, so Serialize returns false and Clone returns
            // null. Reading the file after that failed write, or after garbage is written to it,
            // gives null.
            Assert.False(SerialisationSoap.Serialize(new Dictionary<string, int>(), file));
            Assert.Null(SerialisationSoap.UnSerialize(file, typeof(Seance)));
            File.WriteAllText(file, "<pas du xml");
            Assert.Null(SerialisationSoap.UnSerialize<Seance>(file));
            Assert.Null(SerialisationSoap.Clone(new Dictionary<string, int>()));
        }
    }
}
