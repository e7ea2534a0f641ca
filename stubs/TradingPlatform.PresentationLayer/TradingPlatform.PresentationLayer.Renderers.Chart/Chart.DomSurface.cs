// Stand-in for the trading platform's API: what a kind of chart (the DOM surface) makes its own: its main window and
// its set of windows; and the chart's listeners told when its main series is made again.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public event Action<ChartCashItemSeries> OnReplaceCacheItemSeries;

        protected virtual ChartWindow CreateMainWindow() => new ChartWindow(new ChartPriceScaleRenderer(this), null);

        protected virtual ChartWindowsContainer CreateWindowsContainer() => new ChartWindowsContainer(this, this.TimeScaleRenderer);

        protected void CallReplaceCacheItemSeries() => this.OnReplaceCacheItemSeries?.Invoke(this.MainCashItemSeries);
    }
}
