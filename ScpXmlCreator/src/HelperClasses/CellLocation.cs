/*
 * A plain zero-based row and column pair, as NamedRange fills it.
 */
namespace ScpXmlCreator.HelperClasses
{
    class CellLocation
    {
        public int Row { get; set; }
        public int Column { get; set; }
    }
}
