using Lorrivan.Core;
using Lorrivan.Core.AsposeExtensions.Excel;

namespace Lorrivan.CalreVio.ExcelTypes
{
    /// <summary>
    /// Encapsulates the properties of a freeze pane for a worksheet
    /// </summary>
    internal class FreezePane
    {
        #region [====================== Properties ======================]
        /// <summary>
        /// Gets/Sets the cell location where the freeze pane is to be added.
        /// </summary>
        public CellLocation RC { get; set; }

        /// <summary>
        /// Gets/Sets the number of visiable rows after the freeze
        /// </summary>
        public int NumberOfVisibleRows { get;  set; }

        /// <summary>
        /// Gets/Sets the number of visible columns after the freeze
        /// </summary>
        public int NumberOfVisibleColumns { get; set; }

        #endregion
    }
}
