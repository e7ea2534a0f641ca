// Stand-in for the trading platform's API: an account is locked while its connection's rules forbid its trading (a rule
// RULE_ALLOW_TRADING whose value is false); no account (null) is not locked.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class AccountExtensions
    {
        public static bool IsLocked(this Account account) =>
            account != null && account.Connection.Rules.Any(r => r.Name == Messages.RULE_ALLOW_TRADING && false.Equals(r.Value));
    }
}
