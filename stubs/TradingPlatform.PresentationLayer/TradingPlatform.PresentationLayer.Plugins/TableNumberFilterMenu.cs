// Stand-in for the trading platform's API: the filter of a number column: a lower (inclusive) and an upper bound, null
// where there is none.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableNumberFilterMenu : TableFilterMenu
    {
        public decimal? MoreEqualThan { get; set; }

        public decimal? LessThan { get; set; }

        public override bool IsFilterApplied => this.MoreEqualThan.HasValue || this.LessThan.HasValue;
    }
}
