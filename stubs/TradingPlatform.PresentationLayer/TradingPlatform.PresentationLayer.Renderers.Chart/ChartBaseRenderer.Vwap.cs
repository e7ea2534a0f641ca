// Stand-in for the trading platform's API: whether a renderer's prices count in the chart's auto-scale, and the lowest
// and highest it drew in a window (none by default).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual bool UseInAutoScale { get; set; }

        public virtual bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            min = double.MaxValue;
            max = double.MinValue;
            return false;
        }
    }
}
