// Stand-in for the trading platform's API: a chart's series of bars: its history and the indexes of the bars it shows
// (all of them here).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public ChartCashItemSeries(CashItem cashItem) => this.CashItem = cashItem;

        public CashItem CashItem { get; }
    }
}
