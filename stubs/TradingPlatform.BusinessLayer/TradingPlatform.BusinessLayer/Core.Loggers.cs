// Stand-in for the trading platform's API: Core's loggers (see LoggersManager).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public LoggersManager Loggers { get; } = new LoggersManager();
    }
}
