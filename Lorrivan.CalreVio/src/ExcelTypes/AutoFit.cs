namespace Lorrivan.CalreVio.ExcelTypes
{
    /// <summary>
    /// Encapsulates the auto-fit settings for a worksheet
    /// </summary>
    internal class AutoFit
    {
        #region [====================== Properties ======================]
        /// <summary>
        /// Gets/Sets if the rows should be auto-fit
        /// </summary>
        public bool Rows { get; set; }
        /// <summary>
        /// Gets/Sets if the columns should be auto-fit.
        /// </summary>
        public bool Columns { get; set; }

        #endregion
    }
}
