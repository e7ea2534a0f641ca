/*
 * Defines two account-scope options whose Description attributes supply display labels.
 */
using System.ComponentModel;

namespace CryptoBalances;

internal enum CryptoAccountsGroupingMode
{
    [Description("Single account")] ByAccounts,
    [Description("All accounts")] ByCrypto,
}
