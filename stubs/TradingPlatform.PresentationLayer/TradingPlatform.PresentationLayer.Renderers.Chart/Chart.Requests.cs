// Stand-in for the trading platform's API: the chart's requests of its panel that its commands make (the overlay screen,
// the symbol and indicator lookups, the object manager, the time & sales and order entry beside it), the panel's answers
// whether those are shown, and the zoom (how many bars its main window shows).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public enum StatusOf
        {
            TimeSales,
            TradingToolbar,
        }

        public event Action OverlayScreenRequested;

        public ChartNewToolStrategy NewToolStrategy { get; } = new ChartNewToolStrategy();

        public void CallOverlayScreenRequested() => this.OverlayScreenRequested?.Invoke();

        public void CallShowTimeSalesRequested() => this.ShowTimeSalesRequested?.Invoke();

        public void CallShowTradingToolbarRequested() => this.ShowTradingToolbarRequested?.Invoke();

        public void CallSymbolChangingRequested() => this.SymbolChangingRequested?.Invoke();

        public void CallIndicatorLookupRequested() => this.IndicatorLookupRequested?.Invoke();

        public void CallObjectManagerRequested() => this.ObjectManagerRequested?.Invoke();

        public bool GetShowTimeSalesStatus() => this.GetStatus(StatusOf.TimeSales);

        public bool GetStatus(StatusOf what)
        {
            var args = new ShowToolBarStatusEventArgs();
            (what == StatusOf.TimeSales ? this.ShowTimeSalesStatusRequested : this.ShowTradingToolbarStatusRequested)?.Invoke(args);
            return args.Status;
        }

        /// <summary>Shows the factor more (or fewer) bars, at least one.</summary>
        public void Zoom(double factor)
        {
            this.MainWindow.im = Math.Max(1, Math.Round(this.MainWindow.im * factor));
            this.CheckAndSeti1(this.i1);
        }
    }
}
