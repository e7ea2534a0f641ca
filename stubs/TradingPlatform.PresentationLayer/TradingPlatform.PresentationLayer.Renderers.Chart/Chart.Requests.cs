// Stand-in for the trading platform's API: the chart's requests of its panel that its commands make (the overlay screen,
// the time & sales beside it) and the panel's answer whether the time & sales is shown.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public event Action OverlayScreenRequested;

        public ChartNewToolStrategy NewToolStrategy { get; } = new ChartNewToolStrategy();

        public void CallOverlayScreenRequested() => this.OverlayScreenRequested?.Invoke();

        public void CallShowTimeSalesRequested() => this.ShowTimeSalesRequested?.Invoke();

        public bool GetShowTimeSalesStatus()
        {
            var args = new ShowToolBarStatusEventArgs();
            this.ShowTimeSalesStatusRequested?.Invoke(args);
            return args.Status;
        }
    }
}
