// Stand-in for the trading platform's API: the filter of a text column: the column's values, each shown while checked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableStringFilterMenu : TableFilterMenu
    {
        public List<TableStringFilterMenuItem> Items { get; set; } = new List<TableStringFilterMenuItem>();

        /// <summary>The text that the user searched the values for.</summary>
        public string FilterString { get; set; }

        public Action<TableStringFilterMenuItem> ItemCheckedChanged { get; set; }

        public override bool IsFilterApplied => this.Items.Any(i => !i.IsChecked);
    }
}
