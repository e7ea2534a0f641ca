// Stand-in for the trading platform's API: the account to trade a symbol with: the given one when it is of the
// symbol's connection, else the first account of that connection.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public Account GetDefaultAccount(Account account) =>
            account != null && account.ConnectionId == this.ConnectionId ? account : Core.Instance.Accounts.FirstOrDefault(a => a.ConnectionId == this.ConnectionId);
    }
}
