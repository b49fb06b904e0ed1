/*
 * Writes timestamped messages to Common.Log unless Common.NoLog is set. The format "ddMMMyy
 * hh:mm:ss.ss" uses a 12-hour clock and repeats the seconds after the dot, so 14:05:07 is written
 * as "02:05:07.07". Only the exception overload sets Common.Error, and it does so only while
 * logging is enabled.
 */
using System;
using System.Text;

namespace Lorrivan.CalreVio
{
    public static class Logging
    {
        public static void WriteLogMessage(string p)
        {
            if (!Common.NoLog)
            {
                Common.Log.Write(DateTime.Now.ToString("ddMMMyy hh:mm:ss.ss"));
                Common.Log.Write(" --> ");
                Common.Log.WriteLine(p);
            }
        }

        /// <summary>
        /// Builds a three-line entry holding the method name, the extra information and the full
        /// exception text. It is written in one call, so its lines stay together.
        /// </summary>
        public static void WriteLogMessage(string methodName, Exception ex, string additionalInformation = "")
        {
            if (!Common.NoLog)
            {
                StringBuilder sb = new StringBuilder(DateTime.Now.ToString("ddMMMyy hh:mm:ss.ss"));
                sb.Append(" --> ").Append("ERROR in ").Append(methodName).AppendLine(" : ");
                sb.Append(" --> ").Append("Additional Information: ").AppendLine(additionalInformation);
                sb.Append(" --> ").AppendLine(ex.ToString());
                Common.Log.WriteLine(sb.ToString());

                Common.Error = true;
            }
        }

        /// <summary>
        /// The elapsed time is cast to long, which truncates it, so 1234.9 ms is logged as 1234.
        /// </summary>
        public static void WriteCompletedInfo(DateTime start, int rows)
        {
            if (!Common.NoLog)
            {
                Logging.WriteLogMessage("Excel worksheet completed...");
                DateTime end = DateTime.Now;
                TimeSpan ts = end - start;
                Logging.WriteLogMessage("Conversion completed.");
                Logging.WriteLogMessage("Duration      : " + (long)ts.TotalMilliseconds + " ms");
                Logging.WriteLogMessage("Rows Converted: " + rows);
            }
        }

        public static DateTime WriteStartInfo(string wsName, string wbLocation)
        {
            // The start time is taken before the NoLog check, so the caller can still time the run
            // when logging is off.
            DateTime start = DateTime.Now;

            if (!Common.NoLog)
            {
                Logging.WriteLogMessage("Beginning conversion of " + wsName + " to worksheet at " + wbLocation);
                Logging.WriteLogMessage("Get XML data...");
            }

            return start;
        }
    }
}
