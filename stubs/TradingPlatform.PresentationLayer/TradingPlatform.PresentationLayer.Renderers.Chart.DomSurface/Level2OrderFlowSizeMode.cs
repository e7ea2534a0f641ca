// Stand-in for the trading platform's API: the range of sizes the DOM surface's colours span: the sizes shown, cut at
// the lower and upper percentages (Delta), or a smallest and largest size the user gives (Custom).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public enum Level2OrderFlowSizeMode
    {
        Delta,
        Custom,
    }
}
