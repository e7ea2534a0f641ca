// Stand-in for the trading platform's API: an object that belongs to one connection.
namespace TradingPlatform.BusinessLayer
{
    public interface IConnectionBindedObject
    {
        string ConnectionId { get; }
    }
}
