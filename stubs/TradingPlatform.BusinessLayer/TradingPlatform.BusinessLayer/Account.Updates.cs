// Stand-in for the trading platform's API: an account tells when the connection updated it; its netting type; its lock
// (the user's "Is Account Locked" property).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public event Action<Account> Updated;

        public NettingType NettingType { get; private set; }

        public bool IsLocked() => Core.Instance.CustomAccountPropertiesProvider.GetProperty(this, CustomAccountPropertiesProvider.IsLockedProperty) is true;
    }
}
