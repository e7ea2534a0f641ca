using System.ComponentModel;

namespace CryptoBalancesPanel;

/// <summary>
/// Selects whether balance rows are grouped by asset or by connection.
/// </summary>
internal enum GroupingMode
{
    [Description("Group by asset")] ByAsset,
    [Description("Group by connection")] ByConnection,
}
