// Stand-in for the trading platform's API: a plug-in that the host can give an aggregation and a range of history.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IAggregationSupportedPlugin
    {
        void SetAggregation(HistoryAggregation historyAggregation, DateTimeRange dtr);
    }
}
