// Stand-in for the trading platform's API: a hotkey's information given by its description and id first, with its
// default key and modifiers (none unless given).
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public partial class HotkeyInformation
    {
        public HotkeyInformation(string description, string id, NativeKey key = NativeKey.None, NativeModifierKeys modifiers = NativeModifierKeys.None)
            : this(key, modifiers, description, id)
        {
        }
    }
}
