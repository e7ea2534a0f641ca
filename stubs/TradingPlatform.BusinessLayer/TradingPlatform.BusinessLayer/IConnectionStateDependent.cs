// Stand-in for the trading platform's API: an object that depends on connections and is told when their state changes.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IConnectionStateDependent
    {
        ConnectionDependency GetConnectionStateDependency();

        void OnConnectionStateChanged(Connection source, ConnectionStateChangedEventArgs eventArgs);
    }
}
