// Stand-in for the trading platform's API: the chart's tick size: the user's own when set and in use, else its symbol's.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public double CustomTickSize { get; set; } = double.NaN;

        /// <summary>Whether the user's tick size is used (it is kept when it isn't).</summary>
        public bool UseCustomTickSize { get; set; } = true;

        public double CurrentSymbolTickSize => double.IsNaN(this.CustomTickSize) || !this.UseCustomTickSize ? this.Symbol?.TickSize ?? double.NaN : this.CustomTickSize;
    }
}
