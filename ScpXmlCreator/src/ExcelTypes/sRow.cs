/*
 * An empty class with no members or behavior of its own.
 */
using Aspose.Cells;
namespace ScpXmlCreator.ExcelTypes
{
    class sRow
    {
    }
}
