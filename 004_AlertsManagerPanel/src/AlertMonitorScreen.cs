/*
 * Shared base for the alert monitor screens: subclasses create ViewModel and View, then the base
 * hooks window visibility and starts a one-second timer that refreshes the view model's
 * description while the window is visible. Populate reads one plugin parameter, passes it to the
 * view model and sets the window title from its alert monitor type. Dispose stops the timer and
 * unhooks the window before disposing the view.
 */
using AlertsManagerPanel.ViewModel;
using AlertsManagerPanel.Views;
using System;
using System.Drawing;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;

namespace AlertsManagerPanel
{
    public abstract class AlertMonitorScreen : Plugin
    {
        protected AlertMonitorViewModel ViewModel;
        protected AlertMonitorView View;

        private readonly Timer _timer;

        protected AlertMonitorScreen()
        {
            // This constructor leaves the timer idle until StartTimer calls Change, and its ticks
            // run on a thread-pool thread.
            _timer = new Timer(OnTimer);
        }

        public override Size DefaultSize
        {
            get => new(816, 516);
        }

        public override void Initialize()
        {
            base.Initialize();
            Window.VisibleChangedNative += OnVisibleChanged;
            StartTimer();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            var parameter = args?.GetParam(LocalizationKeys.SHOW_ALERT_MONITOR);
            if (parameter is null) return;

            // An IAlertMonitor is checked first. A parameter of neither type leaves both the title
            // and the view model unchanged.
            if (parameter is IAlertMonitor alert)
            {
                CustomTitle = loc._(ToCaption(alert.Type) + LocalizationKeys.ALERTS.ToLower());
                ViewModel.Populate(alert);
                return;
            }

            if (parameter is AlertMonitorParameters monitor)
            {
                CustomTitle = loc._(LocalizationKeys.ALERTS.ToLower() + ToCaption(monitor.AlertMonitorType).ToLowerInvariant());
                ViewModel.Populate(monitor);
                return;
            }
        }

        public override void Localize()
        {
            View.Localize();
            base.Localize();
        }

        public override void Dispose()
        {
            _timer.Dispose();
            Window.VisibleChangedNative -= OnVisibleChanged;
            View.Dispose();
            base.Dispose();
        }

        protected void OnCancel(object obj)
        {
            Window.Close();
        }

        private void OnTimer(object state)
        {
            ViewModel.UpdateDescription();
        }

        /// <summary>
        /// Pauses description updates while the window is hidden, and resumes them one second after
        /// it is shown again.
        /// </summary>
        private void OnVisibleChanged(INativeWindow window)
        {
            if (Window.IsVisibleNative)
                StartTimer();
            else
                StopTimer();
        }

        private void StartTimer()
        {
            _timer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        }

        private void StopTimer()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Appends the ALERT key to the type's description unless the description already contains
        /// that key followed by a space, so the key is not doubled.
        /// </summary>
        internal static string ToCaption(AlertMonitorType type)
        {
            var name = type.GetDescription();
            return name.Contains(LocalizationKeys.ALERT + ' ')
                ? name
                : name + ' ' + LocalizationKeys.ALERT;
        }
    }
}
