// Stand-in for the trading platform's API: a trading object is known by its id (ITradingObject).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingObject : ITradingObject
    {
    }
}
