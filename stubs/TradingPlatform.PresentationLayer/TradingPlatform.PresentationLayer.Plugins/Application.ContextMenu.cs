// Stand-in for the trading platform's API: the context menu that the platform shows for a plug-in that asks for it (an
// open-plug-in command carrying the menu, as its PluginParameter.NotificationContextMenu or under its own key, or a
// control's own menu, such as a plug-in icon's): the last one shown.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public NativeContextMenu ContextMenu { get; internal set; }
    }
}
