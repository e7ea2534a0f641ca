// Stand-in for the trading platform's API: one exported cell (its value and its text).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterCell
    {
        public object Value { get; set; }
        public string FormattedValue { get; set; }
    }
}
