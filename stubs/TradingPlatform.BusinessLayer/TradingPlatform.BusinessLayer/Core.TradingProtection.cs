// Stand-in for the trading platform's API: the core's trading protection settings.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public TradingProtection TradingProtection { get; } = new TradingProtection();
    }
}
