namespace Lorrivan.CalreVio
{
    /// <summary>
    /// Two licence tiers, Basic (0) and Premium (1), accepted by ExcelExport.
    /// </summary>
    public enum LicenseType : int
    {
        Basic,
        Premium
    }
}
