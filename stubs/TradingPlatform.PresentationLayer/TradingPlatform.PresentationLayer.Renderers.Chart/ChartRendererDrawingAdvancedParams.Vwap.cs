// Stand-in for the trading platform's API: what the chart tells its renderers with a drawing (e.g. which layer it draws)
// and the price markers they hand back for its price scale.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Dictionary<ChartRendererDrawingAdvancedParamsEnum, object> Tag { get; } = new Dictionary<ChartRendererDrawingAdvancedParamsEnum, object>();

        public List<DrawPointer> DrawPointers { get; } = new List<DrawPointer>();
    }
}
