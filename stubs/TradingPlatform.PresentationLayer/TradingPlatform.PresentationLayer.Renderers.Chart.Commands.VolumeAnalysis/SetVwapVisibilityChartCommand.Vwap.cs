// Stand-in for the trading platform's API: a VWAP command's number, the visibility it sets (none: it toggles), its copy,
// and the VWAP renderer it is for, which (shown) takes the chart's symbol and loads its VWAP history.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetVwapVisibilityChartCommand
    {
        public SetVwapVisibilityChartCommand(Chart chart, int number, bool visibility)
            : this(chart, number)
        {
            this.Visibility = visibility;
        }

        public int Index { get; private set; }

        public bool? Visibility { get; set; }

        public object Clone() => new SetVwapVisibilityChartCommand(this.chart, this.Index) { Visibility = this.Visibility };

        private ChartVwapRenderer renderer => this.chart.VolumeAnalysisRenderersSet.VwapRenderer(this.Index);

        private void Show()
        {
            var vwap = this.renderer;
            vwap.Visible = this.Visibility ?? !vwap.Visible;
            vwap.CurrentSymbol = this.chart.Model.Symbol;
            if (vwap.Visible)
                vwap.RequestEventsData();
            else
                vwap.CancelVwapDataLoading();
        }
    }
}
