// Stand-in for the trading platform's API: a request for one account by id.
namespace TradingPlatform.BusinessLayer
{
    public partial class GetAccountRequestParameters : RequestParameters
    {
        public string ConnectionId { get; set; }
        public string AccountId { get; set; }
    }
}
