// Stand-in for the trading platform's API: what of the chart's model a command changes.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View
{
    public enum ModelDataType
    {
        Symbol,
        Period,
        Range,
        SymbolChanged,
        AggregationChanged,
        RangeChanged,
        SymbolDataProviderChanged,
        ChartType,
        CurrentChartType,
        Styles,
        StyleChanged,
        InvalidBars,
        Show24K,
        CustomSession,
        CustomTickSize,
        HistoryPeriod,
    }
}
