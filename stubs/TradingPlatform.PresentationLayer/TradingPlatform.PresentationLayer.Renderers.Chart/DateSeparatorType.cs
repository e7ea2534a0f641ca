// Stand-in for the trading platform's API: the kind of time boundary a shown bar opens (none, or a new minute step, hour,
// day, week, month or year), finest first, as the time scale keeps one list of labels per kind.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum DateSeparatorType
    {
        None,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year
    }
}
