// Stand-in for the trading platform's API: the kind of a plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum PluginType
    {
        Dialog,
        Hybrid,
        Indicator,
        Main,
        MarketModule,
        Others,
        Performance,
        Plugin,
        Screen,
        Service,
        Tab,
        Tool,
        Utility,
        Window,
        WithAccount,
    }
}
