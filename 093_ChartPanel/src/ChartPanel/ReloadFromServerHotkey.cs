/*
 * Sends ApplicationCommand.ReloadFromServer through Application.Instance without touching the
 * panel or chart; returns true whatever the key.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class ReloadFromServerHotkey : Hotkey
    {
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            Application.Instance.SendCommand(ApplicationCommand.ReloadFromServer());
            return true;
        }
    }
}
