/*
 * Calls the CallMethod extension on this hotkey's Panel with a.bj.쒷(). Execute ignores the key and
 * modifier arguments it receives and returns true.
 */
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class CallPanelMethodHotkey14 : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.Native.NativeModifierKeys modifierKeys)
        {
            Panel.CallMethod(a.bj.쒷());
            return true;
        }
    }
}
