// Stand-in for the trading platform's API: what closes a plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum PluginClosingContext
    {
        Action,
        Application,
        ByUser,
        CLOSING_INITIATED_FROM_PLUGIN,
        Close,
        CloseWindow,
        ClosedByUser,
        ClosingBtn,
        ClosingByUser,
        Default,
        DefaultContext,
        FormCloseButton,
        Host,
        None,
        OK,
        PluginClosing,
        PluginCommand,
        Programmatically,
        Save,
        ToFloatingWindow,
        UserInteractiveClose,
    }
}
