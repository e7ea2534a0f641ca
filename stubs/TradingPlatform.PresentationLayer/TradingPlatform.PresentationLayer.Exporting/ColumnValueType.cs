// Stand-in for the trading platform's API: what an exported column holds.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public enum ColumnValueType
    {
        Unknown,
        String,
        Text,
        Number,
        Time,
        IndicatorValue,
    }
}
