using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="Table"/> class to manage and interact with trading positions.
    /// </summary>
    public static class TableExtensions
    {
        /// <summary>
        /// Retrieves the currently selected positions from the specified table, excluding any closed positions.
        /// </summary>
        /// <param name="table">The table instance to retrieve the selected positions from. Cannot be null.</param>
        /// <returns>A list of <see cref="Position"/> objects representing the selected positions that are not closed. Returns
        /// an empty list if no valid positions are selected.</returns>
        public static List<Position> GetSelectedPositions(this Table table)
        {
            // The predicate keeps a selected closed position from reaching close, break-even or
            // other actions that expect an open one; selection order is kept as the table returns
            // it.
            return table.GetSelectedItems<Position>(p => p is not ClosedPosition);
        }
    }
}
