/*
 * Info window row showing the price of one entry in the hovered point's history. The entry is
 * chosen by a zero-based index fixed at construction, while the labels count from one.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    partial class DomSurfaceInfoWindowRenderer
    {
        private class LastItem : TextItemLongShortNames
        {
            private readonly int _lastIndex;
            public LastItem(Chart chart, int lastIndex) : base(chart)
            {
                _lastIndex = lastIndex;
            }

            /// <inheritdoc />
            protected override string ShortName => $"{loc.key("Last")}{_lastIndex + 1}";

            /// <inheritdoc />
            protected override string LongName => $"{loc.key("Last price")} {_lastIndex + 1}";

            /// <inheritdoc/>
            protected override string GetText(InfoWindowData data)
            {
                DomSurfaceInfoItem item = data.DomSurfaceInfoItem;
                
                // Falls back to the base text when there is no history or it is too short. For
                // example, index 4 (labelled Last5) needs at least five entries.
                if (item?.HistoryItems is null || item.HistoryItems.Length < _lastIndex + 1)
                {
                    return base.GetText(data);    
                }

                var historyElement = item.HistoryItems[_lastIndex];
                
                return Symbol.FormatPrice(historyElement.Last);
            }
        }
    }
}
