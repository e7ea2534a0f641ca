// Stand-in for the trading platform's API: an application log entry, with its message and connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class ApplicationLoggerEvent : LoggerEvent
    {
        public string Message { get; set; }

        public string ConnectionName { get; set; }
    }
}
