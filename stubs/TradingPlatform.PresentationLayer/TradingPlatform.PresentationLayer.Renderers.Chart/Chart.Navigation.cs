// Stand-in for the trading platform's API: the chart's scrolling: i1 is the index of the newest bar that its main window
// shows (0 is the oldest bar); it stays between the first window's worth of bars and the newest bar. The main series
// keeps the times of the oldest and newest bars shown.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartWindow mainWindow;

        public ChartWindow MainWindow => this.mainWindow ??= this.CreateMainWindow();

        public ChartWindowsContainer windowsContainer => this.CreateWindowsContainer();

        public double i1 { get; private set; }

        /// <summary>The drawing tools hovered or selected in the chart's windows.</summary>
        public IEnumerable<ToolView> AllWindowsHoverAndSelectedTools => this.ToolsRenderer.GetSelectedToolsList();

        private int LastBarIndex => (this.MainCashItemSeries?.CashItem.Count ?? 0) - 1;

        public void CheckAndSeti1(double value)
        {
            var min = Math.Min(this.MainWindow.im - 1, this.LastBarIndex);
            this.i1 = Math.Max(Math.Max(min, 0), Math.Min(value, this.LastBarIndex));
            var series = this.MainCashItemSeries;
            if (series != null && this.LastBarIndex >= 0)
            {
                var newest = (int)this.i1;
                var oldest = Math.Max(0, newest - (int)this.MainWindow.im + 1);
                series.LeftRelativeBorder = series.CashItem[this.LastBarIndex - oldest].TicksLeft;
                series.RightRelativeBorder = series.CashItem[this.LastBarIndex - newest].TicksLeft;
            }
            this.RedrawBuffer();
        }

        /// <summary>Scrolls the chart so that the bar of the time is shown (when it isn't).</summary>
        public void EnsureVisible(DateTime time, EnsureVisibleType type)
        {
            var index = this.MainWindow.CoordinatesConverter.GetBarIndex(time);
            if (index >= 0 && (index > this.i1 || index <= this.i1 - this.MainWindow.im))
                this.CheckAndSeti1(index + this.MainWindow.im / 2);
        }

        public void ToBegin() => this.CheckAndSeti1(0);

        public void ToEnd() => this.CheckAndSeti1(this.LastBarIndex);

        public void PageForward() => this.CheckAndSeti1(this.i1 + this.MainWindow.im);

        public void PageBack() => this.CheckAndSeti1(this.i1 - this.MainWindow.im);
    }
}
