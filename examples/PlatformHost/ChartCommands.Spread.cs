using System;
using System.IO;
using System.Threading;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// With png= alone: paints the chart's main window as the platform paints it (its renderers, among them 042's
        /// spread renderer with the bid, ask and last price lines, and its price scale with their markers), with its
        /// time scale under it, into a PNG, once the symbol has had a quote.
        /// </summary>
        private static void DrawChart(Chart chart, string pngFile)
        {
            var symbol = chart.Model.Symbol;
            SpinWait.SpinUntil(() => !double.IsNaN(symbol.Bid) && !double.IsNaN(symbol.Last), TimeSpan.FromSeconds(10));
            Console.WriteLine($"{symbol.Name}: bid {symbol.Bid} ask {symbol.Ask} last {symbol.Last}");
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            using var canvas = new System.Drawing.Bitmap(window.Width * 2, chart.TimeScaleRenderer.Rectangle.Bottom);
            using (var graphics = System.Drawing.Graphics.FromImage(canvas))
            {
                chart.Paint(graphics);
                DrawTimeScale(graphics, chart);
            }
            // The window with its price scale beside it (as wide as the chart made it) and its time scale under it.
            using var bitmap = canvas.Clone(new System.Drawing.Rectangle(0, 0, window.PriceScaleRenderer.Rectangle.Right, canvas.Height), canvas.PixelFormat);
            SavePng(bitmap, pngFile);
        }
    }
}
