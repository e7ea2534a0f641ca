/*
 * Hands the panel's chart to the static DOMSurfacePanel.CopySelectedTools and returns true. The
 * pressed key and modifiers are not consulted.
 */
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class CopySelectedToolsHotkey : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys)
        {
            DOMSurfacePanel.CopySelectedTools(Panel.chart);
            return true;
        }
    }
}
