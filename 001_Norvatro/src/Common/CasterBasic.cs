/*
 * Converts loosely typed values to nullable basic types without throwing. Each GetX returns null
 * for null input and unboxes directly when the runtime type is exactly the target type. Otherwise
 * it turns the value into text with GetString, parses that text with the type's TryParse in the
 * current culture, and returns null when parsing fails. Because the type check is exact, a boxed
 * int passed to GetLong takes the text path: 5 becomes "5" and then 5L.
 */
namespace Norvatro.Common
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Cette classe en v91 permet de caster les variable de base de forme courante dans plusieurs méthodes identiques
	/// Pour caster en partant de null, on ne risque pas d'exception vu que null s'applique à toutes les classes.
	/// </summary>
	public static class CasterBasic
	{
		/// <summary>
		/// Obtient un double depuis un object.
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static double? GetDouble(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(double))
			{
				return (double)oVal;
			}

			string sVal = GetString(oVal);

			double dbNouvVal;
			// Any object whose ToString output parses will work; for example a decimal 1.5 becomes
			// "1.5" and round-trips within the same culture. A failed parse returns null rather
			// than the 0 that TryParse leaves in dbNouvVal.
			bool bCasted = double.TryParse(sVal, out dbNouvVal);
			if (bCasted)
				return dbNouvVal;
			return null;
		}


		/// <summary>
		/// Obtient un nouveau bool depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static bool? GetBool(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(bool))
			{
				return (bool)oVal;
			}

			string sVal = GetString(oVal);

			bool bNewVal;
			// bool.TryParse accepts only "True" or "False", ignoring case and surrounding white
			// space, so texts such as "Oui" or "1" give null.
			bool bCasted = bool.TryParse(sVal, out bNewVal);
			if (bCasted)
			{
				return bNewVal;
			}
			return null;
		}

		/// <summary>
		/// Obtient un nouveau long depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static long? GetLong(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(long))
			{
				return (long)oVal;
			}

			string sVal = GetString(oVal);

			long lNewVal;
			bool bCasted = long.TryParse(sVal, out lNewVal);
			if (bCasted)
			{
				return lNewVal;
			}
			return null;
		}

		/// <summary>
		/// Obtient une nouveau int depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static int? GetInt(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(int))
			{
				return (int)oVal;
			}

			string sVal = GetString(oVal);

			int nNewVal;
			// Text outside the int range, such as "3000000000", fails to parse and returns null
			// instead of overflowing.
			bool bCasted = Int32.TryParse(sVal, out nNewVal);
			if (bCasted)
			{
				return nNewVal;
			}
			return null;
		}

		/// <summary>
		/// Obtient une nouveau float depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static float? GetFloat(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(float))
			{
				return (float)oVal;
			}

			string sVal = GetString(oVal);

			float flNewVal;
			bool bCasted = float.TryParse(sVal, out flNewVal);
			if (bCasted)
			{
				return flNewVal;
			}
			return null;
		}

		/// <summary>
		/// obtient une chaine depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static string GetString(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			// (string) est un shorthand du transtyp comme pour les int et float ci-dessus.
			if (oVal.GetType() == typeof(string))
				return (string)oVal;

			else
				return oVal.ToString();
		}

		/// <summary>
		/// Obtient une date depuis la valeur actuelle
		/// </summary>
		/// <param name="oVal"></param>
		/// <returns></returns>
		public static DateTime? GetDate(object oVal)
		{
			if (oVal == null)
			{
				return null;
			}
			if (oVal.GetType() == typeof(DateTime))
			{
				return (DateTime)oVal;
			}

			string sVal = GetString(oVal);
			DateTime dtNewVal;
			// Parses with the current culture's date patterns; text that holds only a time gets
			// today's date.
			if (DateTime.TryParse(sVal, out dtNewVal))
				return dtNewVal;


			return null;
		}

	}
}
