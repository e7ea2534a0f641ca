// Stand-in for the trading platform's API: the keys of a plug-in info's custom properties (e.g. that it is a panel).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginCustomPropertyKeys
    {
        public const string IsPanel = nameof(IsPanel);
    }
}
