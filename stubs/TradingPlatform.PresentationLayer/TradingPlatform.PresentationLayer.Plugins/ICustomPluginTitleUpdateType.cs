// Stand-in for the trading platform's API: when the platform reads a custom title part again.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ICustomPluginTitleUpdateType
    {
        Enabled,
        LANGUAGE_AND_TITLE_CHANGE,
    }
}
