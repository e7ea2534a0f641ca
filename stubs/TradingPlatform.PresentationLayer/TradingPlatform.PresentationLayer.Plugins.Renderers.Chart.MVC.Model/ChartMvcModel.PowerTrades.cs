// Stand-in for the trading platform's API: whether the chart uses its own tick size (one is set) instead of its symbol's.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public bool UseCustomTickSize => !double.IsNaN(this.CustomTickSize);
    }
}
