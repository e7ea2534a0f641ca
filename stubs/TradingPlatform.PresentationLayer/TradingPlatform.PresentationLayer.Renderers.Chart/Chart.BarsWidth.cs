// Stand-in for the trading platform's API: the width in pixels of one bar of the chart's main window.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public int BarsWidth => (int)this.MainWindow.XScale;
    }
}
