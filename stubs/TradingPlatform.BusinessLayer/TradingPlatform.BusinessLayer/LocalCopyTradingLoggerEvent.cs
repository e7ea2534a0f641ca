// Stand-in for the trading platform's API: a local copy-trading log entry, with its connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class LocalCopyTradingLoggerEvent : LoggerEvent
    {
        public string ConnectionName { get; set; }
    }
}
