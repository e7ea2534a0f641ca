/*
 * Checks a chart's alert lines against live data and raises alerts when they fire. Two lists
 * mirror the horizontal and vertical alert lines in chart.Drawings; they are filled through the
 * Added and Removed events or rebuilt by Reinitialize. ProcessQuote takes a price from each quote
 * according to the chart's history type and tests main-window horizontal lines against it.
 * OnAsyncTimer tests vertical lines against the ticks left in the newest bar. A fired line is
 * disabled or removed from the chart as it specifies, and the alert goes to Core.Instance.Alert.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.BusinessLayer.Utils.Sounds;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;

    public class AlertsToolsCache
    {
        /// <summary>
        /// Alert lines currently on the chart, kept in step with chart.Drawings by the Added and
        /// Removed handlers and rebuilt by Reinitialize.
        /// </summary>
        private readonly List<AlertHorizontalLineDataCacheTool> alertsHorizontalLines;
        private readonly List<AlertVerticalLineDataCacheTool> alertsVerticalLines;
        private readonly Chart chart;

        public AlertsToolsCache(Chart chart)
        {
            this.alertsHorizontalLines = new List<AlertHorizontalLineDataCacheTool>();
            this.alertsVerticalLines = new List<AlertVerticalLineDataCacheTool>();
            this.chart = chart;
            // From here on, added and removed drawings are tracked; drawings already on the chart
            // are picked up only when Reinitialize runs.
            chart.Drawings.Added += this.DrawingsAdded;
            chart.Drawings.Removed += this.DrawingsRemoved;
        }

        private void DrawingsRemoved(DrawingEventArgs obj)
        {
            switch (obj.Drawing)
            {
                case AlertHorizontalLineDataCacheTool alert:
                    this.alertsHorizontalLines.Remove(alert);
                    break;
                case AlertVerticalLineDataCacheTool alert:
                    this.alertsVerticalLines.Remove(alert);
                    break;
            }
        }

        private void DrawingsAdded(DrawingEventArgs obj)
        {
            switch (obj.Drawing)
            {
                case AlertHorizontalLineDataCacheTool alert:
                    {
                        // The Contains check keeps one entry per tool when the same drawing is
                        // reported again, for example during Reinitialize.
                        if (!this.alertsHorizontalLines.Contains(alert))
                        {
                            this.alertsHorizontalLines.Add(alert);
                        }

                        break;
                    }
                case AlertVerticalLineDataCacheTool alert:
                    {
                        if (!this.alertsVerticalLines.Contains(alert))
                        {
                            this.alertsVerticalLines.Add(alert);
                        }

                        break;
                    }
            }
        }

        public void ProcessQuote(Symbol symbol, MessageQuote quote)
        {
            // With no horizontal lines, or with a missing symbol or quote, there is nothing to
            // check.
            if (this.alertsHorizontalLines.Count == 0 || symbol == null || quote == null)
            {
                return;
            }

            // The chart's history type decides which field of the quote is compared; without a
            // chart or model, Last is assumed.
            HistoryType historyType = this.chart?.Model?.Aggregation.GetHistoryType ?? HistoryType.Last;
            // With Ask history, a Quote with Bid 10.1 and Ask 10.2 yields 10.2, while a Last tick
            // on that chart yields 0; LastBid and BidAsk both use the bid.
            double quoteValue = quote switch
            {
                Last last when historyType == HistoryType.Last => last.Price,
                Quote currentQuote => historyType switch
                {
                    HistoryType.Bid => currentQuote.Bid,
                    HistoryType.Ask => currentQuote.Ask,
                    HistoryType.LastBid => currentQuote.Bid,
                    HistoryType.BidAsk => currentQuote.Bid,
                    _ => 0
                },
                Mark mark when historyType == HistoryType.Mark => mark.Price,
                _ => 0
            };

            // Zero marks a quote that does not fit the chart's history type, so a price of exactly
            // zero never fires an alert.
            if (quoteValue == 0)
            {
                return;
            }

            try
            {
                List<AlertHorizontalLineDataCacheTool> alertsToRemove = new List<AlertHorizontalLineDataCacheTool>();
                // Only lines in the main window (WinNum 0) are on the symbol's price scale.
                foreach (AlertHorizontalLineDataCacheTool alert in this.alertsHorizontalLines.Where(o => o.WinNum == 0))
                {
                    // Each line has its own try, so an exception in one line is logged and the
                    // remaining lines are still checked.
                    try
                    {
                        // Validate runs before ProcessQuote; only a line that reports it fired
                        // takes its after-execution action, raises the alert and plays the default
                        // sound.
                        if (alert.Validate(symbol) && alert.ProcessQuote(quoteValue, this.chart, symbol, out string executionMessage, out string alertValue))
                        {
                            switch (alert.AfterExecutionAction)
                            {
                                case AlertMonitorAfterExecutionAction.Disable:
                                    alert.Enabled = false;
                                    break;
                                case AlertMonitorAfterExecutionAction.Remove:
                                    alertsToRemove.Add(alert);
                                    break;
                            }

                            Core.Instance.Alert(executionMessage, symbol.Name, symbol.Connection?.Name, null, alertValue);
                            PresentationLayer.Plugins.Application.Instance.SendCommand (new ApplicationCommandPlaySound { SoundName = Sound.DefaultAlert });
                        }
                    }
                    catch (Exception exception)
                    {
                        Core.Instance.Loggers.Log(exception);
                    }
                }

                // Removal waits until the loop ends, since removing a drawing can reach
                // DrawingsRemoved and change alertsHorizontalLines while it is being enumerated.
                foreach (AlertHorizontalLineDataCacheTool lineToRemove in alertsToRemove)
                {
                    this.chart.Drawings.Remove(lineToRemove);
                }
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
        }

        public void OnAsyncTimer()
        {
            // Needs the main series' history; if it is missing or empty, all vertical alerts are
            // skipped.
            var ticks = this.chart?.MainCashItemSeries?.CashItem?.historicalData;
            if (ticks is null || ticks.Count == 0)
            {
                return;
            }

            List<AlertVerticalLineDataCacheTool> alertsToRemove = new List<AlertVerticalLineDataCacheTool>();
            foreach (AlertVerticalLineDataCacheTool alert in this.alertsVerticalLines)
            {
                // TicksLeft of the newest bar (offset 0 from the end) is read for each alert and
                // passed along with the chart's time provider and time zone.
                var currentBarTicks = this.chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.End].TicksLeft;
                var currentTimeZone = this.chart.Model.CurrentTimeZone;

                // Disabled lines are skipped; a fired line is disabled or queued for removal
                // according to its PostExecutionType, and the alert is raised with the line's own
                // symbol.
                if (alert.Enabled && alert.Process(currentBarTicks, this.chart.DateTimeProvider, currentTimeZone, out string executionMessage, out string alertValue))
                {
                    switch (alert.PostExecutionType)
                    {
                        case AlertPostExecutionType.Disable:
                            alert.Enabled = false;
                            break;
                        case AlertPostExecutionType.Remove:
                            alertsToRemove.Add(alert);
                            break;
                    }

                    Core.Instance.Alert(executionMessage, alert.Symbol.Name, alert.Symbol.Connection?.Name, null, alertValue);
                }
            }

            // Removed after the loop for the same reason as in ProcessQuote.
            foreach (AlertVerticalLineDataCacheTool lineToRemove in alertsToRemove)
            {
                this.chart.Drawings.Remove(lineToRemove);
            }
        }

        public void Reinitialize()
        {
            try
            {
                // Both kinds are cleared and rebuilt from the drawings now on the chart.
                this.alertsHorizontalLines.Clear();
                this.alertsVerticalLines.Clear();
                
                // ToArray takes a snapshot of the drawings before DrawingsAdded runs; if an
                // exception occurs, it is logged and the lists stay as far as they were filled.
                foreach (IDrawing drawing in this.chart.Drawings.GetAll().Where(drawing => drawing is AlertHorizontalLineDataCacheTool or AlertVerticalLineDataCacheTool).Cast<IDrawing>().ToArray())
                {
                    this.DrawingsAdded(new DrawingEventArgs(drawing));
                }
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
        }
    }
}
