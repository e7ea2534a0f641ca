/*
 * Calls the CallMethod extension on this hotkey's Panel with a.bj.쑻쒛(). Execute ignores both the
 * key and modifier arguments it receives and returns true.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class CallPanelMethodHotkey15 : Hotkey
    {
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            Panel.CallMethod(a.bj.쑻쒛());
            return true;
        }
    }
}
