/*
 * Calls CheckAndIncreaseXScale(true) on the chart's main window; the pressed key is ignored, and
 * true is returned.
 */
namespace ChartPanel {
    public class ZoomInHotkey : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys) {
            Panel.chart.MainWindow.CheckAndIncreaseXScale(true);
            return true;
        }
    }
}
