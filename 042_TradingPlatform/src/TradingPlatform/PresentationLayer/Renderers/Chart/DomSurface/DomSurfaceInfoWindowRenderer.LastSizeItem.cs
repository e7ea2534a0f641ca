/*
 * Companion to the last-price row. It shows the size of the history entry at a zero-based index,
 * formatted as a quantity in lots or not according to the volume-analysis setting.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    partial class DomSurfaceInfoWindowRenderer
    {
        private class LastSizeItem : TextItemLongShortNames
        {
            private readonly int _lastSizeIndex;
            public LastSizeItem(Chart chart, int lastSizeIndex) : base(chart)
            {
                _lastSizeIndex = lastSizeIndex;
            }

            /// <inheritdoc />
            protected override string ShortName => $"{loc.key("Last size")}{_lastSizeIndex + 1}";

            /// <inheritdoc />
            protected override string LongName => $"{loc.key("Last size")} {_lastSizeIndex + 1}";

            /// <inheritdoc/>
            protected override string GetText(InfoWindowData data)
            {
                DomSurfaceInfoItem item = data.DomSurfaceInfoItem;
                
                // Needs HistoryItems.Length of at least index + 1. Index 0, labelled Last size1 in
                // short form and Last size 1 in long form, works with a single entry. When the
                // history is missing or shorter, the base text is shown.
                if (item?.HistoryItems is null || item.HistoryItems.Length < _lastSizeIndex + 1)
                {
                    return base.GetText(data);    
                }
                
                var historyElement = item.HistoryItems[_lastSizeIndex];

                return context.FormattedValueProvider.FormatQuantity(historyElement.LastSize, Symbol, VolumeAnalysisUtils.DisplayInLots);
            }
        }
    }
}
