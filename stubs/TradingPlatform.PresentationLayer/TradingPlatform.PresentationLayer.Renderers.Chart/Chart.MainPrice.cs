// Stand-in for the trading platform's API: the chart's main price renderer and the clock it reads its ranges against.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public ChartMainPriceRenderer mainPriceRenderer { get; } = new ChartMainPriceRenderer();

        public TimeUtils DateTimeProvider => Core.Instance.TimeUtils;
    }
}
