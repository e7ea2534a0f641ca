// Stand-in for the trading platform's API: the chart's texts follow the language: its tooltip is rebuilt.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBase
    {
        public virtual void Localize() => this.UpdateTooltip();
    }
}
