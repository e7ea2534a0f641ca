/*
 * Declares two-valued mode and scope enums, string keys for drawings price adjustment settings,
 * and two holder interfaces. Both holders expose a settable market depth settings set. The power
 * trades holder adds power trades settings and a formatted value provider with an internal setter.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace ChartPanel.Renderers.VolumeAnalysisSettings
{
    internal enum VolumeSettingsMode
    {
        Default,
        Custom
    }

    internal enum VolumeSettingsScope
    {
        Default,
        Custom
    }

    internal static class DrawingsSettingsKeys
    {
        public const string DrawingsPriceAdjustment = "drawingsPriceAdjustment";
        public const string DrawingsPriceAdjustmentOffset = "drawingsPriceAdjustmentOffset";
    }

    #region IMarketDepthSettingsHolder

    internal interface IMarketDepthSettingsHolder
    {
        IMarketDepthPanelSettingsSet MarketDepthSettings { get; set; }
    }
    #endregion

    #region IPowerTradesSettingsHolder

    internal interface IPowerTradesSettingsHolder
    {
        IPowerTradesRendererPresetSettingsSet PowerTradesSettings { get; set; }

        /// <summary>
        /// Declared again here rather than inherited, so one public property on a class
        /// implementing both holders satisfies both interfaces.
        /// </summary>
        IMarketDepthPanelSettingsSet MarketDepthSettings { get; set; }

        IFormattedValueProvider FormattedValueProvider { get; internal set; }
    }
    #endregion
}
