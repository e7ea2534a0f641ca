/*
 * Adapts one CurrencyExposure to a table row with three columns: the currency, its net amount and
 * its gross profit or loss, the last two formatted through the currency's own price format.
 */
namespace ExposureTracking;
using System.Collections.Generic;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
internal sealed class CurrencyExposureItem : TableItem
{
    /// <summary>
    /// The column list is static, so every row shares the same definitions.
    /// </summary>
    public override List<TableColumnDefinition> ColumnsDefinition => columns;
    /// <summary>
    /// Leaves DataObject unset, so such an instance can describe the columns but cannot supply cell
    /// values.
    /// </summary>
    public CurrencyExposureItem()
    {
    }
    public CurrencyExposureItem(CurrencyExposure exposure)
    {
        DataObject = exposure;
    }
    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        CurrencyExposure exposure = (CurrencyExposure)DataObject;
        string formatted = null;
        object value = null;
        switch (columnIndex)
        {
            case 0:
                value = exposure.Currency;
                break;

            case 1:
                formatted = exposure.Currency.FormatPrice(exposure.Amount);
                value = exposure.Amount;
                break;

            case 2:
                value = exposure.GrossPl;
                formatted = exposure.Currency.FormatPrice(exposure.GrossPl);
                break;
        }
        // An index outside 0 to 2 yields (null, null); the currency column gets its text from
        // ToString when formatting is requested.
        if (RequireFormattedValue && formatted == null && value != null)
        {
            formatted = value.ToString();
        }
        return (value, formatted);
    }
    /// <summary>
    /// Definition order matches the column indexes in GetCellValue; the amount and P/L columns sort
    /// numerically.
    /// </summary>
    private static readonly List<TableColumnDefinition> columns = new List<TableColumnDefinition>
    {
        new TableColumnDefinition(loc.key(StringResources.CurrencyColumnHeader()), TableComparingType.Text, 70, true, false),
        new TableColumnDefinition(loc.key(StringResources.AmountColumnHeader()), TableComparingType.Numerical, 70, true, false) { HeaderToolTip = loc.key(StringResources.AmountColumnToolTip()) },
        new TableColumnDefinition(loc.key(StringResources.GrossPlColumnHeader()), TableComparingType.Numerical, 70, true, false) { HeaderToolTip = loc.key(StringResources.GrossPlColumnToolTip()) }
    };
}
