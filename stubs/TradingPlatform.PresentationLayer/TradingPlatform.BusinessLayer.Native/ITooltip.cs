// Stand-in for the trading platform's API: a native control that shows a tooltip.
namespace TradingPlatform.BusinessLayer.Native
{
    public partial interface ITooltip
    {
        string ToolTip { get; set; }
    }
}
