// Stand-in for the trading platform's API: a chart command that is on or off (shown checked in menus and toolbars).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface ICheckable
    {
        bool IsActive { get; }
    }
}
