/*
 * Derives week facts from dates through three independent static helpers: a week number from the
 * current culture's calendar, the Monday of a date's week, and a date's zero-based position in a
 * week that starts on a chosen day.
 */
namespace Norvatro.Common
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;

    public static class SToolDate
    {
        /// <summary>
        /// Retourne le numero de la semaine de tel date
        /// </summary>
        public static int GetNumeroSemaine(DateTime dt)
        {
            Calendar cal = CultureInfo.CurrentCulture.Calendar;

            // Week 1 is the week holding January 1, even when it is partial, and each later week
            // begins on a Monday.
            return cal.GetWeekOfYear(dt, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        /// <summary>
        /// Retourne le lundi de cette semaine
        /// </summary>
        public static DateTime GetLundi(DateTime dt)
        {
            // Sunday counts as the last day of the week and goes back six days; Monday falls to
            // default, and the time of day is kept.
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Tuesday:
                    return dt.AddDays(-1d);

                case DayOfWeek.Wednesday:
                    return dt.AddDays(-2d);

                case DayOfWeek.Thursday:
                    return dt.AddDays(-3d);

                case DayOfWeek.Friday:
                    return dt.AddDays(-4d);

                case DayOfWeek.Saturday:
                    return dt.AddDays(-5d);

                case DayOfWeek.Sunday:
                    return dt.AddDays(-6d);

                default:
                    return dt;
            }

        }

        public static int GetNumeroJourDansSemaine(DayOfWeek eJourDepartSemaine, DateTime dt)
        {
            int nJourExploration = (int)eJourDepartSemaine;

            List<int> lstOrdre = new List<int>();

            // Lists the day numbers in week order, starting at the chosen day and wrapping from 6
            // back to 0.
            for (int nIndice = 0; nIndice < 7; nIndice++)
            {
                lstOrdre.Add(nJourExploration);
                nJourExploration++;

                if (nJourExploration > 6)
                {
                    nJourExploration = 0;
                }
            }

            // When the week starts on Wednesday (3), the list is 3,4,5,6,0,1,2, so a Monday (1)
            // yields 5.
            return lstOrdre.IndexOf((int)dt.DayOfWeek);
        }


    }

}
