/*
 * Presents one named statistic from a shared AccountPerformanceHolder as a table row. All
 * instances share the same six column definitions. The last two, group and sort index, are hidden
 * and carry data for grouping and ordering rather than for display. GetCellValue maps a column
 * index to a raw value plus display text, reading the holder on every call, so rows show current
 * numbers without being rebuilt. The item type chooses which holder field feeds the value, max and
 * average columns and how the number is formatted. Any pairing that is not listed yields NaN,
 * which is shown as "Not available".
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace AccountPerformancePanel;

using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Table;

internal class AccountPerformanceItem : TableItem
{
    /// <summary>
    /// Static and shared by every row, so a change here affects all items.
    /// </summary>
    private static readonly List<TableColumnDefinition> ColumnDefinitions = new()
    {
        new TableColumnDefinition("Statistic", TableComparingType.String, 70, true),
        new TableColumnDefinition("Value", TableComparingType.Double, 70, true),
        new TableColumnDefinition("Max Value", TableComparingType.Double, 70, true),
        new TableColumnDefinition("Average", TableComparingType.Double, 70, true),
        new TableColumnDefinition("Group", TableComparingType.String, 70, true) { Visible = false, Hidden = true },
        new TableColumnDefinition("SortIndex", TableComparingType.Int, 70, true) {Visible = false, Hidden = true}
    };

    private readonly AccountPerformanceHolder _stats;
    /// <summary>
    /// Selects which holder field each numeric column reads and which formatting branch applies.
    /// </summary>
    private readonly AccountPerformanceItemType _performanceItemType;

    public int SortIndex { get; private set; }
    public string Name { get; private set; }
    public string Group { get; private set; }

    public override List<TableColumnDefinition> ColumnsDefinition => ColumnDefinitions;

    /// <summary>
    /// Leaves no holder, type, name or group attached.
    /// </summary>
    public AccountPerformanceItem()
    {
        
    }

    /// <summary>
    /// The holder is kept by reference, so later Push calls on it show up in this row.
    /// </summary>
    public AccountPerformanceItem(AccountPerformanceHolder stats, AccountPerformanceItemType tradeStatsKey, string name, string group, int sortIndex)
    {
        SortIndex = sortIndex;
        Name = name;
        Group = group;
        _performanceItemType = tradeStatsKey;
        _stats = stats;
    }

    /// <summary>
    /// Returns the raw object used for comparison together with the display text. Columns without
    /// dedicated formatting fall back to ToString of the raw value.
    /// </summary>
    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        string stringValue = null;
        object objectValue = null;

        switch (columnIndex)
        {
            case 0:
                objectValue = loc._(Name);
                break;

            case 1:
                // The raw object stays a double so comparison remains numeric, while the string
                // carries currency and rounding.
                double value = GetAccountPerformanceItemValue();
                objectValue = value;
                stringValue = GetPerformanceItemValueString(value);
                break;

            case 2:
                double maxValue = GetAccountPerformanceItemMaxValue();
                objectValue = maxValue;
                stringValue = GetPerformanceItemValueString(maxValue);
                break;

            case 3:
                double avg = GetAccountPerformanceItemAvgValue();
                objectValue = avg;
                stringValue = GetPerformanceItemValueString(avg);
                break;

            case 4:
                objectValue = loc._(Group);
                break;

            case 5:
                // Raw int for the hidden SortIndex column, with no formatting.
                objectValue = SortIndex;
                break;
        }

        // An index outside 0 to 5 leaves both values null, and the method returns (null, null).
        if (stringValue == null && objectValue != null)
            stringValue = objectValue.ToString();

        return (objectValue, stringValue);
    }

    /// <summary>
    /// Counts and streaks are ints widened to double. Types not listed here give NaN.
    /// </summary>
    private double GetAccountPerformanceItemValue()
        => _performanceItemType switch
        {
            AccountPerformanceItemType.ProfitFactor => _stats.ProfitFactor,
            AccountPerformanceItemType.RecoveryFactor => _stats.RecoveryFactor,
            AccountPerformanceItemType.WinLossRatio => _stats.WinLossRatio,
            AccountPerformanceItemType.Drawdown => _stats.Drawdown.Value,
            AccountPerformanceItemType.TotalTradesCount => _stats.Total.TradesCount,
            AccountPerformanceItemType.TotalProfitLoss => _stats.Total.SumImpact.Value,
            AccountPerformanceItemType.Fee => _stats.Commission,
            AccountPerformanceItemType.WinTradesCount => _stats.Win.TradesCount,
            AccountPerformanceItemType.Profit => _stats.Win.SumImpact.Value,
            AccountPerformanceItemType.WinStreak => _stats.Win.Streak.Value,
            AccountPerformanceItemType.LossTradesCount => _stats.Loss.TradesCount,
            AccountPerformanceItemType.Loss => _stats.Loss.SumImpact.Value,
            AccountPerformanceItemType.LossStreak => _stats.Loss.Streak.Value,
            _ => double.NaN
        };

    /// <summary>
    /// Only drawdown, total, profit, loss and the two streaks have an extreme. Given how the holder
    /// fills Max, it is the lowest value for drawdown and loss and the highest for the rest.
    /// </summary>
    private double GetAccountPerformanceItemMaxValue()
        => _performanceItemType switch
        {
            AccountPerformanceItemType.Drawdown => _stats.Drawdown.Max,
            AccountPerformanceItemType.TotalProfitLoss => _stats.Total.SumImpact.Max,
            AccountPerformanceItemType.Profit => _stats.Win.SumImpact.Max,
            AccountPerformanceItemType.WinStreak => _stats.Win.Streak.Max,
            AccountPerformanceItemType.Loss => _stats.Loss.SumImpact.Max,
            AccountPerformanceItemType.LossStreak => _stats.Loss.Streak.Max,
            _ => double.NaN
        };

    /// <summary>
    /// Averages exist only for the total, profit and loss results.
    /// </summary>
    private double GetAccountPerformanceItemAvgValue()
        => _performanceItemType switch
        {
            AccountPerformanceItemType.TotalProfitLoss => _stats.Total.SumImpact.Avg,
            AccountPerformanceItemType.Profit => _stats.Win.SumImpact.Avg,
            AccountPerformanceItemType.Loss => _stats.Loss.SumImpact.Avg,            
            _ => double.NaN
        };

    private string GetPerformanceItemValueString(double value)
    {
        // NaN is caught here, so no formatter below ever receives it.
        if (double.IsNaN(value))
            return "Not available";

        // Money types use the holder's asset currency formatting when an Asset is set, and
        // otherwise a plain number with no decimals. Counts and streaks show with no decimals, and
        // the ratios fall through to two decimals.
        return _performanceItemType switch
        {
            AccountPerformanceItemType.Drawdown or AccountPerformanceItemType.TotalProfitLoss or AccountPerformanceItemType.Fee or
            AccountPerformanceItemType.Profit or AccountPerformanceItemType.Loss => _stats.Asset?.FormatPriceWithCurrency(value, true) ?? value.Format(0, false),

            AccountPerformanceItemType.TotalTradesCount or AccountPerformanceItemType.WinTradesCount or AccountPerformanceItemType.WinStreak or
            AccountPerformanceItemType.LossTradesCount or AccountPerformanceItemType.LossStreak => value.Format(0, false),

            _ => value.Format(2, false)
        };
    }

}
