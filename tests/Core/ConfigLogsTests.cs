/*
 * Tests ConfigLogs against a fresh, GUID-named folder under the temp path. xUnit builds a new
 * instance for each test, so each test gets its own folder: the constructor creates it and Dispose
 * removes it with everything inside. WriteProgram puts an empty Caisse.exe and a config holding
 * the given appSettings into that folder. The tests then read the Logs* keys, change them, write
 * them back with ApplyConfig and read them again, find the config from the folder alone, and
 * expect null or false when there is no config.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Norvatro.Common;
using Xunit;

namespace Norvatro.Tests.Core
{
    // ConfigLogs reads and applies the Logs* keys of a program's .exe.config (or of an app.config);
    // the program's folder and name keep their capitals.
    public class ConfigLogsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "Norvatro-" + Guid.NewGuid().ToString("N"));

        public ConfigLogsTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Returns the path the tests hand to ConfigLogs: the config file itself when it is named
        /// app.config, otherwise the program, whose config sits beside it as Caisse.exe.config.
        /// </summary>
        string WriteProgram(string configName, string settings)
        {
            File.WriteAllText(Path.Combine(dir, "Caisse.exe"), "");
            string config = Path.Combine(dir, configName);
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" + settings + "</appSettings></configuration>");
            return configName == "app.config" ? config : Path.Combine(dir, "Caisse.exe");
        }

        [Theory]
        [InlineData("Caisse.exe.config")]
        [InlineData("app.config")]
        public void GetConfigThenApplyConfig_ReadAndWriteTheLogsKeys(string configName)
        {
            string path = WriteProgram(configName,
                "<add key=\"LogsActives\" value=\"True\" /><add key=\"LogsSenders\" value=\"IO;General\" />" +
                "<add key=\"LogsFamillesActives\" value=\"Global;Exception\" /><add key=\"LogsColors\" value=\"Global;Red\" />");

            ConfigLogs config = ConfigLogs.GetConfig(path);
            Assert.True(config.LogsActive);
            // Sender and family names are expected in lower case ("IO;General" gives "io",
            // "general"), while the colour map keeps the key "Global" as written.
            Assert.Equal(new List<string> { "io", "general" }, config.SendersActifs);
            Assert.Equal(new List<string> { "global", "exception" }, config.FamillesActivees);
            Assert.Equal(Color.Red, config.MappageFamilleCouleur["Global"]);
            // There is no key for event handlers in this config, so that map is expected to be
            // empty rather than null.
            Assert.Empty(config.MappageFamilleGestionnaireEvent);

            config.LogsActive = false;
            config.FamillesActivees.Add("mail");
            config.MappageFamilleGestionnaireEvent["exception"] = "Application";
            Assert.True(ConfigLogs.ApplyConfig(config, path));

            // Reading the file again checks that ApplyConfig really wrote it; the colour, which
            // was not changed, must come back unchanged.
            ConfigLogs again = ConfigLogs.GetConfig(path);
            Assert.False(again.LogsActive);
            Assert.Equal(new List<string> { "global", "exception", "mail" }, again.FamillesActivees);
            Assert.Equal("Application", again.MappageFamilleGestionnaireEvent["exception"]);
            Assert.Equal(Color.Red, again.MappageFamilleCouleur["Global"]);
        }

        [Fact]
        public void GetConfig_FromTheProgramFolder_FillsMissingKeysWithDefaults()
        {
            WriteProgram("Caisse.exe.config", "");
            // Only the folder is given here, so GetConfig has to find Caisse.exe.config inside it.
            ConfigLogs config = ConfigLogs.GetConfig(dir);
            Assert.False(config.LogsActive);
            Assert.Empty(config.SendersActifs);
            Assert.Empty(config.FamillesActivees);
        }

        [Fact]
        public void GetConfigAndApplyConfig_WithoutAProgramConfig_GiveNothing()
        {
            File.WriteAllText(Path.Combine(dir, "Caisse.exe"), "");
            File.WriteAllText(Path.Combine(dir, "other.txt"), "");
            Assert.Null(ConfigLogs.GetConfig(Path.Combine(dir, "Caisse.exe")));
            Assert.Null(ConfigLogs.GetConfig(Path.Combine(dir, "other.txt")));
            Assert.Null(ConfigLogs.GetConfig(dir));
            Assert.False(ConfigLogs.ApplyConfig(new ConfigLogs(), Path.Combine(dir, "Caisse.exe")));
            Assert.False(ConfigLogs.ApplyConfig(null, WriteProgram("Caisse.exe.config", "")));
        }
    }
}
