/*
 * Sends an OpenSymbolsLookup command through Application.Instance. The command is built from the
 * panel's symbolController symbols, a one-element SymbolType array holding Multi, and the dock
 * location of the panel window's handle. The key and modifiers go unused.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class ChangeSymbolHotkey : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys)
        {
            Application.Instance.SendCommand(ApplicationCommand.OpenSymbolsLookup(this.Panel.symbolController.Symbols, new TradingPlatform.PresentationLayer.Plugins.SymbolsLookup.SymbolType?[1] { TradingPlatform.PresentationLayer.Plugins.SymbolsLookup.SymbolType.Multi }, this.Panel.GetDockLocation(this.Panel.HWindow.HWND), null, true));
            return true;
        }
    }
}
