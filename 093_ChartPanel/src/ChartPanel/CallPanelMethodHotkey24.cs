/*
 * Calls PluginExtensions.CallMethod on this hotkey's Panel, cast to IPlugin, with a.bj.씔(). The
 * key and modifier arguments go unused, and true is returned.
 */
namespace ChartPanel {
    public class CallPanelMethodHotkey24 : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.Native.NativeModifierKeys modifierKeys) {
            TradingPlatform.BusinessLayer.Utils.Extensions.PluginExtensions.CallMethod((TradingPlatform.PresentationLayer.Plugins.IPlugin)Panel, a.bj.씔());
            return true;
        }
    }
}
