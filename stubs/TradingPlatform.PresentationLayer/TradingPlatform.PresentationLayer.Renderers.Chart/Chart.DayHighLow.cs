// Stand-in for the trading platform's API: the chart's day high/low lines (042's renderer), made with the chart when first
// asked for; hidden until its commands or settings show them. The day's open, high and low come with the symbol's
// quotes, so from then on the chart keeps its symbol's quotes subscribed and draws again on each.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartDayHighLowRenderer dayHighLowRenderer;
        private Symbol dayQuotesSymbol;

        public ChartDayHighLowRenderer DayHighLowRenderer
        {
            get
            {
                if (this.dayHighLowRenderer == null)
                {
                    this.dayHighLowRenderer = new ChartDayHighLowRenderer(this);
                    this.FollowDayQuotes();
                    this.OnReplaceCacheItemSeries += _ => this.FollowDayQuotes();
                }
                return this.dayHighLowRenderer;
            }
        }

        private void FollowDayQuotes()
        {
            if (this.dayQuotesSymbol == this.Model.Symbol)
                return;
            if (this.dayQuotesSymbol != null)
                this.dayQuotesSymbol.NewQuote -= this.OnDayQuote;
            this.dayQuotesSymbol = this.Model.Symbol;
            if (this.dayQuotesSymbol != null)
                this.dayQuotesSymbol.NewQuote += this.OnDayQuote;
        }

        private void OnDayQuote(Symbol symbol, Quote quote) => this.RedrawBuffer();
    }
}
