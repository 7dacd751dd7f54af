/*
 * Builds a test MySQL database by piping the repository's schema to the mariadb client. It then
 * reseeds a one-row venue before each test and hands out controllers loaded from it. xUnit creates
 * one instance for the whole plan collection: the constructor runs once, and each test class calls
 * Seed from its own constructor. Small helpers run single SQL statements on a new connection each
 * time and draw the PNG images stored in IMAGE.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MySql.Data.MySqlClient;
using Norvatro.VB6.Plan;
using Xunit;

namespace Norvatro.Tests.Plan
{
	/// <summary>
	/// Database norvatro_plan, loaded from db/schema.sql, with a small venue: salle 1 (DirectX
	/// coordinates), a 200x100 background and seat images, one row of 4 seats (series 1 red and
	/// series 2 blue), in venue mode (PLAN_PLACE, COORDONNEES_PLACE) and in show mode for
	/// performance 10 (PLACE_REPRESENTATION; seat 4 sold, status 3).
	/// </summary>
	public class PlanFixture
	{
		public const int Salle = 1, Representation = 10;
		/// <summary>
		/// Fond is the background fill, seats of series 1 are red and seats of series 2 are blue.
		/// </summary>
		public static readonly Color Fond = Color.FromArgb(200, 220, 255), Rouge = Color.FromArgb(255, 0, 0), Bleu = Color.FromArgb(0, 0, 255);
		public static readonly int[] SeatX = { 40, 80, 120, 160 };
		public const int SeatY = 50;
		public readonly MySqlConnectionStringBuilder Cs;

		public PlanFixture()
		{
			// Connection settings come from the environment variable named here when it is set,
			// and otherwise from the built-in local string.
			Cs = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("NORVATRO_TEST_DB")
				?? "server=127.0.0.1;port=3306;uid=norvatro;pwd=norvatro;database=norvatro_plan");
			string db = Cs.Database;
			// This runs with no database selected, since the database is dropped and created in
			// the same script.
			Mariadb("DROP DATABASE IF EXISTS " + db + "; CREATE DATABASE " + db + ";", "");
			Mariadb(File.ReadAllText(Path.Combine(RepoRoot(), "db", "schema.sql")), db);
		}

		/// <summary>Empties the plan's tables and puts the venue back (each test starts from it).</summary>
		public void Seed()
		{
			string db = Cs.Database;
			foreach (string t in new[] { "SALLE", "SERIE", "ETAGE", "CONTINGENT", "IMAGE", "PLAN_PLACE", "COORDONNEES_PLACE", "PLACE_REPRESENTATION" })
				Exec("DELETE FROM " + t);
			// RenderModel caches the images under the application base, per server and database.
			string cache = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp", Cs.Server, db);
			// Deleting the folder means the model starts each test without cached images.
			if (Directory.Exists(cache)) Directory.Delete(cache, true);

			Exec("INSERT INTO SALLE (CLE_SALLE, DIRECTX, FACTEURSIEGESALLE) VALUES (1, 1, 1)");
			// Series colours are stored as OLE colour integers, the form that
			// ColorTranslator.ToOle returns.
			Exec("INSERT INTO SERIE VALUES (1, 'Orchestre', " + ColorTranslator.ToOle(Rouge) + "), (2, 'Balcon', " + ColorTranslator.ToOle(Bleu) + ")");
			Exec("INSERT INTO ETAGE VALUES (1, 'Parterre')");
			Exec("INSERT INTO CONTINGENT VALUES (5, 'Web', " + ColorTranslator.ToOle(Color.Green) + ", 2)");
			AddImage(TypesImage.Fond, Draw(200, 100, Fond, Color.Empty));
			AddImage(TypesImage.Fauteuil, Draw(16, 16, Color.White, Color.Black));
			AddImage(TypesImage.Strapontin, Draw(16, 16, Color.White, Color.Black));
			AddImage(TypesImage.Web, Draw(4, 4, Color.Green, Color.Empty));
			AddImage(TypesImage.Edite, Draw(16, 16, Color.Transparent, Color.Black));
			AddImage(TypesImage.Selection, Draw(16, 16, Color.Transparent, Color.Yellow));
			for (int i = 0; i < 4; i++)
			{
				// Seats 1 and 2 join series 1 and seats 3 and 4 join series 2, while cle runs from
				// 1 to 4.
				int serie = i < 2 ? 1 : 2, cle = i + 1;
				Exec("INSERT INTO PLAN_PLACE (CLE_PLACE, CLE_SALLE, CLE_BLOC, TYPE, X, Y, NUM_RANG, NUM_DANSRANG, NUM_PLACE, ZONE, CLE_ETAGE, CLE_SERIE) VALUES ("
					+ cle + ", 1, 1, 1, " + SeatX[i] + ", " + SeatY + ", 1, " + cle + ", 'A" + cle + "', 'Z', 1, " + serie + ")");
				Exec("INSERT INTO COORDONNEES_PLACE VALUES (" + cle + ", 1, 0, 0, 1, " + SeatX[i] + ", " + SeatY + ")");
				// Each show row is copied from the venue row just inserted, keyed 100 + cle (101
				// to 104) for performance 10. The series label and colour come from SERIE, and
				// only seat 4 gets status 3.
				Exec("INSERT INTO PLACE_REPRESENTATION (CLE_PLACEREPRESENTATION, CLE_REPRESENTATION, CLE_SALLE, CLE_BLOC, TYPE, DX, DY, M00, M11, NUM_RANG, NUM_DANSRANG, NUM_PLACE, ZONE, STATUT_PLACE, CLE_ETAGE, LIBELLE_ETAGE, CLE_SERIE, LIBELLE_SERIE, COULEUR_SERIE) "
					+ "SELECT 100 + CLE_PLACE, 10, 1, 1, 1, X, Y, 1, 1, NUM_RANG, NUM_DANSRANG, NUM_PLACE, ZONE, " + (cle == 4 ? 3 : 0) + ", 1, 'Parterre', S.CLE_SERIE, S.LIBELLE_SERIE, S.COULEUR_SERIE FROM PLAN_PLACE P JOIN SERIE S USING (CLE_SERIE) WHERE CLE_PLACE = " + cle);
			}
		}

		public RendererControler Controler(int cleRepresentation)
		{
			RendererControler c = new RendererControler();
			c.InitializeDatabase(Cs.Server, Cs.Database, Cs.UserID, Cs.Password, (int) Cs.Port);
			// Loads the given performance of venue 1, and the caller disposes the controller.
			c.LoadData(cleRepresentation, Salle, 1, 1, 1, false, false);
			return c;
		}

		public object Scalar(string sql)
		{
			using (MySqlConnection cn = new MySqlConnection(Cs.ConnectionString))
			{
				cn.Open();
				return new MySqlCommand(sql, cn).ExecuteScalar();
			}
		}

		public void Exec(string sql)
		{
			using (MySqlConnection cn = new MySqlConnection(Cs.ConnectionString))
			{
				cn.Open();
				new MySqlCommand(sql, cn).ExecuteNonQuery();
			}
		}

		static byte[] Draw(int w, int h, Color fill, Color border)
		{
			using (Bitmap b = new Bitmap(w, h))
			using (Graphics g = Graphics.FromImage(b))
			using (MemoryStream ms = new MemoryStream())
			{
				g.Clear(fill);
				// Using w - 1 and h - 1 keeps the one-pixel border inside the image.
				if (border != Color.Empty) g.DrawRectangle(new Pen(border), 0, 0, w - 1, h - 1);
				b.Save(ms, ImageFormat.Png);
				return ms.ToArray();
			}
		}

		void AddImage(TypesImage type, byte[] data)
		{
			using (MySqlConnection cn = new MySqlConnection(Cs.ConnectionString))
			{
				cn.Open();
				MySqlCommand cmd = new MySqlCommand("INSERT INTO IMAGE (CLE_SALLE, TYPE, NIVEAUZOOM, DATE, DATA) VALUES (1, @t, 0, '2024-01-01', @d)", cn);
				cmd.Parameters.AddWithValue("@t", (int) type);
				cmd.Parameters.AddWithValue("@d", data);
				cmd.ExecuteNonQuery();
			}
		}

		void Mariadb(string sql, string db)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mariadb", "-h" + Cs.Server + " -P" + Cs.Port + " -u" + Cs.UserID + " -p" + Cs.Password + " " + db)
			{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
			using (Process p = Process.Start(psi))
			{
				// The SQL goes in on standard input, and closing it ends the script. Standard
				// error is read to the end before waiting, so a full pipe cannot block the client.
				p.StandardInput.Write(sql);
				p.StandardInput.Close();
				string err = p.StandardError.ReadToEnd();
				p.WaitForExit();
				// A non-zero exit fails the assertion with the client's error text.
				Assert.True(p.ExitCode == 0, err);
			}
		}

		public static string RepoRoot()
		{
			// Walks up the parent folders until db/schema.sql appears. The trailing slash is
			// trimmed first, because GetDirectoryName of "a/b/" returns "a/b" rather than "a".
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "db", "schema.sql"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}
	}

	/// <summary>
	/// Ties the collection name used by the test classes to one shared PlanFixture.
	/// </summary>
	[CollectionDefinition("plan")]
	public class PlanCollection : ICollectionFixture<PlanFixture> { }
}
