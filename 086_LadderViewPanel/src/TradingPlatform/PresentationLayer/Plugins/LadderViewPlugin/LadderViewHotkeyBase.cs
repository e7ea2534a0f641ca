// The base of the ladder panel's hotkeys: a platform hotkey made from its information; each kind adds its action.
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin
{
    internal abstract class LadderViewHotkeyBase : Hotkey
    {
        protected LadderViewHotkeyBase(HotkeyInformation information)
            : base(information)
        {
        }
    }
}
