using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;

namespace Lorrivan.Core
{
    /// <summary>
    /// Provides basic extension methods for all objects.
    /// </summary>
    public static class Basic
    {
        internal static string DetermineValue(object p)
        {
            Type cls = p.GetType();
            String output = String.Empty;
            if (cls == typeof(byte[]))
            {
                // Byte arrays decode as UTF-8 with NUL padding removed, so fixed-width text fields
                // read cleanly.
                output = System.Text.Encoding.UTF8.GetString((byte[])p).Replace("\0", "").Trim();
            }
            else
            {
                // Objects with a Value property, such as field wrappers, report that value instead
                // of their type name.
                PropertyInfo piValue = cls.GetProperty("Value");
                if (piValue != null)
                {
                    // A property named Value with index parameters throws here.
                    object value = piValue.GetValue(p, null);
                    if (value != null)
                    {
                        output = value.ToString();
                    }
                }
                else
                {
                    output = p.ToString();
                }
            }
            return output;
        }

        /// <summary>
        /// Converts an object to it's DateTime representation or a Nullable DateTime if a valid casting does not exist.
        /// </summary>
        /// <param name="p">The object to cast as a DateTime value.</param>
        /// <returns>DateTime representation of the object, or a Nullable DateTime if an invalid casting occurs.</returns>
        public static DateTime? GetDateTimeValueNullable(this object p)
        {
            DateTime result = DateTime.MinValue;
            if (p != null)
            {
                string value = DetermineValue(p);

                if (value != "")
                {
                    DateTime.TryParse(value, out result);
                }
            }

            // A parsed DateTime.MinValue is indistinguishable from failure and also returns null.
            if (result == DateTime.MinValue)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Converts an object to it's DateTime representation or a default value of DateTime.MinValue if a valid casting does not exist.
        /// </summary>
        /// <param name="p">The object to cast as a DateTime value.</param>
        /// <returns>DateTime representation of the object.</returns>
        public static DateTime GetDateTimeValue(this object p)
        {
            return p.GetDateTimeValue(DateTime.MinValue);
        }

        /// <summary>
        /// Converts an object to it's DateTime representation.
        /// </summary>
        /// <param name="p">The object to convert as a DateTime value.</param>
        /// <param name="defaultValue">The DateTime value to overload the default representation of the object.</param>
        /// <returns>DateTime representation of the object.</returns>
        public static DateTime GetDateTimeValue(this object p, DateTime defaultValue)
        {
            DateTime result = defaultValue;

            if (p != null)
            {
                string value = DetermineValue(p);

                // A failed parse keeps the default.
                if (!DateTime.TryParse(value, out result))
                {
                    result = defaultValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts an object to it's boolean representation or a default value of false if a valid casting does not exist.
        /// </summary>
        /// <param name="p">The object to convert to a boolean value.</param>
        /// <returns>Boolean representation of the object.</returns>
        public static bool GetBoolValue(this object p)
        {
            return p.GetBoolValue(false);
        }

        /// <summary>
        /// Converts an object to it's boolean representation.
        /// </summary>
        /// <param name="p">p The object to convert to a boolean value.</param>
        /// <param name="defaultValue">The boolean value to overload the default representation of the object.</param>
        /// <returns>Boolean representation of the object.</returns>
        public static bool GetBoolValue(this object p, bool defaultValue)
        {
            bool result = defaultValue;

            if (p != null)
            {
                // Only the listed words change the result; any other text keeps the default.
                string value = (Strings.Compress(DetermineValue(p).Trim())).ToLower();

                if (value == "true" || value == "yes" || value == "1")
                {
                    result = true;
                }
                else if (value == "false" || value == "no" || value == "0")
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts an object to it's string representation or a default value of NULL if the value is an empty string.
        /// </summary>
        /// <param name="p">The object to convert to a string value.</param>
        /// <returns>String representation of the object.</returns>
        public static string GetStringValue(this object p)
        {
            // Null is returned only for a null object; an empty value still returns "".
            return p.GetStringValue(null);
        }

        /// <summary>
        /// Converts an object to it's string representation.
        /// </summary>
        /// <param name="p">p The object to convert to a string value.</param>
        /// <param name="defaultValue">The string value to overload the default representation of the object.</param>
        /// <returns>String representation of the object.</returns>
        public static string GetStringValue(this object p, string defaultValue)
        {
            string result = defaultValue;

            if (p != null)
            {
                result = DetermineValue(p);
            }

            return result;
        }

        /// <summary>
        /// Constructs a DataTable from a generic IEnumerable.
        /// </summary>
        /// <typeparam name="T">Type to use to structure columns within the DataTable.</typeparam>
        /// <param name="collection">The IEnumerable to use to construct the DataTable.</param>
        /// <param name="tableName">The name of the table to create.</param>
        /// <returns>A DataTable constructed from an IEnumerable.</returns>
        public static DataTable ToDataTable<T>(this IEnumerable<T> collection, string tableName)
        {
            DataTable tbl = new DataTable(tableName);

            Type type = typeof(T);

            PropertyInfo[] pia = type.GetProperties();

            System.Type columnType;
            foreach (PropertyInfo pi in pia)
            {
                columnType = pi.PropertyType;
                // Nullable properties use their underlying type, since DataTable columns cannot be
                // Nullable.
                if ((columnType.IsGenericType) && (columnType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    columnType = columnType.GetGenericArguments()[0];
                }

                tbl.Columns.Add(pi.Name, columnType);
            }

            foreach (T item in collection)
            {
                DataRow dr = tbl.NewRow();
                dr.BeginEdit();

                foreach (PropertyInfo pi in pia)
                {
                    // A null property value is converted to DBNull, because DataRow does not
                    // accept null.
                    dr[pi.Name] = pi.GetValue(item, null) ?? DBNull.Value;
                }

                dr.EndEdit();
                tbl.Rows.Add(dr);
            }

            return tbl;
        }

        /// <summary>
        /// Converts an object's string representation to a System.Drawing.Color value.
        /// </summary>
        /// <param name="p">Object hosting a color hex value.</param>
        /// <returns>System.Drawing.Color value.</returns>
        public static Color GetColorFromHtml(this object p)
        {
            if (p != null)
            {
                string value = DetermineValue(p);
                // Unrecognised text throws here; the overload with a default catches it instead.
                Color colorValue = System.Drawing.ColorTranslator.FromHtml(value);

                return colorValue;
            }

            return Color.Empty;
        }

        /// <summary>
        /// Converts an object's string representation to a System.Drawing.Color value.
        /// </summary>
        /// <param name="p">Object hosting a color hex value.</param>
        /// <param name="defaultColor">System.Drawing.Color to overload default value.</param>
        /// <returns>System.Drawing.Color value.</returns>
        public static Color GetColorFromHtml(this object p, Color defaultColor)
        {
            Color colorValue = defaultColor;

            try
            {
                if (p != null)
                {
                    string value = DetermineValue(p);
                    colorValue = System.Drawing.ColorTranslator.FromHtml(value);
                }
            }
            catch
            {
            }

            return colorValue;
        }

        public static Color GetColor(this System.Windows.Media.Color c)
        {
            Color d = Color.Empty;

            try
            {
                // FromArgb always succeeds for bytes, so Color.Empty is not returned in practice.
                d = Color.FromArgb(c.A, c.R, c.G, c.B);
                
            }
            catch
            {
            }

            return d;
        }

        public static T? As<T>(this string s) where T : struct, IConvertible
        {
            try
            {
                Type t = typeof(T);
                bool hasFlags = typeof(Enum).IsAssignableFrom(t);
                // Enum names parse case-insensitively; other types convert with the current
                // culture.
                return hasFlags ? (T)Enum.Parse(t, s, true) : (T)Convert.ChangeType(s, t);
            }
            catch
            {
                // Any parse or conversion failure, including null input, returns null.
                return null;
            }
        }
    }
}
