// Stand-in for the trading platform's API: the relative price scale's converter: a price as the percent it is away from
// the base price.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartSeriesRelativeDataConverter : ChartSeriesDataConverter
    {
        public double BasePrice { get; set; } = double.NaN;

        public override double Calculate(double value) => double.IsNaN(this.BasePrice) || this.BasePrice == 0 ? value : (value - this.BasePrice) / this.BasePrice * 100;

        public override double Revert(double value) => double.IsNaN(this.BasePrice) || this.BasePrice == 0 ? value : this.BasePrice + value * this.BasePrice / 100;
    }
}
