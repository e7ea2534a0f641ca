/*
 * Gets the panel's link source id manager through BusinessObjectExtensions and links it to
 * LinkingScope.Symbol, one of the scopes DOMSurfacePanel lists in AllowedLinkingScopes.
 */
namespace ChartPanel {
    public class LinkSymbolHotkey : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.Native.NativeModifierKeys modifierKeys) {
            TradingPlatform.BusinessLayer.Utils.Extensions.BusinessObjectExtensions.GetPluginLinkSourceIdManager(Panel).LinkTo(TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope.Symbol);
            return true;
        }
    }
}
