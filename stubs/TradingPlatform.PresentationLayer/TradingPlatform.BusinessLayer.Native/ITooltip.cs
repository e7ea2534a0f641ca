// Stand-in for the trading platform's API: a native control that shows a tooltip.
namespace TradingPlatform.BusinessLayer.Native
{
    public interface ITooltip
    {
        string ToolTip { get; set; }
    }
}
