// Stand-in for the trading platform's API: why a chart's running command (a mode) is cancelled.
namespace TradingPlatform.PresentationLayer.Drawings
{
    public enum CancelReason
    {
    }
}
