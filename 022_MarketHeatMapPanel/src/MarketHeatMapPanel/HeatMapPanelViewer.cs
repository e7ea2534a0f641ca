/*
 * Supplies a title suffix showing a count from a delegate, refreshed when the language or title
 * changes.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace MarketHeatMapPanel
{
    class HeatMapPanelViewer : ICustomPluginTitle
    {
        public Func<int> DynamicTitle;
        public string Text
        {
            get
            {
                // A count of 5 gives " (5)" with its leading space; with no delegate the suffix is
                // empty.
                if (DynamicTitle != null)
                    return $" ({DynamicTitle()})";
                return string.Empty;
            }
        }

        public ICustomPluginTitleUpdateType UpdateType => ICustomPluginTitleUpdateType.LANGUAGE_AND_TITLE_CHANGE;

        public ICustomPluginTitleType Type => ICustomPluginTitleType.TITLE_PROPERTY;
    }
}
