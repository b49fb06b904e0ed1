/*
 * Reads integer values from byte arrays and from arbitrary objects, and rounds integers up to a
 * multiple of a factor.
 */
namespace Lorrivan.Core
{
    using System;

    /// <summary>
    /// Provides extension methods for int, short and byte[] objects.
    /// </summary>
    public static class Integers
    {
        /// Returns the value as a short.
        public static short GetShortValue(this byte[] p)
        {
            // Reads the first two bytes in the machine's byte order.
            short result = BitConverter.ToInt16(p, 0);

            return result;
        }

        public static int GetIntValue(this object p)
        {
            // int.MinValue is the default, so callers can tell a failed conversion apart from a
            // real zero.
            return p.GetIntValue(int.MinValue);
        }

        public static int RoundToNearestFactor(this int p, int factor)
        {
            // Rounds up to a multiple of factor. For example, 7 with factor 5 gives ceil(1.4) = 2,
            // so 10, and -7 gives ceil(-1.4) = -1, so -5. A factor of 0 throws on the decimal
            // division.
            int result = (int)(Math.Ceiling((decimal)p / factor)) * factor;
            return result;
        }

        public static int GetIntValue(this object p, int defaultValue)
        {
            int result = defaultValue;

            if (p != null)
            {
                Type t = p.GetType();

                if (t == typeof(byte[]))
                {
                    byte[] v = (byte[])p;
                    // Only arrays of 1, 2 or 4 bytes are decoded; any other length keeps the
                    // default. The 2-byte case is sign-extended, so {0xFF, 0xFF} gives -1.
                    if (v.Length == 1)
                    {
                        result = v[0];
                    }
                    else if (v.Length == 2)
                    {
                        result = BitConverter.ToInt16(v, 0);
                    }
                    else if (v.Length == 4)
                    {
                        result = BitConverter.ToInt32(v, 0);
                    }
                }
                else
                {
                    string s = Basic.DetermineValue(p);
                    // An empty string keeps the default without attempting a parse. Other text is
                    // parsed with the current culture.
                    if (s != "")
                    {
                        // A failed parse keeps the default.
                        if (!int.TryParse(s, out result))
                        {
                            result = defaultValue;
                        }
                    }
                }
            }

            return result;
        }
    }
}
