// Stand-in for the trading platform's API: an account's loading state and the request that finds it again.
namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        /// <summary>An account made from its connection's message is fully loaded.</summary>
        public BusinessObjectState State => BusinessObjectState.Fully;

        public GetAccountRequestParameters CreateInfo() => new GetAccountRequestParameters { ConnectionId = this.ConnectionId, AccountId = this.Id };
    }
}
