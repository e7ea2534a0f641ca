// Stand-in for the trading platform's API: a drawing on a chart (a line, a shape, a profile tool), as the chart's
// drawings storage saves it.
namespace TradingPlatform.BusinessLayer.Chart
{
    public interface IDrawing
    {
    }
}
