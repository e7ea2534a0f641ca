using System;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace PlatformHost
{
    public static partial class ChartCommands
    {
        /// <summary>
        /// alert=PRICE: the user makes a price alert on the chart's symbol in the alerts manager (the symbol greater than
        /// the price, with the new monitor's default actions) and starts it; the chart shows its line (042's alert monitors
        /// observer puts it there), printed and, with png=, drawn as the chart draws its drawings.
        /// </summary>
        private static void MakePriceAlert(Chart chart, string price)
        {
            var parameters = AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(AlertMonitorType.Expression);
            var list = new ExpressionList();
            list.Expressions.Add(new BinaryExpression(new SymbolOperand(chart.Instrument, chart.Instrument.Name), ExpressionOperandCondition.Greater, new CustomDoubleOperand(double.Parse(price, CultureInfo.InvariantCulture))));
            var container = new ExpressionContainer();
            container.ExpressionLists.Add(list);
            Application.Instance.Alerts.Create(parameters with { ExpressionContainer = container })?.Start();
            foreach (var line in chart.Drawings.GetAll(chart.Instrument).OfType<AlertHorizontalLineDataCacheTool>())
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  alert line at {0} ({1})", line.Price, line.Message));
        }

        /// <summary>The rows of the plug-in that the user opened beside the chart (e.g. 032's alerts log), none: null.</summary>
        private static string Rows(NativeWindow beside)
        {
            var table = beside?.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Table.Table>().FirstOrDefault();
            if (table == null)
                return null;
            lock (table.RowsArray)
                return $"{beside.Title}: {table.RowsArray.Count} rows" + string.Concat(table.RowsArray.Select(r => Environment.NewLine + "  | " + r));
        }
    }
}
