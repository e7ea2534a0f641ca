/*
 * Sets MouseTradingMouseModel.Enabled on the panel's chart to true; this hotkey only switches it
 * on, never off.
 */
namespace ChartPanel {
    public class EnableMouseTradingHotkey : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys) {
            Panel.chart.MouseTradingMouseModel.Enabled = true;
            return true;
        }
    }
}
