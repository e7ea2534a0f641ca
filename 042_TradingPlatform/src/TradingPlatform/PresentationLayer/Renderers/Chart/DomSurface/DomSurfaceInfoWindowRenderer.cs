/*
 * Info window for DOM surface charts. It builds a fixed set of rows and attaches the chart's
 * hovered-point snapshot to each data request so the rows can read it.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    internal partial class DomSurfaceInfoWindowRenderer : InfoWindowRenderer
    {
        /// <inheritdoc />
        public DomSurfaceInfoWindowRenderer(Chart chart, ChartWindow window)
            : base(chart, window)
        {
        }

        /// <inheritdoc />
        protected override void InitializeItems()
        {
            // The rows are title, ask and bid, then five interleaved Last and Last size pairs for
            // indices 0 to 4, 13 rows in all.
            Items = new List<InfoWindowItem>(capacity: 3)
            {
                new TitleItem(Chart),
                new AskItem(Chart),
                new BidItem(Chart)
            };

            const int startIndex = 0;
            const int lastIndex = 4;

            for (int i = startIndex; i <= lastIndex; i++)
            {
                Items.Add(new LastItem(Chart, i) { Visible = true });
                Items.Add(new LastSizeItem(Chart, i) { Visible = true });
            }
            
            // The same row list serves all three showing types registered here.
            _itemsByHeaderType = new Dictionary<InfoWindowShowingType, List<InfoWindowItem>>
            {
                { InfoWindowShowingType.LastChart, Items },
                { InfoWindowShowingType.IntradayAbsoluteChart, Items },
                { InfoWindowShowingType.TicksAbsoluteChart, Items },
            };
        }

        /// <inheritdoc />
        protected override InfoWindowData GetInfoWindowData(ChartCashItemSeries cashItemSeries)
        {
            InfoWindowData infoWindowData = base.GetInfoWindowData(cashItemSeries);

            // Only a DomSurfaceChart supplies the snapshot. For any other chart the base data is
            // returned as built, and rows that need an absent snapshot show their base text.
            if (Chart is DomSurfaceChart domSurfaceChart)
            {
                infoWindowData.DomSurfaceInfoItem = domSurfaceChart.GetInfoItem();
            }

            return infoWindowData;
        }
    }
}
