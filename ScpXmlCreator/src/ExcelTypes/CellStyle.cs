/*
 * Records which style a single cell at a given row and column uses, and on which worksheets it
 * appears.
 */
using System.Collections.Generic;
using Lorrivan.CalreVio.ExcelTypes;

namespace ScpXmlCreator.ExcelTypes
{
    class CellStyle
    {
        public List<string> Worksheets { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public Style Style { get; set; }

        public CellStyle()
        {
            Worksheets = new List<string>();
        }
    }
}
