// Stand-in for the trading platform's API: a chart renderer told that the theme changed (the base keeps no colours).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual void ThemeChanged(bool applyToTable)
        {
        }
    }
}
