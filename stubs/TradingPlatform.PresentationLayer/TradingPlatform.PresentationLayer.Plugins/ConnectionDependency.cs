// Stand-in for the trading platform's API: whether a plug-in needs connected connections to show anything.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ConnectionDependency
    {
        NoDependency,
        TotalDependency,
    }
}
