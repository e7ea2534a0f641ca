// Stand-in for the trading platform's API: how Point & Figure boxes are taken from bars.
namespace TradingPlatform.BusinessLayer
{
    public enum PointsAndFiguresStyle
    {
        Classic,
        HighLow,
    }
}
