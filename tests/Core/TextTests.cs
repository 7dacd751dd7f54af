/*
 * Unit tests for the text helpers: the placeholder formatter, the CasterBasic conversions, week
 * arithmetic in SToolDate and the RtfDocument builder. Expected strings that depend on culture are
 * built from the current culture's day name, short date and decimal separator.
 */
using System;
using System.Drawing;
using Norvatro.Common;
using Norvatro.Common.Text.Xhtml;
using Xunit;

namespace Norvatro.Tests.Core
{
    // ToolTexteFormater.Format, CasterBasic.GetX, SToolDate, RtfDocument.
    public class TextTests
    {
        [Fact]
        public void Format_FillsThePlaceholdersByTypeAndFormatCode()
        {
            var date = new DateTime(2026, 12, 7);
            // Format codes are numbers, and GetCodeFormat gives the percent one. By the expected
            // text, {2:5} gives the day of the month and {2:6} the weekday name. A date with no
            // code gives its short date, true gives Oui, and an int is written as it is.
            string text = ToolTexteFormater.GetFormatter().Format(
                "{0} a {1:" + ToolTexteFormater.GetCodeFormat(ToolTexteFormaterFormats.DoubleVersPourCent) + "} de remise le {2:5} ({2:6}, {2}), payé: {3}, {4}",
                "Paul", 0.25, date, true, 12);
            Assert.Equal("Paul a 25% de remise le 7 (" + date.ToString("dddd") + ", " + date.ToShortDateString() + "), payé: Oui, 12", text);
        }

        [Fact]
        public void Format_RoundsThePercentAndGivesNothingForANullValue()
        {
            string pourCent = "{0:" + ToolTexteFormater.GetCodeFormat(ToolTexteFormaterFormats.DoubleVersPourCent) + "}";
            // Percent is rounded to two decimals without trailing zeros: 0.123456 becomes 12.35%
            // and 0.07 becomes 7%.
            Assert.Equal("7% 12.35%".Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator),
                ToolTexteFormater.GetFormatter().Format(pourCent + " {1:" + ToolTexteFormater.GetCodeFormat(ToolTexteFormaterFormats.DoubleVersPourCent) + "}", 0.07, 0.123456));
            // A null with no code gives empty text, but a null with the percent code gives the
            // format error marker.
            Assert.Equal("<> <[FORMAT 'DoubleVersPourCent'>", ToolTexteFormater.GetFormatter().Format("<{0}> <" + pourCent + ">", null, null));
        }

        [Fact]
        public void Format_EscapedTextComesBackUnchanged()
        {
            var formatter = ToolTexteFormater.GetFormatter();
            // ValeurFaux sets the text written for false.
            formatter.ValeurFaux = "Non";
            string original = "a{b}/c:d";
            // GetChaineAvecEspacement escapes the braces, slash and colon, so Format passes them
            // through as literal text.
            Assert.Equal("a{b}/c:d Non", formatter.Format(formatter.GetChaineAvecEspacement(original) + " {0}", false));
            // A lone closing brace is kept, and an unclosed {0 at the end is dropped.
            Assert.Equal("x } y", formatter.Format("x } y{0", 1));
        }

        [Theory]
        [InlineData("{3}", "[ELEMENT 3 HORS LIMITE]")]
        [InlineData("{3:1}", "[ELEMENT 3 HORS LIMITE]")]
        [InlineData("{0:99}", "[FORMAT '99' INVALIDE]")]
        [InlineData("{0:2}", "[FORMAT 'ChiffreSepareParTrois'")]
        [InlineData("{0:1}", "[FORMAT 'DoubleVersPourCent'")]
        [InlineData("{x}", "[x N'EST PAS UN NUMERO D'ELEMENT]")]
        [InlineData("{x:1}", "[x N'EST PAS UN NUMERO D'ELEMENT]")]
        public void Format_WritesTheErrorInPlaceOfTheBlock(string text, string expected)
        {
            // Each error replaces only its own block. The cases are an index past the arguments,
            // an unknown code, a code that does not apply to the string argument, and a
            // non-numeric index.
            Assert.Equal("<" + expected + ">", ToolTexteFormater.GetFormatter().Format("<" + text + ">", "abc"));
        }

        [Fact]
        public void CasterBasic_ConvertsOrGivesNull()
        {
            // Conversions give null instead of throwing when a value does not fit or parse.
            // 3000000000 exceeds int but fits long, 'Oui' is not a bool, and ' true ' is accepted
            // after trimming.
            Assert.Equal(42, CasterBasic.GetInt("42"));
            Assert.Null(CasterBasic.GetInt("3000000000"));
            Assert.Null(CasterBasic.GetInt(null));
            Assert.Equal(5L, CasterBasic.GetLong(5));
            Assert.Equal(3000000000L, CasterBasic.GetLong("3000000000"));
            Assert.Equal(2.5, CasterBasic.GetDouble(2.5f));
            Assert.Null(CasterBasic.GetDouble("abc"));
            Assert.Equal(1.5f, CasterBasic.GetFloat(1.5m));
            Assert.True(CasterBasic.GetBool(" true "));
            Assert.Null(CasterBasic.GetBool("Oui"));
            Assert.Equal("12", CasterBasic.GetString(12));
            Assert.Equal(new DateTime(2026, 12, 18), CasterBasic.GetDate("2026-12-18"));
            Assert.Null(CasterBasic.GetDate("pas une date"));
        }

        [Theory]
        [InlineData("2026-12-20", "2026-12-14", 6, 0, 51)]
        [InlineData("2026-12-14", "2026-12-14", 0, 1, 51)]
        [InlineData("2026-01-01", "2025-12-29", 3, 4, 1)]
        [InlineData("2026-01-05", "2026-01-05", 0, 1, 2)]
        public void SToolDate_WeekArithmetic(string day, string monday, int fromMonday, int fromSunday, int week)
        {
            // Each case gives the day's Monday, its 0-based index counting from Monday, its index
            // counting from Sunday, and its week number. The first case is a Sunday: 6 from
            // Monday, 0 from Sunday. A day whose Monday falls in the previous year still gets week
            // 1.
            DateTime date = DateTime.Parse(day);
            Assert.Equal(DateTime.Parse(monday), SToolDate.GetLundi(date));
            Assert.Equal(fromMonday, SToolDate.GetNumeroJourDansSemaine(DayOfWeek.Monday, date));
            Assert.Equal(fromSunday, SToolDate.GetNumeroJourDansSemaine(DayOfWeek.Sunday, date));
            Assert.Equal(week, SToolDate.GetNumeroSemaine(date));
        }

        [Fact]
        public void RtfDocument_BuildsHeaderTablesAndBody()
        {
            var rtf = new RtfDocument();
            // Fonts are numbered from 0 and reused by name. Colors are numbered from 1, because
            // index 0 is the color table's empty default entry. A color with the same RGB as one
            // already in the table reuses its index, so FromArgb(255, 0, 0) gives Red's 1.
            Assert.Equal(0, rtf.UseFont("Arial"));
            Assert.Equal(1, rtf.UseFont("Times New Roman"));
            Assert.Equal(0, rtf.UseFont("Arial"));
            Assert.Equal(1, rtf.UseColor(Color.Red));
            Assert.Equal(2, rtf.UseColor(Color.Blue));
            Assert.Equal(1, rtf.UseColor(Color.FromArgb(255, 0, 0)));
            rtf.AppendText(@"\f1\cf2 Bonjour");
            rtf.AppendText(@"\par");

            string expected = @"{\rtf1{\fonttbl{\f0 Arial;}{\f1 Times New Roman;}}{\colortbl;\red255\green0\blue0;\red0\green0\blue255;}{\f1\cf2 Bonjour\par}}";
            // ToString is called twice to show that it does not change the document. The appended
            // text goes into one group after the tables.
            Assert.Equal(expected, rtf.ToString());
            Assert.Equal(expected, rtf.ToString());
        }
    }
}
