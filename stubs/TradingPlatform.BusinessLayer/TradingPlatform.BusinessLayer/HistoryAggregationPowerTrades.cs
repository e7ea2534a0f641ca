// Stand-in for the trading platform's API: Power Trades zones found in trades.
using TradingPlatform.BusinessLayer.PowerTrades;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationPowerTrades : HistoryAggregation
    {
        public PowerTradesSettings Parameters { get; set; } = new PowerTradesSettings();
    }
}
