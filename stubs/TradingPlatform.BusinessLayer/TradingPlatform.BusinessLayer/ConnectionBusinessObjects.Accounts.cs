// Stand-in for the trading platform's API: the accounts that a connection loaded.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Account[] Accounts => Core.Instance.Accounts.Where(a => a.Connection == this.connection).ToArray();
    }
}
