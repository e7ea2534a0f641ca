// Stand-in for the trading platform's API: the main window of a chart's set of windows is its chart's.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindowsContainer
    {
        public override ChartWindow mainWindow => this.chart.MainWindow;
    }
}
