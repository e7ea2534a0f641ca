// Stand-in for the trading platform's API: an alert monitor was added to the alerts manager, changed or removed.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial class AlertsManagerEventArgs : EventArgs
    {
        public AlertsManagerEventArgs(IAlertMonitor alertMonitor, EntityLifecycle lifecycle)
        {
            this.AlertMonitor = alertMonitor;
            this.Lifecycle = lifecycle;
        }

        public IAlertMonitor AlertMonitor { get; }
        public EntityLifecycle Lifecycle { get; }
    }
}
