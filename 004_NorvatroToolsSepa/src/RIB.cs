using System.Globalization;

namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// French RIB: bank code (5), branch code (5), account number (11, letters allowed) and key (2).
    /// The key is 97 - (89 x bank + 15 x branch + 3 x account) modulo 97, letters read as digits
    /// (A, J = 1; B, K, S = 2; ... I, R, Z = 9).
    /// </summary>
    public static class RIB
    {
        private const string LetterDigits = "12345678912345678923456789";

        public static bool Check(string number)
        {
            string rib = IBAN.Normalize(number);
            int key;
            if (rib.Length != 23
                || !int.TryParse(rib.Substring(21), NumberStyles.None, CultureInfo.InvariantCulture, out key))
                return false;
            long? bank = ToNumber(rib.Substring(0, 5));
            long? branch = ToNumber(rib.Substring(5, 5));
            long? account = ToNumber(rib.Substring(10, 11));
            if (bank == null || branch == null || account == null)
                return false;
            return 97 - (89 * bank.Value + 15 * branch.Value + 3 * account.Value) % 97 == key;
        }

        /// <summary>The domestic part of a valid IBAN (the RIB for a French one); empty otherwise.</summary>
        public static string FromIBAN(string iban)
        {
            string number = IBAN.Normalize(iban);
            return IBAN.Check(number) ? number.Substring(4) : string.Empty;
        }

        private static long? ToNumber(string text)
        {
            long value = 0;
            foreach (char c in text)
            {
                if (c >= '0' && c <= '9')
                    value = value * 10 + (c - '0');
                else if (c >= 'A' && c <= 'Z')
                    value = value * 10 + (LetterDigits[c - 'A'] - '0');
                else
                    return null;
            }
            return value;
        }
    }
}
