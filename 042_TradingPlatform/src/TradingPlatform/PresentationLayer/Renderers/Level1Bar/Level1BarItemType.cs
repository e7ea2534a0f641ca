/*
 * Value kind of a Level 1 bar item: Numerical 0 or DateTime 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Level1Bar
{
    public enum Level1BarItemType { Numerical, DateTime }
}
