using System.ComponentModel;

namespace CryptoBalancesPanel;

/// <summary>
/// Selects whether balances come from one account or from every account.
/// </summary>
internal enum AccountScope
{
    [Description("Single account")] SingleAccount,
    [Description("All accounts")] AllAccounts,
}
