/*
 * Builds a DOM surface chart on a BookVendor connection, feeds it two order-book snapshots and
 * checks what the info window shows under a mouse point at price 100 over the newest snapshot. A
 * book is pushed before each OnTimerTick of the chart's historical data. The window is widened,
 * laid out and autofitted before the mouse row is computed from the points converter, so the point
 * matches the painted layout.
 */
using System;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using Xunit;

namespace Program.Tests
{
    public partial class ChartTests
    {
        [Fact]
        public void DomSurfaceInfoWindowShowsThePriceAndBookSizeUnderTheMouse()
        {
            var vendor = new BookVendor();
            string name = "surface " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var values = new FormattedValueProvider();
            var chart = new DomSurfaceChart(null, null, values);
            var symbol = chart.Model.Symbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            chart.RefreshChart();
            var data = (DomSurfaceHistoricalData)chart.MainCashItemSeries.CashItem.historicalData;
            // First snapshot: bid 99 size 5 and ask 101 size 3; the second has bid 99 size 1, ask
            // 100 size 4 and ask 102 size 6, so only the newest snapshot has size 4 at price 100.
            vendor.Book((QuotePriceType.Bid, 99, 5), (QuotePriceType.Ask, 101, 3));
            data.OnTimerTick();
            vendor.Book((QuotePriceType.Bid, 99, 1), (QuotePriceType.Ask, 100, 4), (QuotePriceType.Ask, 102, 6));
            data.OnTimerTick();
            chart.MainWindow.Width = 800;
            chart.windowsContainer.LayoutWindows();
            chart.MainWindow.AutoFit();

            // The mouse over the newest snapshot at 100: its price (ask row) and the book's size there (bid row).
            var window = chart.MainWindow;
            // x 795 lies near the right edge of the 800-wide window, over the newest snapshot; y
            // is the rounded row of price 100.
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = new Point(795, (int)Math.Round(window.PointsConverter.GetScreenY(100))) };
            var scale = chart.TimeScaleRenderer;
            // At least 400 pixels tall, and tall enough to hold the time scale's bottom.
            using var bitmap = new Bitmap(800, Math.Max(400, scale.Rectangle.Bottom));
            using (var graphics = Graphics.FromImage(bitmap))
            {
                chart.InfoWindowRenderer.Draw(graphics, window, chart.windowsContainer);
                // The chart's time scale under it, of its snapshots' times (which of them get a label depends on the clock).
                scale.Draw(graphics, window, chart.windowsContainer);
            }
            // Some pixel 8 rows below the scale's top has the scale's background colour, which
            // shows the scale was painted into the bitmap.
            Assert.Contains(Enumerable.Range(0, 800), x => bitmap.GetPixel(x, scale.Rectangle.Y + 8).ToArgb() == chart.timeScaleRendererSettings.ScaleBackColor.ToArgb());
            var shown = chart.InfoWindowRenderer.Shown.Select(r => r.Value).ToArray();
            // Shown values by position: index 1 is the formatted price and index 2 is the book
            // size of 4 formatted as a quantity.
            Assert.Equal(symbol.FormatPrice(100), shown[1]);
            Assert.Equal(values.FormatQuantity(4, symbol, false), shown[2]);
            connection.Disconnect();
        }
    }
}
