// Stand-in for the trading platform's API: how a series' prices are shown (absolute, log or relative) and the converters
// of the log and relative scales (the active one is that of the scale shown; none for absolute prices).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesSettings
    {
        public ChartCashItemSeriesDataType DataType { get; set; }

        public ChartSeriesDataConverter logDataConverter { get; } = new ChartSeriesLogDataConverter();

        public ChartSeriesDataConverter relativeDataConverter { get; } = new ChartSeriesRelativeDataConverter();

        public ChartSeriesDataConverter ActiveConverter => this.DataType switch
        {
            ChartCashItemSeriesDataType.Log => this.logDataConverter,
            ChartCashItemSeriesDataType.Relative => this.relativeDataConverter,
            _ => null,
        };
    }
}
