// Stand-in for the trading platform's API: turns a series' prices into the values that its price scale shows (and back).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartSeriesDataConverter
    {
        public abstract double Calculate(double value);

        public abstract double Revert(double value);
    }
}
