// Stand-in for the trading platform's API: one cell of a table row.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public TableCell(object value, string formattedValue)
        {
            this.Value = value;
            this.FormattedValue = formattedValue;
        }

        public object Value { get; set; }
        public string FormattedValue { get; set; }

        public override string ToString() => this.FormattedValue ?? this.Value?.ToString() ?? string.Empty;
    }
}
