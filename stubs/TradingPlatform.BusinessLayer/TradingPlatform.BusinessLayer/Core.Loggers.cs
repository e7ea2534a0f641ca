// Stand-in for the trading platform's API: the core's loggers.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public Loggers Loggers { get; } = new Loggers();
    }
}
