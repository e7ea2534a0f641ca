// Stand-in for the trading platform's API: the core that an order placing strategy trades through.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderPlacingStrategy
    {
        protected Core Core => Core.Instance;
    }
}
