/*
 * Declares a ladder view hotkey type whose Action override has an empty body, so triggering it
 * runs no command; it only passes its HotkeyInformation to the base constructor.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin
{
    class LadderViewPanelHotkeyForToolFormSetting : LadderViewHotkeyBase
    {
        private const System.String GeneralGroup = "General";

        public LadderViewPanelHotkeyForToolFormSetting(HotkeyInformation information) : base(information)
        {
        }

        public override void Action(System.Object sender)
        {
        }
    }
}
