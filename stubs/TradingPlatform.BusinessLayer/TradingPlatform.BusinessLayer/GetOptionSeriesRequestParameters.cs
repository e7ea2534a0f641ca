// Stand-in for the trading platform's API: which underlier's option series to get, on which connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class GetOptionSeriesRequestParameters
    {
        public string ConnectionId { get; set; }

        public string UnderlierId { get; set; }

        public string ExchangeId { get; set; }
    }
}
