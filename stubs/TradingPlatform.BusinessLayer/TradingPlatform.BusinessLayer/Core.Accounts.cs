// Stand-in for the trading platform's API: finding an account again, and the trading operations on many orders and
// positions at once.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public AdvancedTradingOperations AdvancedTradingOperations { get; } = new AdvancedTradingOperations();

        public Account GetAccount(GetAccountRequestParameters parameters) =>
            this.Accounts.FirstOrDefault(a => a.Id == parameters.AccountId && a.ConnectionId == parameters.ConnectionId);
    }
}
