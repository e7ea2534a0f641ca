// Stand-in for the trading platform's API: a cell of an exported table (its value and the text shown for it).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterCell
    {
        public object Value { get; set; }

        public string FormattedValue { get; set; }
    }
}
