// Stand-in for the trading platform's API: a trading object known by its id (an order, a local order).
namespace TradingPlatform.BusinessLayer
{
    public interface ITradingObject
    {
        string Id { get; }
    }
}
