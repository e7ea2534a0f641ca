// Stand-in for the trading platform's API: the core's strategies.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public StrategiesManager Strategies { get; } = new StrategiesManager();
    }
}
