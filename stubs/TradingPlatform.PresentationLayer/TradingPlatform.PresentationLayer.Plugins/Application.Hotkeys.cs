// Stand-in for the trading platform's API: whether the platform's hotkeys work now (not while an open window's
// plug-in blocks them).
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public bool HotkeysBlocked => this.OpenedWindows.Any(w => !w.IsClosed && w.Plugin is IHotkeyBlocker { IsHotkeysBlocked: true });
    }
}
