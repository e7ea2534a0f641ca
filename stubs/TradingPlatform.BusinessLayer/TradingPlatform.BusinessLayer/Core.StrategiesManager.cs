// Stand-in for the trading platform's API: the platform's strategies manager.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public StrategiesManager Strategies { get; } = new StrategiesManager();
    }
}
