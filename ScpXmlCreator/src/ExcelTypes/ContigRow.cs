/*
 * Holds an R1C1 location text and a values string.
 */
using Aspose.Cells;

namespace ScpXmlCreator.ExcelTypes
{
    class ContigRow
    {
            internal string RC { get; set; }
            internal string Values { get; set; }
    }
}
