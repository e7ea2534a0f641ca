// Stand-in for the trading platform's API: what the TPO chart takes of the host chart: the series data it makes of the
// history it loads (a chart of another kind makes its own), and its time scale's settings.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public ChartTimeScaleRendererSettings timeScaleRendererSettings { get; } = new ChartTimeScaleRendererSettings();

        protected virtual CashItem CreateCashItem(HistoricalData history) => new CashItem(history);
    }
}
