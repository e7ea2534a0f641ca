using System.ComponentModel;
using TradingPlatform.BusinessLayer;

namespace MarketHeatMapPanel
{
    internal enum HeatMapValueType
    {
        /// <summary>
        /// The Description text is the label shown to the user. The numeric value is what gets
        /// stored, so renumbering breaks previously saved settings.
        /// </summary>
        [Description("Change, %")] ChangePercent = 0,
        [Description("Volume")] Volume = 1,
    }

    internal enum HeatMapDataMode
    {
        /// <summary>
        /// Live uses current quotes, and Historical uses data for a chosen date, saved under the
        /// SelectedDate key.
        /// </summary>
        Live = 0,
        Historical = 1,
    }

    /// <summary>
    /// Determines how the panel arranges the symbols.
    /// </summary>
    internal enum HeatMapViewMode
    {
        /// <summary>
        /// Cells and Treemap keep fixed numbers, because the saved view mode may be restored from
        /// its numeric value.
        /// </summary>
        [Description("Cells")] Cells = 0,
        [Description("Treemap")] Treemap = 1,
    }

    /// <summary>
    /// Property keys used to save and restore the panel state.
    /// </summary>
    internal static class HeatMapSettingKeys
    {
        /// <summary>
        /// These strings are the keys of saved panel state. Renaming one makes existing saved
        /// values unreadable under the new name.
        /// </summary>
        public const string ViewMode = "View Mode";
        public const string DataMode = "Data Mode";
        public const string SelectedDate = "Selected date";
        public const string CompareMode = "Compare Mode";
        public const string ShowToolbar = "ShowToolbar";
        public const string ViewRenderersGroup = "ViewRenderersGroup";
        public const string CurrentSymbols = "CurrentSymbols";
    }
}
