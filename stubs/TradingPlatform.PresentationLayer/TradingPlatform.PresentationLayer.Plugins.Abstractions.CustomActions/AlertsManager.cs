// Stand-in for the trading platform's API: the user's alert monitors (a price alert where the condition is a symbol
// against a price): created, edited and deleted, each change told to the listeners; and whether the alerts log opens by
// itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial class AlertsManager : IEnumerable<IAlertMonitor>
    {
        private readonly List<AlertMonitor> monitors = new List<AlertMonitor>();

        public bool AutoOpenAlertsLog { get; set; }

        public event EventHandler<AlertsManagerEventArgs> Updated;

        public IAlertMonitor Create(AlertMonitorParameters parameters)
        {
            var monitor = PriceAlertMonitor.IsPriceAlert(parameters) ? new PriceAlertMonitor(parameters) : new AlertMonitor(parameters);
            monitor.Updated += (_, e) => this.Updated?.Invoke(this, new AlertsManagerEventArgs(e.AlertMonitor, EntityLifecycle.Updated));
            lock (this.monitors)
                this.monitors.Add(monitor);
            this.Updated?.Invoke(this, new AlertsManagerEventArgs(monitor, EntityLifecycle.Added));
            return monitor;
        }

        public void Edit(string uniqueId, AlertMonitorParameters parameters) => this.Find(uniqueId)?.Apply(parameters);

        public void Delete(string uniqueId)
        {
            var monitor = this.Find(uniqueId);
            bool removed;
            lock (this.monitors)
                removed = monitor != null && this.monitors.Remove(monitor);
            if (removed)
                this.Updated?.Invoke(this, new AlertsManagerEventArgs(monitor, EntityLifecycle.Removed));
        }

        public IEnumerator<IAlertMonitor> GetEnumerator()
        {
            lock (this.monitors)
                return this.monitors.ToList<IAlertMonitor>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private AlertMonitor Find(string uniqueId)
        {
            lock (this.monitors)
                return this.monitors.FirstOrDefault(m => m.UniqueId == uniqueId);
        }
    }
}
