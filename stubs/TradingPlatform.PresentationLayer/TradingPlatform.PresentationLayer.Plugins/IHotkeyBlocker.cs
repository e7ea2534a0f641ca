// Stand-in for the trading platform's API: a plug-in that blocks the platform's hotkeys while its window is open.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHotkeyBlocker
    {
        bool IsHotkeysBlocked { get; }
    }
}
