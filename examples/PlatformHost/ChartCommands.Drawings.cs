using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// What the user's drawing left on the chart: each drawing of its symbol (kind, points at their bar's time and price,
        /// selected, hidden while it or the chart's drawings are hidden), a custom profile's field (volume...) by price once its view (drawn)
        /// has calculated it, the floating toolbar's buttons over the selected drawing where they are drawn, the clone mode, the
        /// menu shown over the chart (a toolbar button's).
        /// </summary>
        private static void PrintDrawings(Chart chart)
        {
            var tools = chart.ToolsRenderer;
            if (tools.AllTools.Count == 0)
                return;
            using (var bitmap = ChartBitmap(chart))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                tools.Draw(graphics, chart.MainWindow, chart.windowsContainer);
            foreach (var view in tools.AllTools)
            {
                var drawing = view.dataCacheTool;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  drawing {0}{1}{2}: {3}", drawing.Name, view.Selected ? " selected" : string.Empty, tools.Visible && view.Visible ? string.Empty : " hidden",
                    string.Join(", ", drawing.Points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:u} {1}", new DateTime((long)p[0], DateTimeKind.Utc), p[1])))));
                if (drawing is not CustomProfileDataCacheTool profile || !SpinWait.SpinUntil(() => profile.TaskWasLoaded, TimeSpan.FromSeconds(10)))
                    continue;
                Console.WriteLine($"    {profile.HistogramSettings.Field} by price:");
                foreach (var level in profile.CurrentCalculationTask.Result.PriceLevels.OrderByDescending(l => l.Key))
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "    {0,10} {1}", level.Key, level.Value.GetValue(profile.HistogramSettings.Field)));
            }
            foreach (var button in tools.ToolbarButtons.Where(b => b.IsVisible))
                Console.WriteLine($"  toolbar {button.GetType().Name} {(button.GetType().GetProperty("SettingItem")?.GetValue(button) as SettingItem)?.Name} at {button.Bounds.X},{button.Bounds.Y}");
            if (tools.CloneMode)
                Console.WriteLine("  clone mode on");
            if (((chart.Owner?.Window as NativeWindow)?.ContextMenu ?? Application.Instance.ContextMenu) is { } menu)
                Console.WriteLine("  menu: " + string.Join(" | ", menu.Items.Select(i => i.Text)));
        }
    }
}
