// Stand-in for the trading platform's API: the filter of a date column: a start and an end date, null where there is
// none.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableDateFilterMenu : TableFilterMenu
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public override bool IsFilterApplied => this.StartDate.HasValue || this.EndDate.HasValue;
    }
}
