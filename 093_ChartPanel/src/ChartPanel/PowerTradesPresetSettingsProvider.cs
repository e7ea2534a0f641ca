using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace ChartPanel
{
    /// <summary>
    /// The power trades presets that all chart panels share (the panel's missing helper, written from its general
    /// settings): the settings are kept as they are given.
    /// </summary>
    internal sealed class PowerTradesPresetSettingsProvider
    {
        public static PowerTradesPresetSettingsProvider Instance { get; } = new PowerTradesPresetSettingsProvider();

        public IList<SettingItem> Settings { get; set; } = new List<SettingItem>();
    }
}
