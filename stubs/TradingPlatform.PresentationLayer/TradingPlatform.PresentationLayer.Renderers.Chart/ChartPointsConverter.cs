// Stand-in for the trading platform's API: turns a window's pixel row into the price at that row.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPointsConverter
    {
        private readonly ChartWindow window;

        public ChartPointsConverter(ChartWindow window) => this.window = window;

        public double GetDataY(double y) =>
            this.window.Height <= 0 ? double.NaN : this.window.MaxPrice - (this.window.MaxPrice - this.window.MinPrice) * y / this.window.Height;
    }
}
