/*
 * Reads a chart title's text and font settings from an XML element. The text is the element's full
 * text content, and the font name, colour, size, bold and italic come from its attributes.
 */
using System;
using System.Reflection;
using System.Drawing;

using System.Xml.Linq;

namespace Lorrivan.CalreVio.ExcelTypes.Charts
{
    #region [====================== Chart Properties ======================]
    /// <summary>
    /// Encapsulates the properties of a chart's title.
    /// </summary>
    internal class Title
    {
        /// <summary>
        /// A null element gives an empty Title, but a failure gives null, so callers must handle
        /// both.
        /// </summary>
        internal static Title DetermineValues(XElement p)
        {
            try
            {
                if (p == null)
                    return new Title();

                Title t = new Title()
                {
                    Text = p.Value,
                    Font = Lorrivan.Core.Basic.GetStringValue(p.Attribute("font")),
                    FontColor = Lorrivan.Core.Basic.GetColorFromHtml(p.Attribute("fontColor")),
                    FontSize = Lorrivan.Core.Integers.GetIntValue(p.Attribute("fontSize")),
                    Bold = Lorrivan.Core.Basic.GetBoolValue(p.Attribute("bold")),
                    Italic = Lorrivan.Core.Basic.GetBoolValue(p.Attribute("italic"))
                };

                return t;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return null;
            }
        }

        public string Text { get; set; }

        public bool? Bold { get; set; }
        public bool? Italic { get; set; }

        public string Font { get; set; }
        public Color FontColor { get; set; }
        public int? FontSize { get; set; }
    }
}
#endregion
