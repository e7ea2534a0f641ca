// Stand-in for the trading platform's API: what the ladder's quantity columns read from its data model: the control's
// account and its trading modes (mouse trading locked, reduce-only), whether there are rows, and which sides' rows
// carry their orders one by one (market by order).
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public partial class Level2ModelBase
    {
        /// <summary>The control that shows the model.</summary>
        public ScalperControlBase Control { get; set; }

        public Account Account => this.Control?.Account;

        public bool IsMouseTradingLocked => this.Control?.IsMouseTradingLocked ?? false;

        public bool ReduceOnlyMode => this.Control?.ReduceOnlyMode ?? false;

        /// <summary>No rows to show (no symbol, or no price yet).</summary>
        public bool HasNoData => this.Items.Count == 0;

        /// <summary>The bid rows carry their orders (asked by a bid column that shows them).</summary>
        public bool GetMBOBidItems { get; set; }

        public bool GetMBOAskItems { get; set; }

        public bool GetMBOBidAskItems { get; set; }

        /// <summary>Gives the rows of each side asked for their orders at their price, the other rows none.</summary>
        public void UpdateDetailedLevels()
        {
            var symbol = this.Symbol;
            var bids = symbol != null && (this.GetMBOBidItems || this.GetMBOBidAskItems)
                ? symbol.DepthOfMarket.GetQuotes(QuotePriceType.Bid).ToLookup(q => symbol.RoundPriceToTickSize(q.Price)) : null;
            var asks = symbol != null && (this.GetMBOAskItems || this.GetMBOBidAskItems)
                ? symbol.DepthOfMarket.GetQuotes(QuotePriceType.Ask).ToLookup(q => symbol.RoundPriceToTickSize(q.Price)) : null;
            foreach (var item in this.Items)
            {
                var side = item.Type == ScalperDataItemType.Bid ? bids : item.Type == ScalperDataItemType.Ask ? asks : null;
                item.DetailedLevels = side?[item.Price].ToList();
            }
        }
    }
}
