// Stand-in for the trading platform's API: the chart command that shows or hides the day's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowDayHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowDayHighChartCommand(Chart chart) : base(chart, r => r.HighVisible, (r, v) => r.HighVisible = v) { }
    }
}
