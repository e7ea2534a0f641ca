// Stand-in for the trading platform's API: a quote's bid and ask tick directions (up or down from the symbol's previous quote).
namespace TradingPlatform.BusinessLayer
{
    public partial class Quote
    {
        public TickDirection BidTickDirection { get; set; }

        public TickDirection AskTickDirection { get; set; }
    }
}
