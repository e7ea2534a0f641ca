using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// The chart's price levels (042's renderer): each level named is shown by its chart command (e.g. DayHigh,
        /// PreviousDayHigh, PreviousCloseLine, WeekOpen, PriceLimitHigh: Show...ChartCommand), then the chart draws the
        /// renderer, as its timer does, until its daily history is loaded and its lines are drawn; their price markers are
        /// printed and, with png=, the lines saved (the prices shown widened to hold them).
        /// </summary>
        private static void DrawPriceLevels(Chart chart, string[] names, string pngFile)
        {
            foreach (var name in names)
            {
                var command = typeof(Chart).Assembly.GetType($"TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View.Show{name}ChartCommand");
                if (command == null)
                    Console.WriteLine($"No price level {name}");
                else
                    chart.CommandProcessor.ExecuteCommand((IChartCommand)Activator.CreateInstance(command, chart));
            }
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            using var bitmap = new Bitmap(window.Width, window.Height);
            ChartRendererDrawingAdvancedParams drawn = null;
            string shown = "";
            // Drawn until two drawings in a row show the same markers (a drawing while the history loads shows none).
            bool Draw()
            {
                string before = shown;
                drawn = new ChartRendererDrawingAdvancedParams { MainPriceRenderer = chart.mainPriceRenderer, Symbol = chart.Model.Symbol };
                drawn.Tag[ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType] = ChartToolRendererDrawingType.Foreground;
                using var graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.Transparent);
                chart.PriceLevelsRenderer.Draw(graphics, window, chart.windowsContainer, drawn);
                shown = string.Join(" ", drawn.DrawPointers.Cast<DrawPricePointer>().Select(p => p.Text));
                return shown.Length > 0 && shown == before;
            }
            SpinWait.SpinUntil(Draw, TimeSpan.FromSeconds(10));
            // The prices shown are widened to hold the bars and the levels (a margin of a tenth above and below), and
            // the chart draws again.
            foreach (DrawPricePointer marker in drawn.DrawPointers)
            {
                window.MinPrice = Math.Min(window.MinPrice, marker.Price);
                window.MaxPrice = Math.Max(window.MaxPrice, marker.Price);
            }
            double margin = (window.MaxPrice - window.MinPrice) / 10;
            window.MinPrice -= margin;
            window.MaxPrice += margin;
            Draw();
            foreach (DrawPricePointer marker in drawn.DrawPointers)
                Console.WriteLine($"Price level at {marker.Text}");
            if (pngFile == null)
                return;
            SavePng(bitmap, pngFile);
        }
    }
}
