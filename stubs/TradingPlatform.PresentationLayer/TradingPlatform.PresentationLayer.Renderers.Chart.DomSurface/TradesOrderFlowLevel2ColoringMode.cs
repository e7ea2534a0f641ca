// Stand-in for the trading platform's API: how the DOM surface colours a book level: by its size against the largest of
// the whole book or of its price's own history, in one or two colours, from low to high, or not at all.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public enum TradesOrderFlowLevel2ColoringMode
    {
        ByTottalVolume,
        ByPriceLevelVolume,
        None,
        Monochrome,
        Bichrome,
        HighLow,
    }
}
