// Seat plan verbs (007/008): what the VB6 program does with the COM class RendererControler.
using System;
using System.Drawing;
using System.IO;
using Norvatro.VB6.Plan;

namespace Norvatro.Example
{
	static partial class Program
	{
		/// <summary>
		/// Positional operands shared by the plan verbs below, held in args[1..8] in this order, so
		/// any verb-specific operand starts at args[9].
		/// </summary>
		const string PlanArgs = "SERVER DB USER PWD PORT CLE_REPRESENTATION CLE_SALLE CLE_BLOC";

		/// <summary>InitializeDatabase from args[1..5]; the keys follow in args[6..8].</summary>
		static RendererControler PlanControler(string[] args)
		{
			// The controller comes back connected but with no data loaded; PlanEdit and PlanCheck
			// call PlanLoad next, while PlanPrint skips it and hands the keys to PrintBMP instead.
			// The port in args[5] must parse as an int.
			RendererControler c = new RendererControler();
			c.InitializeDatabase(args[1], args[2], args[3], args[4], int.Parse(args[5]));
			return c;
		}

		static void PlanLoad(RendererControler c, string[] args)
		{
			// The representation, hall and block keys come from args[6..8]; the last four
			// arguments are the same fixed values every time.
			c.LoadData(int.Parse(args[6]), int.Parse(args[7]), int.Parse(args[8]), 1, 1, false, false);
		}

		// plan-print ... ZOOM OUT: PrintBMP (background, contingents, statuses, no numbers), copied to OUT
		static int PlanPrint(string[] args)
		{
			// Exactly eleven arguments are needed: the verb, the eight plan operands, the zoom and
			// the output path.
			if (args.Length != 11) { Console.Error.WriteLine("usage: plan-print " + PlanArgs + " ZOOM(Tous|Ajuste|Travail|Rapproche) OUT"); return 2; }
			using (RendererControler c = PlanControler(args))
			{
				// The parse ignores case, so "ajuste" matches Ajuste; an unknown name throws
				// ArgumentException, which Main reports as exit code 1.
				NiveauZoom zoom = (NiveauZoom) Enum.Parse(typeof(NiveauZoom), args[9], true);
				string path = c.PrintBMP(true, true, true, false, 8, -1, zoom, int.Parse(args[6]), int.Parse(args[7]), int.Parse(args[8]));
				// A null path means nothing was printed and gives exit code 1 without touching
				// OUT.
				if (path == null) { Console.Error.WriteLine("no seat to print"); return 1; }
				// The returned file is copied over any existing OUT and then deleted, so only OUT
				// remains; the image is reopened only to report its pixel size.
				File.Copy(path, args[10], true);
				File.Delete(path);
				using (Image image = Image.FromFile(args[10]))
					Console.WriteLine(args[10] + " " + image.Width + "x" + image.Height);
			}
			return 0;
		}

		// plan-edit ... SEAT FIELD VALUE: SEAT is the seat's key (CLE_PLACEREPRESENTATION, or
		// CLE_PLACE with CLE_REPRESENTATION 0) or X,Y on the plan; the change is saved to the database
		static int PlanEdit(string[] args)
		{
			// Twelve arguments are needed: the eight plan operands, then seat, field and value in
			// args[9..11].
			if (args.Length != 12) { Console.Error.WriteLine("usage: plan-edit " + PlanArgs + " KEY|X,Y zone|serie|image|etage|denomination|numplace|numplacebis|rang|dansrang|statut|contingent VALUE"); return 2; }
			using (RendererControler c = PlanControler(args))
			{
				PlanLoad(c, args);
				SiegeData siege = null;
				// A comma marks X,Y coordinates on the plan; anything else is read as an integer
				// key.
				if (args[9].Contains(","))
				{
					string[] xy = args[9].Split(',');
					// The view is displayed before GetSiege is asked for the seat at the point; X
					// and Y parse with the current culture.
					c.Display(-1, NiveauZoom.Tous, false, RenderType.VenteDrawing, false);
					siege = c.RenderView.GetSiege(new PointF(float.Parse(xy[0]), float.Parse(xy[1])));
				}
				else
				{
					foreach (SiegeData s in c.RenderModel.Sieges)
						if ((int.Parse(args[6]) > 0 ? s.Cle_PlaceRep : s.Cle_place) == int.Parse(args[9])) siege = s;
				}
				if (siege == null) { Console.Error.WriteLine("no seat " + args[9]); return 1; }

				Console.WriteLine("before: " + PlanSeat(siege));
				string v = args[11];
				// The field name is matched ignoring case, and each Change call gets true as its
				// last argument. VALUE is parsed as int except for zone, numplace and numplacebis.
				// An unknown field returns 2 before anything is changed.
				switch (args[10].ToLowerInvariant())
				{
					case "zone": c.ChangeZone(siege, v, true); break;
					case "serie": c.ChangeSerie(siege, int.Parse(v), true); break;
					case "image": c.ChangeImage(siege, int.Parse(v), true); break;
					case "etage": c.ChangeEtage(siege, int.Parse(v), true); break;
					case "denomination": c.ChangeDenomination(siege, int.Parse(v), true); break;
					case "numplace": c.ChangeNumPlace(siege, v, true); break;
					case "numplacebis": c.ChangeNumPlaceBis(siege, v, true); break;
					case "rang": c.ChangeNumRang(siege, int.Parse(v), true); break;
					case "dansrang": c.ChangeNumDansRang(siege, int.Parse(v), true); break;
					case "statut": c.ChangeStatut(siege, int.Parse(v), true); break;
					case "contingent": c.ChangeContingent(siege, int.Parse(v), true); break;
					default: Console.Error.WriteLine("unknown field " + args[10]); return 2;
				}
				// The same SiegeData object is printed again, so the line shows the change as it
				// is held in memory.
				Console.WriteLine("after:  " + PlanSeat(siege));
			}
			return 0;
		}

		// plan-check ... [numplace|numplacebis|both]: VerifieSalle, the count of invalid seats
		static int PlanCheck(string[] args)
		{
			// When args[9] is absent the check type defaults to numplace; any arguments after
			// args[9] are ignored.
			string what = args.Length > 9 ? args[9].ToLowerInvariant() : "numplace";
			// A missing plan operand or an unknown check type returns 2.
			if (args.Length < 9 || Array.IndexOf(new[] { "numplace", "numplacebis", "both" }, what) < 0) { Console.Error.WriteLine("usage: plan-check " + PlanArgs + " [numplace|numplacebis|both]"); return 2; }
			// For both, the two flags are combined with a bitwise OR.
			TypesVerification type = what == "both" ? TypesVerification.NumPlace | TypesVerification.NumPlaceBis
				: what == "numplacebis" ? TypesVerification.NumPlaceBis : TypesVerification.NumPlace;
			using (RendererControler c = PlanControler(args))
			{
				PlanLoad(c, args);
				int invalides = c.VerifieSalle(type);
				// Invalides holds indexes into Sieges; each seat is printed with its details
				// before the count that VerifieSalle returned.
				foreach (int i in c.RenderModel.Invalides)
					Console.WriteLine("invalid: " + PlanSeat((SiegeData) c.RenderModel.Sieges[i]));
				Console.WriteLine(invalides);
			}
			return 0;
		}

		/// <summary>
		/// A one-line dump of a seat's position, numbering, labels and keys, used for the
		/// before/after and invalid-seat listings.
		/// </summary>
		static string PlanSeat(SiegeData s)
		{
			return string.Format("x={0} y={1} rang={2} dansrang={3} place={4} bis={5} zone={6} serie={7} ({8}) etage={9} denomination={10} statut={11} contingent={12} image={13}",
				s.x, s.y, s.NumeroDeRang, s.NumeroDansRang, s.NumeroPlace, s.NumeroBis, s.LibelleZone, s.Cle_serie, s.LibelleSerie, s.Cle_etage, s.Cle_denomination, s.Statut, s.Cle_contingent, s.Cle_Image);
		}
	}
}
