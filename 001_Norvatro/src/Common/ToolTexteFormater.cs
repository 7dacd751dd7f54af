/*
 * Fills numbered placeholders in a text with values from a params array, turning each value into
 * display text by its runtime type, with an optional numbered format code after a colon. The
 * public Format(string, params object[]) reads the text one character at a time and collects what
 * lies between braces. It then hands each value to Format(object), or to the private
 * Format(object, ToolTexteFormaterFormats), which first coerces the value with CasterBasic.
 * FormatsPossibles caches the valid codes from the enum on first use, and GetCodeFormat gives the
 * code to write in a placeholder. GetChaineAvecEspacement escapes literal text so that it passes
 * through Format unchanged.
 */
namespace Norvatro.Common
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Cette classe s'occupe de formater les données à l'intérieur de chaînes de choses à afficher, etc.
	/// </summary>
	public class ToolTexteFormater
	{
		/// <summary>
		/// Appeller cette méthode plutôt que d'utiliser la classe directement.
		/// </summary>
		/// <returns></returns>
		public static ToolTexteFormater GetFormatter()
		{
			// Each call returns a new instance, so setting a property such as ValeurVrai on one
			// formatter never affects another.
			return new ToolTexteFormater();
		}

		/// <summary>
		/// ETRE SUR EN MODIFIANT CELA CAR CERTAINES METHODES NE L'UTILISE PAS EN TANT QUE CONTANTE ET N'A DONC PAS LA VALEUR ACTUALISEE.
		/// Le "{" si suivi de "{" donnera un "{".
		/// </summary>
		public const char cOuvertureBloc = '{';

		/// <summary>
		/// ETRE SUR EN MODIFIANT CELA CAR CERTAINES METHODES NE L'UTILISE PAS EN TANT QUE CONTANTE ET N'A DONC PAS LA VALEUR ACTUALISEE.
		/// Le "}" si suivi de "}" donnera un "}".
		/// </summary>
		public const char cFermetureBloc = '}';

		/// <summary>
		/// ETRE SUR EN MODIFIANT CELA CAR CERTAINES METHODES NE L'UTILISE PAS EN TANT QUE CONTANTE ET N'A DONC PAS LA VALEUR ACTUALISEE.
		/// </summary>
		public const char cEchappement = '/';

		/// <summary>
		/// ETRE SUR EN MODIFIANT CELA CAR CERTAINES METHODES NE L'UTILISE PAS EN TANT QUE CONTANTE ET N'A DONC PAS LA VALEUR ACTUALISEE.
		/// </summary>
		public const char cDesignationFormat = ':';

		/// <summary>
		/// Construteur par défaut
		/// </summary>
		public ToolTexteFormater()
		{
		}

		/// <summary>
		/// Nombre de chiffre après la virgule que les nombres devront respecter.
		/// </summary>
		int _nArrondi = 2;
		/// <summary>
		/// Nombre de chiffre après la virgule que les nombres devront respecter.
		/// </summary>
		public int Arrondit
		{
			get
			{
				return _nArrondi;
			}
			set
			{
				_nArrondi = value;
			}
		}

		/// <summary>
		/// Ce que l'on doit retourner pour une valeur vraie si un api nous demande un bool.
		/// </summary>
		string _sValVrai = "Oui";
		/// <summary>
		/// Ce que l'on doit retourner pour une valeur vraie si un api nous demande un bool.
		/// </summary>
		public string ValeurVrai
		{
			get
			{
				return _sValVrai;
			}
			set
			{
				_sValVrai = value;
			}
		}

		/// <summary>
		/// Ce que l'on doit retourner pour une valeur fausse si un api nous demande un bool.
		/// </summary>
		string _sValFaux = "Faux";
		/// <summary>
		/// Ce que l'on doit retourner pour une valeur fausse si un api nous demande un bool.
		/// </summary>
		public string ValeurFaux
		{
			get
			{
				return _sValFaux;
			}
			set
			{
				_sValFaux = value;
			}
		}

		/// <summary>
		/// Format par défaut des dates.
		/// </summary>
		string _sFormatDateDefaut = "dd/jj/yyyy";
		/// <summary>
		/// Format par défaut des dates.
		/// </summary>
		public string FormatDateDefaut
		{
			get
			{
				return _sFormatDateDefaut;
			}
			set
			{
				_sFormatDateDefaut = value;
			}
		}


		/// <summary>
		/// Permet d'obtenir la chaine de caractère originelle préedemnet entrée sous forme d'espacement c'est à
		/// dire que les caractères spéciaux seront tous doublés et prendrons le caractères d'échapement.
		/// Par exemple, un retour chariot étant une entitée de formattage interne, il transformera la chaine sous
		/// forme que l'api indiquerait que c'est une chaine originelle obtenue depuis Add().
		/// </summary>
		/// <param name="sOriginalString"></param>
		/// <returns></returns>
		public string GetChaineAvecEspacement(string sOriginalString)
		{
			// The slash is escaped first so the slashes added for the other characters are not
			// doubled again; for example "a{b}/c" becomes "a/{b/}//c", which Format turns back
			// into "a{b}/c".
			return sOriginalString.
				Replace("/", "//").
				Replace("{", "/{").
				Replace("}", "/}").
				Replace(":", "/:");
		}

		/// <summary>
		/// Permet d'obtenir la liste des formats possible sous forme de ints mettant en correspondance le code retourner par l'énuméré et 
		/// les valeurs de l'entité.
		/// </summary>
		public List<int> FormatsPossibles
		{
			get
			{
				// The list is filled only on first access and never changed afterwards; a copy is
				// returned so callers cannot alter the cache.
				if (_lstFormat.Count == 0)
				{
					foreach (int p in Enum.GetValues(typeof(ToolTexteFormaterFormats)))
					{
						_lstFormat.Add((int)p);
					}
				}
				return new List<int>(_lstFormat);
			}
		}
		List<int> _lstFormat = new List<int>();

		/// <summary>
		/// Appelle Format en envoyant la chaine et les valeurs.
		/// </summary>
		/// <param name="sText"></param>
		/// <param name="oVals"></param>
		/// <returns></returns>
		public string Format(string sText, params object[] oVals)
		{
			string sReturn = "";

			char[] tpswCharacters = sText.ToCharArray();
			// bInBloc marks that the scan is between braces and sBloc gathers the placeholder
			// text, while bCaractereSuivantEstCaractereRetourne makes the next character literal,
			// so "/{" outputs "{" and "//" outputs "/".
			bool bInBloc = false;
			bool bCaractereSuivantEstCaractereRetourne = false;
			string sBloc = string.Empty;

			foreach (char carCaractereEnCours in tpswCharacters)
			{
				// An escaped character is written straight to the result, and a trailing '/' with
				// nothing after it produces nothing.
				if (bCaractereSuivantEstCaractereRetourne)
				{
					bCaractereSuivantEstCaractereRetourne = false;
					sReturn += carCaractereEnCours.ToString();
				}
				else if (carCaractereEnCours == cEchappement)
				{
					bCaractereSuivantEstCaractereRetourne = true;

				}
				else if (bInBloc && carCaractereEnCours != cFermetureBloc)
				{
					// A second '{' inside a block is kept as block text, so that block's index
					// will not parse.
					sBloc += carCaractereEnCours.ToString();
				}
				else if ((bInBloc && carCaractereEnCours == cFermetureBloc))
				{
					// Only the part before the first colon is the index and the part after it is
					// the format code; anything after a second colon is ignored, so "0:2:x" uses
					// code 2.
					string[] tpsBloc = sBloc.Split(cDesignationFormat);
					int nIndice = -1;

					// Aucune designation du format, c'est un index tout court.
					if (tpsBloc.Length == 1)
					{
						if (int.TryParse(tpsBloc[0], out nIndice) == true)
						{
							// Sinon, on a bien l'index d'un element mais que le retour est out of bound.
							if (oVals.Length - 1 < nIndice)
							{
								sReturn += "[ELEMENT " + nIndice + " HORS LIMITE]";
							}
							else
							{
								// With no format code, the value is rendered by its runtime type,
								// so true becomes ValeurVrai.
								sReturn += Format(oVals[nIndice]);
							}
						}
						else
						{
							sReturn += "[" + tpsBloc[0] + " N'EST PAS UN NUMERO D'ELEMENT]";
						}
					}
					// S'il y a une designation de format, on doit chercher le format.
					else if (tpsBloc.Length > 1)
					{
						if (int.TryParse(tpsBloc[0], out nIndice) == true)
						{
							string sFormat = tpsBloc[1];
							int nFormat = -1;
							// S'il se caste en tant que nombre et qu'il figure dans la liste des formats possible
							// on appelle le bon surcharge de format. Sinon on retourne une erreur.
							if (int.TryParse(sFormat, out nFormat) && this.FormatsPossibles.Contains(nFormat))
							{
								if (oVals.Length - 1 < nIndice)
								{
									sReturn += "[ELEMENT " + nIndice + " HORS LIMITE]";
								}
								else
								{
									sReturn += Format(oVals[nIndice], (ToolTexteFormaterFormats)nFormat);
								}
							}
							else
							{
								sReturn += "[FORMAT '" + sFormat + "' INVALIDE]";
							}
						}
						else
						{
							sReturn += "[" + tpsBloc[0] + " N'EST PAS UN NUMERO D'ELEMENT]";
						}
					}
					// Bloc vide
					else
					{
						sReturn += "[BLOC VIDE]";
					}

					// The block text is reset so that the next placeholder does not start with
					// this one's text.
					sBloc = "";

					bInBloc = false;
				}
				else if (carCaractereEnCours == cOuvertureBloc)
				{
					bInBloc = true;

				}
				else
				{
					// Text outside braces, including a lone '}' or ':', is copied as it is.
					sReturn += carCaractereEnCours.ToString();
				}
			}

			// If the text ends inside a '{' that was never closed, the characters after it stay in
			// sBloc and never reach the result.
			return sReturn;
		}

		/// <summary>
		/// Appelle Format en envoyant la chaine et les valeurs.
		/// Cette surcharge permet de simplifier le code si votre chaine ne prend qu'un seul argument dans le paramètre sText.
		/// </summary>
		/// <param name="sText"></param>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public string Format(string sText, object oVal)
		{
			// Wraps the single value in an array so that the text addresses it as {0}.
			return Format(sText, new object[] { oVal });
		}

		/// <summary>
		/// Permet de transformer un élément en chaine de caractère comprenable grace à un algo pré-tuné. Si l'élément n'est
		/// pas une des classes traitées nativement, il est envoyé tel quel en utilisant ToString.
		/// Classes traitées nativements que l'on peut influer via les propriétés de cette classes:
		///		- Les bools, on peut influer les valeurs vraies et fausse.
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public string Format(object oVal)
		{
			// Dispatches on the exact runtime type, so a boxed enum value falls to ToString and
			// shows its name; int and double use the current culture's ToString. A null value gives
			// an empty text, as String.Format does.
			if (oVal == null)
				return string.Empty;
			Type tType = oVal.GetType();
			if (tType == typeof(string))
				return (string)oVal;
			else if (tType == typeof(int))
				return ((int)oVal).ToString();
			else if (tType == typeof(double))
				return ((double)oVal).ToString();
			else if (tType == typeof(DateTime))
			{
				try
				{
					DateTime dtVal = (DateTime)oVal;
					// Shows only the date part, in the current culture's short date pattern; the
					// time of day is dropped.
					return dtVal.ToShortDateString();
				}
				catch
				{
					return ((DateTime)oVal).ToShortTimeString();
				}
			}
			else if (tType == typeof(bool))
			{
				// Booleans use the configurable ValeurVrai and ValeurFaux texts, "Oui" and "Faux"
				// by default.
				if ((bool)oVal)
					return ValeurVrai;
				else
					return ValeurFaux;

			}
			else
				return oVal.ToString();

		}

		/// <summary>
		/// Demande à ce que la valeur soit formatée avec le format mentionné.
		/// </summary>
		/// <param name="oVal"></param>
		/// <param name="eFormat"></param>
		/// <returns></returns>
		string Format(object oVal, ToolTexteFormaterFormats eFormat)
		{
			Type tType = oVal == null ? null : oVal.GetType();
			double? odbVal = null;
			DateTime? odtVal = null;

			// Each case first coerces the value with CasterBasic, so a parseable numeric or date
			// string works as well as a typed value. When coercion gives null, the switch breaks
			// and the error text after it is returned.
			switch (eFormat)
			{
				case ToolTexteFormaterFormats.DoubleVersPourCent:
					odbVal = CasterBasic.GetDouble(oVal);
					// Rounded to Arrondit decimals, for example 0.25 gives "25%" and 0.07 gives "7%".
					if (odbVal.HasValue)
						return Math.Round(odbVal.Value * 100, Arrondit).ToString() + "%";
					// Sinon surcharge qui affiche le format error car 
					// On aurait du pouvoir caster sans problème.
					break;
				case ToolTexteFormaterFormats.DateVersNumeroJourMois:
					odtVal = CasterBasic.GetDate(oVal);
					// Yields the day of the month as a number, so the seventh gives "7".
					if (odtVal.HasValue)
						return odtVal.Value.Day.ToString();
					// Sinon surcharge qui affiche le format error car on aurait du pouvoir caster sans problème.
					break;
				case ToolTexteFormaterFormats.DateVersNomJour:
					odtVal = CasterBasic.GetDate(oVal);
					if (odtVal.HasValue)
						return odtVal.Value.ToString("dddd");
					// Sinon surcharge qui affiche le format error car on aurait du pouvoir caster sans problème.
					break;

				// Surcharge qu'on affiche si le format n'est pas pris en charge.
				default:
					return "[FORMAT '" + eFormat.ToString() + "'";
			}
			return "[FORMAT '" + eFormat.ToString() + "'";

		}

		/// <summary>
		/// Permet d'obtenir le code du format.
		/// </summary>
		/// <param name="eFormat"></param>
		/// <returns></returns>
		public static string GetCodeFormat(ToolTexteFormaterFormats eFormat)
		{
			// Gives the numeric code to write after the colon, so "{0:" + GetCodeFormat(f) + "}"
			// applies format f to the first value.
			return ((int)eFormat).ToString();
		}

	}
}
