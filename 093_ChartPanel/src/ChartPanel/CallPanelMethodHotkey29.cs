/*
 * Calls the CallMethod extension on the Panel of this HotkeyV2 subclass with a.bj.쓀쒅(). Execute
 * ignores the key and modifier arguments and returns true.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class CallPanelMethodHotkey29 : HotkeyV2
    {
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            Panel.CallMethod(a.bj.쓀쒅());
            return true;
        }
    }
}
