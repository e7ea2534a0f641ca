using System;
using System.Linq;
using System.Threading;
using TimeAndSalesPanel;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// The time and sales beside the chart (064's, which the chart opens as its child): the bar picked on the chart and
        /// the trades that it lists for that bar (it loads them in the background: they are waited for).
        /// </summary>
        private static string TimeSales(Chart chart)
        {
            var tape = Application.Instance.OpenedWindows.Select(w => w.Plugin).OfType<TimeSalesEmbedded>().LastOrDefault(p => p.ParentPlugin == chart.Owner);
            if (tape == null)
                return null;
            SpinWait.SpinUntil(() => tape.State != TimeSalesEmbeddedState.Loading, TimeSpan.FromSeconds(10));
            long left = 0, right = 0;
            chart.MainCashItemSeries?.GetTime(chart.barSelectorRenderer.SelectedBarIdx, ref left, ref right);
            lock (tape.Table.RowsArray)
                return $"time & sales, bar {(left == 0 ? "none" : new DateTime(left, DateTimeKind.Utc).ToString("u"))}: {tape.Table.RowsArray.Count} trades"
                    + (tape.Table.RowsArray.Count == 0 ? $" ({tape.Table.NoDataMessage})" : string.Concat(tape.Table.RowsArray.Select(r => Environment.NewLine + "  | " + r)));
        }
    }
}
