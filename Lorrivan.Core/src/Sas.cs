using System;

namespace Lorrivan.Core
{
    public static class Sas
    {
        /// <summary>
        /// Converts the double[64] to a readable datetime.
        /// </summary>
        /// <param name="b">Holds the double[64] of the datetime object.</param>
        /// <returns>Returns the formatted SAS datetime.</returns>
        public static DateTime GetSasDateTimeValue(this byte[] b)
        {
            // Reads the first eight bytes as a double in the machine's byte order and throws if
            // fewer than eight bytes are present.
            double output = BitConverter.ToDouble(b, 0);
            // The value is always treated as seconds, never as days, so a date-only value would
            // come out wrong.
            DateTime dt = ConvertSasToNetDateTime(output, false);

            return dt;
        }

        /// <summary>
        /// Converts a SAS datetime to a readable .NET datetime.
        /// </summary>
        /// <param name="dateTime">the SAS double value that contains the date.</param>
        /// <param name="date">Specifies if the conversion is a dated value only.</param>
        /// <returns>Returns the converted SAS datetime.</returns>
        private static DateTime ConvertSasToNetDateTime(double dateTime, bool date)
        {
            // NOTE:
            // SAS bases its number counting system from January 1, 1960,
            // whereas .NET bases its number counting system from January 1, 0001 (ish).
            //
            // So, if we just convert straight to .NET datetime, it will be wrong.
            // We therefore need to do a transform of the # of days/seconds
            // against SAS's January 1, 1960 base of days/seconds.
            // A way to do this is convert SAS to a .NET Datetime already set to January 1, 1960,
            // and simply add the number of days/seconds needed. Which is what we do below:

            // this is the base date that SAS bases its time counting system from.
            DateTime ret = new DateTime(1960, 1, 1);
            
            // Like a .NET DateTime, adding a double to it will calculate the proper date/time.
            if (date)
            {
                // A date-only value counts days, so 1.5 gives January 2, 1960 at noon.
                ret = ret.AddDays(dateTime);
            }
            else
            {
                // A datetime value counts seconds, so 86400 gives January 2, 1960 at midnight, and
                // negative values give dates before 1960.
                ret = ret.AddSeconds(dateTime);
            }

            return ret;
        }
    }
}
