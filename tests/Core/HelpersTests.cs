/*
 * Unit tests for the shared helpers: UtilConfig values and folders, file and folder copying, Run
 * entries in the registry, local network names, a collection holding several booleans per name,
 * queues with events, bindable item properties, formatted resource strings and image inversion.
 * The tests in Norvatro.Tests.Config read the section group and sections declared in
 * tests/App.config, using the two small classes at the end. HelpersTests gives each test its own
 * temporary folder, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Norvatro.Collections;
using Norvatro.Common;
using Norvatro.Data;
using Norvatro.IO;
using Norvatro.Network;
using Norvatro.Registre;
using Norvatro.Utils;
using Xunit;

namespace Norvatro.Tests.Core
{
    // UtilConfig values and folders.
    public class UtilConfigTests
    {
        [Fact]
        public void Folders_ComeFromTheirKeysAndAreCreated()
        {
            // The expected folder names are the values of the folder keys in the test
            // configuration.
            Assert.Equal("logs", UtilConfig.RepertoireLogs);
            Assert.Equal("mails", UtilConfig.RepertoireTmpMails);
            // Reading the property must also create the mails folder under the current directory.
            Assert.True(Directory.Exists(Path.Combine(Environment.CurrentDirectory, "mails")));
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("TRUE", true)]
        [InlineData("Yes", true)]
        [InlineData("ok", true)]
        [InlineData("0", false)]
        [InlineData("non", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IsTrueValue(string value, bool expected)
        {
            // The cases show the accepted words ignore case ("TRUE", "Yes"), and that null or
            // empty gives false instead of throwing.
            Assert.Equal(expected, UtilConfig.IsTrueValue(value));
        }

    }

    // Small helpers.
    public class HelpersTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N"));

        public HelpersTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void UtilIO_CopiesFoldersAndReadsWritesFiles()
        {
            string source = Path.Combine(dir, "src");
            Directory.CreateDirectory(Path.Combine(source, "sous"));
            File.WriteAllBytes(Path.Combine(source, "a.bin"), new byte[] { 0, 255, 7 });
            File.WriteAllText(Path.Combine(source, "sous", "b.txt"), "l1\nl2\nl3");

            string target = Path.Combine(dir, "copie");
            // The copy has to include the "sous" subfolder, which the reads below use.
            Assert.True(UtilIO.CopierDossier(source, target));
            Assert.Equal(new byte[] { 0, 255, 7 }, File.ReadAllBytes(Path.Combine(target, "a.bin")));
            Assert.Equal("l2", UtilIO.GetLine(Path.Combine(target, "sous", "b.txt"), 1));
            Assert.Equal("l1", UtilIO.GetFirstLine(Path.Combine(target, "sous", "b.txt")));
            Assert.False(UtilIO.CopierDossier(Path.Combine(dir, "absent"), target));

            string file = Path.Combine(dir, "new", "deep", "c.txt");
            // The folders "new" and "deep" don't exist yet, so AddContentFile has to create them;
            // the second call appends, giving "abcd".
            Assert.True(UtilIO.AddContentFile(file, "ab"));
            Assert.True(UtilIO.AddContentFile(file, "cd"));
            Assert.Equal("abcd", UtilIO.GetContentFile(file));
            Assert.True(UtilIO.WriteContentFile(file, "x"));
            Assert.Equal("x", UtilIO.GetContentFile(file));

            Assert.Equal("", UtilIO.GetContentFile(Path.Combine(dir, "absent.txt")));
            Assert.Equal("", UtilIO.GetLine(Path.Combine(dir, "absent.txt"), 0));
            // Unlike AddContentFile, WriteContentFile is expected to fail, not create the missing
            // folder.
            Assert.False(UtilIO.WriteContentFile(Path.Combine(dir, "absent", "x.txt"), "x"));
        }

        [Fact]
        public void UtilRegistry_AddsAndRemovesTheRunEntryInMonosRegistry()
        {
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            string name = "NorvatroTest" + Guid.NewGuid().ToString("N");
            // Removing an entry that was never added gives false.
            Assert.False(UtilRegistry.NePasLancerAutomatiquementApplicationAvecWindows(name));
            // Remembered so that the finally block deletes the Run key only if this test created
            // it.
            bool existed = Registry.LocalMachine.OpenSubKey(run) != null;
            Registry.LocalMachine.CreateSubKey(run).Close();
            try
            {
                Assert.True(UtilRegistry.LancerAutomatiquementApplicationAvecWindows(name, "/opt/prog.exe"));
                using (var key = Registry.LocalMachine.OpenSubKey(run))
                    Assert.Equal("/opt/prog.exe", key.GetValue(name));
                Assert.True(UtilRegistry.NePasLancerAutomatiquementApplicationAvecWindows(name));
                Assert.False(UtilRegistry.NePasLancerAutomatiquementApplicationAvecWindows(name));
            }
            finally
            {
                using (var key = Registry.LocalMachine.OpenSubKey(run, true)) key.DeleteValue(name, false);
                // DeleteValue and DeleteSubKey with false don't throw when the value or key is
                // already gone, so clean-up also works after a failed assertion.
                if (!existed) Registry.LocalMachine.DeleteSubKey(run, false);
            }
        }

        [Fact]
        public void UtilNetwork_GivesTheLocalNameAndAddresses()
        {
            Assert.False(string.IsNullOrEmpty(UtilNetwork.GetNomDNSLocal()));
            // Resolving "localhost" is expected to include the IPv4 loopback address.
            Assert.Contains("127.0.0.1", UtilNetwork.GetIp("localhost"));
        }

        [Fact]
        public void NameBooleanCollection_KeepsSeveralValuesPerName()
        {
            var flags = new NameBooleanCollection();
            flags.Add("vip", true);
            flags.Add("vip", false);
            flags["pmr"] = false;
            var other = new NameBooleanCollection();
            other.Add(flags);

            // Add keeps both values for "vip"; copying with Add(collection) keeps them both, in
            // order.
            Assert.Equal(new[] { true, false }, other.GetValues("vip"));
            Assert.True(other["vip"]);
            // An int index selects the key at that position: 0 is "vip" and 1 is "pmr", whose
            // value is false.
            Assert.False(other[1]);
            Assert.Equal(new[] { "vip", "pmr" }, other.AllKeys);
            other.Set("vip", false);
            // Set replaces every value of the name with the single new one.
            Assert.Equal(new[] { false }, other.GetValues("vip"));
            var all = new bool[3];
            flags.CopyTo(all, 1);
            // CopyTo writes one value per key, starting at index 1: "vip" gives true (its first
            // value) and "pmr" gives false; all[0] keeps the default false.
            Assert.Equal(new[] { false, true, false }, all);
            other.Remove("pmr");
            Assert.Null(other.GetValues("pmr"));
            other.Clear();
            Assert.False(other.HasKeys());
        }

        [Fact]
        public void Queues_RaiseTheirEvents()
        {
            var queue = new Norvatro.Collections.Queue();
            var actions = new List<CollectionChangeAction>();
            queue.Enqueued += (s, e) => actions.Add(e.Action);
            queue.Dequeued += (s, e) => actions.Add(e.Action);
            queue.Enqueue("a");
            Assert.Equal("a", queue.Dequeue());
            Assert.Equal(new[] { CollectionChangeAction.Add, CollectionChangeAction.Remove }, actions.ToArray());

            var manager = new QueueManager<string>();
            int signals = 0;
            manager.OnEnqueue += s => signals++;
            manager.AddItem("x");
            // A null item is dropped: it raises no OnEnqueue and is not counted, so three calls
            // give 2 signals and 2 items.
            manager.AddItem(null);
            manager.AddItem("y");
            Assert.Equal(2, signals);
            Assert.Equal(2, manager.GetNbItems());
            Assert.Equal("x", manager.GetItem());
            Assert.Equal("y", manager.GetItem());
            // Items come out first in, first out, and an empty manager returns null instead of
            // throwing.
            Assert.Null(manager.GetItem());
        }

        public class Place
        {
            public string Rang { get; set; }
            public int Numero { get; set; }
            /// <summary>
            /// Hidden from binding, so DataUtils must leave it out of the expected names.
            /// </summary>
            [Browsable(false)] public int Cache { get; set; }
        }

        [Fact]
        public void DataUtils_GivesTheBrowsablePropertiesOfTheItems()
        {
            // The names are sorted so that the order PropertyDescriptorCollection returns them in
            // does not matter.
            Func<PropertyDescriptorCollection, string[]> names = c => c.Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "Numero", "Rang" }, names(DataUtils.GetItemProperties(new List<Place> { new Place() })));
            // Even an empty list must yield the properties, taken from the list's item type rather
            // than from an item.
            Assert.Equal(new[] { "Numero", "Rang" }, names(DataUtils.GetItemProperties(new List<Place>())));
            Assert.Equal(new[] { "Numero", "Rang" }, names(DataUtils.GetItemProperties(typeof(Place[]))));
            var table = new DataTable();
            table.Columns.Add("Salle");
            // For a DataTable, the properties are its columns.
            Assert.Equal(new[] { "Salle" }, names(DataUtils.GetItemProperties(table)));
            Assert.Empty(DataUtils.GetItemProperties((object)null));
        }

        [Fact]
        public void ResourceManager_FormatsItsStringsAndGivesStreams()
        {
            // The embedded resource's name depends on the test assembly's namespace, so it is
            // found by its suffix; removing ".resources" gives the base name that ResourceManager
            // expects.
            string name = GetType().Assembly.GetManifestResourceNames().Single(n => n.EndsWith("Core.Textes.resources"));
            var resources = new Norvatro.Resources.ResourceManager(name.Substring(0, name.Length - ".resources".Length), GetType());
            // The stored text is formatted with the arguments, giving "Bonjour Paul, 3 places"; a
            // missing key gives null.
            Assert.Equal("Bonjour Paul, 3 places", resources.GetString("Bienvenue", "Paul", 3));
            Assert.Null(resources.GetString("Absent", "x"));
            Assert.NotNull(resources.GetStream(name));
            Assert.Null(Norvatro.Resources.ResourceManager.GetStream("Absent", GetType()));
        }

        [Fact]
        public void UtilImage_InvertsEveryPixel()
        {
            using (var bmp = new Bitmap(2, 1))
            {
                bmp.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
                bmp.SetPixel(1, 0, Color.White);
                UtilImage.InvertColors(bmp);
                // Each channel becomes 255 minus its value: (10, 20, 30) gives (245, 235, 225).
                // Comparing ToArgb also checks that alpha stays at 255.
                Assert.Equal(Color.FromArgb(245, 235, 225).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(1, 0).ToArgb());
            }
        }
    }
}

// A program's section group and its sections. Reading every section puts System.Web's configuration
// in place, after which Mono reads appSettings empty: outside Core, this runs after 001's other tests.
namespace Norvatro.Tests.Config
{
    public class UtilConfigSectionsTests
    {
        [Fact]
        public void GetAndGetSections_FindTheProgramsGroupAndItsSections()
        {
            Assert.NotNull(UtilConfig.Get<BilletterieGroup>());
            // The names are sorted so the test doesn't depend on the order in which the sections
            // are declared.
            Assert.Equal(new[] { "Caisse", "Web" }, UtilConfig.GetSections<PointDeVenteSection>().Select(s => s.Nom).OrderBy(n => n));
        }
    }

    // The section group and sections that tests/App.config declares.
    public class BilletterieGroup : System.Configuration.ConfigurationSectionGroup { }
    public class PointDeVenteSection : System.Configuration.ConfigurationSection
    {
        /// <summary>
        /// Maps the attribute nom of each section element in the config to Nom.
        /// </summary>
        [System.Configuration.ConfigurationProperty("nom")]
        public string Nom { get { return (string)this["nom"]; } }
    }
}
