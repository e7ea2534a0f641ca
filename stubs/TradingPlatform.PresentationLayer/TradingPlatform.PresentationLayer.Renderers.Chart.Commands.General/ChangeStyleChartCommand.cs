// Stand-in for the trading platform's API: the chart command that changes how the chart draws its bars.
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class ChangeStyleChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly ChartDrawingType style;

        public ChangeStyleChartCommand(Chart chart, ChartDrawingType style)
        {
            this.chart = chart;
            this.style = style;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ChangeStyleChartCommand);

        public void Execute()
        {
            this.chart.Model.ChartDrawingType = this.style;
            this.chart.Model.RaiseItemChanged(ModelDataType.StyleChanged, this.style);
        }
    }
}
