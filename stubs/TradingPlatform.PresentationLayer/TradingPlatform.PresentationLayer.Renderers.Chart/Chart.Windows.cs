// Stand-in for the trading platform's API: the chart's windows (its main window; indicators in windows of their own are
// drawn in the main one here), and the change of its indicators or overlays told to its listeners.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public event Action IndicatorsOverlaysChanged;

        public IList<ChartWindow> Windows => new List<ChartWindow> { this.MainWindow };

        public void CallIndicatorsOverlaysChanged() => this.IndicatorsOverlaysChanged?.Invoke();
    }
}
