/*
 * Passes the panel's chart to the static DOMSurfacePanel.PasteAllTools and returns true, ignoring
 * which key was pressed.
 */
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class PasteAllToolsHotkey : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys)
        {
            DOMSurfacePanel.PasteAllTools(Panel.chart);
            return true;
        }
    }
}
