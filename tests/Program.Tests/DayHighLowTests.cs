using System;
using System.Drawing;
using System.Linq;
using SyteNoServer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's day high/low lines on a chart of the 103 connection, drawn as the chart draws them.</summary>
    public class DayHighLowTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public DayHighLowTests(SyteNoFixture fixture) => this.f = fixture;

        [Fact]
        public void DayHighLowLinesStandAtTheSessionsHighAndLowAndFollowANewHigh()
        {
            var chart = new Chart();
            chart.Model.Symbol = this.f.Symbol;
            chart.RefreshChart();
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            window.Width = 800;
            var renderer = chart.DayHighLowRenderer;
            chart.CommandProcessor.ExecuteCommand(new ShowDayHighLowChartCommand(renderer));

            // The session: the server's bars of the last bar's day, whose high and low its quotes carry.
            var bars = this.f.Data.Contracts[0].Bars;
            var session = bars.Where(b => b.T.Date == bars[^1].T.Date).ToList();
            double high = session.Max(b => b.H), low = session.Min(b => b.L);
            SyteNoFixture.WaitFor(() => this.f.Symbol.High == high && this.f.Symbol.Low == low);
            // The price scale dragged to show a few points above and below the day.
            (window.MinPrice, window.MaxPrice) = (low - 5, high + 5);

            Assert.True(Line(high) && Line(low));
            Assert.False(Line(high + 2));

            // A trade above the day's high: the line follows it.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = high + 2, Ask = high + 2.25, Last = high + 2 });
            SyteNoFixture.WaitFor(() => this.f.Symbol.High == high + 2);
            Assert.True(Line(high + 2) && Line(low));
            Assert.False(Line(high));

            bool Line(double price)
            {
                using var bitmap = new Bitmap(800, 400);
                using (var graphics = Graphics.FromImage(bitmap))
                    renderer.Draw(graphics, window, chart.windowsContainer, new ChartRendererDrawingAdvancedParams { MainPriceRenderer = chart.mainPriceRenderer, Symbol = chart.Model.Symbol });
                int y = (int)window.PointsConverter.GetScreenY(price);
                return Enumerable.Range(0, 800).Count(x => bitmap.GetPixel(x, y).ToArgb() == Application.Instance.Themes.SelectedTheme.AccentColor.ToArgb()) > 200;
            }
        }
    }
}
