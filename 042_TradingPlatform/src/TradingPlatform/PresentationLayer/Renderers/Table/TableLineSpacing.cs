/*
 * Row spacing: Normal 0, Compact 1, Double 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableLineSpacing
    {
        Normal,
        Compact,
        Double,
    }
}
