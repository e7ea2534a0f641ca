// Stand-in for the trading platform's API: one snapshot of the DOM surface: the symbol's book (bids from the best down,
// asks from the best up; its high and low are the book's far ends) at a moment, the last trade since the snapshot before, and whether it marks a gap (no book).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceHistoryItem : HistoryItem
    {
        public Level2Item[] Bids { get; set; } = System.Array.Empty<Level2Item>();

        public Level2Item[] Asks { get; set; } = System.Array.Empty<Level2Item>();

        public double Last { get; set; } = double.NaN;

        public double LastSize { get; set; }

        public bool Gap { get; set; }

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Bid => this.Bids.Length > 0 ? this.Bids[0].Price : double.NaN,
            PriceType.Ask => this.Asks.Length > 0 ? this.Asks[0].Price : double.NaN,
            PriceType.High => this.Asks.Length > 0 ? this.Asks[^1].Price : this.Bids.Length > 0 ? this.Bids[0].Price : this.Last,
            PriceType.Low => this.Bids.Length > 0 ? this.Bids[^1].Price : this.Asks.Length > 0 ? this.Asks[0].Price : this.Last,
            PriceType.Volume => this.LastSize,
            _ => this.Last,
        };
    }
}
