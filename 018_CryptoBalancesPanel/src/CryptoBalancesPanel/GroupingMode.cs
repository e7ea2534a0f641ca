/*
 * Defines two balance-grouping options, each labeled for display by its Description attribute.
 */
using System.ComponentModel;

namespace CryptoBalances;

internal enum CryptoBalanceGroupingMode
{
    [Description("Group by asset")] ByCurrency,
    [Description("Group by connection")] ByConnection,
}
