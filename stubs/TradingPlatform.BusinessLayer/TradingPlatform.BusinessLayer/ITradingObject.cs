// Stand-in for the trading platform's API: a trading object known by its id (an order, a local order).
namespace TradingPlatform.BusinessLayer
{
    public partial interface ITradingObject
    {
        string Id { get; }
    }
}
