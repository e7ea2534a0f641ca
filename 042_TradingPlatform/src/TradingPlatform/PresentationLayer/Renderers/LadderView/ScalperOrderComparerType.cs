/*
 * Order sort key: ByTime 0, the default, or ById 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ScalperOrderComparerType
    {
        ByTime,

        ById
    } 
}
