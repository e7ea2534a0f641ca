// Stand-in for the trading platform's API: how a plug-in came to be (opened anew, restored with its workspace, made from
// panels dropped together).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum PluginCreationType
    {
        Initial,
        Restored,
        Panel,
    }
}
