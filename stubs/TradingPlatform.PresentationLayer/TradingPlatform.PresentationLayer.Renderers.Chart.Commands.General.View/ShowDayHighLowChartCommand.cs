// Stand-in for the trading platform's API: the chart command that shows or hides the day's high and low lines of a chart's
// day high/low renderer.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowDayHighLowChartCommand : IChartCommand, ICheckable
    {
        private readonly ChartDayHighLowRenderer renderer;

        public ShowDayHighLowChartCommand(ChartDayHighLowRenderer renderer) => this.renderer = renderer;

        public bool Visible => true;

        public bool Enabled => this.renderer != null;

        public string VisualName => nameof(ShowDayHighLowChartCommand);

        public bool IsActive => this.renderer.Visible;

        public void Execute() => this.renderer.Visible = !this.renderer.Visible;
    }
}
