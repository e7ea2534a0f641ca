// Stand-in for the trading platform's API: what the platform keeps of a hotkey: its default key and modifiers, its id and
// its description, and the group it is listed under.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public partial class HotkeyInformation
    {
        public HotkeyInformation(NativeKey key, NativeModifierKeys modifiers, string description, string id)
        {
            this.Key = key;
            this.Modifiers = modifiers;
            this.Id = id;
            this.Description = description;
        }

        public NativeKey Key { get; set; }

        public NativeModifierKeys Modifiers { get; set; }

        public string Id { get; }

        public string Description { get; }

        public string GroupName { get; set; }
    }
}
