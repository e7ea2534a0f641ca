// Stand-in for the trading platform's API: the TPO chart's colouring modes (the settings' list and the quick settings' list name them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartColoringMode
    {
        SingleColor,
        TimeBased24H,
        TimeBased12H4H,
        TimeBased2H,
        TimeBased1H,
        TimeBased30M,
        TimeBased15M,
        DirectionBased,
        Segments,
        BasedOnOpenCloseDirection,
        Default,
        Delta,
        DeltaPercent,
        DeltaRangePercent,
        CumulativeDelta,
        BidAsk,
        Bid,
        Ask,
        Volume,
        AccumulatedVolume,
    }
}
