/*
 * Exercises the logging layer against the real log folder and the application's config. Each test
 * writes a record whose message carries a fresh GUID, then reads the family's files back through
 * GetLogs or TagLog.GetLogs and looks for that exact text. The folder, the active families, the
 * granted senders and the central file mapping all come from shared configuration, so tests see
 * each other's records; the unique messages keep the assertions apart. Two tests change shared
 * state on disk, the LogsActives key and the exception log file, and restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Norvatro.Common;
using Norvatro.Log;
using Xunit;

namespace Norvatro.Tests.Core
{
    // LogsManager / LoggerIO / LoggerConfig, with the Logs* keys and RepertoireLog of tests/App.config.
    public class LogsTests
    {
        /// <summary>
        /// A second sender named Other, which the tests expect not to be granted writing: its
        /// records reach LogIn but no file.
        /// </summary>
        class OtherLogger : LogsManager
        {
            public override string Sender { get { return "Other"; } }
        }

        /// <summary>
        /// The GUID makes each message unique, so Contains finds only this test's record among
        /// everything already in the shared log files.
        /// </summary>
        static string NewMessage() { return "msg " + Guid.NewGuid(); }

        /// <summary>
        /// Matches the whole message text, not a substring.
        /// </summary>
        static bool Contains(List<LogsManager.TagLog> logs, string message)
        {
            return logs.Exists(t => t.Log == message);
        }

        [Fact]
        public void LoggerIO_WritesARecordPerFamilyAndReadsItBack()
        {
            string message = NewMessage();
            LoggerIO.Current.LogInfo(message);

            // The record must come back with the IO sender, the family's full name and a timestamp
            // from the last minute. Its file is expected at the log folder, then IO, then
            // Information.log: one folder per sender and one file per family.
            var tag = LoggerIO.Current.GetLogs(LogsManager.FAMILY_INFO).Find(t => t.Log == message);
            Assert.NotNull(tag);
            Assert.Equal("IO", tag.Logger);
            Assert.Equal("Information", tag.FamilleLog);
            Assert.InRange(tag.Date, DateTime.Now.AddMinutes(-1), DateTime.Now.AddSeconds(1));
            Assert.True(File.Exists(Path.Combine(Path.Combine(UtilConfig.RepertoireLogs, "IO"), "Information.log")));
            // Given only the root folder, TagLog.GetLogs is expected to find the record too, so it
            // has to look into the sender subfolders.
            Assert.True(Contains(LogsManager.TagLog.GetLogs(UtilConfig.RepertoireLogs), message));
        }

        [Fact]
        public void LoggerConfig_WritesTheDevicesLogsThatTheDeviceDomainReads()
        {
            // A family name unique to this run gets a file of its own, which the finally deletes
            // so runs don't pile up files.
            string family = "Information" + Guid.NewGuid().ToString("N");
            string message = NewMessage();
            LoggerConfig.Current.Log(message, family);
            string file = Path.Combine(LoggerConfig.Current.Folder, family + ".log");
            try
            {
                Assert.Equal("Config", LoggerConfig.Current.GetLogs(family).Find(t => t.Log == message).Logger);
                // The Device domain is expected to read LoggerConfig's folder, so the same record
                // shows up through GetLogsFromDomaine.
                Assert.True(Contains(LogsManager.GetLogsFromDomaine(EDomaineConfigLogs.Device), message));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Log_WritesOnlyActiveFamiliesOfGrantedSenders()
        {
            // Three cases in one pass. Warning is expected to be inactive. Information.Detail, a
            // dotted sub-family, is expected to be written. OtherLogger is not a granted sender.
            string inactive = NewMessage(), decomposed = NewMessage(), notGranted = NewMessage();
            LoggerIO.Current.Log(inactive, "Warning");
            LoggerIO.Current.Log(decomposed, "Information.Detail");
            LogsManager.GetLogger<OtherLogger>().LogInfo(notGranted);

            Assert.False(Contains(LoggerIO.Current.GetLogs("Warning"), inactive));
            Assert.True(Contains(LoggerIO.Current.GetLogs("Information.Detail"), decomposed));
            // The ungranted record is looked for in the whole log folder, since it should land
            // nowhere.
            Assert.False(Contains(LogsManager.TagLog.GetLogs(UtilConfig.RepertoireLogs), notGranted));
        }

        [Fact]
        public void LogIn_IsRaisedEvenWhenTheSenderIsNotGranted()
        {
            string message = NewMessage();
            var seen = new List<LogsManager.TagLog>();
            // LogIn may be raised from another thread, so the list is locked. LogIn is static, so
            // the handler is removed in finally; otherwise it would keep collecting records from
            // later tests.
            DLogsManagerEvent handler = t => { lock (seen) seen.Add(t); };
            LogsManager.LogIn += handler;
            try { LogsManager.GetLogger<OtherLogger>().LogDebug(message); }
            finally { LogsManager.LogIn -= handler; }

            var tag = seen.Find(t => t.Log == message);
            Assert.Equal("Other", tag.Logger);
            Assert.Equal("Debug", tag.FamilleLog);
        }

        [Fact]
        public void Centralisation_CopiesTheMappedSenderAndFamilyToItsFile()
        {
            string io = NewMessage(), general = NewMessage();
            // The IO record is expected in a family that central.log maps for the IO sender, so it
            // is copied there. The general record is not mapped, so it stays only in its own
            // family file.
            LoggerIO.Current.Log(io);
            LogsManager.Current.Log(general);

            var central = LogsManager.TagLog.GetLogs(new List<string> { Path.Combine(UtilConfig.RepertoireLogs, "central.log") });
            Assert.True(Contains(central, io));
            Assert.False(Contains(central, general));
            Assert.True(Contains(LogsManager.Current.GetLogs(LogsManager.FAMILY_GENERAL), general));
        }

        [Fact]
        public void LogException_WritesDetailMessageAndStackUnderException()
        {
            string detail = NewMessage();
            Exception ex;
            try { throw new InvalidOperationException("boom"); }
            catch (Exception e) { ex = e; }
            // Log with an exception files the record under the exception family with the detail
            // text, the exception message and the stack. The stack names this test method because
            // the exception was really thrown here.
            LogsManager.Current.Log(detail, ex);

            var tag = LogsManager.Current.GetLogs(LogsManager.FAMILY_EXCEPTION).Find(t => t.Log.Contains(detail));
            Assert.Contains("boom", tag.Log);
            Assert.Contains("LogException_WritesDetailMessageAndStackUnderException", tag.Log);
        }

        [Fact]
        public void TagLog_KeepsEveryFieldThroughItsText()
        {
            // The message holds a semicolon, the record line's separator, to check escaping in
            // both directions.
            var tag = new LogsManager.TagLog { Date = new DateTime(2026, 12, 18, 10, 5, 7, 123), Logger = "IO", FamilleLog = "Debug", Log = "a;b", Thread = "t1", StackTrace = "s" };
            // ToString starts with START_LOG_INDICATOR, which Get does not expect, so it is cut
            // off before parsing. Assert.Equal relies on TagLog comparing by value.
            var back = LogsManager.TagLog.Get(tag.ToString().Substring(LogsManager.TagLog.START_LOG_INDICATOR.Length));
            Assert.Equal(tag, back);
            Assert.Equal("t1", back.Thread);
            Assert.Equal("s", back.StackTrace);
            // The CSV fields come in this order: date with milliseconds, sender, family, stack,
            // thread, message. The message's semicolon is written as '.,', so the column count
            // stays fixed.
            Assert.Equal("18/12/2026 10:05:07.123;IO;Debug;s;t1;a.,b", tag.GetCsvRepresentationLine());
        }

        [Theory]
        [InlineData("Information", "Red")]
        [InlineData("Debug", "ff00ff00")]
        [InlineData("Global", "Transparent")]
        public void GetColorForFamily_ReadsLogsColors(string family, string color)
        {
            // Colors come from the LogsColors setting. Debug's is given as ARGB hex, so the
            // Color's Name is that hex; Global is expected to come back Transparent.
            Assert.Equal(color, LogsManager.GetColorForFamily(family).Name);
        }

        [Fact]
        public void GetArgbCodeFromColor_GivesTheColorsArgbCode()
        {
            Assert.Equal(Color.White.ToArgb(), LogsManager.GetArgbCodeFromColor(Color.White));
        }

        [Fact]
        public void LogsActives_SetterWritesTheValueToTheConfigFile()
        {
            // Mono does not read appSettings again once System.Web is loaded, so the file is checked
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            try
            {
                // Setting LogsActives saves it to the running config file. The finally puts True
                // back so later tests keep logging, and the last assert checks that this restore
                // reached the file too.
                LogsManager.Current.LogsActives = false;
                Assert.Contains("key=\"LogsActives\" value=\"False\"", File.ReadAllText(config));
            }
            finally { LogsManager.Current.LogsActives = true; }
            Assert.Contains("key=\"LogsActives\" value=\"True\"", File.ReadAllText(config));
        }

        [Fact]
        public void Log_AFailedWriteIsLoggedWithoutRecursing()
        {
            // the exception family's file cannot be written: it is a folder
            string file = Path.Combine(UtilConfig.RepertoireLogs, LogsManager.FAMILY_EXCEPTION + LogsManager.EXTENTION_LOG), aside = file + ".aside";
            // An existing exception log is moved aside and a folder of the same name takes its
            // place, so writing that family fails. The test passes if Log returns without throwing
            // or looping; finally removes the folder and restores the original file.
            if (File.Exists(file)) File.Move(file, aside);
            Directory.CreateDirectory(file);
            try { LogsManager.Current.Log(NewMessage(), new InvalidOperationException("boom")); }
            finally
            {
                Directory.Delete(file);
                if (File.Exists(aside)) File.Move(aside, file);
            }
        }

        [Fact]
        public void Config_ReadWhileTheCacheReloadsIsNeverMissingOrHalfBuilt()
        {
            var errors = new List<Exception>();
            // One thread empties the cache 2000 times while this thread keeps reading active
            // families and log paths. Any exception, such as a config seen empty or partly built
            // mid-reload, is collected and fails the test.
            var reload = new System.Threading.Thread(() => { for (int i = 0; i < 2000; i++) LogsManager.RazCache(); });
            reload.Start();
            while (reload.IsAlive)
            {
                try
                {
                    LogsManager.IsFamilleActive("Information.Detail");
                    LogsManager.GetPathsForLog(new LogsManager.TagLog { Logger = "IO", FamilleLog = "Global" });
                }
                catch (Exception e) { errors.Add(e); }
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void Centralisation_ParsesPathSendersAndFamilies()
        {
            // Sender and family matching ignores case, and a dotted family matches its mapped
            // leading family. GetFullPath places the relative path under the log folder.
            var element = LogsManager.Centralisation.Find(e => e.Path == "central.log");
            Assert.True(element.IsMapped("io", "GLOBAL"));
            Assert.True(element.IsMapped("IO", "Global.Sub"));
            Assert.False(element.IsMapped("General", "Global"));
            Assert.Equal(Path.Combine(UtilConfig.RepertoireLogs, "central.log"), element.GetFullPath());
        }
    }
}
