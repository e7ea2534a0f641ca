// Stand-in for the trading platform's API: the core's clock.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public TimeUtils TimeUtils { get; } = new TimeUtils();
    }
}
