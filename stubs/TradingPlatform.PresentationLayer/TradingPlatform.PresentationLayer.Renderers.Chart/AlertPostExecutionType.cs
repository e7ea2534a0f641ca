// Stand-in for the trading platform's API: what a vertical alert line does after it fired: nothing, turn itself off, or
// go away.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum AlertPostExecutionType
    {
        None,
        Disable,
        Remove,
    }
}
