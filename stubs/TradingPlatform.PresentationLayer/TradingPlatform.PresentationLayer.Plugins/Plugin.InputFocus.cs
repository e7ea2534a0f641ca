// Stand-in for the trading platform's API: whether a key goes to an input of the plug-in's page (the page has the focus).
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Plugin
    {
        protected static bool IsAnyInputFocused(Plugin plugin, NativeKeyEventArgs e) => plugin?.Window?.Browser?.Focused == true;
    }
}
