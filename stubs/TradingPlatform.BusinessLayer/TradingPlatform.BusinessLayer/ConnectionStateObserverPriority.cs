// Stand-in for the trading platform's API: when a connection-state observer is told, relative to the others.
namespace TradingPlatform.BusinessLayer
{
    public enum ConnectionStateObserverPriority
    {
        AfterDataSource,
        Normal,
        High,
        Low,
    }
}
