// Stand-in for the trading platform's API (until 042's time scale settings are in the build): a drawing at a separator
// line of the time scale.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TimeScaleRendererExternalDrawingForSeparatorLineItem
    {
    }
}
