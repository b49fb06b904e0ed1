namespace Lorrivan.Core
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Provides extension methods for DateTime objects.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Determines whether the specified System.String is a DateTime.
        /// </summary>
        /// <param name="s">System.String to check.</param>
        /// <returns></returns>
        public static bool IsDateTime(this string s)
        {
            bool retVal = false;

            DateTime x;
            // TryParse uses the current thread culture, so the same string can pass on one machine
            // and fail on another.
            if (DateTime.TryParse(s, out x))
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether the specified System.Object is a DateTime or is a System.String convertable to DateTime.
        /// </summary>
        /// <param name="s">System.String to check.</param>
        /// <returns></returns>
        public static bool IsDateTime(this object s)
        {
            bool retVal = false;

                    DateTime x;
                    // A null object throws here on ToString rather than returning false.
                    if (DateTime.TryParse(s.ToString(), out x))
                    {
                        retVal = true;
                    }
                
            return retVal;
        }

        /// <summary>
        /// Determines whether the specified System.Object is Epochal DateTime or is a System.String convertable to Epochal DateTime.
        /// </summary>
        /// <param name="s">System.String to check.</param>
        /// <returns></returns>
        public static bool IsEpochalDateTime(this object s)
        {
            bool retVal = false;

            DateTime dateParsed;
            // Only a value that parses to 0001-01-01 00:00 counts as epochal.
            if (DateTime.TryParse(s.ToString(), out dateParsed) && dateParsed.Ticks == 0)
            {
                retVal = true;
            }

            return retVal;
        }

        public static int GetWeekNumber(this DateTime dt)
        {
            // The week rule and first day come from this culture, not the current thread, so
            // results match across machines.
            CultureInfo ciCurr = CultureInfo.CreateSpecificCulture("no"); //Norway culture uses standard ISO 8601 week numbering
            Calendar cal = ciCurr.Calendar;
            // The calendar's rule alone gives week 53 for late December days of ISO week 1: Monday
            // to Wednesday take the week number of their Thursday.
            DayOfWeek day = cal.GetDayOfWeek(dt);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                dt = dt.AddDays(3);
            }

            int weekNum = cal.GetWeekOfYear(dt, ciCurr.DateTimeFormat.CalendarWeekRule, ciCurr.DateTimeFormat.FirstDayOfWeek);
            return weekNum;
        }

        public static DateTime GetWeekStart(this DateTime dt)
        {
            CultureInfo CurrentCulture = Thread.CurrentThread.CurrentCulture;
            DayOfWeek  firstDay = CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            DayOfWeek today = CurrentCulture.Calendar.GetDayOfWeek(dt);
            // Subtracting enum values gives a day offset; for Monday-first weeks a Sunday gives 0
            // - 1 = -1, wrapped to 6, so the start is six days back.
            int sub = today - firstDay;
            if (sub < 0)
            {
                sub += 7;
            }

            // Only the date moves back; the time of day on dt is kept in the result.
            DateTime weekStart = dt.AddDays(sub * -1);
            return weekStart;
        }
    }
}
