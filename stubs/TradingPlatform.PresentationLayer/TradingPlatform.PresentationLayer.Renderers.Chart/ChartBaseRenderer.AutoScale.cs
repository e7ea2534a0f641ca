// Stand-in for the trading platform's API: whether a renderer's prices count in its window's scale, and the range of
// prices it draws (none of the base's own).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public bool UseInAutoScale { get; set; }

        public virtual bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            min = double.MaxValue;
            max = double.MinValue;
            return false;
        }
    }
}
