using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        /// <summary>A connection whose symbol trades a daily bar a day (at midnight UTC): low 100, close 150 and high 200,
        /// each plus the day of the month.</summary>
        private sealed class DailyVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CL") { Name = "CL", VariableTickList = new List<VariableTick> { new VariableTick(1, 10) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request)
            {
                var items = new List<IHistoryItem>();
                for (var t = request.FromTime.Date; t < request.ToTime; t = t.AddDays(1))
                    items.Add(new HistoryItemBar { TicksLeft = t.Ticks, TicksRight = t.AddDays(1).Ticks - 1, Open = 120 + t.Day, High = 200 + t.Day, Low = 100 + t.Day, Close = 150 + t.Day, Volume = 1, Ticks = 1 });
                return items;
            }
        }

        /// <summary>The chart draws its price levels, as its timer does, until their markers stand at the prices expected
        /// (their daily history loads in the background; a drawing while it loads draws none).</summary>
        private static Bitmap DrawPriceLevels(Chart chart, params double[] expected)
        {
            var bitmap = new Bitmap(800, 400);
            ChartRendererDrawingAdvancedParams drawn = null;
            Assert.True(SpinWait.SpinUntil(() =>
            {
                drawn = new ChartRendererDrawingAdvancedParams { MainPriceRenderer = chart.mainPriceRenderer, Symbol = chart.Model.Symbol };
                drawn.Tag[ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType] = ChartToolRendererDrawingType.Foreground;
                using var graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.Transparent);
                chart.PriceLevelsRenderer.Draw(graphics, chart.MainWindow, chart.windowsContainer, drawn);
                return drawn.DrawPointers.Cast<DrawPricePointer>().Select(p => p.Price).SequenceEqual(expected);
            }, TimeSpan.FromSeconds(10)));
            return bitmap;
        }

        [Fact]
        public void PreviousDayHighAndCloseShownByTheirCommandsStandAtTheLoadedDailyHistorysPreviousBar()
        {
            var chart = ChartAtEnd(new DailyVendor());
            chart.CommandProcessor.ExecuteCommand(new ShowPreviousDayHighChartCommand(chart));
            chart.CommandProcessor.ExecuteCommand(new ShowPreviousCloseLineChartCommand(chart));

            // Yesterday's bar (the daily history's last but one): high 200 + its day, close 150 + its day, each a marker on
            // the price scale and a line across the window in the theme's accent colour.
            int day = chart.Model.Symbol.Connection.ServerTime.AddDays(-1).Day;
            using (var bitmap = DrawPriceLevels(chart, 200 + day, 150 + day))
            {
                int y = (int)chart.MainWindow.PointsConverter.GetScreenY(200 + day);
                Assert.Contains(Enumerable.Range(1, 40), x => bitmap.GetPixel(x, y).ToArgb() == Application.Instance.Themes.SelectedTheme.AccentColor.ToArgb());
            }
        }

        [Fact]
        public void PriceLevelsSettingsAppliedToAnotherChartShowItsLevelsWithTheirLabels()
        {
            // The day low shown, its label set to a custom text: the chart's saved settings shown again on another chart.
            var chart = new Chart();
            new ShowDayLowChartCommand(chart).Execute();
            var settings = chart.PriceLevelsRenderer.Settings;
            var groups = ((IList<SettingItem>)settings.Single().Value).OfType<SettingItemGroup>().Select(g => (IList<SettingItem>)g.Value);
            var low = groups.Single(g => g.First().Value is true);
            low.GetItemByName(nameof(PriceLevelItem.CustomLabel)).Value = "support";

            var restored = new Chart();
            restored.PriceLevelsRenderer.Settings = settings;
            Assert.True(restored.PriceLevelsRenderer.LowVisible);
            Assert.False(restored.PriceLevelsRenderer.HighVisible);
            Assert.Contains(((IList<SettingItem>)restored.PriceLevelsRenderer.Settings.Single().Value).OfType<SettingItemGroup>(),
                g => ((IList<SettingItem>)g.Value).GetItemByName(nameof(PriceLevelItem.CustomLabel)).Value as string == "support");
        }
    }
}
