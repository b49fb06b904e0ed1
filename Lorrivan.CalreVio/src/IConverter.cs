namespace Lorrivan.CalreVio
{
    /// <summary>
    /// A converter that turns a definition into output files, such as ExcelExport.
    /// </summary>
    public interface IConverter
    {
    }
}
