// Stand-in for the trading platform's API: names of the parameters that the platform's own plug-ins take (e.g. the
// context menu that a panel asks the platform to show).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginParameter
    {
        public const string NotificationContextMenu = nameof(NotificationContextMenu);
    }
}
