/*
 * Holds the static state shared by one export run: the Aspose workbook and worksheet being
 * written, the parsed internal workbook and stylesheet, the log writer, the error flag and the
 * output overrides. The type writers read CurrentWorksheet and CurrentInternalWorkbook directly,
 * so both must be set before any of them writes. Styles are resolved in two steps. DetermineStyle
 * reads an element's inline Style or looks up a named stylesheet style. SetStyles later fills the
 * properties still unset from the worksheet style, then from the workbook style.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Aspose.Cells;
using Lorrivan.CalreVio.ExcelTypes;
using Lorrivan.Core;
using Workbook = Lorrivan.CalreVio.ExcelTypes.Workbook;
using Worksheet = Lorrivan.CalreVio.ExcelTypes.Worksheet;
using Style = Lorrivan.CalreVio.ExcelTypes.Style;
using Border = Lorrivan.CalreVio.ExcelTypes.Border;

namespace Lorrivan.CalreVio
{
    public static class Common
    {

        public static Aspose.Cells.Workbook CurrentWorkbook { get; set; }

        public static LicenseType LicenseType { get; set; }

        internal static Workbook CurrentInternalWorkbook { get; set; }

        internal static Stylesheet CurrentStylesheet { get; set; }

        internal static Aspose.Cells.Worksheet CurrentWorksheet { get; set; }

        internal static StreamWriter Log { get; set; }

        /// <summary>
        /// Initialize clears it, and Core.Process sets it when initialization fails and a log path
        /// was found; Core raises BridevioCellError only while it is true.
        /// </summary>
        public static bool Error { get; set; }

        public static string TempDir { get; set; }

        public static bool BackgroundProcessing { get; set; }

        public static bool NoLog { get; set; }

        public static string ExcelOverride { get; set; }


        public static string PdfOverride { get; set; }


        public static string HtmlOverride { get; set; }

        /// <summary>
        /// Core.Process calls this right after loading the Aspose licence and before building the
        /// ExcelExport.
        /// </summary>
        internal static void Initialize(LicenseType license, System.Xml.Linq.XDocument parms)
        {
            try
            {
                LicenseType = license;
                Error = false;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        internal static object DetermineValue(XElement xElement)
        {
            return DetermineValue(xElement.GetStringValue());
        }

        /// <summary>
        /// Returns a double when the text parses as one, else the string itself, so Excel stores
        /// numbers as numbers: "1,234.5" gives 1234.5, "2e3" gives 2000, and "12 kg" stays text.
        /// </summary>
        internal static object DetermineValue(string value)
        {
            double num;
            // Definitions write numbers with a period, so they are parsed the same on every
            // machine whatever its culture.
            var result = Double.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out num);
            if (!result)
            {
                return value;
            }
            else
            {
                return num;
            }
        }

        /// <summary>
        /// The worksheet style is merged first and the workbook style second, so for a property the
        /// element leaves unset the worksheet's value wins. Any failure, such as a missing current
        /// workbook, is logged and the style as merged so far is returned.
        /// </summary>
        internal static Style SetStyles(Worksheet ws, IWritable o)
        {
            try
            {
                if (ws.Style != null)
                {
                    OverrideStyles(o, ws);
                }

                if (CurrentInternalWorkbook.Style != null)
                {
                    OverrideStyles(o, CurrentInternalWorkbook);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }

            return o.Style;
        }

        /// <summary>
        /// For each Style property, a value already set on the element is kept and only unset
        /// values are taken from the parent. The result is a new Style, so a stylesheet style
        /// that several elements share keeps its own values.
        /// </summary>
        private static void OverrideStyles(IWritable o, IWritable parent)
        {
            Style own = o.Style ?? new Style();
            o.Style = new Style();

            var properties = typeof(Style).GetProperties();

            foreach (PropertyInfo p in properties)
            {
                //first one takes precedence.
                var startValue = p.GetValue(own, null);
                // Only reached when parent.Style is not null, as SetStyles checks it before
                // calling.
                var endValue = p.GetValue(parent.Style, null);
                var typeName = p.GetBaseType().Name;
                var value = startValue ?? endValue;

                switch (typeName)
                {
                    case "String":
                        // Besides null, an empty string, Color.Empty or an empty Border array also
                        // counts as unset: a string property that is "" on the element and "Arial"
                        // on the worksheet ends up "Arial".
                        value = (string)value == string.Empty ? endValue : value;
                        break;
                    case "Color":
                        value = (Color)value == Color.Empty ? endValue : value;
                        break;
                    case "Border[]":
                        value = ((Border[])value).Length == 0 ? endValue : value;
                        break;
                }

                p.SetValue(o.Style, value, null);
            }
        }

        /// <summary>
        /// An inline Style child wins over a style attribute, and a named style is the first
        /// stylesheet entry with that name. Returns null when neither is given, when no entry
        /// matches, or when no stylesheet is loaded, which is also logged.
        /// </summary>
        internal static Style DetermineStyle(XElement p)
        {
            Style s = null;

            if (p.Element("Style") != null)
            {
                //inline Style
                s = Style.DetermineStyle(p.Element("Style"));
            }
            else if (p.Attribute("style") != null)
            {
                if (CurrentStylesheet != null)
                {
                    s = CurrentStylesheet.Styles
                         .Where(q => q.Name == p.Attribute("style").GetStringValue()).FirstOrDefault();
                }
                else
                {
                    Logging.WriteLogMessage("Stylesheet not found.");
                }
            }

            return s;
        }
    }
}
