using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.PowerTrades;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's power trades renderer and its colourings, on the chart that holds them.</summary>
    public class PowerTradesTests
    {
        /// <summary>A power trade as the platform's power trades history gives it.</summary>
        private sealed class Zone(DateTime leftTime, DateTime rightTime, double minPrice, double maxPrice, double cumulative, double delta) : IPowerTradesHistoryItem
        {
            public DateTime LeftTime => leftTime;
            public DateTime RightTime => rightTime;
            public double MinPrice => minPrice;
            public double MaxPrice => maxPrice;
            public double Cumulative => cumulative;
            public double Delta => delta;
            public double DeltaPercent => 100 * this.Delta / this.Cumulative;
            public double BasisRatioPercent => double.NaN;
            public DateTime TimeLeft => this.LeftTime;
            public long TicksLeft { get => this.LeftTime.Ticks; set { } }
            public long TicksRight { get => this.RightTime.Ticks; set { } }
            public VolumeAnalysisData VolumeAnalysisData { get; set; }
            public double this[PriceType priceType] => double.NaN;
            public void SetData(string key, object value) { }
            public bool TryGetData<T>(string key, out T value) { value = default; return false; }
            public object Clone() => this.MemberwiseClone();
        }

        /// <summary>A connection whose symbol (tick 1) trades one-minute bars between 99 and 105; its power trades: one
        /// bought (100 to 102) half an hour before the last bar, one sold (103 to 104) 20 minutes before it.</summary>
        private sealed class PowerTradesVendor : Vendor
        {
            /// <summary>The total volume that the last power trades request asked zones to reach.</summary>
            public double RequestedTotalVolume { get; private set; }

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", VariableTickList = new List<VariableTick> { new VariableTick(1, 10) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request)
            {
                var last = new DateTime(request.ToTime.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute, DateTimeKind.Utc);
                if (request.Aggregation is HistoryAggregationPowerTrades powerTrades)
                {
                    this.RequestedTotalVolume = powerTrades.Parameters.TotalVolume;
                    return new List<IHistoryItem>
                    {
                        new Zone(last.AddMinutes(-30), last.AddMinutes(-28), 100, 102, 150, 90),
                        new Zone(last.AddMinutes(-20), last.AddMinutes(-18), 103, 104, 120, -60),
                    };
                }
                return MinuteBars.Over(request, t =>
                {
                    long k = t.Ticks / TimeSpan.TicksPerMinute % 5;
                    return (100 + k, 101 + k, 99 + k, 100 + k, 10);
                });
            }
        }

        private static Chart ShowChart(Vendor vendor)
        {
            string name = "power trades " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var chart = new Chart();
            chart.Model.Symbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            chart.RefreshChart();
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            chart.MainWindow.Width = 800;
            return chart;
        }

        private static bool Near(Color expected, Color actual) =>
            Math.Abs(expected.R - actual.R) <= 3 && Math.Abs(expected.G - actual.G) <= 3 && Math.Abs(expected.B - actual.B) <= 3 && actual.A > 0;

        [Fact]
        public void PowerTradesShownOnTheChartAreDrawnByDeltaAndAClickedOneIsSelectedAndHighlighted()
        {
            var chart = ShowChart(new PowerTradesVendor());
            var window = chart.MainWindow;

            // Coloured by delta (the settings' colouring mode), then shown as the volume analysis bar shows them.
            var settings = chart.PowerTradesSettingsManager.Settings;
            settings.GetItemByName("ColoringMode").Value = new SelectItem(string.Empty, (int)PowerTradesColoringMode.ByDelta);
            chart.PowerTradesSettingsManager.Settings = settings;
            var renderer = chart.PowerTradesRenderer;
            var areas = new List<PowerTradesArea>();
            DateTime selected = default;
            renderer.OnNewAreaAdded += areas.Add;
            renderer.OnAreaSelected += time => selected = time;
            chart.VolumeAnalysisRenderersSet.AllowPowerTrades = true;
            Assert.True(SpinWait.SpinUntil(() => areas.Count == 2 && !chart.VolumeAnalysisRenderersSet.PowerTradesIsLoading, TimeSpan.FromSeconds(10)));

            using var bitmap = new Bitmap(800, 400);
            void Draw()
            {
                using var graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.Transparent);
                renderer.Draw(graphics, window, chart.windowsContainer);
            }
            Draw();

            // Each box spans its prices and bars; the bought one in the theme's buy colour, the sold one in its sell colour.
            var theme = Application.Instance.Themes.SelectedTheme;
            var (bought, sold) = (areas[0].Bounds, areas[1].Bounds);
            Assert.Equal(window.PointsConverter.GetScreenY(102), bought.Top, 1);
            Assert.Equal(window.PointsConverter.GetScreenY(100), bought.Bottom, 1);
            Assert.True(bought.Right < sold.Left);
            Point Center(RectangleF r) => new Point((int)(r.Left + r.Width / 2), (int)(r.Top + r.Height / 2));
            Assert.True(Near(theme.BuyColor, bitmap.GetPixel(Center(bought).X, Center(bought).Y)));
            Assert.True(Near(theme.SellColor, bitmap.GetPixel(Center(sold).X, Center(sold).Y)));

            // The mouse over the sold one, a click selects it: its time is told and it is drawn in the highlight colour.
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = Center(sold) };
            Draw();
            renderer.ProcessMouseClick(chart.lastMouseMoveArgs);
            Assert.Equal(areas[1].Data.LeftTime, selected);
            Draw();
            Assert.True(Near(theme.AccentTextColor, bitmap.GetPixel(Center(sold).X, Center(sold).Y)));
            Assert.True(Near(theme.BuyColor, bitmap.GetPixel(Center(bought).X, Center(bought).Y)));
            chart.Model.Symbol.Connection.Disconnect();
        }

        /// <summary>The volume analysis screen's power trades editor (093), as the screen makes it for the chart's settings.</summary>
        [Fact]
        public void PowerTradesEditorShowsThePowerTradesAndReloadsThemWithTheTotalVolumeTyped()
        {
            var vendor = new PowerTradesVendor();
            var chart = ShowChart(vendor);
            var browser = new NativeBrowser();
            var editor = new ChartPanel.PowerTradesPluginTypeViewController(chart.PowerTradesSettingsManager, browser, chart);
            editor.Populate();

            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(chart.VolumeAnalysisRenderersSet.AllowPowerTrades);
            Assert.True(SpinWait.SpinUntil(() => vendor.RequestedTotalVolume == 100 && !chart.VolumeAnalysisRenderersSet.PowerTradesIsLoading, TimeSpan.FromSeconds(10)));

            // A total volume typed is the settings' and the power trades are asked for again with it.
            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.TOTAL_VOLUME + "_value", "change", "250");
            Assert.Equal(250, chart.PowerTradesSettingsManager.TotalVolume);
            Assert.True(SpinWait.SpinUntil(() => vendor.RequestedTotalVolume == 250, TimeSpan.FromSeconds(10)));

            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.VIEW_MODE + "_value", "change", "2");
            Assert.Equal(PowerTradesViewMode.MarketDepth, chart.PowerTradesSettingsManager.ViewMode);
            chart.Model.Symbol.Connection.Disconnect();
        }

        /// <summary>093's chart panel and the power trades table that it opens beside itself. The chart opens its table as
        /// "PowerTradesPanel" and tells it of each new area and of its visibility as "PowerTradesAreaChanged" and
        /// "VisibilityChanged" (plain names), while the table's GetInfo name and events are hidden names: here the platform
        /// maps the two.</summary>
        private static (NativeWindow Window, ChartPanel.ChartPanel Panel, Chart Chart, ChartPanel.PowerTrades.PowerTradesTablePanel Table) OpenChartWithTable()
        {
            ChartPanel.PowerTrades.PowerTradesTablePanel table = null;
            void OpenTable(ApplicationCommand command)
            {
                if (command is ApplicationCommandOpenPlugin { Name: "PowerTradesPanel" } open)
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = Application.Instance.RegisterPlugin(typeof(ChartPanel.PowerTrades.PowerTradesTablePanel)),
                        Parameters = open.Parameters,
                        CommandCallback = plugin =>
                        {
                            table = (ChartPanel.PowerTrades.PowerTradesTablePanel)plugin;
                            plugin.SubscribeEvent("PowerTradesAreaChanged", (_, args) => plugin.RizeEvent(global::a.PowerTradesTablePanel_m.ć2, args[0]));
                            plugin.SubscribeEvent("VisibilityChanged", (_, args) => plugin.RizeEvent(global::a.PowerTradesTablePanel_m.ć6, args[0]));
                            open.CommandCallback(plugin);
                        },
                    });
            }
            Application.Instance.CommandSent += OpenTable;
            try
            {
                var window = PluginWindows.Open<ChartPanel.ChartPanel>();
                var panel = (ChartPanel.ChartPanel)window.Plugin;
                var chart = (Chart)typeof(ChartPanel.ChartPanel).GetField("chart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(panel);
                return (window, panel, chart, table);
            }
            finally
            {
                Application.Instance.CommandSent -= OpenTable;
            }
        }

        /// <summary>093's power trades table beside the chart panel: the chart's power trades are its rows, and a row selected
        /// highlights its area on the chart.</summary>
        [Fact]
        public void PowerTradesTableListsTheChartsPowerTradesAndARowSelectedHighlightsItsArea()
        {
            var (window, chartPanel, chart, table) = OpenChartWithTable();
            string name = "power trades table " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new PowerTradesVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            chartPanel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);

            // Shown on the chart, its power trades come as the table's rows: start time, delta % coloured by its sign.
            chart.VolumeAnalysisRenderersSet.AllowPowerTrades = true;
            Assert.True(SpinWait.SpinUntil(() => table.Table.RowsArray.Count == 2 && !chart.VolumeAnalysisRenderersSet.PowerTradesIsLoading, TimeSpan.FromSeconds(10)));
            var rows = table.Table.RowsArray.OrderBy(r => (DateTime)r.Cells[0].Value).ToList();
            Assert.Equal(new[] { 60.0, -50.0 }, rows.Select(r => (double)r.Cells[3].Value));
            var theme = Application.Instance.Themes.SelectedTheme;
            Assert.Equal(new[] { theme.BuyColor, theme.SellColor }, rows.Select(r => r.Cells[3].ForeColor));

            // The sold one's row selected: the chart highlights its area.
            var sold = ((ChartPanel.Internal.PowerTradesTableItem)rows[1].item).Area;
            table.Table.SelectRow(rows[1]);
            Assert.True(sold.IsSelected);
            var bought = ((ChartPanel.Internal.PowerTradesTableItem)rows[0].item).Area;
            Assert.False(bought.IsSelected);

            // The bought one clicked on the chart: its row is selected.
            using var bitmap = new Bitmap(chart.MainWindow.Width, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                chart.PowerTradesRenderer.Draw(graphics, chart.MainWindow, chart.windowsContainer);
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = Point.Round(new PointF(bought.Bounds.Left + bought.Bounds.Width / 2, bought.Bounds.Top + bought.Bounds.Height / 2)) };
            using (var graphics = Graphics.FromImage(bitmap))
                chart.PowerTradesRenderer.Draw(graphics, chart.MainWindow, chart.windowsContainer);
            chart.PowerTradesRenderer.ProcessMouseClick(chart.lastMouseMoveArgs);
            Assert.True(rows[0].Selected);
            window.Close();
            connection.Disconnect();
        }

        /// <summary>The power trades table's market depth table beside the chart: once the chart shows its power trades, the
        /// symbol's book, bids under asks, each size and imbalance drawn as a bar in its side's colour on the scale of the
        /// largest size; the table's times are in the chart's time zone.</summary>
        [Fact]
        public void PowerTradesTableShowsTheBookAsBarsInItsSidesColours()
        {
            var vendor = new ChartTests.BookVendor();
            string name = "power trades book " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var (window, chartPanel, chart, table) = OpenChartWithTable();
            // (The chart's volume analysis set is made before the symbol: made on a chart without bars, its side profiles throw.)
            var set = chart.VolumeAnalysisRenderersSet;
            chartPanel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            Assert.Equal(chart.CurrentTimeZone, table.TimeZone);

            // Shown on the chart as its volume analysis bar shows them: the table beside it is shown and follows the book.
            set.AllowPowerTrades = true;
            var book = (TradingPlatform.PresentationLayer.Renderers.Table.Table)((NativeWindow)table.Window).RenderingControls.Single(c => c.Id == "marketDepthTable").Renderer;
            Assert.True(SpinWait.SpinUntil(() =>
            {
                vendor.Book((QuotePriceType.Bid, 99, 5), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Ask, 101, 3), (QuotePriceType.Ask, 102, 8));
                return book.RowsArray.Count == 4;
            }, TimeSpan.FromSeconds(5)));

            Assert.Equal(new[] { 98d, 99, 101, 102 }, book.RowsArray.Select(r => (double)r.Cells[2].Value));
            var theme = Application.Instance.Themes.SelectedTheme;
            var colours = new[] { theme.BuyColor, theme.BuyColor, theme.SellColor, theme.SellColor };
            Assert.Equal(colours, book.RowsArray.Select(r => r.Cells[0].QuickTableEditingInfo.TableHistogramItemInfo.HistogramColor));
            Assert.Equal(colours, book.RowsArray.Select(r => r.Cells[4].QuickTableEditingInfo.TableHistogramItemInfo.HistogramColor));
            Assert.All(book.RowsArray, r => Assert.Equal(8, r.Cells[0].QuickTableEditingInfo.TableHistogramItemInfo.MaxValue));
            window.Close();
            connection.Disconnect();
        }
    }
}
