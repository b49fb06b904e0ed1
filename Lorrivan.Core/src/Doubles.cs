namespace Lorrivan.Core
{
    using System;

    /// <summary>
    /// Provides extension methods to double primative and Byte[] arrays.
    /// </summary>
    public static class Doubles
    {
        /// <summary>
        /// Converts a double to a string and returns the string result.
        /// </summary>
        /// <param name="d">The double to use to convert to a string.</param>
        /// <returns></returns>
        public static string GetStringValue(this double d)
        {
            return d.ToString();
        }

        /// <summary>
        /// Converts an object to it's double representation or a default value if a valid casting does not exist.
        /// </summary>
        /// <param name="p">The object to cast as a double value.</param>
        /// <returns>Double representation of the object.</returns>
        public static double GetDoubleValue(this object p)
        {
            return p.GetDoubleValue(Double.NaN);
        }

        /// <summary>
        /// Converts an object to it's double representation or a default value if a valid casting does not exist.
        /// </summary>
        /// <param name="p">The object to cast as a double value.</param>
        /// <param name="defaultValue">The default value to overload.</param>
        /// <returns>Double representation of the object.</returns>
        public static double GetDoubleValue(this object p, double defaultValue)
        {
            double result = defaultValue;

            if (p != null)
            {
                Type t = p.GetType();
                if (t == typeof(byte[]))
                {
                    // Reads the first eight bytes; shorter arrays throw instead of returning the
                    // default.
                    result = BitConverter.ToDouble((byte[])p, 0);
                }
                else
                {
                    string s = Basic.DetermineValue(p);
                    // Text is read with a period for decimals whatever the machine's culture, as the
                    // definitions write it; a failed parse keeps the default.
                    if (!double.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result))
                    {
                        result = defaultValue;
                    }
                }
            }

            return result;
        }
    }
}
