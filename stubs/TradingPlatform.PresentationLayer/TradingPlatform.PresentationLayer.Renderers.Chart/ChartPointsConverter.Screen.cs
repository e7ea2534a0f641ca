// Stand-in for the trading platform's API: from prices and bar indexes to a window's pixels (and a pixel column to a bar).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPointsConverter
    {
        public double GetScreenY(double price) => this.GetScreenYFast(price, this.window.ClientRectangle.Bottom);

        public double GetScreenYFast(double price, int bottomY) =>
            this.window.MaxPrice == this.window.MinPrice ? double.NaN : bottomY - (price - this.window.MinPrice) * this.window.Height / (this.window.MaxPrice - this.window.MinPrice);

        public double GetScreenX(double barIndex) => this.window.ClientRectangle.Left + (barIndex - this.window.FirstBarIndex) * this.window.XScale;

        public double GetBarIndexByScreenX(double x) =>
            this.window.XScale == 0 ? this.window.FirstBarIndex : this.window.FirstBarIndex + (x - this.window.ClientRectangle.Left) / this.window.XScale;
    }
}
