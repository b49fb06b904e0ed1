using Lorrivan.CalreVio.ExcelTypes;


namespace ScpXmlCreator.HelperClasses {
    /// <summary>
    /// Used for containing a few extra methods to basically act as a clone of
    /// an Aspose.Cells Cell equivalent.
    /// </summary>
    class CellClone :  IWritable{

        #region Properties
        /// <summary>
        /// Contains the style that this entry is associated with.
        /// </summary>
        public Style Style { get; set; }
        #endregion Properties

    }
}
