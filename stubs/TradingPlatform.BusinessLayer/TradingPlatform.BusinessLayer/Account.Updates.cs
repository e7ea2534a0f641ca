// Stand-in for the trading platform's API: an account tells when the connection updated it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public event Action<Account> Updated;
    }
}
