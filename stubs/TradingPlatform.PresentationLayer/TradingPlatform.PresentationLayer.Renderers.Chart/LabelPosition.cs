// Stand-in for the trading platform's API: where a histogram's value labels stand.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum LabelPosition
    {
        None,
        Left,
        Right,
        Short,
        Hide,
    }
}
