// Stand-in for the trading platform's API: the user's time-in-trade alerts, kept as one setting value.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class TimeInTradeContainer
    {
        public TimeInTradeItem[] TimeInTradeItems { get; set; }
    }
}
