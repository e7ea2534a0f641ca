// Stand-in for the trading platform's API: an overlay's data (its symbol's history loaded over the chart's range),
// whether it is shown, and its reload (after a rollover gave it another symbol).
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartOverlay
    {
        public ChartOverlayPriceRenderer MainPriceRenderer { get; } = new ChartOverlayPriceRenderer();

        public bool Visible { get => this.MainPriceRenderer.Visible; set => this.MainPriceRenderer.Visible = value; }

        public ChartOverlay DataProvider => this;

        /// <summary>The chart the overlay is drawn on (its aggregation and range are the overlay's).</summary>
        public Chart Chart { get; set; }

        public HistoricalData HistoricalData { get; private set; }

        /// <summary>Loads the overlay's symbol's history of the chart's aggregation over the chart's range (a day back when
        /// the chart has no range).</summary>
        public void Populate()
        {
            var model = this.Chart?.Model;
            if (this.Symbol == null || model?.Aggregation == null)
                return;
            this.HistoricalData?.Dispose();
            var from = model.Range?.From ?? Core.Instance.TimeUtils.DateTimeUtcNow.AddDays(-1);
            this.HistoricalData = this.Symbol.GetHistory(model.Aggregation, from, model.Range?.To ?? default);
        }

        /// <summary>Loads the history again for the overlay's (new) symbol.</summary>
        public void Reload(bool keepRange, CancellationToken token)
        {
            if (!token.IsCancellationRequested)
                this.Populate();
        }
    }
}
