// Stand-in for the trading platform's API: a filter menu of check boxes (one per text value); the pop-up calls
// ItemCheckedChanged when the user checks or unchecks one, and ClearRequested to clear them all.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableStringFilterMenu : TableFilterMenu
    {
        public List<TableStringFilterMenuItem> Items { get; set; } = new List<TableStringFilterMenuItem>();
        public string FilterString { get; set; }
        public Action<TableStringFilterMenuItem> ItemCheckedChanged { get; set; }
        public Action ClearRequested { get; set; }

        public override bool IsFilterApplied => this.Items.Any(i => i.IsChecked);
    }
}
