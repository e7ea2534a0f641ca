// Stand-in for the trading platform's API: the filter menu of a table column or a toolbar button, which the platform's
// filter pop-up shows (where, for which column, whether a filter is applied and may be cancelled).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TableFilterMenu
    {
        public string ColumnName { get; set; }
        public Point Position { get; set; }
        public bool AllowFiltrerManager { get; set; } = true;
        public bool AllowCancelFilteringButton { get; set; } = true;

        public abstract bool IsFilterApplied { get; }
    }
}
