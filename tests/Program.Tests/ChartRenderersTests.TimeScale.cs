using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        /// <summary>A one-minute chart of the hour around midnight (23:30 to 00:29 in the selected time zone), its time scale
        /// as the chart holds it, with day separators drawn in lime and hour separators in orange.</summary>
        private static Chart ChartAroundMidnight()
        {
            var from = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(new DateTime(2026, 1, 6, 23, 30, 0));
            var chart = new Chart();
            chart.Model.Range = new DateTimeRange(from, from.AddHours(1));
            ChartAtEnd(new CycleVendor(), chart);
            chart.timeScaleRendererSettings.DaySeparatorsColor = Color.Lime;
            chart.timeScaleRendererSettings.HourSeparatorsColor = Color.Orange;
            return chart;
        }

        /// <summary>Draws the chart's time scale and gives the columns of its main window that hold the colour.</summary>
        private static SortedSet<int> SeparatorColumns(Chart chart, Color color)
        {
            var container = chart.windowsContainer;
            container.LayoutWindows();
            var window = chart.MainWindow;
            using var bitmap = new Bitmap(window.Width, chart.TimeScaleRenderer.Rectangle.Bottom);
            using (var graphics = Graphics.FromImage(bitmap))
                chart.TimeScaleRenderer.Draw(graphics, window, container);
            var columns = new SortedSet<int>();
            for (int x = 0; x < window.Width; x++)
                for (int y = 0; y < window.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        columns.Add(x);
            return columns;
        }

        /// <summary>Clicks the time scale's context menu item of a separator kind (0 minute ... 5 year).</summary>
        private static void ToggleSeparators(Chart chart, int item)
        {
            var scale = chart.TimeScaleRenderer.Rectangle;
            var menu = chart.TimeScaleRenderer.GetContextMenu(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, scale.X + 10, scale.Y + 5, 0), chart);
            menu.Items[item].Action(menu.Items[item]);
        }

        [Fact]
        public void TimeScaleDrawsTheDaySeparatorAtTheFirstBarOfTheDayOnceItsMenuShowsDays()
        {
            var chart = ChartAroundMidnight();
            Assert.Empty(SeparatorColumns(chart, Color.Lime));

            ToggleSeparators(chart, 2);
            // 60 bars of 8 pixels end at the window's right edge (800): the 31st (00:00) is centred at 800 - 29 * 8 - 4.
            Assert.Equal(new[] { 564 }, SeparatorColumns(chart, Color.Lime));
        }

        [Fact]
        public void TimeScaleDrawsAHiddenDaySeparatorAsAnHourSeparatorWhenHoursAreShown()
        {
            var chart = ChartAroundMidnight();
            ToggleSeparators(chart, 1);
            Assert.Empty(SeparatorColumns(chart, Color.Lime));
            Assert.Equal(new[] { 564 }, SeparatorColumns(chart, Color.Orange));
        }

        [Fact]
        public void DraggingTheTimeScaleWithTheMiddleButtonZoomsInToTheRightAndOutToTheLeft()
        {
            var chart = ChartAroundMidnight();
            var window = chart.MainWindow;
            int y = chart.TimeScaleRenderer.Rectangle.Y + 5;
            double shown = window.im;
            chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(400, y), Button = NativeMouseButtons.Middle });
            chart.ProcessMouseMove(new ChartMouseNativeEventArgs { Location = new Point(410, y) });
            Assert.Equal(shown, window.im);
            chart.ProcessMouseMove(new ChartMouseNativeEventArgs { Location = new Point(420, y) });
            Assert.True(window.im < shown);
            chart.ProcessMouseMove(new ChartMouseNativeEventArgs { Location = new Point(400, y) });
            Assert.Equal(shown, window.im, 6);
            chart.ProcessMouseUp(new ChartMouseNativeEventArgs { Location = new Point(400, y) });
            chart.ProcessMouseMove(new ChartMouseNativeEventArgs { Location = new Point(300, y) });
            Assert.Equal(shown, window.im, 6);
        }

        [Fact]
        public void TimeScaleOfADailyChartZoomedOutMarksEveryTenthDay()
        {
            var chart = new Chart { Model = { Aggregation = new HistoryAggregationTime(Period.DAY1, HistoryType.Last) } };
            var to = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            chart.Model.Range = new DateTimeRange(to.AddDays(-150), to);
            ChartAtEnd(new DailyVendor(), chart);
            var container = chart.windowsContainer;
            var window = chart.MainWindow;
            var scale = chart.TimeScaleRenderer;
            using var bitmap = new Bitmap(window.Width, scale.Rectangle.Bottom);
            using (var graphics = Graphics.FromImage(bitmap))
                scale.Draw(graphics, window, container);

            // At 8 pixels a bar the label step is ten days: each bar of the 10th, 20th or 30th that opens no week or month
            // has its tick below the axis, at the bar's centre (the newest bar's at the window's right edge less 4).
            var bars = chart.MainCashItemSeries.ChartScreenData;
            var tenths = Enumerable.Range(0, bars.Count).Where(i => bars[i].DateTime.Day % 10 == 0 && bars[i].DateSeparatorType == DateSeparatorType.None).ToList();
            Assert.NotEmpty(tenths);
            Assert.All(tenths, i => Assert.Equal(scale.settings.ScaleAxisColor.ToArgb(),
                bitmap.GetPixel(window.ClientRectangle.Right - (bars.Count - 1 - i) * (int)window.XScale - (int)window.XScale / 2, scale.Rectangle.Y + 2).ToArgb()));
        }
    }
}
