// Stand-in for the trading platform's API: whether a chart renderer is shown, and whether it takes the user's clicks.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;
    }
}
