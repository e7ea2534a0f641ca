// Stand-in for the trading platform's API: the id that the exchange gave a trade print.
namespace TradingPlatform.BusinessLayer
{
    public partial class Last
    {
        public string TradeId { get; set; }
    }
}
