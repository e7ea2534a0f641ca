// Missing from 093 (written from its caller, SetPriceLevelsHotkey, which runs on the panel as its hotkey's Panel): the
// price levels handed to a chart panel, kept in the order given.
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel
{
    public partial class ChartPanel
    {
        public List<PriceLevel> PriceLevels { get; } = new List<PriceLevel>();
    }

    public static class ChartPanelPriceLevelsExtensions
    {
        /// <summary>Adds the level to the chart panel's price levels; another plug-in keeps none.</summary>
        public static void SetPriceLevels(this Plugin panel, PriceLevel level) => (panel as ChartPanel)?.PriceLevels.Add(level);
    }
}
