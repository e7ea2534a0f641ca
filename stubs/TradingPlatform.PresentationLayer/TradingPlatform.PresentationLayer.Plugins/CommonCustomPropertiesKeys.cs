// Stand-in for the trading platform's API: keys of a plug-in's custom properties shared by several plug-ins (e.g. a
// panel that holds the user's alerts).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class CommonCustomPropertiesKeys
    {
        public const string ALERTS_CONTAINER_PANEL = nameof(ALERTS_CONTAINER_PANEL);
    }
}
