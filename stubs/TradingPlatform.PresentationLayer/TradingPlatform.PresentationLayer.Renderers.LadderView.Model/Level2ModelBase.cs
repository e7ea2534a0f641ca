// Stand-in for the trading platform's API: the data of a depth control: the levels of the symbol's book on each side,
// best first, each with its running total, the time the book last changed, and the height of the rows.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public partial class Level2ModelBase
    {
        public Symbol Symbol { get; private set; }

        public IReadOnlyList<MarketDepthLevel> Bids { get; private set; } = Array.Empty<MarketDepthLevel>();

        public IReadOnlyList<MarketDepthLevel> Asks { get; private set; } = Array.Empty<MarketDepthLevel>();

        /// <summary>When the book last changed (UTC), or MinValue before it did.</summary>
        public DateTime LastUpdateTime { get; private set; }

        /// <summary>The height of the rows' area.</summary>
        public int Height { get; set; }

        public int Tick_HeightPixel { get; set; } = 18;

        /// <summary>How many rows fit in the rows' area.</summary>
        public int RowsCount => this.Tick_HeightPixel <= 0 ? 0 : Math.Max(0, this.Height / this.Tick_HeightPixel);

        /// <summary>The levels of that side of the book.</summary>
        public IReadOnlyList<MarketDepthLevel> Levels(bool bids) => bids ? this.Bids : this.Asks;

        /// <summary>Takes the symbol's book as it is now.</summary>
        public void Update(Symbol symbol)
        {
            var book = symbol?.DepthOfMarket.GetDepthOfMarketAggregatedCollections();
            var bids = Levels(symbol, book?.Bids);
            var asks = Levels(symbol, book?.Asks);
            if (symbol != this.Symbol && symbol != null)
                this.IsSymbolChanged?.Invoke(symbol);
            if (symbol == this.Symbol && bids.SequenceEqual(this.Bids) && asks.SequenceEqual(this.Asks))
                return;
            this.Symbol = symbol;
            this.Bids = bids;
            this.Asks = asks;
            this.LastUpdateTime = DateTime.UtcNow;
        }

        private static MarketDepthLevel[] Levels(Symbol symbol, Level2Item[] items)
        {
            if (items == null)
                return Array.Empty<MarketDepthLevel>();
            double total = 0;
            return items.Select(i => new MarketDepthLevel(i.Price, i.Size, i.Quotes, total += i.Size, symbol.Exchange?.ExchangeName)).ToArray();
        }
    }
}
