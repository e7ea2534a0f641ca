// Stand-in for the trading platform's API: what opening a single-window plug-in again does while it is open.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SingletonRepeatedClick
    {
        Activate,
        ClosePlugin,
    }
}
