// Stand-in for the trading platform's API: the chart's scrolling: i1 is the index of the newest bar that its main window
// shows (0 is the oldest bar); it stays between the first window's worth of bars and the newest bar.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartWindow mainWindow;

        public ChartWindow MainWindow => this.mainWindow ??= new ChartWindow(this);

        public ChartWindowsContainer windowsContainer => new ChartWindowsContainer(this);

        public double i1 { get; private set; }

        private int LastBarIndex => (this.MainCashItemSeries?.CashItem.Count ?? 0) - 1;

        public void CheckAndSeti1(double value)
        {
            var min = Math.Min(this.MainWindow.im - 1, this.LastBarIndex);
            this.i1 = Math.Max(Math.Max(min, 0), Math.Min(value, this.LastBarIndex));
            this.RedrawBuffer();
        }

        public void ToBegin() => this.CheckAndSeti1(0);

        public void ToEnd() => this.CheckAndSeti1(this.LastBarIndex);

        public void PageForward() => this.CheckAndSeti1(this.i1 + this.MainWindow.im);

        public void PageBack() => this.CheckAndSeti1(this.i1 - this.MainWindow.im);
    }
}
