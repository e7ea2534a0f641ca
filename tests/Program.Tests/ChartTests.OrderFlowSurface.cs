using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    public partial class ChartTests
    {
        /// <summary>A book connection whose symbol has traded twice.</summary>
        private sealed class TradedBookVendor : BookVendor
        {
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => new List<IHistoryItem>
            {
                new HistoryItemLast { TicksLeft = DateTime.UtcNow.AddMinutes(-2).Ticks, Price = 100, Volume = 1 },
                new HistoryItemLast { TicksLeft = DateTime.UtcNow.AddMinutes(-1).Ticks, Price = 101, Volume = 1 },
            };
        }

        /// <summary>The tick aggregation under the name that the order flow renderer takes history of (a hidden name, that
        /// the platform's aggregation would give: here the test gives it).</summary>
        private sealed class OrderFlowAggregation : HistoryAggregationTick
        {
            public OrderFlowAggregation() : base(HistoryType.Last) { }

            public override string Name => global::a.bj.쒇쓗();
        }

        [Fact]
        public void OrderFlowSurfaceKeepsTheBookUnderTheNewestBarAtItsTimer()
        {
            var vendor = new TradedBookVendor();
            string name = "order flow " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var window = Open<global::ChartPanel.OrderFlowSurfacePanel>();
            var panel = (global::ChartPanel.OrderFlowSurfacePanel)window.Plugin;
            var chart = (Chart)typeof(global::ChartPanel.ChartPanel).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            chart.Model.Aggregation = new OrderFlowAggregation();
            panel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            var levels = (IDictionary)typeof(global::ChartPanel.OrderFlowSurfaceRenderer).GetField("levelsByTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel.orderFlowSurfaceRenderer);

            // A book arrives: at the panel's next timer tick the renderer keeps it under the newest bar's time.
            vendor.Book((QuotePriceType.Bid, 100, 5), (QuotePriceType.Ask, 101, 3));
            Assert.True(SpinWait.SpinUntil(() => { panel.OnAsyncTimer(); return levels.Count > 0; }, TimeSpan.FromSeconds(5)));
            var history = chart.MainCashItemSeries.CashItem.historicalData;
            var snapshot = (global::ChartPanel.Level2Snapshot)levels[history[history.Count - 1, SeekOriginHistory.Begin].TicksLeft];
            Assert.Equal(new[] { (100d, 5d, 1), (101d, 3d, 0) }, snapshot.Items.OrderBy(i => i.Price).Select(i => (i.Price, i.Volume, i.Side)));

            // A book of two equal levels, drawn as a heat map by the surface's settings (a row a tick, prices 98 to 103, both
            // bars shown): no band lies between the lowest and the highest volume, and the cells take the highest band's colour.
            vendor.Book((QuotePriceType.Bid, 100, 5), (QuotePriceType.Ask, 101, 5));
            Assert.True(SpinWait.SpinUntil(() => { panel.OnAsyncTimer(); return ((global::ChartPanel.Level2Snapshot)levels[snapshot.Time]).Items.All(i => i.Volume == 5); }, TimeSpan.FromSeconds(5)));
            var settings = new TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface.DomSurfaceSettings();
            panel.orderFlowSurfaceRenderer.OrderFlowRendererSettings = settings;
            panel.orderFlowSurfaceRenderer.AllowAggregation = false;
            (chart.MainWindow.FminFloatY, chart.MainWindow.FmaxFloatY, chart.MainWindow.Width) = (98, 103, 800);
            chart.CheckAndSeti1(1);
            using var bitmap = new System.Drawing.Bitmap(800, 400);
            void Draw()
            {
                using var graphics = System.Drawing.Graphics.FromImage(bitmap);
                graphics.Clear(System.Drawing.Color.White);
                panel.orderFlowSurfaceRenderer.Draw(graphics, chart.MainWindow, chart.windowsContainer,
                    new ChartRendererDrawingAdvancedParams { TerceraChart = chart, MainPriceRenderer = chart.mainPriceRenderer, Symbol = panel.CurrentSymbol });
            }
            Draw();
            Assert.Contains(Enumerable.Range(0, 800 * 400), p => bitmap.GetPixel(p % 800, p / 800).ToArgb() == settings.HeatmapColor5.ToArgb());

            // A fixed maximum of 1 lot, on a symbol of 5 a lot: each level of 5 is that maximum, and takes the highest band.
            typeof(Symbol).GetProperty("LotSize").SetValue(panel.CurrentSymbol, 5d);
            typeof(global::ChartPanel.OrderFlowSurfaceRenderer).GetField("maxVolumeMode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel.orderFlowSurfaceRenderer, global::ChartPanel.MaxQuantityScaleMethod.쓅쒿);
            Draw();
            Assert.Contains(Enumerable.Range(0, 800 * 400), p => bitmap.GetPixel(p % 800, p / 800).ToArgb() == settings.HeatmapColor5.ToArgb());
            window.Close();
            connection.Disconnect();
        }
    }
}
