// Stand-in for the trading platform's API: when a part of a trading tool is shown.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum TradingToolBaseStyleElementVisibility
    {
        Visible,
        VisibleOnHover,
        Hidden
    }
}
