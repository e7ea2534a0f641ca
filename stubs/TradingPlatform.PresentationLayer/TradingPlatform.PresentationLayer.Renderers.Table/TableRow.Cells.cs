// Stand-in for the trading platform's API: the row's cells under the name that the grid's code uses.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        public List<TableCell> cells => this.Cells;
    }
}
