// Stand-in for the trading platform's API: the chart command that shows or hides the previous day's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousDayHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousDayHighChartCommand(Chart chart) : base(chart, r => r.PrevHighVisible, (r, v) => r.PrevHighVisible = v) { }
    }
}
