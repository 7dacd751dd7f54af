/*
 * Static helpers for parsing and writing date strings in a space-separated form and an ISO
 * 'T'-separated form, re-encoding text through Encoding.Default and UTF-8, splitting composite
 * keys either at fixed 36-character offsets or on '-' or '_', splitting rang-numero text and
 * stripping diacritics. GetDateFromString combines the three date regexes with RegexDateSplitter,
 * and StringToDate and DateToString pick their pattern from the nested DateFormat enum.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class ToolBox
    {
        /// <summary>
        /// The patterns are not anchored, so IsMatch succeeds when the shape appears anywhere in
        /// the text, and any surrounding characters end up in the split pieces.
        /// </summary>
        public static Regex RegexDateTime = new Regex("[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}");
        public static Regex RegexDateIso = new Regex("[0-9]{4}-[0-9]{2}-[0-9]{2}T[0-9]{2}:[0-9]{2}:[0-9]{2}");
        public static Regex RegexDate = new Regex("[0-9]{4}-[0-9]{2}-[0-9]{2}");
        /// <summary>
        /// Each separator sits in a capture group, so Regex.Split keeps every matched separator in
        /// the array: a yyyy-MM-dd HH:mm:ss value yields 11 items, with the numbers at indices 0,
        /// 2, 4, 6, 8 and 10.
        /// </summary>
        public static Regex RegexDateSplitter = new Regex("(-)|( )|(:)");

        public const string NORVEREX_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        public const string ISO8601_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        public static DateTime MIN_SQL_DATE = DateTime.Parse("1800-01-01T00:00:00.000");

        /// <summary>
        /// Checks run from the longest shape down, because testing RegexDate first would also match
        /// date-time text and drop the time. Null, empty, unmatched or unparsable input returns
        /// DateTime.MinValue. For example, fractional seconds leave 'ss.fff' at index 10, int.Parse
        /// throws, and the catch returns MinValue; an out-of-range month ends the same way.
        /// </summary>
        public static DateTime GetDateFromString(string sDate)
        {
            string[] tabDate;

            if(string.IsNullOrEmpty(sDate)) return DateTime.MinValue;

            try
            {
                if (RegexDateTime.IsMatch(sDate))
                {
                    tabDate = RegexDateSplitter.Split(sDate);
                    return new DateTime(int.Parse(tabDate[0]), int.Parse(tabDate[2]), int.Parse(tabDate[4]), int.Parse(tabDate[6]), int.Parse(tabDate[8]), int.Parse(tabDate[10]));
                }

                if (RegexDateIso.IsMatch(sDate))
                {
                    // Turning 'T' into a space lets the same splitter produce the 11-item layout
                    // of the space form.
                    tabDate = RegexDateSplitter.Split(sDate.Replace('T', ' '));
                    return new DateTime(int.Parse(tabDate[0]), int.Parse(tabDate[2]), int.Parse(tabDate[4]), int.Parse(tabDate[6]), int.Parse(tabDate[8]), int.Parse(tabDate[10]));
                }

                if (RegexDate.IsMatch(sDate))
                {
                    tabDate = RegexDateSplitter.Split(sDate);
                    return new DateTime(int.Parse(tabDate[0]), int.Parse(tabDate[2]), int.Parse(tabDate[4]), 0, 0, 0);
                }
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
    
            return DateTime.MinValue;
        }

        /// <summary>
        /// Uses the current culture, and ':' in a custom pattern becomes that culture's time
        /// separator.
        /// </summary>
        public static string GetStringFromDate(DateTime dtDate)
        {
            return dtDate.ToString(NORVEREX_DATE_FORMAT);
        }


        /// <summary>
        /// Round-trips the text through Encoding.Default, so characters it can represent come back
        /// unchanged and others are replaced. A null item makes GetBytes throw, unlike
        /// EncodeToUTF8.
        /// </summary>
        public static string UTF8Encode(string item)
        {
            byte[] source;
            byte[] destination;

            source = Encoding.Default.GetBytes(item);
            destination = Encoding.Convert(Encoding.Default, Encoding.UTF8, source);
            return Encoding.UTF8.GetString(destination);
        }

        /// <summary>
        /// Expects two 36-character parts at offsets 0 and 37, hence the minimum length of 73 (36 +
        /// 1 + 36). The character at 36 is not checked, and text past 73 is ignored.
        /// </summary>
        public static bool ExtractKeys(string key, out string key1, out string key2)
        {
            key1 = string.Empty;
            key2 = string.Empty;

            if (string.IsNullOrEmpty(key) || key.Length < 73) return false;

            key1 = key.Substring(0, 36);
            key2 = key.Substring(37, 36);

            return true;
        }

        /// <summary>
        /// Splits on '-'. One part fills key1 and key2 with the same value, and two to four parts
        /// fill the outputs in order, with a fourth part dropped. Five or more parts leave every
        /// output empty but still return true.
        /// </summary>
        public static bool ExtractKeys3A(string key, out string key1, out string key2, out string key3)
        {
            key1 = string.Empty;
            key2 = string.Empty;
            key3 = string.Empty;
            string[] keys;

            if (string.IsNullOrEmpty(key)) return false;

            keys = key.Split('-');
            if (keys.Length > 0)
            {
                if (keys.Length == 1) { key1 = keys[0]; key2 = keys[0]; }
                if (keys.Length == 2) { key1 = keys[0]; key2 = keys[1]; }
                if (keys.Length == 3) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; }
                if (keys.Length == 4) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; }
            }

            return true;
        }

        /// <summary>
        /// Same as the three-output overload, except that a fourth part goes into key4.
        /// </summary>
        public static bool ExtractKeys3A(string key, out string key1, out string key2, out string key3, out string key4)
        {
            key1 = string.Empty;
            key2 = string.Empty;
            key3 = string.Empty;
            key4 = string.Empty;
            string[] keys;

            if (string.IsNullOrEmpty(key)) return false;

            keys = key.Split('-');
            if (keys.Length > 0)
            {
                if (keys.Length == 1) { key1 = keys[0]; key2 = keys[0]; }
                if (keys.Length == 2) { key1 = keys[0]; key2 = keys[1]; }
                if (keys.Length == 3) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; }
                if (keys.Length == 4) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; key4 = keys[3]; }
            }

            return true;
        }

        /// <summary>
        /// The outputs default to the Guid.Empty text rather than empty and keep it when false is
        /// returned. Parts start at 0, 37, 74 and 111; key3 needs length 110 and key4 needs 147, so
        /// a 120-character key fills three outputs.
        /// </summary>
        public static bool ExtractKeys(string key, out string key1, out string key2, out string key3, out string key4)
        {
            Guid vide = Guid.Empty;

            key1 = vide.ToString();
            key2 = key1;
            key3 = key1;
            key4 = key1;

            if (string.IsNullOrEmpty(key) || key.Length < 73) return false;

            key1 = key.Substring(0, 36);
            key2 = key.Substring(37, 36);
            if (key.Length >= 110) key3 = key.Substring(74, 36);
            if (key.Length >= 147) key4 = key.Substring(111, 36);

            return true;
        }

        public static bool ExtractKeys(string key, out string key1, out string key2, out string key3)
        {
            Guid vide = Guid.Empty;

            key1 = vide.ToString();
            key2 = key1;
            key3 = key1;

            if (string.IsNullOrEmpty(key) || key.Length < 73) return false;

            key1 = key.Substring(0, 36);
            key2 = key.Substring(37, 36);
            if (key.Length >= 110) key3 = key.Substring(74, 36);

            return true;
        }

         /// <summary>
         /// Same counting rules as ExtractKeys3A but splits on '_', so hyphens inside a part stay
         /// intact.
         /// </summary>
         public static bool ExtractKeysServiceAuto(string key, out string key1, out string key2, out string key3, out string key4)
        {
            key1 = string.Empty;
            key2 = string.Empty;
            key3 = string.Empty;
            key4 = string.Empty;
            string[] keys;

            if (string.IsNullOrEmpty(key)) return false;

            keys = key.Split('_');
            if (keys.Length > 0)
            {
                if (keys.Length == 1) { key1 = keys[0]; key2 = keys[0]; }
                if (keys.Length == 2) { key1 = keys[0]; key2 = keys[1]; }
                if (keys.Length == 3) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; }
                if (keys.Length == 4) { key1 = keys[0]; key2 = keys[1]; key3 = keys[2]; key4 = keys[3]; }
            }

            return true;
        }

        /// <summary>
        /// Parses with the current culture and writes the sortable 's' pattern; empty or unparsable
        /// text throws from DateTime.Parse, since nothing here catches it.
        /// </summary>
        public static string ConvertDateISO(string date)
        {
            if (date == null) return string.Empty;

            return string.Format("{0:s}", DateTime.Parse(date));
        }

        /// <summary>
        /// Same re-encoding as UTF8Encode, but null or empty input returns an empty string before
        /// GetBytes is reached.
        /// </summary>
        public static string EncodeToUTF8(string ASCIIstr)
        {
            byte[] source;
            byte[] destination;

            if (string.IsNullOrEmpty(ASCIIstr)) return string.Empty;

            source = Encoding.Default.GetBytes(ASCIIstr);
            destination = Encoding.Convert(Encoding.Default, Encoding.UTF8, source);
            return Encoding.UTF8.GetString(destination);
        }

        /// <summary>
        /// Extrait le rang et le numero depuis un texte sous la forme rang-numero
        /// </summary>
        public static bool ExtractRangEtNumero(string numeroBis, out string rang, out string numero)
        {
            rang = string.Empty;
            numero = string.Empty;
            string[] keys;

            if(string.IsNullOrEmpty(numeroBis)) return false;

            // Exactly one '-' is required: 'a-b-c' returns false with both outputs empty, while
            // '-5' returns true with an empty rang and numero '5'.
            keys = numeroBis.Split('-');
            if (keys.Length == 2)
            {
                rang = keys[0];
                numero = keys[1];

                return true;
            }

            return false;
        }


        /// <summary>
        /// Decomposes to FormD so that accents become separate NonSpacingMark characters, drops
        /// those, then recomposes, so 'é' becomes 'e'. Letters with no decomposition, such as 'ø',
        /// are kept, and a null text throws on Normalize.
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            var normVersion = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();

            foreach (char c in normVersion)
            {
                var cat = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c);
                if (cat != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Exact parse under the invariant culture that throws FormatException on any mismatch; a
        /// value outside the enum falls back to the ISO pattern.
        /// </summary>
        public static DateTime StringToDate(string date, DateFormat format)
        {
            switch (format)
            {
                case DateFormat.ISO_8601:
                    return DateTime.ParseExact(date, ToolBox.ISO8601_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                case DateFormat.MySQL:
                    return DateTime.ParseExact(date, ToolBox.NORVEREX_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            }

            return DateTime.ParseExact(date, ToolBox.ISO8601_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 's' is culture-invariant, but the MySQL branch formats with the current culture, whose
        /// time separator replaces ':'. Values outside the enum fall back to 's'.
        /// </summary>
        public static string DateToString(DateTime date, DateFormat format)
        {
            switch (format)
            {
                case DateFormat.ISO_8601:
                    return string.Format("{0:s}", date);
                case DateFormat.MySQL:
                    return string.Format("{0:yyyy-MM-dd HH:mm:ss}", date);
            }

            return string.Format("{0:s}", date);
        }

        /// <summary>
        /// ISO_8601 is 0, so a default DateFormat selects the 'T' pattern.
        /// </summary>
        public enum DateFormat
        {
            ISO_8601,
            MySQL
        }
    }
}
