// Stand-in for the trading platform's API: the chart's time scale (042's renderer, with the chart's time scale settings),
// made once, drawing the chart's main series (handed on each time the series is made again) and handed the chart's mouse
// presses, moves and releases; the chart's windows are made with it.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartTimeScaleRenderer timeScaleRenderer;

        public ChartTimeScaleRenderer TimeScaleRenderer
        {
            get
            {
                if (this.timeScaleRenderer == null)
                {
                    this.timeScaleRenderer = this.CreateTimeScaleRenderer();
                    this.timeScaleRenderer.Series = this.MainCashItemSeries;
                    this.OnReplaceCacheItemSeries += series => this.timeScaleRenderer.Series = series;
                    this.MouseDown += (_, e) => this.timeScaleRenderer.ProcessMouseDown(e);
                    this.MouseMove += (_, e) => this.timeScaleRenderer.ProcessMouseMove(e);
                    this.MouseClick += (_, e) => this.timeScaleRenderer.ProcessMouseUp(e);
                }
                return this.timeScaleRenderer;
            }
        }

        protected virtual ChartTimeScaleRenderer CreateTimeScaleRenderer() => new ChartTimeScaleRenderer(this, this.timeScaleRendererSettings);
    }
}
