// Stand-in for the trading platform's API: the window that the platform opened a plug-in in.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        INativeWindow Window { get; }
    }
}
