// Stand-in for the trading platform's API: a symbol's daily values beyond the session's, its book, and their events;
// day bars come with the quote feed, so a day bar handler subscribes the symbol's quotes as a quote handler does.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double PrevClose { get; private set; } = double.NaN;
        public double PrevSettlement { get; private set; } = double.NaN;
        public double OpenInterest { get; private set; } = double.NaN;

        public DepthOfMarket DepthOfMarket { get; } = new DepthOfMarket();

        private SymbolDayBarHandler newDayBar;

        public event SymbolDayBarHandler NewDayBar
        {
            add { if (this.AddHandler(ref this.newDayBar, value) && this.newQuote == null) this.Subscribe(SubscribeQuoteType.Quote, true); }
            remove { if (this.RemoveHandler(ref this.newDayBar, value) && this.newQuote == null) this.Subscribe(SubscribeQuoteType.Quote, false); }
        }
    }
}
