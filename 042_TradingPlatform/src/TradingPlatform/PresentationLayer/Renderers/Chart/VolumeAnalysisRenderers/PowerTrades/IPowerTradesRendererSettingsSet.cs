/*
 * Power Trades renderer settings: volume and time thresholds, an enable flag, the view mode and
 * the active coloring mode. It also returns three SettingItem lists: general, visual and per
 * symbol.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.PowerTrades;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.ColoringModes;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public interface IPowerTradesRendererSettingsSet : IPowerTradesBaseSettings, ICustomizable
    {
        event Action OnPowerTradesCalculationSettingsChanged;

        double TotalVolume { get; set; }
        double TimeInterval { get; set; }
        int Level2LevelsCount { get; }
        bool PowerTradesEnabled { get; set; }
        /// <summary>
        /// Unlike the calculation-settings event, this event carries the new mode as its argument,
        /// so handlers do not need to read ViewMode back.
        /// </summary>
        event Action<PowerTradesViewMode> OnViewModeChanged;
        PowerTradesViewMode ViewMode { get; set; }
        IPowerTradesColoringMode ActiveColoringMode { get; }

        IList<SettingItem> GetPowerTradesSettings();
        IList<SettingItem> GetVisualSettings();
        IList<SettingItem> GetPowerTradesSettingsForSymbol();
    }
}
