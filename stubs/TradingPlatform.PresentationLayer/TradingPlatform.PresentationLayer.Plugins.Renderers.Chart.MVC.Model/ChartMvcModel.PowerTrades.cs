// Stand-in for the trading platform's API: whether the chart uses its own tick size (one is set, and the user didn't
// turn it off) instead of its symbol's.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        private bool useCustomTickSize = true;

        public bool UseCustomTickSize
        {
            get => this.useCustomTickSize && !double.IsNaN(this.CustomTickSize);
            set => this.useCustomTickSize = value;
        }
    }
}
