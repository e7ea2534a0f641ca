// Stand-in for the trading platform's API: an alert monitor changed.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial class AlertMonitorEventArgs : EventArgs
    {
        public AlertMonitorEventArgs(IAlertMonitor alertMonitor) => this.AlertMonitor = alertMonitor;

        public IAlertMonitor AlertMonitor { get; }
    }
}
