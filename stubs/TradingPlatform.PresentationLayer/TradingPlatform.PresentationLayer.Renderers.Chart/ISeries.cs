// Stand-in for the trading platform's API: a chart series' values (by index and level) and their count.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface ISeries
    {
        double GetValue(int index, int level);

        int Count { get; }

        int Length { get; }
    }
}
