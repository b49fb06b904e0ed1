/*
 * Keeps a named range's sheet, its name and every cell it covers as zero-based locations in
 * row-major order.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;

namespace ScpXmlCreator.HelperClasses
{
    class NamedRange
    {
        public string WorksheetName { get; set; }
        public string Name { get; set; }
        public List<CellLocation> Cells { get; set; }

        public NamedRange(Range r)
        {
            this.WorksheetName = r.Worksheet.Name;
            this.Name = r.Name;
            this.Cells = new List<CellLocation>();

            // The bounds are exclusive: first row 2 with 2 rows gives rows 2 and 3, and with 3
            // columns from column 1 that makes 6 cells.
            int lastRow = r.FirstRow + r.RowCount;
            int lastCol = r.FirstColumn + r.ColumnCount;

            for (int i = r.FirstRow; i < lastRow; i++)
            {
                for (int j = r.FirstColumn; j < lastCol; j++)
                {
                    this.Cells.Add(new CellLocation() { Row = i, Column = j });
                }
            }
        }
    }
}
