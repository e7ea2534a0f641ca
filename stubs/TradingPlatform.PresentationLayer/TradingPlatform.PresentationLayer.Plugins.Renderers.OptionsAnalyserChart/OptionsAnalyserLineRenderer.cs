// Stand-in for the trading platform's API: a line that the options analyser's chart draws over its series (the underlier's
// price, the time line, a volatility mark): shown or not, at a price.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.OptionsAnalyserChart
{
    public partial class OptionsAnalyserLineRenderer
    {
        public bool Visible { get; set; } = true;

        public double BasePrice { get; set; } = double.NaN;
    }
}
