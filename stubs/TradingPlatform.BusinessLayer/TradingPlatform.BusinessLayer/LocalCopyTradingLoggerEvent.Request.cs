// Stand-in for the trading platform's API: the order request that a local copy-trading log entry is about, if any.
namespace TradingPlatform.BusinessLayer
{
    public partial class LocalCopyTradingLoggerEvent
    {
        public OrderRequestParameters OrderRequestParameters { get; set; }
    }
}
