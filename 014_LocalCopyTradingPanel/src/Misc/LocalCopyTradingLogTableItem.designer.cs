using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace LocalCopyTradingPanel.Misc;

public partial class LocalCopyTradingLogTableItem
{
    public override List<TableColumnDefinition> ColumnsDefinition => _columnsDefinition;

    public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
    {
        string text = null;
        object objectValue;
        switch (columnIndex)
        {
            case 0:
                objectValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_loggerEvent.Date);
                break;
            case 1:
                objectValue = _loggerEvent.ConnectionName;
                break;
            case 2:
                objectValue = _loggerEvent.Event;
                break;
            case 3:
                objectValue = _loggerEvent.OrderRequestParameters != null ? loc._(_orderParametersValue) : string.Empty;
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
