// Stand-in for the trading platform's API: the scale of the options analyser's chart that marks the underlier's price
// deviations: the range it marks, around the symbol's last price, one and two times the day's range away.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Scale
{
    public partial class DeviationScaleRenderer
    {
        public double Low { get; private set; } = double.NaN;
        public double High { get; private set; } = double.NaN;

        public void UpdateRange(Symbol symbol)
        {
            double range = symbol.High - symbol.Low;
            (this.Low, this.High) = double.IsNaN(range) ? (double.NaN, double.NaN) : (symbol.Last - 2 * range, symbol.Last + 2 * range);
        }
    }
}
