/*
 * Keeps horizontal alert lines on registered charts in step with the application's price alert
 * monitors. RegisterChart and UnregisterChart maintain a locked list of charts. Each chart is
 * wrapped in a MonitorInfo that reports when the chart's symbol changes. Events from the alert
 * list are routed by lifecycle: an added monitor gets a line on each chart showing its symbol, an
 * update refreshes or moves the line, and a removal deletes it. Lines are matched to monitors by
 * the monitor id stored on each line. On a symbol change, TryToRepairDeletedAlerts adds lines for
 * that symbol's monitors that the chart lacks.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
    using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors;
    using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

    public class AlertMonitorsObserver
    {
        /// <summary>
        /// Charts registered through RegisterChart, each wrapped with a listener for symbol
        /// changes; the list is read and changed only while holding lockObject.
        /// </summary>
        private readonly List<MonitorInfo> monitorInfos;
        private readonly object lockObject;

        public AlertMonitorsObserver()
        {
            this.monitorInfos = new List<MonitorInfo>();
            this.lockObject = new object();
            // One subscription to the application-wide alert list serves every registered chart,
            // so each sees price alerts being added, updated and removed.
            PresentationLayer.Plugins.Application.Instance.Alerts.Updated += this.AlertsUpdated;
        }

        public void RegisterChart(Chart chart)
        {
            // Wrapping the chart subscribes to its model at once, and InstrumentChanged is hooked
            // before the info is put in the shared list.
            MonitorInfo monitorInfo = new MonitorInfo(chart);
            monitorInfo.InstrumentChanged += this.InstrumentChanged;

            lock (this.lockObject)
            {
                this.monitorInfos.Add(monitorInfo);
            }
        }

        public void UnregisterChart(Chart chart)
        {
            lock (this.lockObject)
            {
                // Charts are matched by reference; unregistering a chart that was never registered
                // does nothing.
                MonitorInfo monitorInfo = this.monitorInfos.FirstOrDefault(info => info.Chart == chart);
                if (monitorInfo == null)
                {
                    return;
                }

                monitorInfo.InstrumentChanged -= this.InstrumentChanged;
                this.monitorInfos.Remove(monitorInfo);
            }
        }

        private void AlertsUpdated(object sender, AlertsManagerEventArgs e)
        {
            // Only price alert monitors have horizontal lines on a chart, so any other monitor
            // type is ignored.
            if (!(e.AlertMonitor is IPriceAlertMonitor monitor))
            {
                return;
            }

            switch (e.Lifecycle)
            {
                case EntityLifecycle.Add: // Alert added
                    this.HandleAlertMonitorAdded(monitor);
                    break;
                case EntityLifecycle.Update: // Alert updated
                    this.HandleAlertMonitorUpdated(monitor);
                    break;
                case EntityLifecycle.Remove: // Alert removed
                    this.HandleAlertMonitorRemoved(monitor);
                    break;
            }
        }

        private void InstrumentChanged(Chart chart)
        {
            // A chart switched to a new symbol gets lines for that symbol's price alerts that it
            // does not yet show.
            this.TryToRepairDeletedAlerts(chart);
        }

        private void HandleAlertMonitorAdded(IPriceAlertMonitor alertMonitor)
        {
            // Collects the drawings of every registered chart whose instrument is the alert's
            // symbol; when no chart matches, the loop below has nothing to do.
            if (!this.GetMonitorInfos(alertMonitor.CurrentSymbol, out IChartDrawingsCollection[] drawingsCollections))
            {
                return;
            }

            foreach (IChartDrawingsCollection drawings in drawingsCollections)
            {
                // A chart is skipped when it already holds this monitor's line, or when any alert
                // line on it is mid-processing, so repeated calls for one monitor do not draw it
                // twice.
                bool alreadyExists = drawings.GetAll().OfType<AlertHorizontalLineDataCacheTool>().Any(tool => tool.IsAlertMonitorProcessingNow || tool.AlertMonitorId == alertMonitor.UniqueId);
                if (alreadyExists)
                {
                    continue;
                }

                // If the factory does not yield the alert line type, the method stops for all
                // remaining charts, not just this one.
                AlertHorizontalLineDataCacheTool alert = DataCacheTool.Create(DrawingType.AlertHorizontalLineDataCacheTool) as AlertHorizontalLineDataCacheTool;
                if (alert == null)
                {
                    return;
                }

                // The default line-tool template for this tool is applied when one exists;
                // otherwise the tool keeps its own settings.
                IList<SettingItem> settings = PresentationLayer.Plugins.Application.Instance.Settings.GetDefaultSettings(TemplateType.LineTool, alert.Name);
                if (settings != null)
                {
                    alert.Settings = settings;
                }

                // The id ties the line to the monitor so later updates and removals can find it;
                // Update then copies the monitor's values onto the line.
                alert.AlertMonitorId = alertMonitor.UniqueId;
                alert.Symbol = alertMonitor.CurrentSymbol;
                alert.Update(alertMonitor);

                drawings.Add(alert);
            }
        }

        private void HandleAlertMonitorUpdated(IPriceAlertMonitor alertMonitor)
        {
            // Finds, for each chart, the line carrying this monitor's id; no match means no chart
            // shows this alert.
            if (!this.GetMonitorInfos(alertMonitor.UniqueId, out IDictionary<IChartDrawingsCollection, AlertHorizontalLineDataCacheTool> infos))
            {
                return;
            }

            foreach ((IChartDrawingsCollection drawings, AlertHorizontalLineDataCacheTool alert) in infos)
            {
                // A line that is busy processing its own monitor is left alone for this event.
                if (alert.IsAlertMonitorProcessingNow)
                {
                    continue;
                }

                // Same symbol means refresh in place; if the alert moved to another symbol, the
                // line is detached and removed here, and lines are added on the charts showing the
                // new symbol.
                if (alert.Symbol.IsSameAs(alertMonitor.CurrentSymbol))
                {
                    alert.Update(alertMonitor);
                }
                else
                {
                    alert.AlertMonitorId = null;

                    drawings.Remove(alert);

                    // This call may run once per matching chart, but the existence check in
                    // HandleAlertMonitorAdded keeps later calls from adding the same line again.
                    this.HandleAlertMonitorAdded(alertMonitor);
                }
            }
        }

        private void HandleAlertMonitorRemoved(IPriceAlertMonitor alertMonitor)
        {
            if (!this.GetMonitorInfos(alertMonitor.UniqueId, out IDictionary<IChartDrawingsCollection, AlertHorizontalLineDataCacheTool> infos))
            {
                return;
            }

            foreach ((IChartDrawingsCollection drawings, AlertHorizontalLineDataCacheTool alert) in infos)
            {
                if (alert.IsAlertMonitorProcessingNow)
                {
                    continue;
                }

                // Every line of the removed monitor is taken off its chart, except lines still
                // processing.
                drawings.Remove(alert);
            }
        }

        private bool GetMonitorInfos(Symbol symbol, out IChartDrawingsCollection[] monitorCollections)
        {
            monitorCollections = null;

            lock (this.lockObject)
            {
                // Charts with no instrument are skipped; ToArray never yields null, so the result
                // is true even when the array is empty.
                monitorCollections = this.monitorInfos
                    .Where(info => info.Chart.Instrument != null && info.Chart.Instrument.IsSameAs(symbol))
                    .Select(info => info.Chart.Drawings)
                    .ToArray();
            }

            return monitorCollections != null;
        }

        private bool GetMonitorInfos(string alertMonitorId, out IDictionary<IChartDrawingsCollection, AlertHorizontalLineDataCacheTool> monitorsWithHorizontalLines)
        {
            monitorsWithHorizontalLines = null;

            lock (this.lockObject)
            {
                foreach (MonitorInfo monitorInfo in this.monitorInfos)
                {
                    IChartDrawingsCollection drawings = monitorInfo.Chart.Drawings;
                    if (drawings == null)
                    {
                        continue;
                    }

                    // Only the first line with that id on each chart is kept; the dictionary is
                    // created on the first hit, so null afterwards means no chart matched.
                    AlertHorizontalLineDataCacheTool alert = drawings.GetAll().OfType<AlertHorizontalLineDataCacheTool>().FirstOrDefault(tool => tool.AlertMonitorId == alertMonitorId);
                    if (alert == null)
                    {
                        continue;
                    }

                    if (monitorsWithHorizontalLines == null)
                    {
                        monitorsWithHorizontalLines = new Dictionary<IChartDrawingsCollection, AlertHorizontalLineDataCacheTool>();
                    }

                    monitorsWithHorizontalLines.Add(drawings, alert);
                }
            }
            return monitorsWithHorizontalLines != null;
        }

        private void HandleChartInstrumentChanged(Chart chart)
        {
            // Drops this chart's alert lines whose monitor id matches no price alert in the
            // application; lines without an id are kept.
            if (chart.Instrument == null)
            {
                return;
            }

            AlertHorizontalLineDataCacheTool[] alerts = chart.Drawings.GetAll(chart.Instrument).OfType<AlertHorizontalLineDataCacheTool>().ToArray();
            IPriceAlertMonitor[] alertMonitors = PresentationLayer.Plugins.Application.Instance.Alerts.OfType<IPriceAlertMonitor>().ToArray();
            foreach (AlertHorizontalLineDataCacheTool alert in alerts)
            {
                if (string.IsNullOrEmpty(alert.AlertMonitorId))
                {
                    continue;
                }

                IPriceAlertMonitor relatedMonitor = alertMonitors.FirstOrDefault(monitor => monitor.UniqueId == alert.AlertMonitorId);
                if (relatedMonitor == null)
                {
                    chart.Drawings.Remove(alert);
                }
            }
        }

        private void TryToRepairDeletedAlerts(Chart chart)
        {
            // Charts with no symbol, or with a symbol in the Fake state, get no repair.
            if (chart.Instrument == null || chart.Instrument.State == BusinessObjectState.Fake)
            {
                return;
            }

            AlertHorizontalLineDataCacheTool[] alerts = chart.Drawings.GetAll(chart.Instrument).OfType<AlertHorizontalLineDataCacheTool>().ToArray();
            // Monitors on the chart's current symbol that have no line on this chart go to
            // HandleAlertMonitorAdded, which adds a line on every registered chart of that symbol
            // lacking one.
            IPriceAlertMonitor[] alertMonitors = PresentationLayer.Plugins.Application.Instance.Alerts.OfType<IPriceAlertMonitor>().Where(monitor => monitor.CurrentSymbol.IsSameAs(chart.Instrument)).ToArray();
            foreach (IPriceAlertMonitor alertMonitor in alertMonitors)
            {
                bool hasRelatedHorizontalLine = alerts.Any(alert => alertMonitor.UniqueId == alert.AlertMonitorId);
                if (hasRelatedHorizontalLine)
                {
                    continue;
                }

                this.HandleAlertMonitorAdded(alertMonitor);
            }
        }

        /// <summary>
        /// Holds one chart and turns its model's Symbol item changes into InstrumentChanged;
        /// Dispose detaches it from the model.
        /// </summary>
        private class MonitorInfo : IDisposable
        {
            private readonly Chart chart;

            public Chart Chart => this.chart;

            public event Action<Chart> InstrumentChanged;

            public MonitorInfo(Chart chart)
            {
                this.chart = chart;
                this.Chart.Model.ModelItemChanged += this.ModelItemChanged;
            }

            public void Dispose()
            {
                this.Chart.Model.ModelItemChanged -= this.ModelItemChanged;
            }

            private void ModelItemChanged(MvcModelItemBase<ModelDataType> obj)
            {
                // Changes to any other model item raise nothing.
                if (obj.ItemType != ModelDataType.Symbol)
                {
                    return;
                }

                this.OnInstrumentChanged();
            }

            private void OnInstrumentChanged()
            {
                this.InstrumentChanged?.Invoke(this.Chart);
            }
        }
    }
}
