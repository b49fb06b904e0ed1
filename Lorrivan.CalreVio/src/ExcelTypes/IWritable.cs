/*
 * Shared by Cell and RowFill, which both carry a Style property.
 */
namespace Lorrivan.CalreVio.ExcelTypes
{
    public interface IWritable
    {
        Style Style { get; set; }
    }
}
