// Stand-in for the trading platform's API (until 042's ChartTimeScaleRenderer is in the build): a chart's time scale,
// with the drawings that others add at its separator lines.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartTimeScaleRenderer : ChartBaseRenderer
    {
        public List<TimeScaleRendererExternalDrawingForSeparatorLineItem> ExternalDrawingsForSeparatorLines;
    }
}
