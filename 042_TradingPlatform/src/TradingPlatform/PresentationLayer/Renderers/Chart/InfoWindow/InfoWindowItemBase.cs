using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.Internal;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow
{
    /// <summary>
    /// One row of the chart's info window: its long and short label, and its value for the hovered bar of the chart's
    /// main series (N/A where the row has none). The renderers draw the visible rows with their last value; a row that is
    /// a sortable header item goes into the header.
    /// </summary>
    internal abstract class InfoWindowItemBase
    {
        protected readonly Chart context;

        protected InfoWindowItemBase(Chart chart)
        {
            this.context = chart;
        }

        protected abstract string LongName { get; }

        protected abstract string ShortName { get; }

        public bool Visible { get; set; } = true;

        /// <summary>The row's kind, by which the renderers keep its widest width.</summary>
        public string Id => this.GetType().Name;

        public bool IsHeaderItem => this is ISortableHeaderItem;

        /// <summary>The value of the last bar the row was updated for.</summary>
        public string FormattedValue { get; private set; } = Strings.NA;

        protected ChartCashItemSeries Series => this.context.MainCashItemSeries;

        protected Symbol Symbol => this.context.Instrument;

        public string GetLabel(bool shortMode) => shortMode ? this.ShortName : this.LongName;

        public void Update(InfoWindowData infoWindowData) => this.FormattedValue = this.GetText(infoWindowData);

        /// <summary>The row's text for the data; the base has none.</summary>
        protected virtual string GetText(InfoWindowData infoWindowData) => Strings.NA;
    }
}
