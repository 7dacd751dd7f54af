/*
 * Covers the settings side of the plan: the ODBC name read from sat_spec.ini, how the same file
 * splits holds between EnCours and Reserves, a MySQL data source built from a connection string,
 * and the XML configuration kept in isolated storage. Each setting is redirected for the test
 * through HOME, the registry or XDG_CONFIG_HOME, and is restored or removed in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Win32;
using Norvatro.VB6.Configuration;
using Norvatro.VB6.Data;
using Norvatro.VB6.Plan;
using Xunit;

namespace Norvatro.Tests.Plan
{
	[Collection("plan")]
	public class PlanSettingsTests
	{
		readonly PlanFixture db;
		public PlanSettingsTests(PlanFixture db) { this.db = db; db.Seed(); }

		/// <summary>Runs with HOME on a folder holding the given sat_spec.ini.</summary>
		static void WithSatSpec(string ini, Action action)
		{
			// One fixed folder is reused, each call overwrites the ini, and HOME is restored even
			// when the action throws.
			string home = Path.Combine(Path.GetTempPath(), "norvatro-plan-home");
			Directory.CreateDirectory(home);
			File.WriteAllText(Path.Combine(home, "sat_spec.ini"), ini);
			string old = Environment.GetEnvironmentVariable("HOME");
			Environment.SetEnvironmentVariable("HOME", home);
			try { action(); }
			finally { Environment.SetEnvironmentVariable("HOME", old); }
		}

		[Fact]
		public void SatSpecIni_DataSource_connects_through_the_dsn_it_names()
		{
			// Creates a DSN entry with the fixture's connection values, which the finally block
			// below removes.
			const string key = @"SOFTWARE\ODBC\ODBC.INI\norvatro_plan_dsn";
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
			{
				k.SetValue("Server", db.Cs.Server);
				k.SetValue("Database", db.Cs.Database);
				k.SetValue("Port", db.Cs.Port.ToString());
				k.SetValue("User", db.Cs.UserID);
				k.SetValue("Password", db.Cs.Password);
			}
			try
			{
				WithSatSpec("[DSN]\ndsnBill=norvatro_plan_dsn\n", () =>
				{
					using (IDbConnection cn = new SatSpecIni().DataSource.CreateConnection())
					{
						cn.Open();
						IDbCommand cmd = cn.CreateCommand();
						cmd.CommandText = "SELECT COUNT(*) FROM PLAN_PLACE";
						// The four seeded venue seats show that the connection reached the test
						// database.
						Assert.Equal(4L, Convert.ToInt64(cmd.ExecuteScalar()));
					}
				});
				// With no DSN section, the data source is null.
				WithSatSpec("[Params]\nRemoteDesktopProtocol=-1\n", () => Assert.Null(new SatSpecIni().DataSource));
			}
			finally { Registry.LocalMachine.DeleteSubKeyTree(key); }
		}

		/// <summary>
		/// A hold (status 10 + key) is this session's (EnCours) when the key is the station's, or
		/// the user's when sat_spec.ini sets RemoteDesktopProtocol to -1; else it is Reserves.
		/// </summary>
		[Theory]
		[InlineData("", 12, true)]
		[InlineData("", 13, false)]
		[InlineData("-1", 13, true)]
		[InlineData("-1", 12, false)]
		public void A_hold_is_in_progress_for_the_station_or_the_user_as_sat_spec_ini_says(string rdp, int statut, bool enCours)
		{
			// Row 101 is the show's seat 1, and its status becomes a hold of key 2 or 3.
			db.Exec("UPDATE PLACE_REPRESENTATION SET STATUT_PLACE = " + statut + " WHERE CLE_PLACEREPRESENTATION = 101");
			WithSatSpec("[Params]\nRemoteDesktopProtocol=" + rdp + "\n", () =>
			{
				using (RendererControler c = new RendererControler())
				{
					c.InitializeDatabase(db.Cs.Server, db.Cs.Database, db.Cs.UserID, db.Cs.Password, (int) db.Cs.Port);
					// LoadData gets 2 and 3 here. Status 12 is in progress when
					// RemoteDesktopProtocol is empty and status 13 when it is -1; the other hold
					// goes to Reserves.
					c.LoadData(PlanFixture.Representation, PlanFixture.Salle, 1, 2, 3, false, false);
					Assert.Equal(enCours ? 1 : 0, c.RenderModel.EnCours.Count);
					Assert.Equal(enCours ? 0 : 1, c.RenderModel.Reserves.Count);
				}
			});
		}

		[Fact]
		public void MySqlDataSource_hands_a_plain_connection_string_to_MySql_as_it_is()
		{
			string cs = "server=" + db.Cs.Server + ";port=" + db.Cs.Port + ";database=" + db.Cs.Database + ";uid=" + db.Cs.UserID + ";pwd=" + db.Cs.Password;
			// Opening the connection without an exception is the assertion.
			using (IDbConnection cn = new MySqlDataSource(cs).CreateConnection())
				cn.Open();
		}

		[Fact]
		public void LocalSettings_ConfigFile_keeps_its_sections_in_isolated_storage()
		{
			// a new store of its own, not the user's: mono keeps the user's stores under XDG_CONFIG_HOME
			string root = Path.Combine(Path.GetTempPath(), "norvatro-store-" + Guid.NewGuid().ToString("N"));
			string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
			try
			{
				ConfigFile config = LocalSettings.ConfigFile;
				Assert.Empty(config.ConfigSections);
				config.ConfigSections["plan-test"] = "Orchestre";
				config.ConfigSections["plan-zoom"] = 1536;
				config.Save();

				// Reads the saved file back from LocalSettings.Storage through the non-public
				// FileStream constructor, since IsolatedStorageFileStream derives from FileStream.
				// Both values come back equal, with 1536 as an int.
				using (IsolatedStorageFileStream file = new IsolatedStorageFileStream("configVB6.xml", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, LocalSettings.Storage))
				{
					ConfigFile reread = (ConfigFile) typeof(ConfigFile).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(FileStream) }, null).Invoke(new object[] { file });
					Assert.Equal("Orchestre", reread.ConfigSections["plan-test"]);
					Assert.Equal(1536, reread.ConfigSections["plan-zoom"]);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
				if (Directory.Exists(root)) Directory.Delete(root, true);
			}
		}

		[Fact]
		public void ConfigFile_Save_writes_back_a_section_it_could_not_read()
		{
			string path = Path.GetTempFileName();
			try
			{
				// a section whose type is gone
				string ancien = "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body>"
					+ "<a1:Absent id=\"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Ancien/Ancien\"><x>1</x></a1:Absent></SOAP-ENV:Body></SOAP-ENV:Envelope>";
				// The section's type cannot be loaded, so the constructor keeps no section for it,
				// as the empty check below shows.
				File.WriteAllText(path, "<ConfigFile><ConfigData key=\"ancien\">" + ancien + "</ConfigData></ConfigFile>");
				// ReadWrite lets Save write to the same stream.
				using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
				{
					ConfigFile config = (ConfigFile) typeof(ConfigFile).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(FileStream) }, null).Invoke(new object[] { file });
					Assert.Empty(config.ConfigSections);
					config.ConfigSections["plan-zoom"] = 1536;
					config.Save();
				}
				System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
				saved.Load(path);
				// Save writes the unread section back with the same inner XML and adds the new
				// section beside it.
				Assert.Equal(ancien, saved.SelectSingleNode("ConfigFile/ConfigData[@key='ancien']").InnerXml);
				Assert.NotNull(saved.SelectSingleNode("ConfigFile/ConfigData[@key='plan-zoom']"));
			}
			finally { File.Delete(path); }
		}
	}
}
