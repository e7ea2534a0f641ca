using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's alert lines: the alert monitors observer puts a line on the charts of a price alert's symbol.</summary>
    public partial class ChartTests
    {
        /// <summary>A price alert as the alerts manager makes it: the symbol greater than the price.</summary>
        private static AlertMonitorParameters PriceAlert(Symbol symbol, double price)
        {
            var list = new ExpressionList();
            list.Expressions.Add(new BinaryExpression(new SymbolOperand(symbol, symbol.Name), ExpressionOperandCondition.Greater, new CustomDoubleOperand(price)));
            var container = new ExpressionContainer();
            container.ExpressionLists.Add(list);
            return AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(AlertMonitorType.Expression) with { ExpressionContainer = container };
        }

        /// <summary>A chart as a chart panel makes it, showing the symbol.</summary>
        private static Chart ChartOn(Symbol symbol)
        {
            var chart = new Chart(null, null, null);
            chart.Model.Range = new DateTimeRange(T0, T0.AddMinutes(2));
            chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Symbol), symbol);
            return chart;
        }

        private static List<AlertHorizontalLineDataCacheTool> Lines(Chart chart) =>
            chart.Drawings.GetAll(chart.Instrument).OfType<AlertHorizontalLineDataCacheTool>().ToList();

        [Fact]
        public void PriceAlertOnTheChartsSymbolPutsItsLineOnTheChartUntilItIsDeleted()
        {
            var symbol = BarsSymbol();
            using var chart = ChartOn(symbol);
            var alert = Application.Instance.Alerts.Create(PriceAlert(symbol, 101.5));
            try
            {
                var line = Assert.Single(Lines(chart));
                Assert.Equal((101.5, alert.UniqueId), (line.Price, line.AlertMonitorId));
                Assert.Contains(chart.ToolsRenderer.AllTools, view => view.dataCacheTool == line);
            }
            finally
            {
                Application.Instance.Alerts.Delete(alert.UniqueId);
            }
            Assert.Empty(Lines(chart));
            Assert.Empty(chart.ToolsRenderer.AllTools);
        }

        [Fact]
        public void AlertLinesGoOnlyToChartsOfTheAlertsSymbolAndMoveWithItsEdits()
        {
            var first = BarsSymbol();
            var second = BarsSymbol();
            using var firstChart = ChartOn(first);
            var alert = Application.Instance.Alerts.Create(PriceAlert(first, 101.5));
            // A monitor that compares no symbol with a price is no price alert: it puts no line.
            var other = Application.Instance.Alerts.Create(AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(AlertMonitorType.Expression));
            try
            {
                // Charts opened after the alert: the other symbol's gets none, one of its symbol gets its line.
                using var secondChart = ChartOn(second);
                using var laterChart = ChartOn(first);
                Assert.Empty(Lines(secondChart));
                Assert.Equal(101.5, Assert.Single(Lines(laterChart)).Price);
                Assert.Single(Lines(firstChart));

                // The alert's price edited: its line moves; its symbol edited: the line goes to the other symbol's chart.
                Application.Instance.Alerts.Edit(alert.UniqueId, PriceAlert(first, 100.25));
                Assert.Equal(100.25, Assert.Single(Lines(firstChart)).Price);
                Application.Instance.Alerts.Edit(alert.UniqueId, PriceAlert(second, 102));
                Assert.Empty(Lines(firstChart));
                Assert.Empty(Lines(laterChart));
                Assert.Equal(102, Assert.Single(Lines(secondChart)).Price);
            }
            finally
            {
                Application.Instance.Alerts.Delete(alert.UniqueId);
                Application.Instance.Alerts.Delete(other.UniqueId);
            }
        }

        [Fact]
        public void ChartsAlertLineFiresWhenItsChartsPriceKindReachesItAndGoesAwayAsItSays()
        {
            // A line the user drew in the chart's main window (not a monitor's): the chart hands its cache its symbol's prices.
            var symbol = BarsSymbol();
            using var chart = ChartOn(symbol);
            var line = (AlertHorizontalLineDataCacheTool)DataCacheTool.Create(DrawingType.HorizontalLineAlert, symbol, null);
            (line.Points, line.AfterExecutionAction) = (new[] { new[] { 0d, 101d } }, AlertMonitorAfterExecutionAction.Remove);
            chart.Drawings.Add(line);
            var alerts = new List<Alert>();
            Action<Alert> raised = alerts.Add;
            Core.Instance.OnAlert += raised;
            try
            {
                // A quote's bid is no trade price on a chart of trades; a trade below the line doesn't reach it.
                chart.AlertsToolsCache.ProcessQuote(symbol, new Quote(symbol.Id, 102, 1, 102.5, 1, DateTime.UtcNow));
                chart.AlertsToolsCache.ProcessQuote(symbol, new Last(symbol.Id, 100, 1, DateTime.UtcNow));
                Assert.Empty(alerts);
                chart.AlertsToolsCache.ProcessQuote(symbol, new Last(symbol.Id, 101.25, 1, DateTime.UtcNow));
                Assert.Equal((symbol.Name, "101.25"), (Assert.Single(alerts).SymbolName, alerts[0].Value));
                Assert.Empty(Lines(chart));
            }
            finally
            {
                Core.Instance.OnAlert -= raised;
            }
        }
    }
}
