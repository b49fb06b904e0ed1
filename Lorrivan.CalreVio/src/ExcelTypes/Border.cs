using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Aspose.Cells;

namespace Lorrivan.CalreVio.ExcelTypes
{
    /// <summary>
    /// Side holds the BorderType entries (e.g.  BorderType.LeftBorder, BorderType.RightBorder)
    /// and the cell border type "LineStyle" (e.g. CellBorderType.Thick, CellBorderType.Hair).
    /// The OutsideLines flag is used to create outside borders only.
    /// </summary>
    public class Border
    {
        /// <summary>
        /// Gets or sets the border side that the will be applied: 
        /// left, right, top, bottom, etc. Possible values are: BottomBorder, 
        /// LeftBorder, RightBorder, and TopBorder.
        /// </summary>
        /// <value>The side (left, right, top, etc.) of the border where the border will be applied.</value>
        public BorderType Side { get; set; }

        /// <summary>
        /// Line Style of the border placed on the cell (thick, thin, etc.)
        /// </summary>
        /// <value>The type of the line style.</value>
        public CellBorderType LineStyle { get; set; }

        /// <summary>
        /// Color of the border.
        /// </summary>
        /// <value>The color of the line.</value>
        public Color LineColor { get; set; }

        /// <summary>
        /// Flag indicating if the end of all of the used cells of the worksheet will have
        /// the border applied. 
        /// </summary>
        /// <value><c>true</c> if applied to end of all cells on the worksheet; otherwise, <c>false</c>.</value>
        public bool OutsideLines { get; set; }

        /// <summary>
        /// Reads each child of the Borders element as one border side; the outside flag is read
        /// once from Borders and copied to every side.
        /// </summary>
        internal static Border[] DetermineBorders(System.Xml.Linq.XElement x)
        {
            try
            {
                // A Borders element with no children yields an empty array, which OverrideStyles
                // treats as "inherit from parent".
                var result = x.Elements("Borders").Elements().Select(o => new Border
                {
                    Side = DetermineSide(o),
                    LineColor = Lorrivan.Core.Basic.GetColorFromHtml(o.Attribute("color"), Color.Black),
                    LineStyle = DetermineStyle(o),
                    OutsideLines = Lorrivan.Core.Basic.GetBoolValue(x.Element("Borders").Attribute("outside"))
                }).ToArray();
                return result;
            }
            catch (System.Exception ex)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "");
                return new Border[0];
            }
        }

        private static CellBorderType DetermineStyle(System.Xml.Linq.XElement o)
        {
            // Medium is used when lineStyle is absent or is not a CellBorderType name; parsing is
            // case-sensitive.
            CellBorderType s = CellBorderType.Medium;
            try
            {
                if (o.Attribute("lineStyle") != null)
                {
                    var n = (CellBorderType)System.Enum.Parse(typeof(CellBorderType), o.Attribute("lineStyle").Value);
                    s = n;
                }
            }
            catch (System.Exception ex)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "");
            }
            return s;
        }

        private static BorderType DetermineSide(System.Xml.Linq.XElement o)
        {
            try
            {
                // The element name selects the side: Bottom, Left, Right or Top. Any other name
                // falls back to the bottom border.
                switch (o.Name.ToString())
                {
                    case "Bottom":
                        return BorderType.BottomBorder;
                    case "Left":
                        return BorderType.LeftBorder;
                    case "Right":
                        return BorderType.RightBorder;
                    case "Top":
                        return BorderType.TopBorder;
                    default:
                        return BorderType.BottomBorder;
                }
            }
            catch (System.Exception ex)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "");
                return BorderType.BottomBorder;
            }
        }
    }
}
