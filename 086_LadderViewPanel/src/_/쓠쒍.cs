// The panel commands that the ladder's own hotkeys (LadderViewPanelHotkey) call: the obfuscated interface that
// LadderViewPanel implements, with the readable members that it implements by name.
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace 쓠
{
    internal interface 쓠쒍
    {
        string PluginShortName { get; }

        /// <summary>Centres the ladder.</summary>
        void 쒵();

        /// <summary>Opens the quantity editor over the ladder.</summary>
        void 쓢();

        /// <summary>Presses the order entry's quantity button of that index.</summary>
        void 쒵(int q);

        /// <summary>Shows or hides the order entry.</summary>
        void 쓀();

        /// <summary>Turns reduce-only on or off while the hotkey is held.</summary>
        void 쒵(HotkeyInformation q);

        /// <summary>Hides every bar but the ladder, or shows again what was shown.</summary>
        void 쓴();

        /// <summary>Resets the volume analysis.</summary>
        void 쒇();

        /// <summary>Restores the volume analysis.</summary>
        void 쑻();

        void Autocenter();

        void ResetRecentBidAskCumulativeTradeSize();

        void FitAllColumnsWidth();

        void ResetLiquidityChanges();

        void ResetLiquidityNumberOfChanges();
    }
}
