// Stand-in for the trading platform's API: the connection, exchange and underlier whose futures contracts are asked for.
namespace TradingPlatform.BusinessLayer
{
    public partial class GetFutureContractsRequestParameters
    {
        public string ConnectionId { get; set; }
        public string ExchangeId { get; set; }
        public string UnderlierId { get; set; }
    }
}
