// Stand-in for the trading platform's API: a column's own painter of a table, which also gives a cell's tooltip.
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.BusinessLayer.Utils.QuickTable
{
    public abstract partial class QuickTableColumnRenderer
    {
        public abstract string GetToolTip(TableRow row);
    }
}
