using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>A picture of the chart's main window with its time scale under it (as the chart lays them out).</summary>
        private static Bitmap ChartBitmap(Chart chart) => new Bitmap(chart.MainWindow.Width, chart.TimeScaleRenderer.Rectangle.Bottom);

        /// <summary>The chart's time scale (042's, as the chart holds it: times, and the separators its settings show).</summary>
        private static void DrawTimeScale(Graphics graphics, Chart chart)
        {
            chart.TimeScaleRenderer.Draw(graphics, chart.MainWindow, chart.windowsContainer);
            Console.WriteLine("Time scale: drawn");
        }
    }
}
