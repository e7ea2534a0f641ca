/*
 * Defines three Alt+digit hotkeys that toggle views on an option analytics panel. Each factory
 * method builds a hotkey from a key, the LeftAlt modifier, a localized label and an id. When a
 * hotkey fires, Action compares that id with three known ids and flips the matching visibility
 * flag on the panel's ModeSelector.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace OptionAnalyticsPanel.Business
{
    public class OptionAnalyticsHotkey : Hotkey
    {
        private const string HotkeyGroup = "OPTION_DESK_HOTKEY";
        private const string AnalyzerHotkeyGroup = "ANALYZER_HOTKEY";
        private const string VolatilitySmileHotkeyGroup = "VOLATILITY_SMILE_HOTKEY";

        public OptionAnalyticsHotkey(HotkeyInformation hotkeyInfo) : base(hotkeyInfo) { }
        /// <summary>
        /// Runs the base action first. It then returns silently unless sender is the panel and its
        /// ModeSelector is non-null. Each branch flips one flag, so pressing the same hotkey twice
        /// restores the original view.
        /// </summary>
        public override void Action(object sender)
        {
            base.Action(sender);
            var optionAnalyticsPanel = sender as global::OptionAnalyticsPanel.OptionAnalyticsPanel;

            if (optionAnalyticsPanel == null) return;
            if (optionAnalyticsPanel.ModeSelector == null) return;

            if (Information.Id == a.ax.쓢쒞())
            {
                optionAnalyticsPanel.ModeSelector.IsOptionsDeskVisible = !optionAnalyticsPanel.ModeSelector.IsOptionsDeskVisible;
            }

            if (Information.Id == a.ax.쓢쓋())
            {
                optionAnalyticsPanel.ModeSelector.IsAnalyzerVisible = !optionAnalyticsPanel.ModeSelector.IsAnalyzerVisible;
            }

            if (Information.Id == a.ax.쓀쒵())
            {
                optionAnalyticsPanel.ModeSelector.IsVolatitilySmileVisible = !optionAnalyticsPanel.ModeSelector.IsVolatitilySmileVisible;
            }
        }

        /// <summary>
        /// Alt+1; the last argument is the id that Action compares with Information.Id, so it must
        /// match the id tested in the first branch.
        /// </summary>
        public static OptionAnalyticsHotkey ShowOptionDeskHotkey()
        {
            return new OptionAnalyticsHotkey(
                new HotkeyInformation(
                    NativeKey.D1,
                    NativeModifierKeys.LeftAlt,
                    loc._("OptionDesk", null, a.ax.쓀쓢()),
                    a.ax.쓢쒞())
                );
        }

        public static OptionAnalyticsHotkey ShowAnalyzerHotkey()
        {
            return new OptionAnalyticsHotkey(
                new HotkeyInformation(
                    NativeKey.D2,
                    NativeModifierKeys.LeftAlt,
                    loc._("Analyzer", null, a.ax.쓀쓢()),
                    a.ax.쓢쓋())
                );
        }

        /// <summary>
        /// Alt+3; its id is the one Action's third branch tests, so this hotkey toggles
        /// IsVolatitilySmileVisible.
        /// </summary>
        public static OptionAnalyticsHotkey ShowDeskWithAnalyzerHotkey()
        {
            return new OptionAnalyticsHotkey(
                new HotkeyInformation(
                    NativeKey.D3,
                    NativeModifierKeys.LeftAlt,
                    loc._("VolatilitySmile", null, a.ax.쓀쓢()),
                    a.ax.쓀쒵())
                );
        }
    }
}
