// Stand-in for the trading platform's API: the names of the host's own plug-in windows (not here) that panels open.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginWindowNames
    {
        public const string DATE_PICKER_WINDOW = nameof(DATE_PICKER_WINDOW);
    }
}
