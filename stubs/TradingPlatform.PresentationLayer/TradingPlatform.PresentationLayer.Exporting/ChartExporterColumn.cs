// Stand-in for the trading platform's API: a column that a chart exports; the user ticks it by its visual name (the
// header when it has none); a hidden one isn't offered.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ChartExporterColumn : ExporterColumn
    {
        private string formattedVisualName;

        public string FormattedVisualName
        {
            get => string.IsNullOrEmpty(this.formattedVisualName) ? this.Header : this.formattedVisualName;
            set => this.formattedVisualName = value;
        }

        public bool IsHidden { get; set; }
    }
}
