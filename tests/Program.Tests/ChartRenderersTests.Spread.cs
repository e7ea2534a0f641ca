using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        /// <summary>A connection whose symbol's bid ticks span 90 to 110 and whose quotes the test pushes.</summary>
        private sealed class QuotingVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("EU") { Name = "EU", VariableTickList = new List<VariableTick> { new VariableTick(1, 10) }, HistoryType = HistoryType.Bid },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => new List<IHistoryItem>
            {
                new HistoryItemTick { TicksLeft = request.ToTime.AddMinutes(-2).Ticks, Bid = 90, Ask = 91 },
                new HistoryItemTick { TicksLeft = request.ToTime.AddMinutes(-1).Ticks, Bid = 110, Ask = 111 },
            };

            public void Quote(double bid, double ask) => this.PushMessage(new Quote("EU", bid, 1, ask, 1, DateTime.UtcNow));
        }

        [Fact]
        public void SpreadRendererOfATickChartMovesItsBidAndAskLinesAndScaleMarkersToANewQuote()
        {
            var vendor = new QuotingVendor();
            var chart = new Chart();
            chart.Model.Symbol = Connect(vendor);
            chart.Model.Aggregation = new HistoryAggregationTick(HistoryType.Bid);
            chart.RefreshChart();
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            var theme = Application.Instance.Themes.SelectedTheme;

            // The chart paints its window (the spread renderer among its renderers) and its price scale with the markers.
            Bitmap Paint()
            {
                var bitmap = new Bitmap(window.Width * 2, window.Height);
                using var graphics = Graphics.FromImage(bitmap);
                chart.Paint(graphics);
                return bitmap;
            }
            int Y(double price) => (int)window.PointsConverter.GetScreenY(price);
            int scaleX = window.Width + 1;

            vendor.Quote(95, 105);
            using var before = Paint();
            Assert.Equal(theme.BuyColor.ToArgb(), before.GetPixel(window.Width - 1, Y(95)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), before.GetPixel(window.Width - 1, Y(105)).ToArgb());
            Assert.Equal(theme.BuyColor.ToArgb(), before.GetPixel(scaleX, Y(95)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), before.GetPixel(scaleX, Y(105)).ToArgb());

            vendor.Quote(92, 108);
            using var after = Paint();
            Assert.Equal(theme.BuyColor.ToArgb(), after.GetPixel(window.Width - 1, Y(92)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), after.GetPixel(window.Width - 1, Y(108)).ToArgb());
            Assert.Equal(theme.BuyColor.ToArgb(), after.GetPixel(scaleX, Y(92)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), after.GetPixel(scaleX, Y(108)).ToArgb());
            Assert.Equal(0, after.GetPixel(window.Width - 1, Y(95)).A);
            Assert.Equal(0, after.GetPixel(scaleX, Y(105)).A);
            chart.Dispose();
        }
    }
}
