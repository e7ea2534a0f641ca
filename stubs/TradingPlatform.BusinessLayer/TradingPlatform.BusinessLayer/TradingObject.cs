// Stand-in for the trading platform's API: a trading object of an account (a trade here).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingObject
    {
        public abstract Account Account { get; }
    }
}
