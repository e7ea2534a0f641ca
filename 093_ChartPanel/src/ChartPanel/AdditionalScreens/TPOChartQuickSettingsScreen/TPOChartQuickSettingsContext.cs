/*
 * Bundles what a TPO chart quick-settings screen is given: the chart, a screen type, and a
 * delegate that takes a string and a customizable object.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen
{
    internal class TPOChartQuickSettingsContext
    {
        public TPOChart Chart { get; set; }
        public TPOChartQuickSettingsScreenType Type { get; set; }
        public Action<string, ICustomizable> SettingsDelegate { get; set; }
    }
}
