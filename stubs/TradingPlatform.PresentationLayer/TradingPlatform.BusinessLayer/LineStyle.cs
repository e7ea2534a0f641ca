// Stand-in for the trading platform's API: the style of a drawn line (the pen's dash pattern).
namespace TradingPlatform.BusinessLayer
{
    public enum LineStyle
    {
        Solid,
        Dash,
        DashSpace,
    }
}
