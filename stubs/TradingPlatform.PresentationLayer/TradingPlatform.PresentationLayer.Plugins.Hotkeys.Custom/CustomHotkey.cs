// Stand-in for the trading platform's API: a hotkey that the user made (of one of the kinds its container supports).
namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom
{
    public partial class CustomHotkey
    {
    }
}
