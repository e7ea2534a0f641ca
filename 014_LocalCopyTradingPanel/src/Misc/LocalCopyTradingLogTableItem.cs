/*
 * Wraps one logger event as a read-only table row with four columns: date, connection, action and
 * order parameters. The column constants, the order of the shared column list and the cell switch
 * all use the same indices. Cells are read from the stored event. The date is converted from UTC
 * to the selected time zone. The parameters column is empty unless the event has order request
 * parameters.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace LocalCopyTradingPanel.Misc;

public partial class LocalCopyTradingLogTableItem : TableItem
{
    private const int COLUMN_DATE = 0;
    private const int COLUMN_CONNECTION = 1;
    private const int COLUMN_ACTION = 2;
    internal const int COLUMN_ORDER_PARAMETERS = 3;

    private readonly LocalCopyTradingLoggerEvent _loggerEvent;

    /// <summary>
    /// One static list shared by every row. Its order must match the column constants. The action
    /// column has no width set.
    /// </summary>
    private static readonly List<TableColumnDefinition> _columnsDefinition =
    [
        new TableColumnDefinition(
            loc.key(LocalizationKeys.GenericDate),
            TableComparingType.Date
        )
        {
            Width = 30
        },

        new TableColumnDefinition(
            loc.key(LocalizationKeys.Connection),
            TableComparingType.Text
        )
        {
            Width = 30
        },

        new TableColumnDefinition(
            loc.key(LocalizationKeys.Action),
            TableComparingType.Text
        ),

        new TableColumnDefinition(
            loc.key(LocalizationKeys.OrderParameters),
            TableComparingType.Text
        )
        {
            Width = 15
        },
    ];

    public LocalCopyTradingLogTableItem()
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor, then exposes the event as the row's data object.
    /// </summary>
    public LocalCopyTradingLogTableItem(LocalCopyTradingLoggerEvent loggerEvent) : this()
    {
        _loggerEvent = loggerEvent;
        DataObject   = loggerEvent;
    }
}
