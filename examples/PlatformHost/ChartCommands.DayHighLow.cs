using System;
using System.Globalization;
using System.Threading;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// The chart's day high/low lines (042's renderer): each line named is shown by its chart command (DayHighLow,
        /// PreviousDayHighLow, PriceRange: Show...ChartCommand); once the symbol's quotes have brought the day's high and
        /// low they are printed, and png= draws them with the chart.
        /// </summary>
        private static void ShowDayHighLow(Chart chart, string[] names)
        {
            var renderer = chart.DayHighLowRenderer;
            foreach (var name in names)
            {
                var command = typeof(Chart).Assembly.GetType($"TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View.Show{name}ChartCommand");
                var constructor = command?.GetConstructor(new[] { typeof(ChartDayHighLowRenderer) });
                if (constructor == null && command?.GetConstructor(new[] { typeof(Chart) }) == null)
                    Console.WriteLine($"No day high/low line {name}");
                else
                    chart.CommandProcessor.ExecuteCommand((IChartCommand)(constructor != null ? constructor.Invoke(new object[] { renderer }) : Activator.CreateInstance(command, chart)));
            }
            var symbol = chart.Model.Symbol;
            SpinWait.SpinUntil(() => !double.IsNaN(symbol.High) && !double.IsNaN(symbol.Low), TimeSpan.FromSeconds(10));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Day high {0} low {1}", symbol.High, symbol.Low));
        }
    }
}
