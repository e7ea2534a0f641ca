// Stand-in for the trading platform's API: the chart command that shows or hides one column of the chart's time
// statistics.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetBarStatisticsColumnVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly ChartBarStatisticRenderer renderer;
        private readonly VolumeAnalysisField field;

        public SetBarStatisticsColumnVisibilityChartCommand(ChartBarStatisticRenderer renderer, VolumeAnalysisField field)
        {
            this.renderer = renderer;
            this.field = field;
        }

        public bool Visible => true;

        public bool Enabled => this.renderer != null;

        public string VisualName => this.renderer.ColumnsSettings[this.field].Text ?? this.field.ToString();

        public bool IsActive => this.renderer.IsColumnVisble(this.field);

        public void Execute() => this.renderer.SetColumnVisibility(this.field, !this.IsActive);
    }
}
