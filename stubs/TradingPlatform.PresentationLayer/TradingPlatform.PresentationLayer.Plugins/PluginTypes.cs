// Stand-in for the trading platform's API: the names of the parameters that the platform's settings screens take; each
// gives its own name.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginTypes
    {
        public const string OverlaysPlugin = nameof(OverlaysPlugin);
    }
}
