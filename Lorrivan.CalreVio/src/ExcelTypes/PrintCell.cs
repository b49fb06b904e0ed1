namespace Lorrivan.CalreVio.ExcelTypes
{
    /// <summary>
    /// ImageFile holds a picture file path and is used only when IsImage is true.
    /// </summary>
    class PrintCell
    {
        public string CellText { get; set; }
        public string ImageFile { get; set; }
        public bool IsImage { get; set; }
    }
}
