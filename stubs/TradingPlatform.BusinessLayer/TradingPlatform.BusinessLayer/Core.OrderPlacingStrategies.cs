// Stand-in for the trading platform's API: the order placing strategies started on the platform.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public OrderPlacingStrategiesManager OrderPlacingStrategies { get; } = new OrderPlacingStrategiesManager();
    }
}
