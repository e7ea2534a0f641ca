// Stand-in for the trading platform's API: the chart command that shows or hides the previous day's high and low lines of
// a chart's day high/low renderer.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousDayHighLowChartCommand : IChartCommand, ICheckable
    {
        private readonly ChartDayHighLowRenderer renderer;

        public ShowPreviousDayHighLowChartCommand(ChartDayHighLowRenderer renderer) => this.renderer = renderer;

        public bool Visible => true;

        public bool Enabled => this.renderer != null;

        public string VisualName => nameof(ShowPreviousDayHighLowChartCommand);

        public bool IsActive => this.renderer.PrevHightLow;

        public void Execute() => this.renderer.PrevHightLow = !this.renderer.PrevHightLow;
    }
}
