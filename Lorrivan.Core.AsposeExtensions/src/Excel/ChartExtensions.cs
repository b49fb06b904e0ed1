/*
 * Sets a chart title's text and font in one call, filling in defaults and rewrapping any failure
 * with the arguments in the message.
 */
using System;
using System.Drawing;
using Aspose.Cells.Charts;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class ChartExtensions
    {

        public static Chart AddTitle(this Chart c, string text, string font, int fontSize, Color color, bool bold, bool italic)
        {
            try
            {
                // A null text becomes empty, a null font becomes Arial, and int.MinValue as
                // fontSize means size 9.
                c.Title.Text = text ?? "";
                c.Title.TextFont.Name = font ?? "Arial";
                c.Title.TextFont.Color = color;
                c.Title.TextFont.Size = fontSize == int.MinValue? 9 : fontSize;
                c.Title.TextFont.IsBold = bold;
                c.Title.TextFont.IsItalic = italic;

                return c;

            }
            catch (Exception)
            {

                // The new exception lists the arguments in its message; the caught exception is
                // not attached to it.
                throw new Exception("Invalid parameters were passed to the Chart title object. Values were:" + Environment.NewLine +
                    "Text:" + text + Environment.NewLine +
                    "Font:" + font + Environment.NewLine +
                    "FontSize:" + fontSize + Environment.NewLine +
                    "Color:" + color + Environment.NewLine +
                    "Bold:" + bold + Environment.NewLine +
                    "Italic:" + italic + Environment.NewLine);
            }
        }
    }
}
