// Stand-in for the trading platform's API: a chart command that stays on until cancelled (a mode), and the reason.
using TradingPlatform.PresentationLayer.Drawings;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public interface ILongRunningChartCommand : IChartCommand
    {
        bool CancelExecuting(CancelReason reason);
    }
}
