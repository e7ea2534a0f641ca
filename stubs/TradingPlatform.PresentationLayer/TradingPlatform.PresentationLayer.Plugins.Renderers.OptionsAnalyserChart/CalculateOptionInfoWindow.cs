// Stand-in for the trading platform's API: the options analyser's info box for a price: the texts that its owner fills.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.OptionsAnalyserChart
{
    public partial class CalculateOptionInfoWindow
    {
        public double Price { get; set; }
        public string Delta { get; set; }
        public string Gamma { get; set; }
        public string Theta { get; set; }
        public string Vega { get; set; }
        public string Rhoo { get; set; }
        public string Intrinstric { get; set; }
        public string PnL { get; set; }
    }
}
