// Stand-in for the trading platform's API: how a plug-in depends on the connections (none; on all of them; on their
// connecting and disconnecting).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ConnectionDependencyBehavior
    {
        NoDependency,
        TotalDependency,
        ConnectedAndDisconnected,
    }
}
