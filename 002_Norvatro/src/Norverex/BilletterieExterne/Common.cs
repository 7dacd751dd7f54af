/*
 * Wraps one SOAP client for the external ticketing service so the back office can push venues,
 * events, price groups, prices, performances and allotments, and read back venue identifiers and
 * blocks. OpenWSSession stores the token that connect returns, every transfer method refuses to
 * run without it, and CloseWSSession releases it, so calls must go open, transfer, close. The
 * client lives in a static field shared by all instances, and checkWSConnection also replaces it.
 * Batch methods send items one at a time and return a text listing those the service would not
 * accept. Log events report progress, and static helpers handle key/value arrays, text encoding
 * and ISO dates.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Norvatro.Norverex.BilletterieExterne
{
	/// <summary>
	/// Certificate policy that accepts a server certificate only when the reported problem code is
	/// zero; it is installed process-wide before each connect.
	/// </summary>
	public class TrustAllCertificatesPolicy : System.Net.ICertificatePolicy
	{
		public TrustAllCertificatesPolicy()
		{
		}

		public bool CheckValidationResult(System.Net.ServicePoint sp,
		System.Security.Cryptography.X509Certificates.X509Certificate cert,
		System.Net.WebRequest req, int problem)
		{
			return problem == 0;
		}
	}

	internal class Common
	{
		/// <summary>
		/// Values are set explicitly, so casting to int always gives these exact numbers.
		/// </summary>
		internal enum seatStatus
		{
			SEAT_FIXED_IN_QUOTA = 1,
			SEAT_NOT_FIXED_IN_QUOTA = 2,
			SEAT_SOLD = 3,
			SEAT_RESERVED = 4,
			SEAT_IN_CART = 5
		}

		internal struct VatRate
		{
			/// <summary>
			/// Maps a VAT percentage to a code from 1 to 8 by exact double comparison, e.g. 5.5
			/// gives 4; any rate not listed falls back to 1, the same code as 0.0.
			/// </summary>
			internal static int getValRateFrom(double tauxTVA)
			{
				if (tauxTVA.Equals(0.0)) return 1;
				else if (tauxTVA.Equals(1.05)) return 2;
				else if (tauxTVA.Equals(2.1)) return 3;
				else if (tauxTVA.Equals(5.5)) return 4;
				else if (tauxTVA.Equals(6.0)) return 5;
				else if (tauxTVA.Equals(8.25)) return 6;
				else if (tauxTVA.Equals(8.5)) return 7;
				else if (tauxTVA.Equals(19.6)) return 8;
				else return 1;
			}
		}

		/// <summary>
		/// Static, so every Common instance and checkWSConnection share one client; creating a new
		/// one anywhere replaces it for all of them.
		/// </summary>
		private static Norverex.NorverexEvent.SOAPDENorverexEventService Wservice;
		private string login;
		private string password;
		private string url;
		/// <summary>
		/// Session token from connect; a non-null, non-empty value is what the transfer methods
		/// treat as an open session.
		/// </summary>
		private string jeton;

		#region évènementiel
		public class LogEventArgs : System.EventArgs
		{
			private readonly LogEventMessageType messageType;
			private readonly string message;

			/// <summary>
			/// Rejects null or empty text with ArgumentException, so any OnLog call with an empty
			/// message throws here.
			/// </summary>
			public LogEventArgs(string msg, LogEventMessageType type)
			{
				if (string.IsNullOrEmpty(msg)) { throw new ArgumentException("Le message ne doit pas être vide ou null"); }
				messageType = type;
				message = msg;
			}

			public LogEventMessageType MessageType
			{
				get { return messageType; }
			}

			public string Message
			{
				get { return message; }
			}
		}

		public enum LogEventMessageType
		{
			Info = 0,
			Warning = 1,
			Error = 2,
			DetailInfo = 3
		}

		public delegate void LogEventHandler(object sender, LogEventArgs args);
		public event LogEventHandler LogEvent;

		/// <summary>
		/// Raises LogEvent only when a handler is attached; handlers receive the original message
		/// and type, and DetailInfo is used for the start/end trace around each service call.
		/// </summary>
		protected void OnLog(string msg, LogEventMessageType type)
		{
			if (LogEvent != null)
			{
				System.Text.StringBuilder texte = new System.Text.StringBuilder(msg.Length + 14);
				switch (type)
				{
					case LogEventMessageType.Info:
						texte.Append("Information\t: ");
						break;
					case LogEventMessageType.Error:
						texte.Append("** ERREUR\t: ");
						break;
					case LogEventMessageType.Warning:
						texte.Append("Attention\t: ");
						break;
					default:
						texte.Append("???\t: ");
						break;
				}
				texte.AppendLine(msg.Replace(Environment.NewLine, Environment.NewLine + "\t\t"));
				LogEvent(this, new LogEventArgs(msg, type));
			}
		}

		/// <summary>
		/// Walks the InnerException chain and writes one line per exception as "TypeName =&gt;
		/// message", outermost first, then logs the whole text once as an Error; a null exception
		/// logs nothing.
		/// </summary>
		protected void OnLog(Exception e)
		{
			System.Text.StringBuilder texte;
			if (e != null)
			{
				texte = new System.Text.StringBuilder();
				while (e != null)
				{
					texte.Append(e.GetType().Name);
					texte.Append(" => ");
					texte.AppendLine(e.Message);
					e = e.InnerException;
				}
				OnLog(texte.ToString(), LogEventMessageType.Error);
			}
		}
		#endregion

		#region Constructeurs
		/// <summary>
		/// Requires a non-empty ctnString, turns null credentials into empty strings and leaves
		/// jeton null, so no transfer method runs until OpenWSSession succeeds; failures are
		/// rethrown with only the original message kept.
		/// </summary>
		public Common(string ctnString, string log, string pass)
		{
			try
			{
				if (ctnString == null || ctnString.Equals(string.Empty)) { throw new Exception("Aucune chaîne de connexion n'a été transmise"); }
				Wservice = new Norverex.NorverexEvent.SOAPDENorverexEventService();
				if (log == null) login = string.Empty;
				else login = log;
				if (pass == null) password = string.Empty;
				else password = pass;
				url = ctnString;
				jeton = null;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.OpenWSSession : " + ex.Message);
			}
		}
		#endregion
		#region Méthodes Internes
		/// <summary>
		/// Tests credentials by opening and immediately closing a throwaway session at the given
		/// URL; any exception, or an empty token, gives false.
		/// </summary>
		internal static bool checkWSConnection(string ctnString, string login, string password)
		{
			string tmpJeton = null;
			try
			{
				if (ctnString == null || ctnString.Equals(string.Empty)) { throw new Exception("Aucune chaîne de connexion n'a été transmise"); }
				// Sets the certificate policy for the whole process, not just this client.
				System.Net.ServicePointManager.CertificatePolicy = new TrustAllCertificatesPolicy();
				// Replaces the shared static client, so instances created earlier use this one
				// from now on.
				Wservice = new Norverex.NorverexEvent.SOAPDENorverexEventService();
				Wservice.Url = ctnString;
				tmpJeton = Wservice.connect(login, password, null);
				if (!string.IsNullOrEmpty(tmpJeton)) return true; else return false;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				// The finally block disconnects only when connect actually returned a token, so a
				// failed login leaves nothing to release.
				if (!string.IsNullOrEmpty(tmpJeton))
				{
					Wservice.disconnect(tmpJeton);
				}
			}
		}

		/// <summary>
		/// Closes any current session first so the old token is released before a new one is
		/// requested; returns false on any exception, including one thrown while closing the
		/// previous session.
		/// </summary>
		internal bool OpenWSSession()
		{
			try
			{
				if (!string.IsNullOrEmpty(jeton)) { this.CloseWSSession(); }
				System.Net.ServicePointManager.CertificatePolicy = new TrustAllCertificatesPolicy();
				Wservice = new Norverex.NorverexEvent.SOAPDENorverexEventService();
				Wservice.Url = url;
				OnLog("DE start : connect", LogEventMessageType.DetailInfo);
				jeton = Wservice.connect(login, password, null);
				OnLog("DE end : connect", LogEventMessageType.DetailInfo);
				if (!string.IsNullOrEmpty(jeton)) return true; else return false;
			}
			catch (Exception)
			{
				return false;
			}
		}



		/// <summary>
		/// Clears the token only after disconnect returns; if disconnect throws, the wrapped
		/// exception is rethrown and jeton keeps its old value.
		/// </summary>
		internal void CloseWSSession()
		{
			try
			{
				if (!string.IsNullOrEmpty(jeton))
				{
					OnLog("DE start : disconnect", LogEventMessageType.DetailInfo);
					Wservice.disconnect(jeton);
					OnLog("DE end : disconnect", LogEventMessageType.DetailInfo);
				}
				jeton = null;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.CloseWSSession : " + ex.Message);
			}
		}
		#region Enregistrement des Modéle --> Service
		/// <summary>
		/// Sends each venue in its own addVenue call; a null identifier means that venue failed,
		/// and its decoded name is added on its own line. An empty result means all venues went
		/// through, e.g. three venues with only the second refused give one line. An exception
		/// stops the loop, so later venues are not sent.
		/// </summary>
		public string addEspaces(List<Norverex.NorverexEvent.SOAPDEVenue> listEspaces)
		{
			System.Text.StringBuilder msg;
			Norverex.NorverexEvent.SOAPDEVenueIdentifier espaceID;

			// The session check sits outside the try, so its message is thrown as written and not
			// wrapped a second time.
			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addEspaces : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (listEspaces == null || listEspaces.Count == 0) { return string.Empty; }
				msg = new System.Text.StringBuilder();
				foreach (Norverex.NorverexEvent.SOAPDEVenue esp in listEspaces)
				{
					OnLog("DE start : addVenue", LogEventMessageType.DetailInfo);
					espaceID = Wservice.addVenue(jeton, esp);
					OnLog("DE end : addVenue", LogEventMessageType.DetailInfo);
					if (espaceID == null) { msg.Append("Impossible de transférer l\'espace "); msg.AppendLine(DecodeFromUTF8(esp.name)); }
				}
				return msg.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addEspaces : " + ex.Message);
			}
		}
		#endregion

		#region Recuperation Identifiant
		/// <summary>
		/// Returns the service-side numeric id of the venue, or -1 when the identifier is null or
		/// the service returns no venue.
		/// </summary>
		public int getNorverexIdEspace(Norverex.NorverexEvent.SOAPDEVenueIdentifier espaceID)
		{
			Norverex.NorverexEvent.SOAPDEVenue tmpEsp;
			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getNorverexIdEspace : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (espaceID == null) return -1;
				OnLog("DE start : getVenue", LogEventMessageType.DetailInfo);
				tmpEsp = Wservice.getVenue(jeton, espaceID);
				OnLog("DE end : getVenue", LogEventMessageType.DetailInfo);
				if (tmpEsp != null) return tmpEsp.id.norverexId; else return -1;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getNorverexIdEspace : " + ex.Message);
			}
		}
		#endregion
		#region Gestion des Blocks
		/// <summary>
		/// Retourne les block de l'espace
		/// </summary>
		/// <param name="espaceID"></param>
		/// <returns></returns>
		public Norverex.NorverexEvent.SOAPDEBlock[] getBlocksEspace(Norverex.NorverexEvent.SOAPDEVenueIdentifier espaceID)
		{
			Norverex.NorverexEvent.SOAPDEBlock[] tmpBk;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getBlocksEspace : Aucune session n'est ouverte au Service Web"); }
			try
			{
				// A null identifier returns null without calling the service; otherwise the
				// service's array is returned unchanged, possibly null or empty.
				if (espaceID == null) return null;
				OnLog("DE start : getBlocksPerVenueId", LogEventMessageType.DetailInfo);
				tmpBk = Wservice.getBlocksPerVenueId(jeton, espaceID);
				OnLog("DE end : getBlocksPerVenueId", LogEventMessageType.DetailInfo);
				return tmpBk;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getBlocksEspace : " + ex.Message);
			}
		}

		/// <summary>
		/// Retourne l'identifiant des groupe de bloc de l'espace
		/// Un seul groupe est autorisé par espace
		/// </summary>
		/// <param name="espaceID"></param>
		/// <returns></returns>
		public int getBlocksGroupID(Norverex.NorverexEvent.SOAPDEVenueIdentifier espaceID)
		{
			Norverex.NorverexEvent.SOAPDEBlockGroup[] tmpBkG;
			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getBlocksGroupID : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (espaceID == null) return -1;
				OnLog("DE start : getBlockGroupsPerVenueId", LogEventMessageType.DetailInfo);
				tmpBkG = Wservice.getBlockGroupsPerVenueId(jeton, espaceID);
				OnLog("DE end : getBlockGroupsPerVenueId", LogEventMessageType.DetailInfo);
				// Only the first group is read; -1 when the service returns null or no groups.
				if (tmpBkG != null && tmpBkG.Length > 0) return tmpBkG[0].id.norverexId; else return -1;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.getBlocksGroupID : " + ex.Message);
			}
		}
		#endregion

		#region Recupération Manif/Groupes/Tarifs
		/// <summary>
		/// Same pattern as addEspaces: one addEvent call per event, with a line naming each event
		/// whose identifier comes back null.
		/// </summary>
		public string addManifestations(List<Norverex.NorverexEvent.SOAPDEEvent> listManifs)
		{
			System.Text.StringBuilder msg;
			Norverex.NorverexEvent.SOAPDEEventIdentifier manifID;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addManifestations : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (listManifs == null || listManifs.Count == 0) { return string.Empty; }
				msg = new System.Text.StringBuilder();
				foreach (Norverex.NorverexEvent.SOAPDEEvent manif in listManifs)
				{
					OnLog("DE start : addEvent", LogEventMessageType.DetailInfo);
					manifID = Wservice.addEvent(jeton, manif);
					OnLog("DE end : addEvent", LogEventMessageType.DetailInfo);
					if (manifID == null) { msg.Append("Impossible de transférer la manifestation "); msg.AppendLine(DecodeFromUTF8(manif.name)); }
				}
				return msg.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addManifestations : " + ex.Message);
			}
		}

		/// <summary>
		/// Same pattern as addEspaces, with addPriceGroup per price group.
		/// </summary>
		public string addGroupesTarifs(List<Norverex.NorverexEvent.SOAPDEPriceGroup> listGroups)
		{
			System.Text.StringBuilder msg;
			Norverex.NorverexEvent.SOAPDEPriceGroupIdentifier grpID;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common:addGroupesTarifs : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (listGroups == null || listGroups.Count == 0) { return string.Empty; }
				msg = new System.Text.StringBuilder();
				foreach (Norverex.NorverexEvent.SOAPDEPriceGroup group in listGroups)
				{
					OnLog("DE start : addPriceGroup", LogEventMessageType.DetailInfo);
					grpID = Wservice.addPriceGroup(jeton, group);
					OnLog("DE end : addPriceGroup", LogEventMessageType.DetailInfo);
					if (grpID == null) { msg.Append("Impossible de transférer la catégorie tarifaire "); msg.AppendLine(DecodeFromUTF8(group.name)); }
				}
				return msg.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addGroupesTarifs : " + ex.Message);
			}
		}

		/// <summary>
		/// Same pattern as addEspaces, with addPrice per price.
		/// </summary>
		public string addTarifs(List<Norverex.NorverexEvent.SOAPDEPrice> listTarifs)
		{
			System.Text.StringBuilder msg;
			Norverex.NorverexEvent.SOAPDEPriceIdentifier tarifID;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addTarifs : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (listTarifs == null || listTarifs.Count == 0) { return string.Empty; }
				msg = new System.Text.StringBuilder();
				foreach (Norverex.NorverexEvent.SOAPDEPrice tarif in listTarifs)
				{
					OnLog("DE start : addPrice", LogEventMessageType.DetailInfo);
					tarifID = Wservice.addPrice(jeton, tarif);
					OnLog("DE end : addPrice", LogEventMessageType.DetailInfo);
					if (tarifID == null) { msg.Append("Impossible de transférer le tarif "); msg.AppendLine(DecodeFromUTF8(tarif.name)); }
				}
				return msg.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addTarifs : " + ex.Message);
			}
		}
		#endregion
		#region Gestion des Séances
		/// <summary>
		/// Sends a single performance; on failure the text carries no name and no line break, and a
		/// null performance returns an empty string without calling the service.
		/// </summary>
		public string addSeance(Norverex.NorverexEvent.SOAPDEDate seance)
		{
			System.Text.StringBuilder msg;
			Norverex.NorverexEvent.SOAPDEDateIdentifier seanceId;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addSeance : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (seance == null) return string.Empty;
				msg = new System.Text.StringBuilder();
				OnLog("DE start : addDate", LogEventMessageType.DetailInfo);
				seanceId = Wservice.addDate(jeton, seance);
				OnLog("DE end : addDate", LogEventMessageType.DetailInfo);
				if (seanceId == null) msg.Append("Impossible de transférer la séance ");
				return msg.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addSeance : " + ex.Message);
			}
		}
		#endregion
		#region Gestion des Allocations
		/// <summary>
		/// Returns the service's per-allotment results unchanged; a null allotment returns null
		/// without a service call.
		/// </summary>
		public Norverex.NorverexEvent.SOAPDEAllotmentResult[] addAllocation(Norverex.NorverexEvent.SOAPDEAllotment p_allocation)
		{
			Norverex.NorverexEvent.SOAPDEAllotmentResult[] tmpAllotR;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addAllocation : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (p_allocation == null) return null;
				OnLog("DE start : addAllotment", LogEventMessageType.DetailInfo);
				tmpAllotR = Wservice.addAllotment(jeton, p_allocation);
				OnLog("DE end : addAllotment", LogEventMessageType.DetailInfo);
				return tmpAllotR;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.addAllocation : " + ex.Message);
			}
		}

		/// <summary>
		/// Mirrors addAllocation, but calls delAllotment with null as its third argument.
		/// </summary>
		public Norverex.NorverexEvent.SOAPDEAllotmentResult[] delAllocation(Norverex.NorverexEvent.SOAPDEAllotment p_allocation)
		{
			Norverex.NorverexEvent.SOAPDEAllotmentResult[] tmpAllotR;

			if (string.IsNullOrEmpty(jeton)) { throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.delAllocation : Aucune session n'est ouverte au Service Web"); }
			try
			{
				if (p_allocation == null) return null;
				OnLog("DE start : delAllotment", LogEventMessageType.DetailInfo);
				tmpAllotR = Wservice.delAllotment(jeton, p_allocation, null);
				OnLog("DE end : delAllotment", LogEventMessageType.DetailInfo);
				return tmpAllotR;
			}
			catch (Exception ex)
			{
				throw new Exception("A Norvatro.Norverex.BilletterieExterne.Common.delAllocation : " + ex.Message);
			}
		}
		#endregion
		#endregion
		#region Méthodes Statiques
		/// <summary>
		/// Joins each entry as key, separator, value in the dictionary's enumeration order, e.g.
		/// {"a":"1"} with '=' gives ["a=1"]; a null or empty dictionary gives null, not an empty
		/// array.
		/// </summary>
		public static string[] DictionaryToArray(Dictionary<string, string> p_dictionary, char separator)
		{
			string[] tmpArray;
			int cpt;

			if (p_dictionary == null || p_dictionary.Count == 0 || separator.ToString().Equals(string.Empty)) return null;

			tmpArray = new string[p_dictionary.Count];
			cpt = 0;
			foreach (KeyValuePair<string, string> keyVal in p_dictionary)
			{
				tmpArray[cpt] = keyVal.Key + separator + keyVal.Value;
				cpt++;
			}
			return tmpArray;
		}

		/// <summary>
		/// Orders tickets by ascending id; its signature fits Comparison&lt;ACMTicket&gt; for
		/// List.Sort. Either ticket being null throws.
		/// </summary>
		public static int Compare(Norvatro.Norverex.BilletterieExterne.Models.ACMTicket a, Norvatro.Norverex.BilletterieExterne.Models.ACMTicket b)
		{
			return a.id.CompareTo(b.id);
		}
		/// <summary>
		/// Reverse of DictionaryToArray: each entry must split into exactly two parts, so "a=1"
		/// gives a→1 while "a=1=2" or "a" throws. A value therefore cannot contain the separator,
		/// and a duplicate key makes Dictionary.Add throw.
		/// </summary>
		public static Dictionary<string, string> ArrayToDictionary(string[] p_array, char separator)
		{
			Dictionary<string, string> tmpD;
			string[] kv;

			if (p_array == null || p_array.Length == 0 || separator.ToString().Equals(string.Empty)) return null;

			tmpD = new Dictionary<string, string>();
			foreach (string key in p_array)
			{
				kv = key.Split(separator);
				if (kv.Length != 2) throw new Exception("Couple Clé / Valeur incorrect");
				tmpD.Add(kv[0], kv[1]);
			}
			return tmpD;
		}
		#region Traitement Chaîne de Caractère
		#region Encodage
		/// <summary>
		/// Convertie la chaîne de caractère passé en paramètre du code ASCII au code UTF8
		/// </summary>
		/// <param name="ASCIIstr"></param>
		/// <returns></returns>
		public static string EncodeToUTF8(string ASCIIstr)
		{
			// Takes the bytes of the string in the system default code page, converts them to
			// UTF-8 bytes and reads those back as UTF-8; null or empty input returns an empty
			// string.
			if (ASCIIstr == null || ASCIIstr == string.Empty) return string.Empty;

			byte[] aSCIIBytes = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, System.Text.Encoding.Default.GetBytes(ASCIIstr));
			return System.Text.Encoding.UTF8.GetString(aSCIIBytes);
		}
		/// <summary>
		/// Convertie la chaîne de caractère passé en paramètre du code UTF8 au code ASCII
		/// </summary>
		/// <param name="UTF8str"></param>
		/// <returns></returns>
		public static string DecodeFromUTF8(string UTF8str)
		{
			// Reverse conversion, from UTF-8 bytes to the default code page; the batch methods use
			// it on names in their failure text.
			if (UTF8str == null || UTF8str == string.Empty) return string.Empty;

			byte[] utf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, System.Text.Encoding.UTF8.GetBytes(UTF8str));
			return System.Text.Encoding.Default.GetString(utf8Bytes);
		}
		#endregion

		#region Format
		/// <summary>
		/// Parses with the current culture's rules and formats with the sortable "s" pattern
		/// yyyy-MM-ddTHH:mm:ss; null returns an empty string, and unparseable text throws
		/// FormatException.
		/// </summary>
		public static string ConvertDateISO(string date)
		{
			if (date == null) return string.Empty;
			return String.Format("{0:s}", DateTime.Parse(date));
		}
		#endregion
		#endregion
		#endregion
	}
}
