// Stand-in for the trading platform's API: the sessions the chart follows (its model's), its price scale's settings and
// the settings of its main series (the main price renderer's).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public ISessionsContainer CurrentSessionContainer => this.Model.SessionsContainer;

        public ChartPriceScaleRendererSettings priceScaleRendererSettings { get; } = new ChartPriceScaleRendererSettings();

        public ChartCashItemSeriesSettings cashItemSeriesSettings => this.mainPriceRenderer.cashSettings;
    }
}
