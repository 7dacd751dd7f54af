using System.Globalization;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// IBAN (ISO 13616): country code, two check digits, then the domestic number (BBAN). The number is
    /// valid when, its first four characters moved to the end and its letters read as 10..35, it is 1
    /// modulo 97.
    /// </summary>
    public static class IBAN
    {
        public static bool Check(string number)
        {
            string iban = Normalize(number);
            if (iban.Length < 5 || iban.Length > 34 || !IsLetters(iban.Substring(0, 2))
                || !char.IsDigit(iban[2]) || !char.IsDigit(iban[3]))
                return false;
            return Mod97(iban.Substring(4) + iban.Substring(0, 4)) == 1;
        }

        /// <summary>
        /// IBAN of a domestic number (for France the 23 characters of the RIB); empty when the country
        /// code is not two letters or the number holds other characters than letters and digits.
        /// </summary>
        public static string FromRIB(string rib, string countryCode)
        {
            string bban = Normalize(rib);
            string country = Normalize(countryCode);
            if (bban.Length == 0 || country.Length != 2 || !IsLetters(country))
                return string.Empty;
            int? rest = Mod97(bban + country + "00");
            if (rest == null)
                return string.Empty;
            return country + (98 - rest.Value).ToString("00", CultureInfo.InvariantCulture) + bban;
        }

        internal static string Normalize(string number)
        {
            return number == null ? string.Empty : number.Replace(" ", string.Empty).ToUpperInvariant();
        }

        private static bool IsLetters(string text)
        {
            foreach (char c in text)
                if (c < 'A' || c > 'Z') return false;
            return true;
        }

        /// <summary>The number modulo 97, letters read as 10..35; null for any other character.</summary>
        private static int? Mod97(string text)
        {
            int rest = 0;
            foreach (char c in text)
            {
                if (c >= '0' && c <= '9')
                    rest = (rest * 10 + (c - '0')) % 97;
                else if (c >= 'A' && c <= 'Z')
                    rest = (rest * 100 + (c - 'A' + 10)) % 97;
                else
                    return null;
            }
            return rest;
        }
    }
}
