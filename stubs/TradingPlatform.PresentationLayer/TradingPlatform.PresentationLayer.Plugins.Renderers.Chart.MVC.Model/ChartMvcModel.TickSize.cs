// Stand-in for the trading platform's API: the chart's tick size: the user's own when set and in use, else its symbol's.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public double CustomTickSize { get; set; } = double.NaN;

        public double CurrentSymbolTickSize => !this.UseCustomTickSize ? this.Symbol?.TickSize ?? double.NaN : this.CustomTickSize;
    }
}
