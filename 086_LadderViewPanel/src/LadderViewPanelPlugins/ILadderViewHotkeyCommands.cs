// The panel commands that the ladder's own hotkeys (LadderViewPanelHotkey) call: the obfuscated interface that
// LadderViewPanel implements, with the readable members that it implements by name.
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace LadderViewPanelPlugins
{
    internal interface ILadderViewHotkeyCommands
    {
        string PluginShortName { get; }

        /// <summary>Centres the ladder.</summary>
        void CenterDom();

        /// <summary>Opens the quantity editor over the ladder.</summary>
        void OpenQuantityEditor();

        /// <summary>Presses the order entry's quantity button of that index.</summary>
        void PressOrderEntryQuantityButton(int index);

        /// <summary>Shows or hides the order entry.</summary>
        void ToggleOrderEntry();

        /// <summary>Turns reduce-only on or off while the hotkey is held.</summary>
        void ToggleReduceOnly(HotkeyInformation hotkey);

        /// <summary>Hides every bar but the ladder, or shows again what was shown.</summary>
        void ToggleTableOnlyView();

        /// <summary>Resets the volume analysis.</summary>
        void ResetVolumeAnalysis();

        /// <summary>Restores the volume analysis.</summary>
        void RestoreVolumeAnalysis();

        void Autocenter();

        void ResetRecentBidAskCumulativeTradeSize();

        void FitAllColumnsWidth();

        void ResetLiquidityChanges();

        void ResetLiquidityNumberOfChanges();
    }
}
