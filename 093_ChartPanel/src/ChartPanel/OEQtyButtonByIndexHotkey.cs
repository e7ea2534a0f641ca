/*
 * Calls Panel.callOEQtyButtonByIndex with an index fixed at construction; DOMSurfacePanel.Hotkeys
 * creates nine of these, for indexes 0 through 8.
 */
namespace ChartPanel {
    public class OEQtyButtonByIndexHotkey : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey {
        private readonly int selectedIndex;

        public OEQtyButtonByIndexHotkey(int selectedIndex) {
            this.selectedIndex = selectedIndex;
        }

        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys) {
            Panel.callOEQtyButtonByIndex(selectedIndex);
            return true;
        }
    }
}
