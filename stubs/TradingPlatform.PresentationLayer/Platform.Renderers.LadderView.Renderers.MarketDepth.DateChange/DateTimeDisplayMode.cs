// Stand-in for the trading platform's API: how a time is shown: its time of day, its date, or both.
namespace Platform.Renderers.LadderView.Renderers.MarketDepth.DateChange
{
    public enum DateTimeDisplayMode
    {
        Time,
        Date,
        DateTime,
    }
}
