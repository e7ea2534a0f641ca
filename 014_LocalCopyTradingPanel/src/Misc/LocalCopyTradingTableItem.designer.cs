using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace LocalCopyTradingPanel.Misc;

internal partial class LocalCopyTradingTableItem : TableItem
{
    public override List<TableColumnDefinition> ColumnsDefinition => _columnsDefinition;

    public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
    {
        string text = null;
        object objectValue;
        switch (columnIndex)
        {
            case 0:
                objectValue = _localCopyTrading?.Name;
                break;
            case 1:
                objectValue = _localCopyTrading?.Description ?? string.Empty;
                break;
            case 2:
                objectValue = _localCopyTrading?.Connection?.Name;
                break;
            case 3:
                objectValue = string.Join(", ", _localCopyTrading?.Dependencies?.Select(e => e.Connection?.Name ?? "NaN") ?? Enumerable.Empty<string>());
                break;
            case 4:
                objectValue = _localCopyTrading?.IsActive;
                break;
            case 5:
                objectValue = _localCopyTrading is { IsActive: true } ? _stop + loc._(_stopButtonValue) : loc._(_startButtonValue);
                break;
            case 6:
                objectValue = _localCopyTrading == null ? string.Empty : _localCopyTrading.IsActive ? loc._(_statusActive) : loc._(_statusInActive);
                break;
            default:
                objectValue = null;
                break;
        }

        if (requireFormattedValue)
        {
            text = objectValue?.ToString() ?? string.Empty;
        }

        return (objectValue, text);
    }
}
