/*
 * Tests the IBAN and RIB helpers and the accent remover through their interfaces. Each test builds
 * a new wrapper and compares one call with the row's expected value.
 */
using Norvatro.Tools.Sepa.Com;
using Xunit;

namespace Norvatro.Tests.Sepa
{
    public class IbanRibTests
    {
        /// <summary>
        /// A valid IBAN passes, and so does the same IBAN with spaces and lowercase letters. A
        /// one-character change, a hyphen, a digit in the country position and null all fail.
        /// </summary>
        [Theory]
        [InlineData("FR1420041010050500013M02606", true)]
        [InlineData("fr14 2004 1010 0505 0001 3m02 606", true)]
        [InlineData("FR1420041010050500013M02616", false)]
        [InlineData("FR14200410100505-0013M02606", false)]
        [InlineData("1F1420041010050500013M02606", false)]
        [InlineData(null, false)]
        public void IbanCheck(string iban, bool expected)
        {
            IIBANWrapper wrapper = new IBANWrapper();
            Assert.Equal(expected, wrapper.Check(iban));
        }

        /// <summary>
        /// A lowercase country code is accepted and upper-cased in the result. A bad country code
        /// or an underscore in the RIB gives an empty string rather than an exception.
        /// </summary>
        [Theory]
        [InlineData("20041010050500013M02606", "FR", "FR1420041010050500013M02606")]
        [InlineData("30006000011234567890189", "fr", "FR7630006000011234567890189")]
        [InlineData("20041010050500013M02606", "F1", "")]
        [InlineData("2004101005_500013M02606", "FR", "")]
        public void IbanFromRib(string rib, string country, string expected)
        {
            IIBANWrapper wrapper = new IBANWrapper();
            Assert.Equal(expected, wrapper.FromRIB(rib, country));
        }

        /// <summary>
        /// The valid RIBs are 23 characters long. A changed last digit, a 22-character string and
        /// letters in the last two positions are all refused.
        /// </summary>
        [Theory]
        [InlineData("20041010050500013M02606", true)]
        [InlineData("30006000011234567890189", true)]
        [InlineData("20041010050500013M02607", false)]
        [InlineData("20041010050500013M0260", false)]
        [InlineData("20041010050500013M026AB", false)]
        public void RibCheck(string rib, bool expected)
        {
            IRIBWrapper wrapper = new RIBWrapper();
            Assert.Equal(expected, wrapper.Check(rib));
        }

        /// <summary>
        /// The RIB is the IBAN without its country and check digits. An IBAN that fails its check
        /// gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("FR1420041010050500013M02606", "20041010050500013M02606")]
        [InlineData("FR1420041010050500013M02616", "")]
        public void RibFromIban(string iban, string expected)
        {
            IRIBWrapper wrapper = new RIBWrapper();
            Assert.Equal(expected, wrapper.FromIBAN(iban));
        }

        [Fact]
        public void RemoveDiacritics()
        {
            ISepaToolBoxWrapper wrapper = new SepaToolBoxWrapper();
            // Accented letters, ç included, lose their marks, while punctuation, digits and spaces
            // are kept.
            Assert.Equal("Eleve Noel a l'hotel, ca coute 5 EUR", wrapper.RemoveDiacritics("Élève Noël à l'hôtel, ça coûte 5 EUR"));
        }
    }
}
