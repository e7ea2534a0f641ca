// Stand-in for the trading platform's API: the hotkey base of the Execute form (it is run as every hotkey is).
namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public abstract class HotkeyV2 : Hotkey
    {
    }
}
