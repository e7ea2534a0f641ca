// Stand-in for the trading platform's API: the account operations that a vendor offers (none unless it says so).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual IList<AccountOperation> GetAccountOperations() => new List<AccountOperation>();
    }
}
