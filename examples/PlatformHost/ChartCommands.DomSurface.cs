using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// The DOM surface panel's chart (093's DOMSurfacePanel): after the seconds asked, during which the panel's timer
        /// takes a snapshot of the symbol's book every 100 ms, prints the snapshots it keeps (the newest ones' best bid
        /// and ask) and what it takes from its settings, and with png=, draws the main window's renderers (the heat map,
        /// trades, gaps, volume) as the chart draws them.
        /// </summary>
        private static void PrintSurface(DomSurfaceChart chart, double seconds, string pngFile)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            // read as the history hands them out, under the lock that its timer takes to add a snapshot
            var history = (DomSurfaceHistoricalData)chart.MainCashItemSeries.CashItem.historicalData;
            var snapshots = history.Compress().OfType<DomSurfaceHistoryItem>().ToArray();
            Console.WriteLine($"DOM surface: {snapshots.Length} snapshots, {snapshots.Count(s => s.Gap)} gaps");
            // what it takes from its settings (its quick settings write into them): its snapshots' levels and step, what it draws by
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  levels {0} step {1}; {2}", history.Level2Count, history.CustomTickSize, string.Join(", ", chart.DomSurfaceSettings.Settings.Select(s => $"{s.Name} {s.Value}"))));
            foreach (var snapshot in snapshots.Skip(snapshots.Length - 5))
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0:HH:mm:ss.fff} bids {1} from {2} asks {3} from {4} last {5}", new DateTime(snapshot.TicksLeft), snapshot.Bids.Length, snapshot[TradingPlatform.BusinessLayer.PriceType.Bid], snapshot.Asks.Length, snapshot[TradingPlatform.BusinessLayer.PriceType.Ask], snapshot.Last));
            if (pngFile == null)
                return;
            chart.windowsContainer.LayoutWindows();
            chart.MainWindow.AutoFit();
            var window = chart.MainWindow;
            using var bitmap = new System.Drawing.Bitmap(window.Width, window.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(System.Drawing.Color.Black);
                foreach (var renderer in window.Renderers.Where(r => r.GetType().Name.StartsWith("DomSurface")))
                    renderer.Draw(graphics, window, chart.windowsContainer, new ChartRendererDrawingAdvancedParams { TerceraChart = chart });
            }
            SavePng(bitmap, pngFile);
        }
    }
}
