// Stand-in for the trading platform's API: how many items a picker lets the user choose (a picker's parameter).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SelectionMode
    {
        Single,
        Multiple,
    }
}
