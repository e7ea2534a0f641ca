// Stand-in for the trading platform's API: what a chart shows: its symbol, its aggregation of the symbol's history, the
// range of history it loads and the sessions it keeps.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public Symbol Symbol { get; set; }

        public HistoryAggregation Aggregation { get; set; }

        public DateTimeRange Range { get; set; }

        public SessionsContainer SessionsContainer { get; set; }
    }
}
