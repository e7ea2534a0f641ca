using System;
using System.IO;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// The chart's info window (042's items and renderers) for a mouse moved to X,Y of the chart's window: the hovered
        /// bar's rows are printed and, with png=, drawn as the chart draws its info window (a box beside the mouse, or with
        /// info=top a line at the top).
        /// </summary>
        private static void DrawInfoWindow(Chart chart, string mouse, string variant, string pngFile)
        {
            var point = DialogCommands.ParsePoint(mouse);
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = point };
            var infoWindow = chart.InfoWindowRenderer;
            if (variant == "top")
                infoWindow.DisplayVariants = DisplayVariants.Top;
            using var bitmap = ChartBitmap(chart);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                infoWindow.Draw(graphics, window, chart.windowsContainer);
                DrawTimeScale(graphics, chart);
            }
            Console.WriteLine($"Info window, bar {infoWindow.HoveredBarIndex(window)}:");
            foreach (var (label, value) in infoWindow.Shown)
                Console.WriteLine($"  {label}: {value}");
            if (pngFile == null)
                return;
            SavePng(bitmap, pngFile);
        }
    }
}
