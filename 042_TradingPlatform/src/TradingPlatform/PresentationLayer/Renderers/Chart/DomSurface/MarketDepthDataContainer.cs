/*
 * Holds one order book level and its side for display. Every value reads NaN until a level is
 * assigned, and PopulateLevel2 ignores null, so the previous level is kept.
 */
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

public class MarketDepthDataContainer
{
    public PriceType PriceType { get; private set; }
    private Level2Item _level2Item;
    public double Price => _level2Item?.Price ?? double.NaN;

    public double Size => _level2Item?.Size ?? double.NaN;

    public double Imbalance => _level2Item?.ImbalancePercent ?? double.NaN;

    public double Cumulative => _level2Item?.Cumulative ?? double.NaN;

    internal void PopulateLevel2(Level2Item level2Item, PriceType priceType)
    {
        if (level2Item is null)
        {
            return;
        }
        
        _level2Item = level2Item;
        PriceType = priceType;
    }
}
