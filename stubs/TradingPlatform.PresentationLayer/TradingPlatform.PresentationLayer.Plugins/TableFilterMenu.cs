// Stand-in for the trading platform's API: the filter of one table column that a table hands to its filter popup. The
// popup changes it and tells the table through its callbacks.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TableFilterMenu
    {
        public string ColumnName { get; set; }

        public bool AllowFiltrerManager { get; set; }

        public bool AllowCancelFilteringButton { get; set; } = true;

        public abstract bool IsFilterApplied { get; }

        /// <summary>The filter's values changed.</summary>
        public Action ValueChanged { get; set; }

        /// <summary>The user cancelled the filtering.</summary>
        public Action ClearRequested { get; set; }
    }
}
