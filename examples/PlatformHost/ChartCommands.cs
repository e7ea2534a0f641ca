using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for the chart: connects a vendor, opens 093's chart panel from its GetInfo() in a stand-in
    /// window, hands it the range and the period (as linked panels do) and the symbol, prints the bars that its chart
    /// loads, and with export= exports them as the panel's export does (its exporter handed to the exporter screen, whose
    /// Save answers the file dialog).
    /// </summary>
    public static partial class ChartCommands
    {
        /// <summary>Saves a chart's picture as the PNG file asked for, and says where.</summary>
        private static void SavePng(System.Drawing.Bitmap bitmap, string pngFile)
        {
            bitmap.Save(Path.GetFullPath(pngFile), System.Drawing.Imaging.ImageFormat.Png);
            Console.WriteLine($"Saved {Path.GetFullPath(pngFile)}");
        }

        public const string Usage = "chart <vendor> symbol=NAME [panel=GETINFO-NAME] [data=FILE] [from=UTC to=UTC] [minutes=N] [export=FILE.csv] [va=left,right,step,statistics,powertrades,vwap,cluster [profile=FROM/TO] [vaedit=ID:VALUE;...] png=FILE.png] [mouse=X,Y [info=top]] [alert=PRICE] [order=buy|sell,TYPE,QTY[,PRICE][,sl=TICKS][,tp=TICKS] ...] [levels=DayHigh,PreviousDayHigh,PreviousCloseLine,... png=FILE.png] [highlow=DayHighLow,PreviousDayHighLow,PriceRange] [png=FILE.png] [seconds=N] [key=KEYS click=TEXT press=X,Y move=X,Y release=X,Y window=PLUG-IN open=PLUG-IN ...] [Setting=value ...]   show a symbol's bars in the chart panel (or another chart panel, e.g. the TPO chart's profiles, the DOM surface's snapshots of the book over seconds=N), export them, draw its volume analysis, show a price alert's line the price levels or the day high/low lines";

        public static int Run(ModuleRegistry registry, string[] args)
        {
            // the user's part, in order, once the chart shows the symbol (as the dialog command plays it; window= turns to a
            // window that the platform opened, open= opens a plug-in from the platform's menu beside the chart)
            var actions = args.Skip(1).Where(a => PresentationCommands.IsUserAction(a) || a.StartsWith("window=") || a.StartsWith("open=")).ToList();
            var options = PresentationCommands.ParseKeyValues(args.Skip(1).Where(a => !actions.Contains(a)));
            if (args.Length < 1 || !options.Remove("symbol", out string symbolName))
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            bool ranged = options.Remove("from", out string from) & options.Remove("to", out string to);
            options.Remove("export", out string exportFile);
            options.Remove("va", out string volumeAnalysis);
            // vaedit=ID:VALUE;...: what the user changes on the volume analysis renderers' settings screens (their element ids)
            options.Remove("vaedit", out string volumeAnalysisEdits);
            options.Remove("png", out string pngFile);
            options.Remove("panel", out string panelName);
            options.Remove("mouse", out string mouse);
            options.Remove("info", out string infoWindow);
            options.Remove("highlow", out string dayHighLow);
            options.Remove("levels", out string priceLevels);
            options.Remove("alert", out string alertPrice);
            options.Remove("profile", out string profileRange);
            // order=...: orders placed on the connection before the chart opens (as the panel command places them)
            var orders = args.Where(a => a.StartsWith("order=")).Select(a => a.Substring(6)).ToList();
            options.Remove("order");
            var seconds = options.Remove("seconds", out string wait) ? double.Parse(wait, CultureInfo.InvariantCulture) : 2;
            var minutes = options.Remove("minutes", out string period) ? int.Parse(period, CultureInfo.InvariantCulture) : 0;
            foreach (var offer in registry.Offers.Where(o => o.Kind == "plug-in"))
                Application.Instance.RegisterPlugin(offer.Type);
            // The chart's VWAP lines are built by the VWAP history processor (035).
            Core.Instance.HistoryAggregations.Register(registry.Find("history processor", "HistoryProcessorVwap"));

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                var symbol = PresentationCommands.FindSymbol(symbolName, connection);
                foreach (string order in orders)
                    Console.WriteLine("place: " + ConnectionCommands.Describe(Core.Instance.PlaceOrder(ConnectionCommands.ParseOrder(order, symbol))));
                Thread.Sleep(orders.Count > 0 ? 500 : 0);
                var window = PresentationCommands.OpenFromMenu(registry, panelName ?? typeof(ChartPanel.ChartPanel).FullName);
                var panel = (ChartPanel.ChartPanel)window.Plugin;
                if (ranged)
                    panel.HandleLinkingArgument(new ChartPanel.HistoryRangeLinkingScope(), new DateTimeRange(Utc(from), Utc(to)));
                if (minutes > 0)
                    panel.HandleLinkingArgument(new ChartPanel.HistoryAggregationLinkingScope(), new HistoryAggregationTime(new Period(BasePeriod.Minute, minutes), HistoryType.Last));
                // the platform hands the chart the account that trading panels take for its symbol, as it hands it the symbol
                panel.CurrentAccount = Application.Instance.Settings.GetDefaultAccount(symbol);
                panel.CurrentSymbol = symbol;
                // The panel's chart (the host's, not public): what it shows is printed.
                var chart = (Chart)typeof(ChartPanel.ChartPanel).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                Console.WriteLine($"{window.Plugin.Title}");
                PrintBars(chart);
                // the chart shown at its newest bars, laid out and painted in its window, as the user sees it when acting
                bool shown = actions.Count > 0 || orders.Count > 0;
                if (shown)
                {
                    chart.ToEnd();
                    chart.windowsContainer.LayoutWindows();
                }
                // the platform's answer to the chart's request for its overlay screen (the side bar's add-overlay button): 093's
                // add-overlay screen, by its name and keys (its own getters), on a new overlay of the chart, which its Add puts on the chart
                var overlayScreen = typeof(ChartPanel.AdditionalScreens.OverlayScreen.AddOverlayScreen);
                chart.OverlayScreenRequested += () =>
                {
                    var overlay = new ChartOverlay { Chart = chart };
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = DialogCommands.Resolve(overlayScreen, "@쓕"),
                        Parameters = new PluginParameters().Add(DialogCommands.Resolve(overlayScreen, "@쓛"), overlay).Add(DialogCommands.Resolve(overlayScreen, "@쒒"), true)
                            .Add(DialogCommands.Resolve(overlayScreen, "@쒇쒎"), new Action(() => { chart.Overlays.Add(overlay); overlay.Populate(); })),
                    });
                };
                var bars = chart.MainCashItemSeries.CashItem;
                var (acting, opened) = (window, Application.Instance.OpenedWindows.Count);
                // the time and sales beside the chart, and the rows of a plug-in opened beside it, printed when they changed
                string timeSales = TimeSales(chart), besideRows = null;
                NativeWindow beside = null;
                foreach (string action in actions)
                {
                    acting.Pump();
                    Paint(chart);
                    string name = action.Substring(0, action.IndexOf('=')), value = action.Substring(action.IndexOf('=') + 1);
                    if (name == "window")
                        acting = DialogCommands.OpenedWindow(value);
                    else if (name == "open")
                        acting = beside = PresentationCommands.OpenFromMenu(registry, value);
                    else
                        DialogCommands.Act(acting, acting.Plugin.GetType(), name, value);
                    // the connection's answer to what the user did (an order cancelled) arrives before the chart is painted again
                    Thread.Sleep(300);
                    if (TimeSales(chart) is string listed && listed != timeSales)
                        Console.WriteLine(timeSales = listed);
                    if (Rows(beside) is string rows && rows != besideRows)
                        Console.WriteLine(besideRows = rows);
                }
                // the windows that the user's actions opened, as they show
                foreach (var openedWindow in Application.Instance.OpenedWindows.Skip(opened).Where(w => !w.IsClosed))
                    openedWindow.Describe(Console.Out);
                PrintDrawings(chart);
                foreach (var overlay in chart.Overlays)
                    Console.WriteLine($"overlay {overlay.Symbol?.Name}: {overlay.HistoricalData?.Count ?? 0} bars");
                // the chart loaded again by the user's part (another period, range or symbol): what it shows now
                if (!ReferenceEquals(bars, chart.MainCashItemSeries.CashItem))
                    PrintBars(chart);
                if (shown)
                {
                    Paint(chart);
                    // the trading modes that the user's keys and clicks switched
                    Console.WriteLine($"  mouse trading {chart.MouseTradingEnabled}, reduce only {chart.ReduceOnlyMode}, keyboard trading {panel.EnabledKeyBoardTrading}");
                }
                // the account's orders, positions and their brackets on the chart, at the row of the window where they stand
                foreach (var tool in chart.TerceraChartTradingToolsRenderer.Tools.OfType<TradingToolViewBase>())
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  trading tool {0} at {1} (y {2}{3})", tool.ID, tool.Price, tool.OriginalYCoord, tool.Collapsed ? ", collapsed" : string.Empty));
                foreach (var order in Core.Instance.Orders.Where(o => o.Connection == connection))
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  order {0}: {1} {2} at {3} {4}", order.Id, order.Side, order.TotalQuantity, order.Price, order.Status));
                if (chart is TradingPlatform.PresentationLayer.Renderers.Chart.TPO.TPOChart tpoChart)
                    PrintProfiles(tpoChart, volumeAnalysis == null ? pngFile : null);
                if (chart is TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface.DomSurfaceChart surface)
                    PrintSurface(surface, seconds, volumeAnalysis == null && mouse == null ? pngFile : null);
                if (alertPrice != null)
                    MakePriceAlert(chart, alertPrice);
                if (exportFile != null)
                    Export(chart, symbolName, Path.GetFullPath(exportFile));
                if (dayHighLow != null)
                    ShowDayHighLow(chart, dayHighLow.Split(','));
                if (profileRange != null)
                    SetProfileRange(chart, profileRange);
                if (volumeAnalysis != null)
                    DrawVolumeAnalysis(panel, chart, volumeAnalysis.Split(','), pngFile, volumeAnalysisEdits?.Split(';') ?? Array.Empty<string>());
                if (mouse != null)
                    DrawInfoWindow(chart, mouse, infoWindow, volumeAnalysis == null ? pngFile : null);
                else if (pngFile != null && volumeAnalysis == null && priceLevels == null && chart is not TradingPlatform.PresentationLayer.Renderers.Chart.TPO.TPOChart and not TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface.DomSurfaceChart)
                    DrawChart(chart, pngFile);
                if (priceLevels != null)
                    DrawPriceLevels(chart, priceLevels.Split(','), volumeAnalysis == null && mouse == null ? pngFile : null);
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>The TPO chart's profiles: their bars, TPO count, POC and value area, and their letters per price level.</summary>
        private static void PrintProfiles(TradingPlatform.PresentationLayer.Renderers.Chart.TPO.TPOChart chart, string pngFile)
        {
            foreach (var profile in ((TradingPlatform.PresentationLayer.Renderers.Chart.TPO.TPOChartCasheItem)chart.CashItem).Profiles)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Profile {0:u} ({7}): bars {1}-{2} TPO {3} POC {4} VA {5}-{6}", profile.StartTime, profile.LeftIndex, profile.RightIndex, profile.TPO, profile.POCLevel, profile.ValueAreaLow, profile.ValueAreaHigh, profile.State));
                foreach (var level in profile.Letters.Reverse())
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,10} {1}", level.Key, level.Value));
            }
            if (pngFile == null)
                return;
            // With png=: the profiles and their statistics drawn as the chart draws its renderers in its window.
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            using var bitmap = ChartBitmap(chart);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                chart.TPOChartRenderer.Draw(graphics, window, chart.windowsContainer);
                chart.tpoChartStatisticrender.Draw(graphics, window, chart.windowsContainer);
                DrawTimeScale(graphics, chart);
            }
            SavePng(bitmap, pngFile);
        }

        private static void Paint(Chart chart)
        {
            using var bitmap = ChartBitmap(chart);
            using var graphics = System.Drawing.Graphics.FromImage(bitmap);
            chart.Paint(graphics);
        }

        /// <summary>The bars that the chart shows, newest first, with its symbol and aggregation.</summary>
        private static void PrintBars(Chart chart)
        {
            var bars = chart.MainCashItemSeries.CashItem;
            Console.WriteLine($"{chart.Model.Symbol?.Name} {chart.Model.Aggregation.Name} {chart.Model.Aggregation.GetPeriod}: {bars.Count} bars");
            for (int i = bars.Count - 1; i >= 0; i--)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0:u} O {1} H {2} L {3} C {4} V {5}", bars[i].TimeLeft, bars[i, PriceType.Open], bars[i, PriceType.High], bars[i, PriceType.Low], bars[i, PriceType.Close], bars[i, PriceType.Volume]));
        }

        private static DateTime Utc(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

        /// <summary>
        /// Shows the volume analysis renderers asked for as the user does through the chart's volume analysis bar (093): its
        /// toolbar button shows the bar, a renderer's button on the bar opens its settings screen (093's volume analysis
        /// screen), whose show box the user checks (the power trades' button is not put on the bar: they are shown by their
        /// chart command). Waits for their data and draws them, as the chart draws them in its window, into a PNG, printing
        /// how many pixels each drew (the stand-in chart draws no bars of its own).
        /// </summary>
        private static void DrawVolumeAnalysis(ChartPanel.ChartPanel panel, Chart chart, string[] names, string pngFile, string[] edits)
        {
            var set = chart.VolumeAnalysisRenderersSet;
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic;
            ((TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem)typeof(ChartPanel.ChartPanel).GetField("showVolAnalysisToolbarButton", fields).GetValue(panel)).Click();
            var bar = typeof(ChartPanel.ChartPanel).GetField("VolumeAnalisisBar", fields).GetValue(panel);
            var renderers = new System.Collections.Generic.List<(string Name, ChartBaseRenderer Renderer)>();
            foreach (var name in names)
            {
                var (button, renderer) = name switch
                {
                    "left" => ("LeftProfileBtn", (ChartBaseRenderer)set.LeftProfileRenderer),
                    "right" => ("RightProfileBtn", set.RightProfileRenderer),
                    "step" => ("StepProfileBtn", set.StepProfileRenderer1),
                    "statistics" => ("HistogramBtn", set.TimeStatisticRenderer),
                    "cluster" => ("ClusterBtn", chart.mainPriceRenderer),
                    "vwap" => ("POIBtn", set.VwapRenderer1),
                    "powertrades" => (null, chart.PowerTradesRenderer),
                    _ => (null, null),
                };
                if (renderer == null)
                {
                    Console.WriteLine($"No volume analysis renderer {name}");
                    continue;
                }
                renderers.Add((name, renderer));
                if (button == null)
                {
                    chart.PowerTradesRenderer.OnNewAreaAdded += a => Console.WriteLine($"Power trade {a.Data.LeftTime:u} to {a.Data.RightTime:u}: {a.Data.MinPrice} to {a.Data.MaxPrice}, {a.Data.Cumulative} traded, delta {a.Data.Delta}");
                    chart.CommandProcessor.ExecuteCommand(new TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis.SetPowerTradesVisibilityChartCommand(chart));
                    continue;
                }
                ((TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem)bar.GetType().GetField(button, fields).GetValue(bar)).Click();
                var screen = Application.Instance.OpenedWindows.LastOrDefault(w => w.Plugin is VolumeAnalysisPlugin.VolumeAnalysisScreen && !w.IsClosed);
                var show = screen?.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.CheckBoxViewController>().FirstOrDefault();
                if (show != null && !show.Checked)
                    screen.Browser.RaiseEvent(show.ElementId + "_value", "change", true);
                Console.WriteLine($"Volume analysis {name}: {(screen == null ? "no settings screen" : show == null ? "no show box on its screen" : "shown")}");
                foreach (var edit in edits.Where(e => screen?.Browser.ViewControllers.Any(c => c.ElementId == e.Split(':')[0]) == true))
                    screen.Browser.RaiseEvent(edit.Split(':')[0] + "_value", "change", edit.Substring(edit.IndexOf(':') + 1));
                if (name == "cluster")
                    Console.WriteLine($"Volume analysis cluster: columns {set.ClusterChartRenderer.DataSourceMode}, background {set.ClusterChartRenderer.BackGround}");
                screen?.Close();
            }
            SpinWait.SpinUntil(() => !set.LeftProfileIsLoading && !set.RightProfileIsLoading && !set.StepProfileIsLoading && !set.PowerTradesIsLoading && !set.VwapIsLoading, TimeSpan.FromSeconds(30));
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            using var bitmap = ChartBitmap(chart);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                DrawTimeScale(graphics, chart);
                set.TimeStatisticRenderer.Rectangle = new System.Drawing.Rectangle(0, window.Height * 3 / 4, window.Width, window.Height / 4);
                foreach (var (name, renderer) in renderers)
                {
                    var before = Pixels(bitmap);
                    renderer.Draw(graphics, window, chart.windowsContainer, new ChartRendererDrawingAdvancedParams());
                    graphics.Flush();
                    Console.WriteLine($"Volume analysis {name}: {Pixels(bitmap).Where((p, i) => p != before[i]).Count()} pixels drawn");
                }
            }
            if (pngFile == null)
                return;
            SavePng(bitmap, pngFile);
        }

        private static int[] Pixels(System.Drawing.Bitmap bitmap)
        {
            var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var pixels = new int[bitmap.Width * bitmap.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(data);
            return pixels;
        }

        private static void Export(Chart chart, string name, string file)
        {
            var exporter = new ChartPanel.Export.ChartDataGroupExporter(chart, name);
            exporter.Initialize();
            exporter.UpdateCollectors();
            var window = NativeWindow.Open(typeof(ChartPanel.AdditionalScreens.ExporterScreen.ExporterScreen), new PluginParameters().Add("ScreenContainer", exporter));
            File.Delete(file);
            Application.Instance.SaveFileDialog = (_, _) => file;
            window.Browser.RaiseEvent("export", "click");
            Application.Instance.SaveFileDialog = null;
            // The exporter writes in the background.
            if (SpinWait.SpinUntil(() => File.Exists(file) && new FileInfo(file).Length > 0, TimeSpan.FromSeconds(10)))
                Thread.Sleep(200);
            Console.WriteLine(File.Exists(file) ? $"Exported to {file}:{Environment.NewLine}{File.ReadAllText(file)}" : "Nothing exported");
        }
    }
}
