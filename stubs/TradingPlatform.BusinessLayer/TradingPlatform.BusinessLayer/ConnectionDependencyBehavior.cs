// Stand-in for the trading platform's API: how an object follows the connections that it depends on.
namespace TradingPlatform.BusinessLayer
{
    public enum ConnectionDependencyBehavior
    {
        StopAllDependentConnectionsWhenDisconnectedAndReconnectThemWhenConnected,
        AllDependentConnectionsMustBeConnected,
        ConnectedAndDisconnected,
        /// <summary>Works while any of the connections is connected.</summary>
        Any,
        NoDependency,
        OneConnection,
        TakeIntoAccountOnlyOneConnectionWhenConnected,
        Hard = AllDependentConnectionsMustBeConnected,
        OnlyConnectedBeforeConnect,
        /// <summary>Shows whether the connections are connected (nothing is stopped).</summary>
        Visibility,
        AtLeastOne = Any,
        And = AllDependentConnectionsMustBeConnected,
        /// <summary>Follows the connections that it names.</summary>
        Advanced = 20,
    }
}
