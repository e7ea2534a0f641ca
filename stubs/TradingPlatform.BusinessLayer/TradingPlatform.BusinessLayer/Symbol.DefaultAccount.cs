// Stand-in for the trading platform's API: the account that trading on a symbol uses unless the user picks another: the
// first account of the symbol's connection.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public Account GetDefaultAccount() => Core.Instance.Accounts.FirstOrDefault(a => a.Connection == this.Connection);
    }
}
