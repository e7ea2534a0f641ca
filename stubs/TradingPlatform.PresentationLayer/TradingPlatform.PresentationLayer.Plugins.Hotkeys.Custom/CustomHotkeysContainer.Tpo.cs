// Stand-in for the trading platform's API: the kinds of own hotkeys that a plug-in type supports and those the user made.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom
{
    public partial class CustomHotkeysContainer
    {
        public CustomHotkeysType[] SupportedCustomHotkeys { get; set; }

        public List<CustomHotkey> CustomHotkeys { get; set; }
    }
}
