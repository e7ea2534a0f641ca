// Stand-in for the trading platform's API: the account operations that a connection's vendor offers.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public IList<AccountOperation> AccountOperations => this.connection.Vendor?.GetAccountOperations() ?? new List<AccountOperation>();
    }
}
