// Stand-in for the trading platform's API: where a custom title part is shown.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ICustomPluginTitleType
    {
        TITLE_PROPERTY,
        PluginsMenu,
    }
}
