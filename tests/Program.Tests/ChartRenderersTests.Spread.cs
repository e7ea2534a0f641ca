/*
 * Checks the chart's spread renderer by painting a chart into a bitmap and reading pixel colours
 * at the rows of given prices. QuotingVendor serves one symbol whose history has two ticks, bid 90
 * then bid 110, which frame the quotes that the tests push. Its Quote and Trade methods push live
 * data into the chart. SpreadChart builds the chart with a chosen aggregation and returns a paint
 * function and a price-to-row converter, which the tests call again after each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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

            /// <summary>
            /// The two ticks sit two minutes and one minute before the request's end, whatever
            /// range is requested.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => new List<IHistoryItem>
            {
                new HistoryItemTick { TicksLeft = request.ToTime.AddMinutes(-2).Ticks, Bid = 90, Ask = 91 },
                new HistoryItemTick { TicksLeft = request.ToTime.AddMinutes(-1).Ticks, Bid = 110, Ask = 111 },
            };

            /// <summary>
            /// Pushes a quote with size 1 on each side, stamped now, which becomes the chart's
            /// current bid and ask.
            /// </summary>
            public void Quote(double bid, double ask) => this.PushMessage(new Quote("EU", bid, 1, ask, 1, DateTime.UtcNow));

            public void Trade(double price) => this.PushMessage(new Last("EU", price, 1, DateTime.UtcNow));
        }

        /// <summary>The chart painted (its window's renderers, the spread renderer among them, and its price scale with
        /// the markers), and the row of a price in its main window.</summary>
        private static (Chart Chart, Func<Bitmap> Paint, Func<double, int> Y) SpreadChart(QuotingVendor vendor, HistoryAggregation aggregation)
        {
            var chart = ChartAtEnd(vendor, new Chart { Model = { Aggregation = aggregation } });
            var window = chart.MainWindow;
            return (chart, () =>
            {
                // Twice the window's width, so the price scale to the right of the window is
                // painted too.
                var bitmap = new Bitmap(window.Width * 2, window.Height);
                using var graphics = Graphics.FromImage(bitmap);
                chart.Paint(graphics);
                return bitmap;
            }, price => (int)window.PointsConverter.GetScreenY(price));
        }

        [Fact]
        public void SpreadRendererOfATickChartMovesItsBidAndAskLinesAndScaleMarkersToANewQuote()
        {
            var vendor = new QuotingVendor();
            var (_, Paint, Y) = SpreadChart(vendor, new HistoryAggregationTick(HistoryType.Bid));
            var theme = Application.Instance.Themes.SelectedTheme;
            // The test takes the window to be 800 pixels wide, so column 799 is its last column
            // and 801 falls on the price scale just right of it.
            int width = 800, scaleX = width + 1;

            vendor.Quote(95, 105);
            using var before = Paint();
            // The bid is drawn in the buy colour and the ask in the sell colour, both at the
            // window's right edge and as markers on the scale.
            Assert.Equal(theme.BuyColor.ToArgb(), before.GetPixel(width - 1, Y(95)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), before.GetPixel(width - 1, Y(105)).ToArgb());
            Assert.Equal(theme.BuyColor.ToArgb(), before.GetPixel(scaleX, Y(95)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), before.GetPixel(scaleX, Y(105)).ToArgb());

            vendor.Quote(92, 108);
            using var after = Paint();
            Assert.Equal(theme.BuyColor.ToArgb(), after.GetPixel(width - 1, Y(92)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), after.GetPixel(width - 1, Y(108)).ToArgb());
            Assert.Equal(theme.BuyColor.ToArgb(), after.GetPixel(scaleX, Y(92)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), after.GetPixel(scaleX, Y(108)).ToArgb());
            // After the quote moves to 92 and 108, the old rows are fully transparent, so the
            // lines and markers moved rather than being added.
            Assert.Equal(0, after.GetPixel(width - 1, Y(95)).A);
            Assert.Equal(0, after.GetPixel(scaleX, Y(105)).A);
        }

        [Fact]
        public void SpreadSettingLinesAddsTheBidAndAskLinesAcrossALastChartBesideItsLastPriceLine()
        {
            var vendor = new QuotingVendor();
            var (chart, Paint, Y) = SpreadChart(vendor, new HistoryAggregationTime(Period.MIN1, HistoryType.Last));
            var theme = Application.Instance.Themes.SelectedTheme;
            vendor.Quote(95, 105);
            vendor.Trade(100);
            using (var before = Paint())
            {
                // Before the change, the last-price line at 100 is drawn mid-window in the accent
                // colour, and nothing is painted at the bid row.
                Assert.Equal(theme.AccentColor.ToArgb(), before.GetPixel(400, Y(100)).ToArgb());
                Assert.Equal(0, before.GetPixel(400, Y(95)).A);
            }

            // The settings screen sets the spread to lines: the bid and ask lines run across the window.
            var settings = chart.SpreadRenderer.Settings;
            // The renderer's settings are one group whose value is the item list; the show-type
            // item is replaced and the whole list is assigned back, as the settings screen would
            // do.
            var items = (IList<SettingItem>)settings.Single().Value;
            items.Single(i => i.Name == Const.ChartSpreadSelector_showSpreadType).Value = new SelectItem(Const.ChartSpreadSelector_showSpreadLines, (int)ChartSpreadType.Lines);
            chart.SpreadRenderer.Settings = settings;
            using var after = Paint();
            Assert.Equal(theme.AccentColor.ToArgb(), after.GetPixel(400, Y(100)).ToArgb());
            Assert.Equal(theme.BuyColor.ToArgb(), after.GetPixel(400, Y(95)).ToArgb());
            Assert.Equal(theme.SellColor.ToArgb(), after.GetPixel(400, Y(105)).ToArgb());
        }
    }
}
