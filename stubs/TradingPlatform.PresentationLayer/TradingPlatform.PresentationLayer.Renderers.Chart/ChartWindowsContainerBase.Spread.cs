// Stand-in for the trading platform's API: the main window of a chart's set of windows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartWindowsContainerBase
    {
        public abstract ChartWindow mainWindow { get; }
    }
}
